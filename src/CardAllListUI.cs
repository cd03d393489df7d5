/*
 * Shows the player's card collection as pages of 16 cards, with a list tab and a craft tab that
 * differ in the ownership value passed to the card filter and in how zero-count cards are drawn.
 * onOpen builds the detail view once and starts WaitForSetup, which waits for class icons, loads
 * the sleeve, creates the card bundle, pre-caches up to 64 filtered IDs and shows page 0 before
 * clearing isSetup. Page buttons, flicks, filter changes, search and tab switches all end in
 * LoadCards, which rebuilds the filtered ID list, recomputes the page count and has the bundle
 * create that page. Bulk destruction collects, for each card, the copies above three and hands
 * them to a CardMake component.
 */
#define USE_DBGSYS

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cute;
using Toolbox = Cute.Toolbox;
using UnityEngine;
using Wizard;
using Wizard.DeckCardEdit;
using DeckCardEdit = Wizard.DeckCardEdit;

using ResMan = Cute.ResourcesManager;

public class CardAllListUI : UIBase
{
    /// <summary>
    /// Holds the current page's card objects; its Offset and Speed drive the slide-out and slide-in
    /// page animations.
    /// </summary>
    [SerializeField]
    DeckCardEditUI_Positioning AllCardGrid;

    [SerializeField]
    UnityEngine.GameObject BtnNextPage;

    [SerializeField]
    UnityEngine.GameObject BtnPrevPage;

    /// <summary>
    /// The grayout buttons are shown in place of the page buttons when there is no page in that
    /// direction (see OnCreateSleeve).
    /// </summary>
    [SerializeField]
    UnityEngine.GameObject BtnNextPageGrayout;

    [SerializeField]
    UnityEngine.GameObject BtnPrevPageGrayout;

    [SerializeField]
    UILabel PageLabel;

    [SerializeField]
    UILabel CardCountLabel;

    [SerializeField]
    UILabel RedEtherLabel;

    [SerializeField]
    UILabel NoCardLabel;

    /// <summary>
    /// 読み込み・キャッシュしたカード群
    /// </summary>
    DeckCardEdit.CachingCardBundle Cards;

    [SerializeField]
    CardDetailUI CardDetailPrefab;

    /// <summary>
    /// Created once from CardDetailPrefab in onOpen and then reused across opens.
    /// </summary>
    CardDetailUI CardDetail;

    [SerializeField]
    UnityEngine.GameObject CardSortingButton;

    [SerializeField]
    FilterController Filter;

    /// <summary>
    /// Only the first min(length, 3) labels get text in onFirstStart.
    /// </summary>
    [SerializeField]
    UILabel[] LabelsSell;

    /// <summary>
    /// Indices 0 to 2 show the ether gained by bulk destruction, the current ether and the total
    /// after destruction.
    /// </summary>
    [SerializeField]
    UILabel[] LabelsValueSell;

    [SerializeField]
    UIButton BtnCardList;
    [SerializeField]
    UIButton BtnCardCraft;

    [SerializeField]
    UnityEngine.GameObject BtnSellAll;

    /// <summary>
    /// Template for the bulk-destruct view; OpenSellAllDialog clones it into the dialog.
    /// </summary>
    [SerializeField]
    UnityEngine.GameObject SellAll;

    [SerializeField]
    UnityEngine.GameObject CardShadow;

    [SerializeField]
    UIInput _searchInput;
    [SerializeField]
    UIButton _searchCancelButton;

    /// <summary>
    /// One row per rarity, filled highest rarity first; each row needs at least three labels.
    /// </summary>
    [SerializeField]
    NguiObjs[] SellAllDialogObjs;

    [SerializeField]
    UnityEngine.GameObject CardBg;

    [SerializeField]
    UITexture SleeveOriginal;

    List<UnityEngine.GameObject> AllCardObjList;
    /// <summary>
    /// Looked up by card ID in StartDestructAll to rewrite the count label at index 5.
    /// </summary>
    IDictionary<int, NguiObjs> AllCardObjDict;
    /// <summary>
    /// Zero-based index of the page now shown.
    /// </summary>
    int PageIndex;
    /// <summary>
    /// Zero-based index of the last page: 33 filtered IDs give (33-1)/16 = 2, so pages 0 to 2; an
    /// empty list gives (0-1)/16 = 0 under integer division.
    /// </summary>
    int MaxPageIndex = 1;
    static readonly Vector3 GridPosOn = new Vector3(0, 0, 0);
    /// <summary>
    /// A grid offset of 1350 in x moves the page off screen to the right, the negative one to the
    /// left.
    /// </summary>
    static readonly Vector3 GridPosOffRight = new Vector3(1350, 0, 0);
    static readonly Vector3 GridPosOffLeft = new Vector3(-1350, 0, 0);
    int CardDetailLayer;
    /// <summary>
    /// CardDetail.Initialize and the shadow setup run only on the first setup this component
    /// completes.
    /// </summary>
    bool isFirstLoad = true;
    /// <summary>
    /// True from onOpen until WaitForSetup finishes; while set, IsLoading cannot become true and no
    /// loading overlay is shown.
    /// </summary>
    bool isSetup = true;
    /// <summary>
    /// Passed to the loading overlay when it opens; paging sets it true, while filter changes and a
    /// released hold set it false.
    /// </summary>
    bool isAbleTapWhenLoading = true;
    bool isLoading;
    /// <summary>
    /// Setting true while isSetup is set stores false and closes the overlay, so the loads done
    /// inside WaitForSetup never show it or block the IsLoading guards.
    /// </summary>
    bool IsLoading
    {
        get { return isLoading; }
        set
        {
            isLoading = value && !isSetup;
            // Exit関連処理中にローディングを表示しない
            if (isLoading && !isSetup)
            {
                UIManager.GetInstance().createInSceneCenterLoading(true, isAbleTapWhenLoading, true);
            }
            else
            {
                UIManager.GetInstance().closeInSceneCenterLoading(true);
            }
        }
    }

