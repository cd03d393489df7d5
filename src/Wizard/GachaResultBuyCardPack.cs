/*
 * Shows the cards obtained from a gacha pack as pages of up to two rows, one rarity per row, with
 * the count of each card drawn on it. Init removes duplicate cards while counting them, orders the
 * rest by rarity and by the card manager's ID order, and splits them into pages. ViewCardList
 * shows a page from the per-page cache or loads it through the UI manager, and each shown page can
 * start a background load of the next one. Paging by button or flick is blocked while the center
 * loading screen is up, before that first background load ends, or while card details are open.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Cute;
using UnityEngine;

namespace Wizard
{
  public class GachaResultBuyCardPack : UIBase
  {
    public bool IsLoading { get; private set; }                 // 画像読み込み中フラグ

    /// <summary>
    /// At most two rows per page; because each rarity starts a new row, a page never holds more
    /// than two rarities, which the layout in AddCardObjToGrid relies on.
    /// </summary>
    private const int MAX_ROW_IN_PAGE = 2;                      // ページ内の行数※NGUIゲームオブジェクト構造物で２固定となっているので）

    private const float CARD_SCALE = 0.55f;

    // レアリティ定数
    private const int RARELITY_LEGENDARY = 4;
    private const int RARELITY_GOLD = 3;
    private const int RARELITY_SILVER = 2;
    private const int RARELITY_BRONZE = 1;

    // Index(レアリティ値) = Value(列数上限)
    private readonly int[] MAX_COLUMN_RARELITY = { 8, 8, 8, 8 }; // ※表示はUIの都合上、8列より多くは表示できない

    // グリッドローカル座標（ずれ調整）
    private readonly Vector3 GRID_LOCAL_POSITION = Vector3.up * -6;
    private readonly Vector3 GRID_ONLY_ONE_LOCAL_POSITION = Vector3.up * -15;

    // ガチャパック一覧（リストの中にページ単位でガチャパックのリストが入っている）
    private List<List<CardPack>> m_CardPackListPerPage = new List<List<CardPack>>();

    // ローディング済みページ一覧（データを保持しておいて、ページAへ移動後再度戻ってきたとき、ローディングをする必要が無くなる）
    private Dictionary<int, List<UIBase_CardManager.CardObjData>> m_Page_LoadedCard_Dictionary = new Dictionary<int, List<UIBase_CardManager.CardObjData>>();

    // キー:カードID,バリュー:そのカードIDのカード取得枚数
    private Dictionary<int, int> m_CardId_Num_Dictionary = new Dictionary<int, int>();

    // ロードしたアセットパス
    private List<string> m_LoadedAssetPathList = new List<string>();
    /// <summary>
    /// Collects the asset paths of every page loaded so far, moved out of the shared resource
    /// manager lists after each load.
    /// </summary>
    public List<string> _loadedAssetPathList
    {
      get { return this.m_LoadedAssetPathList; }
    }

    #region //////////　UIGameObject //////////
    [SerializeField]
    private UIButton m_buttonNext;
    [SerializeField]
    private UIButton m_buttonPrev;
    [SerializeField]
    private UIGrid gridLegendary;
    [SerializeField]
    private UIGrid gridGold;
    [SerializeField]
    private UIGrid gridSilver;
    [SerializeField]
    private UIGrid gridBronze;
    [SerializeField]
    private GameObject cardObjPool;
    [SerializeField]
    private GameObject parentLegendary;
    [SerializeField]
    private GameObject parentGold;
    [SerializeField]
    private GameObject parentSilver;
    [SerializeField]
    private GameObject parentBronze;
    [SerializeField]
    private UILabel labelLegendary;
    [SerializeField]
    private UILabel labelGold;
    [SerializeField]
    private UILabel labelSilver;
    [SerializeField]
    private UILabel labelBronze;

    [SerializeField]
    private GameObject m_RarityParentRow1;// レアリティ表示（アイコンとテキスト）の親の奴
    [SerializeField]
    private GameObject m_RarityParentRow2;

    [SerializeField]
    private UIToggle m_IndicatorBase;
    private List<UIToggle> m_IndicaatorList = new List<UIToggle>();
    #endregion

    // 現在ページ
    private int currentPage;

    // カード詳細UI（コンポーネント取得オブジェクトの代入用）
    private CardDetailUI m_cardDetailUI;

    // 初期ロードフラグ
    private bool m_isInitLoadFinish;

    // センターローディングフラグ
    private bool m_isCenterLoading;

    #region //////////　Mono system起動派生（MonoBehaviour）//////////

    // Update is called once per frame
    void Update()
    {
      // センターローディング中は実行しない
      if (this.m_isCenterLoading) { return; }

      // Set only by the callback of the first background load, so with a single page flicks and
      // buttons stay ignored.
      if (!this.m_isInitLoadFinish) { return; }

      if (GameMgr.GetIns().GetInputMgrIns().IsFlick())
      {
        // A leftward flick moves to the next page, any other flick to the previous one.
        if (GameMgr.GetIns().GetInputMgrIns().GetFlickVec().x < 0)
        {
          OnNextButton();
        }
        else
        {
          OnPrevButton();
        }
      }
    }
    #endregion

    /// <summary>
    /// Cards repeated in the pack are kept once and counted; a pack A, B, A gives counts A:2, B:1
    /// and the list A, B, as counts add to what the dictionary already holds.
    /// </summary>
    public void Init(List<CardPack> cardPackList, CardDetailUI cardDetailUI)
    {
      m_cardDetailUI = cardDetailUI;

      // 重複を削除したカードリスト
      List<CardPack> noDuplicateCardList = new List<CardPack>();

      for (int i = 0; i < cardPackList.Count; i++)
      {
        int cardId = cardPackList[i].card_id;
        if (this.m_CardId_Num_Dictionary.ContainsKey(cardId))
        {
          this.m_CardId_Num_Dictionary[cardId]++;
        }
        else
        {
          this.m_CardId_Num_Dictionary.Add(cardId, 1);
          noDuplicateCardList.Add(cardPackList[i]);
        }
      }

      // カードリストリストを、ページ分けの設定をして、レアリティ分けに渡す（UIの関係でレアリティごとにグリッドが分かれています。）
      List<CardPack> dividEachRarityList = new List<CardPack>();

      // レアリティごとに４つに分けてそれぞれソートする
      dividEachRarityList.AddRange(this.SortCardList(noDuplicateCardList.FindAll(m => m.rarity == RARELITY_LEGENDARY)));
      dividEachRarityList.AddRange(this.SortCardList(noDuplicateCardList.FindAll(m => m.rarity == RARELITY_GOLD)));
      dividEachRarityList.AddRange(this.SortCardList(noDuplicateCardList.FindAll(m => m.rarity == RARELITY_SILVER)));
      dividEachRarityList.AddRange(this.SortCardList(noDuplicateCardList.FindAll(m => m.rarity == RARELITY_BRONZE)));
      // Legendary, gold, silver and bronze groups are joined in that order, which the page split
      // needs, since it opens a new row each time the rarity changes.
      DividCardListEachPages(dividEachRarityList);

      GameObject indicatorParent = this.m_IndicatorBase.transform.parent.gameObject;
      // One indicator toggle per page: the base toggle serves page 1 and a clone is added for each
      // further page; a single page hides the indicator bar.
      if (m_CardPackListPerPage.Count <= 1)
      {
        indicatorParent.SetActive(false);
      }
      else
      {
        indicatorParent.SetActive(true);
        this.m_IndicaatorList.Add(this.m_IndicatorBase);
        for (int i = 1; i < this.m_CardPackListPerPage.Count; i++)
        {
          this.m_IndicaatorList.Add(NGUITools.AddChild(indicatorParent, this.m_IndicatorBase.gameObject).GetComponent<UIToggle>());
        }
        indicatorParent.GetComponent<UIGrid>().Reposition();
      }
    }

    // カードリストを取得してから、表示するOpen時や、カードリストのローディング中のOpen時、呼ばれる
    public IEnumerator ViewCardList(int page)
    {
      // Page is one-based; the indicator list is indexed with page - 1.
      this.currentPage = page;

      if (page > 1) { this.m_buttonPrev.gameObject.SetActive(true); }          // ページが２以上の時「前のページへ」ボタン表示
      else { this.m_buttonPrev.gameObject.SetActive(false); }

      if (page < m_CardPackListPerPage.Count) { this.m_buttonNext.gameObject.SetActive(true); }// ページがガチャパックリストの上限未満の時「次のページへ」表示
      else { this.m_buttonNext.gameObject.SetActive(false); }

      // ページインジケータ更新
      if (this.m_IndicaatorList.Count > 1)
      {
        this.m_IndicaatorList[page - 1].value = true;
      }

      // 全グリッドからオブジェクトをプールへ戻す（戻してから追加する）
      this.RemoveCardObjFromGrid(gridLegendary);
      this.RemoveCardObjFromGrid(gridGold);
      this.RemoveCardObjFromGrid(gridSilver);
      this.RemoveCardObjFromGrid(gridBronze);

      // Three cases: the page is cached; another load is running, so the center loading screen
      // shows until it ends; or the page is loaded now and shown when done.
      if (this.m_Page_LoadedCard_Dictionary.ContainsKey(page))
      {
        this.CompleteLoadCard();
      }
      else if (IsLoading)// 違うページで、ローディング中の場合、ローディング処理が終わるまで、ローディング表示をする。
      {
        this.SetCenterLoading(true);

        // ラベル非表示（中央ローディング画面のとき）
        this.labelLegendary.gameObject.SetActive(false);
        this.labelGold.gameObject.SetActive(false);
        this.labelSilver.gameObject.SetActive(false);
        this.labelBronze.gameObject.SetActive(false);

        while (IsLoading) { yield return null; }
        this.CompleteLoadCard();
      }
      else
      {
        yield return this.StartCoroutine(this.LoadCardList(page, this.CompleteLoadCard));
      }
    }

    // カード表示（ページ単位で）
    private void CompleteLoadCard()
    {
      this.AddCardObjToGrid(m_Page_LoadedCard_Dictionary[this.currentPage]);
      this.SetCenterLoading(false);

      // Prefetches the next page only while pages have been loaded in order up to the current one;
      // after viewing page 1, page 2 loads, and viewing page 2 then starts page 3.
      int addPage = this.currentPage + 1;
      if (!this.IsLoading && m_Page_LoadedCard_Dictionary.Count < m_CardPackListPerPage.Count && m_Page_LoadedCard_Dictionary.Count == this.currentPage)
      {
        this.StartCoroutine(this.LoadCardList(addPage, () => { m_isInitLoadFinish = true; }));// 裏でページ単位でローディング
      }
    }

    private IEnumerator LoadCardList(int page, System.Action callback = null)
    {
      // 読み込み済みならコールバックのみ
      if (this.m_Page_LoadedCard_Dictionary.ContainsKey(page))
      {
        callback.Call();
        yield break;
      }

      this.IsLoading = true;

      // Card IDs for this page come from the split list, whose index is page - 1.
      List<int> idList = this.m_CardPackListPerPage[page - 1].ConvertAll(conv => conv.card_id);

      yield return null;
      UIManager.GetInstance().CardLoadGachaPack(this.gameObject, idList, 24, true);
      // Waits until the card manager reports its objects created and all assets ready.
      while (!(UIManager.GetInstance().getUIBase_CardManager().getCreateEndFlag() && UIManager.GetInstance().getUIBase_CardManager().isAssetAllReady))
      {
        yield return null;
      }

      List<UIBase_CardManager.CardObjData> tempCardList = UIManager.GetInstance().getCardList2DObjs();
      this.m_Page_LoadedCard_Dictionary.Add(page, tempCardList);

      // ロード済みアセットパスをコピー
      this.m_LoadedAssetPathList.AddRange(Cute.Toolbox.ResourcesManager.CardListAssetPathList);
      // ロード済みアセットパスリストクリア
      Cute.Toolbox.ResourcesManager.CardListAssetPathList.Clear();
      //カード画像のロード済みアセットパスも全部クリアする
      Cute.Toolbox.ResourcesManager.Card2DAssetPathList.Clear();

      for (int i = 0; i < tempCardList.Count; i++)
      {
        GameObject obj = tempCardList[i].CardObj;

        NguiObjs nguiobj = obj.GetComponent<NguiObjs>();
        // Label 5 shows how many of this card the pack held; the ID is always in the count
        // dictionary because pages are built from counted cards.
        nguiobj.labels[5].text = this.m_CardId_Num_Dictionary[tempCardList[i].ids].ToString();//カード取得枚数

        // The collider is sized to the card texture so a tap anywhere on the card opens its
        // details.
        obj.AddComponent<BoxCollider>().size = (Vector3)obj.GetComponent<UITexture>().localSize;

        UIEventListener.Get(obj).onClick = this.m_cardDetailUI.OnPushCardDetailOn;
        obj.transform.parent = this.cardObjPool.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(false);
        obj.SetActive(true);
      }
      this.IsLoading = false;

      callback.Call();
    }

    //　ローディング中であることを明示できるように中央ローディング画面を表示する。
    private void SetCenterLoading(bool isVisible)
    {
      // This flag blocks Update and both paging buttons until loading ends.
      this.m_isCenterLoading = isVisible;

      if (isVisible)
      {
        UIManager.GetInstance().createInSceneCenterLoading(false, false, true);
      }
      else
      {
        UIManager.GetInstance().closeInSceneCenterLoading(true);
      }
    }

    //　次のリストへカードリストを更新・・・ボタンを押したとき
    public void OnNextButton()
    {
      // センターローディング中は実行しない
      if (this.m_isCenterLoading) { return; }

      // カードリスト取得完了するまで実行しない
      if (!this.m_isInitLoadFinish) { return; }

      if (this.m_cardDetailUI.GetIsDetailOn()) { return; } // 詳細UI表示中は実行しない

      if (this.currentPage < this.m_CardPackListPerPage.Count)
      {
        // The compound assignment advances currentPage before ViewCardList, which then assigns the
        // same value.
        this.StartCoroutine(this.ViewCardList(this.currentPage += 1));
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
      }
    }

    //　前のリストへカードリストを更新・・・ボタンを押したとき
    public void OnPrevButton()
    {
      // センターローディング中は実行しない
      if (this.m_isCenterLoading) { return; }

      // カードリスト取得完了するまで実行しない
      if (!this.m_isInitLoadFinish) { return; }

      if (this.m_cardDetailUI.GetIsDetailOn()) { return; } // 詳細UI表示中は実行しない

      if (this.currentPage > 1)
      {
        this.StartCoroutine(this.ViewCardList(this.currentPage -= 1));
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SLIDE_BTN);
      }
    }

    // ソート処理（カードマネージャーのID並び順に合わせる）
    private List<CardPack> SortCardList(List<CardPack> cardList)
    {
      // The manager sorts bare IDs, and each is mapped back to its pack; duplicates were removed
      // earlier, so each ID finds exactly one pack.
      var list = cardList.ConvertAll(conv => conv.card_id);
      list = UIManager.GetInstance().getUIBase_CardManager().SortIDList(list);
      cardList = list.ConvertAll(conv => cardList.Find(find => find.card_id == conv));
      return cardList;
    }

    // ガチャパックリスト・・・引数はソート済みをすごく注意。。。
    private void DividCardListEachPages(List<CardPack> cardPackList)
    {
      List<CardPack> tempList = new List<CardPack>();
      // Needs at least one card, since the first rarity is read before the loop.
      int crarity = cardPackList[0].rarity;
      int row = 1;
      int column = 1;
      for (int i = 0; i < cardPackList.Count; i++)
      {
        // Rarities beyond the column table are skipped.
        if (cardPackList[i].rarity > this.MAX_COLUMN_RARELITY.Length) { continue; }// 万が一抜けてたら読み込まない

        if (crarity != cardPackList[i].rarity)// レアリティ違いなら（次なら）
        {
          column = 1;
          row++;
          crarity = cardPackList[i].rarity;
        }
        else
        {
          column++;
          // Example with 3 gold, 10 silver, 2 bronze: gold fills row 1, silver starts row 2, the
          // ninth silver passes 8 columns and starts page 2, whose row 1 holds the last 2 silver
          // and row 2 the bronze.
          if (column > this.MAX_COLUMN_RARELITY[crarity - 1])// レアリティ条件に合わせた列のチェック
          {
            column = 1;
            row++;
          }
        }

        // A third row opens a new page, and the card that caused it becomes that page's first.
        if (row > MAX_ROW_IN_PAGE)
        {
          row = 1;
          this.m_CardPackListPerPage.Add(tempList);
          tempList = new List<CardPack>();
          tempList.Add(cardPackList[i]);
        }
        else
        {
          tempList.Add(cardPackList[i]);
        }
      }
      if (tempList.Count > 0) { this.m_CardPackListPerPage.Add(tempList); }// 通常終了時、データ残りあったら、最後のページにする
    }

    // グリッドの中身をObjectPollに移動（Destroyしない）
    private void RemoveCardObjFromGrid(UIGrid gridObj)
    {
      List<Transform> list = gridObj.GetChildList();

      for (int i = 0; i < list.Count; i++)
      {
        // Cards are reparented to the pool rather than destroyed so cached pages can reuse them.
        list[i].transform.parent = this.cardObjPool.transform;
        list[i].transform.localPosition = Vector3.zero;
      }
    }

    // グリッドにカード追加・・・引数は、全カード
    private void AddCardObjToGrid(List<UIBase_CardManager.CardObjData> cardObjList)
    {
      bool bronze = false;
      bool silver = false;
      bool gold = false;
      bool legendary = false;

      for (int i = 0; i < cardObjList.Count; i++)
      {
        // Rarity is looked up from the data manager by card ID; a card with any other rarity joins
        // no grid and is only activated.
        int rarity = GameMgr.GetIns().GetDataMgrIns().GetAllPrm(cardObjList[i].ids).GetRarity();
        UnityEngine.GameObject obj = cardObjList[i].CardObj;
        switch (rarity)
        {
          case RARELITY_BRONZE:
            bronze = true;
            this.gridBronze.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one * CARD_SCALE;
            break;
          case RARELITY_SILVER:
            silver = true;
            this.gridSilver.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one * CARD_SCALE;
            break;
          case RARELITY_GOLD:
            gold = true;
            this.gridGold.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one * CARD_SCALE;
            break;
          case RARELITY_LEGENDARY:
            legendary = true;
            this.gridLegendary.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one * CARD_SCALE;
            break;
        }
        // One unit toward the camera, so the card draws in front.
        obj.transform.localPosition += Vector3.back;// カードより手前に表示
        obj.SetActive(true);
      }

      SystemText text = Data.SystemText;
      // Only labels for rarities on this page are shown, with their text fetched from the system
      // text table.
      this.labelLegendary.gameObject.SetActive(legendary);
      if (legendary) { this.labelLegendary.text = text.Get("Card_Rarity_0004"); }
      this.labelGold.gameObject.SetActive(gold);
      if (gold) { this.labelGold.text = text.Get("Card_Rarity_0003"); }
      this.labelSilver.gameObject.SetActive(silver);
      if (silver) { this.labelSilver.text = text.Get("Card_Rarity_0002"); }
      this.labelBronze.gameObject.SetActive(bronze);
      if (bronze) { this.labelBronze.text = text.Get("Card_Rarity_0001"); }

      UIGrid currentGrid = null;
      // The highest rarity on the page goes in row 1.
      if (legendary)
      {
        this.parentLegendary.transform.parent = this.m_RarityParentRow1.transform;
        this.parentLegendary.transform.localPosition = Vector3.zero;
        currentGrid = this.gridLegendary;
      }
      else if (gold)
      {
        this.parentGold.transform.parent = this.m_RarityParentRow1.transform;
        this.parentGold.transform.localPosition = Vector3.zero;
        currentGrid = this.gridGold;
      }
      else if (silver)
      {
        this.parentSilver.transform.parent = this.m_RarityParentRow1.transform;
        this.parentSilver.transform.localPosition = Vector3.zero;
        currentGrid = this.gridSilver;
      }
      else
      {
        this.parentBronze.transform.parent = this.m_RarityParentRow1.transform;
        this.parentBronze.transform.localPosition = Vector3.zero;
        currentGrid = this.gridBronze;
      }

      // With two rarities, the lower one goes in row 2 and both grids get the shared offset; gold
      // with bronze puts gold in row 1, bronze in row 2.
      if ((bronze && silver) || (bronze && gold) || (bronze && legendary))
      {
        this.parentBronze.transform.parent = this.m_RarityParentRow2.transform;
        this.parentBronze.transform.localPosition = Vector3.zero;

        currentGrid.transform.localPosition = GRID_LOCAL_POSITION;
        this.gridBronze.transform.localPosition = GRID_LOCAL_POSITION;
      }
      else if ((silver && gold) || (silver && legendary))
      {
        this.parentSilver.transform.parent = this.m_RarityParentRow2.transform;
        this.parentSilver.transform.localPosition = Vector3.zero;

        currentGrid.transform.localPosition = GRID_LOCAL_POSITION;
        this.gridSilver.transform.localPosition = GRID_LOCAL_POSITION;
      }
      else if (gold && legendary)
      {
        this.parentGold.transform.parent = this.m_RarityParentRow2.transform;
        this.parentGold.transform.localPosition = Vector3.zero;

        currentGrid.transform.localPosition = GRID_LOCAL_POSITION;
        this.gridGold.transform.localPosition = GRID_LOCAL_POSITION;
      }
      else
      {
        // A single rarity uses its own, lower offset.
        currentGrid.transform.localPosition = GRID_ONLY_ONE_LOCAL_POSITION;
      }
    }
  }
}