    /// <summary>
    /// Card ID to surplus copy count, both as strings, as handed to CardMake.StartDestructAll.
    /// </summary>
    IDictionary<string, string> DestructDict;

    /// <summary>
    /// Surplus copies per rarity, indexed by rarity minus one, so rarities must run 1 to 4.
    /// </summary>
    int[] cardCount = new int[4];

    int[] redEtherCount = new int[4];

    /// <summary>
    /// Outstanding class icon loads plus one guard count held while loads are still being started.
    /// </summary>
    int characterIconLoad = 0;

    bool buildDone = false;

    /// <summary>
    /// The sleeve asset group loaded in WaitForSetup and released in onClose.
    /// </summary>
    List<string> resourcePathList;

    /// <summary>
    /// Direction of the page slide; NONE skips the slide-in animation.
    /// </summary>
    private enum SlideType
    {
        NONE,
        LEFT,
        RIGHT
    };
    SlideType m_SlideType = SlideType.RIGHT;

    const int CardNumPerPage = 16;
    const int RARITY_COUNT = 4;
    /// <summary>
    /// Copies of each card kept back from bulk destruction.
    /// </summary>
    const int SELL_ALL_CARD_LIMIT = 3;
    const float CARD_SCALE_FACTOR = 0.6f;
    /// <summary>
    /// Smallest horizontal drag delta, in one drag event, that counts as a flick.
    /// </summary>
    const float FLICK_MARGIN = 70;
    const float PAGE_MOVE_TIME = 0.5f;

    bool IsCraft = false;
    /// <summary>
    /// Set through StartWithCraft before the screen opens; onOpen copies it into IsCraft and clears
    /// it.
    /// </summary>
    [NonSerialized]
    public bool StartWithCraftTab = false;

    /// <summary>
    /// One-time wiring of the top bar, labels, buttons, search box and background flick, then the
    /// class icon loads.
    /// </summary>
    public override void onFirstStart()
    {
        IsShowFooterMenu = false;

        base.onFirstStart();

        SystemText Text = Data.SystemText;
        {
            UIManager.ChangeViewSceneParam changeViewSceneParam = new UIManager.ChangeViewSceneParam();
            changeViewSceneParam.MyPageMenuIndex = 4;
            changeViewSceneParam.IsCutCardMotion = true;

            UIManager.GetInstance().creatTopBar(gameObject, Text.Get("Card_0074"), //「カード一覧」
                UIManager.ViewScene.MyPage, false, changeViewSceneParam);
        }

        string[] displayText = { "Card_0093", //カード分解
            "Card_0096", // 入手済み
            "Card_0097"};// 未入手

        // Min keeps the loop inside both the label array and the key array if their lengths
        // differ.
        for (int i = 0; i < Mathf.Min(LabelsSell.Length, displayText.Length); i++)
        {
            LabelsSell[i].text = Text.Get(displayText[i]);
        }

        // The pressed flag is ignored, so the handler runs on press and on release; the IsLoading
        // guard in NextPage drops a call made while a page move is underway.
        UIEventListener.Get(BtnNextPage).onPress += delegate (GameObject g, bool b) { OnNextPage(g); };
        UIEventListener.Get(BtnPrevPage).onPress += delegate (GameObject g, bool b) { OnPreviousPage(g); };

        UIEventListener.Get(CardSortingButton).onClick += delegate (GameObject g) { Filter.Show(); };

        GameMgr.GetIns().GetGameObjMgrIns().GetUIContainer().SetActive(false);

        // カード作成.
        UIEventListener.Get(BtnCardCraft.gameObject).onPress += delegate (GameObject g, bool b)
        {
            GotoCardCraft();
        };

        // カード一覧.
        UIEventListener.Get(BtnCardList.gameObject).onPress += delegate (GameObject g, bool b)
        {
            GotoCardList();
        };

        UIEventListener.Get(BtnSellAll).onClick += delegate (GameObject gameObj) { OpenSellAllDialog(); };

        UIEventListener.Get(SellAll).onClick += delegate (GameObject gameObj) { CloseSellAllDialog(); };

        // Submitting the search box applies its text as the search word.
        _searchInput.onSubmit.Add(new EventDelegate(() =>
        {
            SearchApply(_searchInput.value);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
        }));

        // キャンセルボタン
        UIEventListener.Get(_searchCancelButton.gameObject).onClick = delegate (GameObject obj)
        {
            SearchApply(string.Empty);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
        };

        // Dragging the empty background flicks between pages.
        SetObjectAsFlicker(CardBg);

        // カードの属性アイコンは必ず必要なのでここでロードしておく

        loadCharacterIconTexture();
    }

    /// <summary>
    /// The counter starts at 1 so it cannot reach 0 while loads are still being started; the last
    /// decrement drops that guard. Class i (1-based) loads "0i_on" and "0i_off" (e.g. i = 3 gives
    /// "03_on"), and unusable classes are skipped. With 8 usable classes the counter peaks at 17
    /// and returns to 0 once all 16 callbacks have run; WaitForSetup waits for that.
    /// </summary>
    private void loadCharacterIconTexture()
    {
        characterIconLoad = 1;
        for (int i = 1; i <= Data.Master.ClassCharacterList.Count; i++)
        {
            if (!Data.Master.ClassCharacterList[i - 1].is_usable) { continue; }

            string AssetPathOn = i.ToString("00") + "_on";
            characterIconLoad++;
            StartCoroutine(ResMan.LoadAssetAsync(ResMan.GetAssetTypePath(AssetPathOn, ResMan.AssetLoadPathType.SortCharacterIcon), () =>
            {
                characterIconLoad--;
            }));

            string AssetPathOff = i.ToString("00") + "_off";
            characterIconLoad++;
            StartCoroutine(ResMan.LoadAssetAsync(ResMan.GetAssetTypePath(AssetPathOff, ResMan.AssetLoadPathType.SortCharacterIcon), () =>
            {
                characterIconLoad--;
            }));
        }
        characterIconLoad--;
    }

    /// <summary>
    /// isSetup is set first so nothing below, or the setup coroutine, shows the loading overlay.
    /// </summary>
    protected override void onOpen()
    {
        isSetup = true;

        if (CardDetail == null)
        {
            CardDetail = UnityEngine.Object.Instantiate<CardDetailUI>(CardDetailPrefab);
            CardDetail.transform.parent = base.transform;
            CardDetail.transform.localPosition = Vector3.zero;
            CardDetail.transform.localScale = Vector3.one;
            CardDetail.gameObject.SetActive(false);

            // After the detail view closes, counts and ether are refreshed, and the page is
            // reloaded only if some shown card's owned count changed.
            CardDetail.OnClose = () =>
            {
                updateDestructDict();
                UpdateRedEther();
                if (UpdateCardNum())
                {
                    LoadCards(PageIndex);
                }
            };

            CardDetail.OnDragCard = OnDragDetailCard;
        }

        _searchInput.value = "";
        _searchCancelButton.gameObject.SetActive(false);

        // The active tab is drawn by swapping the buttons' normal sprites.
        if(this.StartWithCraftTab == true)
        {
            BtnCardCraft.normalSprite = BtnCardCraft.pressedSprite;
            BtnCardList.normalSprite = BtnCardList.disabledSprite;
        }
        else
        {
            BtnCardList.normalSprite = BtnCardList.pressedSprite;
            BtnCardCraft.normalSprite = BtnCardCraft.disabledSprite;
        }

        CardDetailLayer = CardDetail.gameObject.layer;
        m_SlideType = SlideType.RIGHT;

        // UIのopen.
        base.onOpen();

        // カード情報を更新.
        PageIndex = 0;
        // Both collections are created lazily on the first open and kept afterwards.
        if (AllCardObjList == null)
        {
            AllCardObjList = new List<UnityEngine.GameObject>();
            AllCardObjDict = new Dictionary<int, NguiObjs>();
        }

        updateDestructDict();

        this.IsCraft = this.StartWithCraftTab;

        // The craft-tab request applies to one open only.
        this.StartWithCraftTab = false;

        // Cards are built asynchronously, so onOpen returns before Cards exists.
        StartCoroutine(WaitForSetup());

        // 紅エーテル.
        UpdateRedEther();

        UIManager.GetInstance().CheckFirstTips(FirstTips.TipsType.CardCreate);
    }

    public override void assetBundleEnd()
    {
        base.assetBundleEnd();
        StartCoroutine(assetSetting());
    }

    /// <summary>
    /// Restores a scale of 1 and passes the per-move update on to the card bundle once it exists.
    /// </summary>
    public override void onMove()
    {
        if (base.transform.localScale.x != 1.0f)
        {
            base.transform.localScale = new Vector3(1, 1, 1);
        }

        if (Cards != null)
        {
            Cards.UpdateCardCreator();
        }
        base.onMove();
    }

    /// <summary>
    /// SwitchFilter is unhooked before Filter.Reset; WaitForSetup hooks it again after its own
    /// reset on the next open.
    /// </summary>
    protected override void onClose()
    {
        Filter.OnValidate -= SwitchFilter;
        Filter.Reset();

        Cards.DestroyAll();
        Cards = null;

        ResMan.RemoveAssetGroup(resourcePathList);

        MyPageUINew.SetEnableReloadCard();

        // UIのclose.
        base.onClose();
    }

    /// <summary>
    /// Back handling: the first request only closes an open detail view, and any request during
    /// loading is refused.
    /// </summary>
    public override bool IsGetOutOfScene(System.Action backupExec)
    {
        if (CardDetail.isActiveAndEnabled)
        {
            // カード詳細画面を閉じる
            CardDetail.CloseDefault();

            return false;
        }

        if (IsLoading)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Waits until the class icons are loaded or Global.IS_LOAD_ALLDONE is set, whichever comes
    /// first.
    /// </summary>
    IEnumerator WaitForSetup()
    {
        while (!Global.IS_LOAD_ALLDONE)
        {
            if (characterIconLoad <= 0) break;
            yield return null;
        }

        string sleevePath = string.Format("sleeve_{0}", 1);

        resourcePathList = new List<string>();
        resourcePathList.Add(ResMan.GetAssetTypePath(sleevePath, ResMan.AssetLoadPathType.SleeveTexture));
        yield return StartCoroutine(ResMan.LoadAssetGroupAsync(resourcePathList));

        SleeveOriginal.mainTexture = ResMan.LoadObject<Texture>(ResMan.GetAssetTypePath(sleevePath, ResMan.AssetLoadPathType.SleeveTexture, true));

        Cards = new DeckCardEdit.CachingCardBundle(new DeckCardEdit.CardCreator(), AllCardGrid.transform, SleeveOriginal, 0.65f);

        Cards.OnCreateCard += OnCreateEachCard;

        {
            bool isLoading = true;
            // The first 64 filtered IDs, four pages' worth, are loaded into the bundle up front
            // and hidden; only the page load below displays cards.
            var cacheList = GetFilteringIDList().Take(64).ToList();
            Cards.Load(cacheList, false, (created) =>
            {
                created.ForEach((entry) => { entry.CardObj.SetActive(false); });
                isLoading = false;
            });

            // The flag is local and captured by the load callback, so the coroutine polls it each
            // frame.
            while (isLoading)
            {
                yield return null;
            }
        }

        {
            bool isLoading = true;
            // This load runs while isSetup is still true, so it shows no overlay.
            LoadCards(0, () => isLoading = false);
            while (isLoading)
            {
                yield return null;
            }
        }

        // Snaps the first page into place without animation.
        RepositionAllList(true);

        if (isFirstLoad)
        {
            isFirstLoad = false;

            CardDetail.Initialize(CardDetailLayer);
            SetupCardShadow(CardShadow);
        }

        UpdateCardNum();

        UIManager.GetInstance().OnReadyViewScene(true);

        // The filter is hooked only after the bundle and first page exist, so a filter change
        // cannot reload before setup ends.
        Filter.Reset();
        Filter.OnValidate += SwitchFilter;

        isSetup = false;
    }

    /// <summary>
    /// Hands the bundle's objects to the grid; isImmediate snaps them instead of letting them move.
    /// </summary>
    void RepositionAllList(bool isImmediate = false)
    {
        AllCardGrid.Change(Cards.ObjectList.ToArray());
        if (isImmediate)
        {
            AllCardGrid.Immediate();
        }
    }

    /// <summary>
    /// For one frame Speed is 1 and the offset is the off-screen side opposite the move-out, so the
    /// grid jumps there; then the saved speed and a centred offset let it slide in. Progress
    /// imitates easing: each frame adds (1 - progress) * Speed, so with Speed 0.2 it reaches 0.9
    /// after 11 steps. Speed must be above 0 for the loop to end.
    /// </summary>
    IEnumerator CardAreaMoveIn(Action onFinished)
    {
        var savedSpeed = AllCardGrid.Speed;
        AllCardGrid.Speed = 1;
        switch (m_SlideType)
        {
            case SlideType.LEFT:
                AllCardGrid.Offset = GridPosOffRight;
                break;
            case SlideType.RIGHT:
                AllCardGrid.Offset = GridPosOffLeft;
                break;
            default:
                break;
        }

        yield return null;


        AllCardGrid.Speed = savedSpeed;
        AllCardGrid.Offset = GridPosOn;

        var progress = 0f;
        while ((progress += (1 - progress) * AllCardGrid.Speed) < 0.9f)
        {
            yield return null;
        }

        onFinished.Call();
    }

    /// <summary>
    /// Slides the grid off screen at its current speed, leftwards for the next page and rightwards
    /// for the previous one, and calls back once the simulated progress reaches 0.9.
    /// </summary>
    IEnumerator CardAreaMoveOut(Action onFinished)
    {
        switch (m_SlideType)
        {
            case SlideType.LEFT:
                AllCardGrid.Offset = GridPosOffLeft;
                break;
            case SlideType.RIGHT:
                AllCardGrid.Offset = GridPosOffRight;
                break;
            default:
                break;
        }

        var progress = 0f;
        while ((progress += (1 - progress) * AllCardGrid.Speed) < 0.9f)
        {
            yield return null;
        }

        onFinished.Call();
    }

    /// <summary>
    /// Unity defers Destroy to the end of the frame, so childCount stays stable while this loop
    /// runs.
    /// </summary>
    void ClearPreviousPageCardObj()
    {
        // 配列をクリアしています
        if (AllCardObjList != null)
        {
            AllCardObjList.Clear();
        }

        for (int i = 0; i < AllCardGrid.transform.childCount; i++)
        {
            var childObj = AllCardGrid.transform.GetChild(i).gameObject;
            UnityEngine.Object.Destroy(childObj);
        }

        if (AllCardObjDict != null)
        {
            AllCardObjDict.Clear();
        }
    }

    /// <summary>
    /// If a page move started, PagingContinuity keeps paging while the button is held.
    /// </summary>
    void OnNextPage(UnityEngine.GameObject g)
    {
        if (NextPage(null))
        {
            StartCoroutine(PagingContinuity(OnNextPage));
        }
    }

    void OnPreviousPage(UnityEngine.GameObject g)
    {
        if (PreviousPage(null))
        {
            StartCoroutine(PagingContinuity(OnPreviousPage));
        }
    }

    /// <summary>
    /// 次ページへ遷移する
    /// </summary>
    /// <returns>
    /// 正常に次ページへと遷移されるときtrueを返す。
    /// 逆に遷移されないときはfalseを返す。
    /// </returns>
    bool NextPage(Action onFinish = null)
    {
        // Fails while a load runs or on the last page; otherwise the page index only advances
        // after the slide-out finishes.
        if (IsLoading || PageIndex >= MaxPageIndex)
        {
            return false;
        }

        isAbleTapWhenLoading = true;
        IsLoading = true;
        m_SlideType = SlideType.LEFT;
        StartCoroutine(CardAreaMoveOut(() =>
        {
            ++PageIndex;
            StartPageLoading(onFinish);
        }));
        return true;
    }

    /// <summary>
    /// 前ページへ遷移する
    /// </summary>
    /// <returns>
    /// 正常に前ページへと遷移されるときtrueを返す。
    /// 逆に遷移されないときはfalseを返す。
    /// </returns>
    bool PreviousPage(Action onFinish = null)
    {
        // Mirrors NextPage: fails on the first page or during a load, and slides right.
        if (IsLoading || PageIndex <= 0)
        {
            return false;
        }

        isAbleTapWhenLoading = true;
        IsLoading = true;
        m_SlideType = SlideType.RIGHT;
        StartCoroutine(CardAreaMoveOut(() =>
        {
            --PageIndex;
            StartPageLoading(onFinish);
        }));
        return true;
    }

    /// <summary>
    /// Waits for the page load; if the mouse button is released first it stops, otherwise it calls
    /// the pager again, so holding a button keeps turning pages.
    /// </summary>
    IEnumerator PagingContinuity(Action<GameObject> func)
    {
        while (IsLoading)
        {
            if (Input.GetMouseButton(0) == false)
            {
                isAbleTapWhenLoading = false;
                yield break;
            }
            yield return null;
        }

        func.Call(null);
    }

    /// <summary>
    /// A right flick in the detail view steps to the previous card and a left flick to the next. At
    /// the page edge the neighbouring page is loaded and its last or first card opened; e.g. at
    /// index 0, a right flick runs PreviousPage and then opens index CountKind - 1 of the new page.
    /// The lambdas capture the variables, not their values, so the reassignments in the left-flick
    /// branch change what execNextPage does.
    /// </summary>
    private void OnDragDetailCard(Vector2 dir)
    {
        if (IsLoading)
        {
            return;
        }
        Func<int, bool> condition = (idx) => idx <= 0;
        Func<Action, bool> load = PreviousPage;
        Func<int> nextIdxAfterLoad = () => (Cards.CountKind - 1);
        Func<int, int> nextIdxWithoutLoad = (idx) => (idx - 1);

        Action execNextPage = () =>
        {
            var card = Cards.FindWithID(CardDetail.CardData.CardId);
            var i = Cards.IndexOf(card);

            if (condition(i))
            {
                if (load(() =>
                {
                    var c = Cards.FindWithIndex(nextIdxAfterLoad());
                    if (CardDetail.isActiveAndEnabled)
                    {
                        CardDetail.CloseDefault();
                        CardDetail.OnPushCardDetailOn(c.CardObj);
                    }
                    CardDetail.ViewModeEnabled = true;

                    isAbleTapWhenLoading = true;
                }))
                {
                    CardDetail.ActivateCardObjects(false);
                    isAbleTapWhenLoading = false;
                    CardDetail.ViewModeEnabled = false;
                }
            }
            else
            {
                var c = Cards.FindWithIndex(nextIdxWithoutLoad(i));
                CardDetail.CloseDefault();
                CardDetail.OnPushCardDetailOn(c.CardObj);
            }
        };

        if (dir.x >= FLICK_MARGIN)
        {
            execNextPage();
        }
        else if (dir.x <= -FLICK_MARGIN)
        {
            condition = (idx) => idx >= Cards.CountKind - 1;
            load = NextPage;
            nextIdxAfterLoad = () => 0;
            nextIdxWithoutLoad = (idx) => (idx + 1);

            execNextPage();
        }
    }

    /// <summary>
    /// Filter changes reload without a slide, staying on the page that still holds a currently
    /// shown card when there is one.
    /// </summary>
    public void SwitchFilter()
    {
        m_SlideType = SlideType.NONE;
        isAbleTapWhenLoading = false;

        updateDestructDict();

        FetchCards();
    }

    /// <summary>
    /// Ignored if the craft tab is already active or a load is running.
    /// </summary>
    void GotoCardCraft()
    {
        if (IsCraft)
        {
            return;
        }

        if (IsLoading)
        {
            return;
        }

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);

        BtnCardList.normalSprite = BtnCardList.disabledSprite;
        BtnCardCraft.normalSprite = BtnCardCraft.pressedSprite;
        IsCraft = true;
        SwitchFilter();
    }

    /// <summary>
    /// Ignored if the list tab is already active or a load is running.
    /// </summary>
    void GotoCardList()
    {
        if (!IsCraft)
        {
            return;
        }

        if (IsLoading)
        {
            return;
        }

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);

        BtnCardCraft.normalSprite = BtnCardCraft.disabledSprite;
        BtnCardList.normalSprite = BtnCardList.pressedSprite;
        IsCraft = false;
        SwitchFilter();
    }

    void CloseSellAllDialog()
    {
        SellAll.SetActive(false);
    }

    /// <summary>
    /// UpdateSellAllDialog refreshes the counts and labels before SellAll is cloned into the
    /// dialog.
    /// </summary>
    void OpenSellAllDialog()
    {
        SystemText Text = Data.SystemText;

        DialogBase dia = UIManager.GetInstance().CreateDialogClose(false);
        dia.SetSize(DialogBase.Size.M);
        dia.SetTitleLabel(Text.Get("Card_0065"));
        dia.SetButtonLayout(DialogBase.ButtonLayout.RedBtn_CancelBtn);
        dia.SetButtonText(Text.Get("Dia_CardList_001_Button"));

        // ダイアログのビューを作成する
        UpdateSellAllDialog();
        UnityEngine.GameObject view = UnityEngine.Object.Instantiate(SellAll) as UnityEngine.GameObject;
        view.SetActive(true);
        dia.SetObj(view);

        // ボタン
        dia.onPushButton1 = () => { StartDestructAll(); };
        dia.onPushButton2 = () => { SellAll.SetActive(false); dia.CloseWithoutSelect(); };
        dia.OnClose = () => { SellAll.SetActive(false); };

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
    }

    /// <summary>
    /// Counts only non-foil cards that have a nonzero ether value and more than three copies.
    /// Example: 5 copies of a rarity 2 card worth 50 ether add "2" to DestructDict, 2 to
    /// cardCount[1] and 100 to redEtherCount[1]. The owned IDs are copied into a list before
    /// iterating, and the destruct button is greyed when nothing qualifies.
    /// </summary>
    void updateDestructDict()
    {
        if (DestructDict == null)
        {
            DestructDict = new Dictionary<string, string>();
        }
        else
        {
            DestructDict.Clear();
        }

        // 値を初期化します
        for (int i = 0; i < RARITY_COUNT; i++)
        {
            cardCount[i] = 0;
            redEtherCount[i] = 0;
        }

        IList<int> cardIDList = new List<int>(GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Keys);

        var cardMaster = CardMaster.GetInstance();

        for (int idx = 0; idx < cardIDList.Count; idx++)
        {
            int cardID = cardIDList[idx];
            int cardNum = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[cardID];

            var cardMasterParam = cardMaster.GetCardParameterFromId(cardID);

            bool cantSell = cardMasterParam.UseRedEther == 0 && cardMasterParam.GetRedEther == 0;

            int rarity = cardMasterParam.Rarity;

            if (cardNum > SELL_ALL_CARD_LIMIT && cardMasterParam.IsFoil == false && !cantSell)
            {
                int tmpCardNum = (cardNum - SELL_ALL_CARD_LIMIT);
                DestructDict.Add(cardID.ToString(), tmpCardNum.ToString());

                cardCount[rarity - 1] += tmpCardNum;
                redEtherCount[rarity - 1] += tmpCardNum * cardMasterParam.GetRedEther;
            }
        }

        cardIDList = null;

        // 何も一括分解できる対象がなければ一括分解ボタンを押下できないようにする
        UIManager.SetObjectToGrey(BtnSellAll, DestructDict.Count == 0);
    }

    /// <summary>
    /// Row i shows rarity 4 - i, so row 0 reads key "Card_Rarity_0004" and count index 3; the ether
    /// total sums all rarities.
    /// </summary>
    void UpdateSellAllDialog()
    {
        // 表示情報を更新するときに、アセットバンドルも更新しておく
        StartCoroutine(assetSetting());

        updateDestructDict();

        SystemText Text = Data.SystemText;
        int redEtherNum = 0;
        for (int i = 0; i < RARITY_COUNT; i++)
        {
            // レアリティで降順に出す
            SellAllDialogObjs[i].labels[0].text = Text.Get("Card_Rarity_000" + (RARITY_COUNT - i));
            SellAllDialogObjs[i].labels[1].text = Text.Get("Card_0047", new string[] { cardCount[(RARITY_COUNT - 1) - i].ToString() });
            SellAllDialogObjs[i].labels[2].text = Text.Get("Card_0095", new string[] { redEtherCount[(RARITY_COUNT - 1) - i].ToString() });
            redEtherNum += redEtherCount[i];
        }

        LabelsValueSell[0].text = Text.Get("Card_0079", new string[] { redEtherNum.ToString() });
        LabelsValueSell[1].text = PlayerStaticData.UserRedEtherCount.ToString();
        LabelsValueSell[2].text = Text.Get("Card_0094", new string[] { (PlayerStaticData.UserRedEtherCount + redEtherNum).ToString() });
    }

    /// <summary>
    /// The CardMake component must sit on this game object; each sold card's shown count is
    /// refreshed as it goes, and ether, surplus and counts are refreshed when it closes.
    /// </summary>
    void StartDestructAll()
    {
        CardMake cardMake = base.gameObject.GetComponent<CardMake>();
        cardMake.OnCardSellId = (cardId) =>
        {
            if (AllCardObjDict.ContainsKey(cardId))
            {
                AllCardObjDict[cardId].labels[5].text = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[cardId].ToString();
            }
        };
        cardMake.OnClose = () => { UpdateRedEther(); updateDestructDict(); UpdateCardNum(); };
        cardMake.StartDestructAll(DestructDict);
        SellAll.SetActive(false);
    }

    /// <summary>
    /// Loads the tone-effect material, assigns the named shader and puts it on the shadow texture;
    /// a missing material or shader trips an assert.
    /// </summary>
    void SetupCardShadow(UnityEngine.GameObject shadow)
    {
        var shadowTexture = shadow.GetComponent<UITexture>();
        if (null == shadowTexture)
        {
            Toolbox.DebugManager.Log("Error : CardCraftUI::SetupCardShadow() - There is no UITexture component");
            return;
        }

        StartCoroutine(ResMan.LoadAssetAsync(ResMan.GetAssetTypePath("SelectiveToneEffectGrab",
            ResMan.AssetLoadPathType.CardFrameMaterialPlus),
            () =>
              {
                  var shadowOriginal = ResMan.LoadObject(ResMan.GetAssetTypePath("SelectiveToneEffectGrab",
                      ResMan.AssetLoadPathType.CardFrameMaterialPlus, true)) as Material;
                  if (null != shadowOriginal)
                  {
                      Shader srcShader = Shader.Find("Wizard/Post Effect/Selective ToneEffect Grab");
                      if (null != srcShader)
                      {
                          shadowOriginal.shader = srcShader;
                          shadowTexture.material = shadowOriginal;
                      }
                      else
                      {
                          Debug.Assert(false);
                      }
                  }
                  else
                  {
                      Debug.Assert(false);
                  }
              }));
    }

    /// <summary>
    /// Cards missing from the owned data count as 0 because TryGetValue leaves its out value at
    /// default. Returns true if any shown card's count changed, which the detail view uses to
    /// decide on a reload.
    /// </summary>
    bool UpdateCardNum()
    {
        bool hasDiff = false;
        for (int i = 0; i < Cards.CountKind; ++i)
        {
            int num = 0;

            var card = Cards.FindWithIndex(i);

            GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().TryGetValue(card.ids, out num);

            hasDiff = hasDiff || (card.cardNum != num);

            card.cardNum = num;
            SetCardNum(card.CardObj, num);
        }

        return hasDiff;
    }

    /// <summary>
    /// Needs a "CardNumLabel" child, and in craft mode a "CardBg" child. In craft mode a "shadow"
    /// child is added once and found by name on later calls, shown only at zero copies, while the
    /// count label and background show only when owned.
    /// </summary>
    void SetCardNum(GameObject card, int num)
    {
        string ShadowName = "shadow";
        
        Transform NumLabelT = card.transform.FindChild("CardNumLabel");
        UILabel NumLabel = NumLabelT.GetComponent<UILabel>();

        NumLabel.text = num.ToString();

        if (IsCraft)
        {
            GameObject Shadow;

            Transform Shadow_T = card.transform.FindChild(ShadowName);
            if (Shadow_T != null)
            {
                Shadow = Shadow_T.gameObject;
            }
            else
            {
                Shadow = NGUITools.AddChild(card, CardShadow);
                Shadow.name = ShadowName;
            }
            Shadow.SetActive(num == 0);

            // カード個数ラベル
            NumLabelT.gameObject.SetActive(num > 0);

            // ゲット済みセット
            Transform CBT = card.transform.FindChild("CardBg");
            CBT.gameObject.SetActive(num > 0);
        }
    }

    /// <summary>
    /// Compared per drag event: a rightward delta of 70 or more goes to the previous page, a
    /// leftward one to the next page. Assigned with =, so it replaces any earlier drag handler.
    /// </summary>
    void SetObjectAsFlicker(GameObject o)
    {
        UIEventListener.Get(o).onDrag = (g, d) =>
        {
            if (d.x >= FLICK_MARGIN)
            {
                OnPreviousPage(o);
            }
            else if(d.x <= -FLICK_MARGIN)
            {
                OnNextPage(o);
            }
        };
    }

    /// <summary>
    /// Must be called before the screen opens, since onOpen reads the flag.
    /// </summary>
    public static void StartWithCraft(UnityEngine.GameObject o)
    {
        var ui = o.GetComponent<CardAllListUI>(); 
        ui.StartWithCraftTab = true;
    }

    /// <summary>
    /// ページ読み込みを開始する
    /// </summary>
    void StartPageLoading(Action onFinish = null)
    {
        IsLoading = true;

        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);

            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_DECK_CARD_MOVE_OUT);
            GameMgr.GetIns().GetSoundMgrIns().StopSe(Se.TYPE.SYS_CARDLIST_REVERSE, 0f);

            LoadCards(PageIndex, onFinish);
        }
    }

    void UpdateRedEther()
    {
        RedEtherLabel.text = PlayerStaticData.UserRedEtherCount.ToString();
    }

    /// <summary>
    /// Example: 40 IDs and page 2 give MaxPageIndex (40-1)/16 = 2 and load IDs 32 to 39.
    /// OnCreateSleeve runs at the sleeve stage; at the end OnCreateCard clears IsLoading before
    /// onFinish, so callbacks such as PagingContinuity and detail flicks see loading finished.
    /// </summary>
    void LoadCards(int page, Action onFinish = null)
    {
        var list = GetFilteringIDList();
        
        MaxPageIndex = (list.Count-1) / CardNumPerPage;

        IsLoading = true;

        {
            PageIndex = page;

            var idList = list.Skip(page * CardNumPerPage).Take(CardNumPerPage).ToList();

            Cards.CreateCards(idList, null, true, true, OnCreateSleeve, () => { OnCreateCard(); onFinish.Call(); });
        }
    }

    void FetchCards(Action onFinish = null)
    {
        LoadCards(FindCurrentPage(), onFinish);
    }

    /// <summary>
    /// Scans the filtered list page by page from 0 and returns the first page holding any ID now in
    /// the bundle, or 0 if there is none or the bundle is empty. Example: a filter change moves a
    /// shown card to index 20, so page 1 is returned.
    /// </summary>
    int FindCurrentPage()
    {
        if(Cards == null || (Cards.CountKind == 0))
        {
            return 0;
        }

        var list = GetFilteringIDList();

        int count = list.Count;
        MaxPageIndex = (list.Count-1) / CardNumPerPage;

        int page = 0;

        bool found = false;

        bool loopEnd = false;

        List<int> ids = new List<int>();

        page = 0;

        for (; ; )
        {
            ids.Clear();

            for (int i = 0; i < CardNumPerPage; i++)
            {
                var idx = page * CardNumPerPage + i;

                if (idx >= count)
                {
                    loopEnd = true;
                    break;
                }

                ids.Add(list[idx]);

                for(int c = 0; c < Cards.CountKind; ++c)
                {
                    found = found || (Cards.FindWithIndex(c).ids == list[idx]);
                }
            }

            if (found || loopEnd)
            {
                break;
            }

            page++;

        }

        if (found)
        {
            return page;
        }
        return 0;
    }

    /// <summary>
    /// The base filter asks for craftable cards, uses an ownership value of 1 on the list tab and 0
    /// on the craft tab, and uses the search text as the word; the FilterController then adds its
    /// own settings.
    /// </summary>
    List<int> GetFilteringIDList()
    {
        var filter = new global::UIBase_CardManager.FilterParameter
        {
            // カードマスターパラメータ(充足下限)
            Craftable = 1,
            Own = IsCraft ? 0 : 1,
            Word = _searchInput.value,
        };
        filter = Filter.GetFilterParameter(filter);

        return UIManager.GetInstance().getUIBase_CardManager().SelectAllCardIDInConditionMask(filter).ToList();
    }

    /// <summary>
    /// Runs before the cards finish: the label is 1-based (PageIndex 0 with MaxPageIndex 2 reads
    /// "Page 1/3"), each page button or its grayout is shown, and the page slides in unless the
    /// change came from a filter.
    /// </summary>
    void OnCreateSleeve()
    {
        // ボタンの状況を更新する

        PageLabel.text = "Page " + (PageIndex + 1) + "/" + (MaxPageIndex + 1);
        bool NextCanOpen = (PageIndex + 1) <= MaxPageIndex;
        bool PrevCanOpen = (PageIndex - 1) >= 0;

        BtnNextPage.gameObject.SetActive(NextCanOpen);
        BtnPrevPage.gameObject.SetActive(PrevCanOpen);

        BtnNextPageGrayout.gameObject.SetActive(!NextCanOpen);
        BtnPrevPageGrayout.gameObject.SetActive(!PrevCanOpen);

        NoCardLabel.gameObject.SetActive(Cards.CountKind <= 0);

        RepositionAllList(false);

        if (m_SlideType != SlideType.NONE)
        {
            StartCoroutine(CardAreaMoveIn(null));
        }
    }

    /// <summary>
    /// Refreshes counts, snaps the grid and ends the loading state.
    /// </summary>
    void OnCreateCard()
    {
        UpdateCardNum();

        RepositionAllList(true);

        IsLoading = false;
    }

    /// <summary>
    /// The collider matches the card texture's size with a depth of 1 so taps and drags reach it; a
    /// click opens the detail view.
    /// </summary>
    void OnCreateEachCard(DeckCardEdit.CardObject card)
    {
        var collider = card.CardObj.AddComponent<BoxCollider>();
        var ui = card.CardObj.GetComponent<UITexture>();
        var cs = (Vector3)ui.localSize;
        cs.z = 1;
        collider.size = cs;

        SetObjectAsFlicker(card.CardObj);

        UIEventListener.Get(card.CardObj).onClick = CardDetail.OnPushCardDetailOn;

        card.ResetMaterial();
    }

    /// <summary>
    /// The input value is set before SwitchFilter because GetFilteringIDList reads the word from
    /// it.
    /// </summary>
    void SearchApply(string word)
    {
        _searchInput.RemoveFocus();
        _searchCancelButton.gameObject.SetActive(word.Length > 0);

        _searchInput.value = word;

        this.SwitchFilter();
    }
}
