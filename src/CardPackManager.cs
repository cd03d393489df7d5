/*
 * Plays a card-pack opening sequence in a 3D view and lets the player reveal the drawn cards one
 * page at a time. Init caches scene objects and binds the buttons. StartInstantiateCardPack resets
 * state and loads the pack assets, and loadNextPage builds card objects for up to eight cards per
 * page. RunGachaAnim is a step machine driven by animCnt: timed Invoke calls and taps seen in
 * Update move it through box opening, dealing, swipe-to-open, the result layout and the next page.
 * Swiped cards go from raycasts into a queue that a coroutine drains, and Skip or the final OK
 * press disposes everything once two flags report that page loading and hide tweens are done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardPackManager : MonoBehaviour
{
    //3D
    int layer_Gacha = 18;

    /// <summary>
    /// Local camera position for viewing dealt cards. Its x of 9600 is the same centre that
    /// SetCardPosFirst, SetCardPosResult and OpenCard lay cards around, and InitCameraPos snaps the
    /// camera back here after a shake.
    /// </summary>
    readonly Vector3 POSITION_CARDVIEW_CAMERA = new Vector3(9600f, 92f, -2900f);

    private InputMgr m_InputMgrIns;
    private EffectMgr m_EfcMgrIns;
    //set asset
    [HideInInspector]
    public GameObject CardPackParent = null;
    /// <summary>
    /// Every loaded card object in load order, so a card's CharIdx index is its slot here.
    /// loadNextPage appends later pages, and SetCardAnimList nulls the slots of pages already
    /// shown.
    /// </summary>
    IList<GameObject> m_CardPackList = null;
    /// <summary>
    /// Cards of the page now on screen, at most DRAW_NUM. m_CardPosList and m_CardRotList are
    /// indexed in step with it.
    /// </summary>
    IList<GameObject> m_CardAnimList = null;
    /// <summary>
    /// CharIdx indices of cards opened on the current page. When its count reaches the page size,
    /// OpenCard moves the sequence on.
    /// </summary>
    IList<int> m_CardOpenList = null;
    IList<Vector3> m_CardPosList = null;
    IList<Vector3> m_CardRotList = null;
    /// <summary>
    /// Rarity per card, indexed by the same global index as CharIdx. Values 2 to 4 get a stay
    /// effect and a stronger open animation, and 1 gets the plain animation.
    /// </summary>
    IList<int> m_RarityList = null;

    /// <summary>
    /// Cost, life, attack and name objects per card, by global index. Life and attack entries are
    /// null for cards whose CharaType is not NORMAL, so every reader null-checks them.
    /// </summary>
    IList<GameObject> m_CostIconList = null;
    IList<GameObject> m_LifeIconList = null;
    IList<GameObject> m_AtkIconList = null;
    IList<GameObject> m_NameLabelList = null;

    /// <summary>
    /// Largest number of cards dealt onto the screen per page. It also tells the first page apart,
    /// because m_CardPackList.Count stays at or below it until a second page is loaded.
    /// </summary>
    const int DRAW_NUM = 8;
    /// <summary>
    /// Sentinel step set by Skip and by the final OK. Update has no case for it and
    /// OpenCardList_Coroutine stops, so taps no longer drive the sequence.
    /// </summary>
    const int ANIM_CNT_NONE = 100;
    /// <summary>
    /// Number of equal steps a drag between two frames is split into for raycasting, so a fast
    /// swipe still hits the cards it passes over.
    /// </summary>
    const int CARD_TOUCH_POS_DIV_CNT = 10;
    /// <summary>
    /// Seconds used for the skip sound fade, for the delay before OpenCardAuto and for the step-5
    /// wait on later pages.
    /// </summary>
    const float DELAY_FADEOUT_SE = 1.5f;
    const float SCALE_3D_OBJECT = 0.003125f;
    const string PACK_BOX_NAME = "md_gachabox_{0}";
    const string PACK_EFFECT_IDLE_1 = "gch_box_idle_1_{0}";
    const string PACK_EFFECT_TAP_1 = "gch_box_tap_1_{0}";
    const string PACK_EFFECT_SHINE_1 = "gch_box_shine_1_{0}";
    /// <summary>
    /// Current step of RunGachaAnim. Each call adds one before switching, so setting it to N makes
    /// the next call run step N+1.
    /// </summary>
    int animCnt = 0;
    /// <summary>
    /// Number of cards already dealt into pages, which is the next index of m_CardPackList to take.
    /// It is compared with cardPackSize to decide whether another page exists.
    /// </summary>
    int currentCnt = 0;
    /// <summary>
    /// When true, cards go straight into the result grid and are revealed without the swipe step.
    /// </summary>
    bool isAutoOpen = false;
    
    Camera GachaCamera = null;
    GameObject GachaLight = null;
    GameObject GachaBox = null;
    Animation GachaBoxAnim = null;
    GameObject ClanLabels = null;
    UITexture DarkSideTex = null;
    UITexture BgBlackTex = null;
    IList<UILabel> ClanLabelList = new List<UILabel>();

    GameObject PackEffectIdle1 = null;
    GameObject PackEffectTap1 = null;
    GameObject PackEffectShine1 = null;

    [SerializeField]
    UIButton SkipBtn = null;
    [SerializeField]
    UIButton OkBtn = null;
    [SerializeField]
    UILabel LabelPackNum  = null;
    [SerializeField]
    UILabel LabelPackUnit = null;

    [SerializeField]
    NguiObjs TouchObj;

    /// <summary>
    /// Last card opened by swiping. Its x decides which way the next card flips.
    /// </summary>
    GameObject CardBefore = null;

    /// <summary>
    /// Cards hit by swipe raycasts and waiting to be opened one by one. SetOpenCardQueue keeps out
    /// duplicates and cards already opened.
    /// </summary>
    Queue<GameObject> m_openCardQueue = new Queue<GameObject>();

    /// <summary>
    /// Local scale given to each card object under CardPackParent.
    /// </summary>
    Vector3 GachaObjScale = new Vector3(250.0f, 250.0f, 50.0f);
    const int PAGE_CARD_COUNT = 8;
    /// <summary>
    /// Page number shown on LabelPackNum. It starts at 1 and the OK button increments it.
    /// </summary>
    int packOpenCnt = 1;
    GachaUI m_GachaUI = null;

    /// <summary>
    /// Total cards in the opened pack data.
    /// </summary>
    int cardPackSize     = 0;
    /// <summary>
    /// Page count shown beside packOpenCnt, computed by integer division: 16 cards give 2.
    /// </summary>
    int cardPackNum      = 0;
    /// <summary>
    /// Global index of the last card built by loadNextPage. It is -1 before the first page, so the
    /// first load starts at index 0.
    /// </summary>
    int lastLoadedCardIndex = 0;

    //SE
    float m_BackupBgmVolume = 0f;
    /// <summary>
    /// Effect prefabs loaded in InstantiateCardPack and cloned per card in loadNextPage: Stay1 for
    /// rarity 2, Stay2 for 3, Stay3 for 4, and Twinkle1 for every card.
    /// </summary>
    GameObject GachaStay1Pool = null;
    GameObject GachaStay2Pool = null;
    GameObject GachaStay3Pool = null;
    GameObject GachaTwinkle1Pool = null;

    //Input
    Vector3 mousePosPrev = Vector3.zero;
    /// <summary>
    /// Pause in seconds between opening two queued cards, so a swipe across several cards opens
    /// them in sequence.
    /// </summary>
    const float DelayOpenCard = 0.05f;

    //AssetAsync
    List<string> PackAssetNameList = new List<string>();

    /// <summary>
    /// Frees the asset group loaded for this pack (the paths in PackAssetNameList) and the card
    /// list asset group. It then empties the list, so a second call returns at once.
    /// </summary>
    private void RemoveAssets()
    {
        if (PackAssetNameList.Count <= 0) return;

        Cute.Toolbox.ResourcesManager.RemoveAssetGroup(PackAssetNameList);
        Cute.Toolbox.ResourcesManager.RemoveAssetGroup(Cute.Toolbox.ResourcesManager.CardListAssetPathList);

        PackAssetNameList.Clear();
    }

    /// <summary>
    /// Must run before StartInstantiateCardPack. It creates the hidden pack parent, caches its
    /// camera, light, box and textures, and wires the buttons. callback runs once the pack effect
    /// data has been initialised, and m_GachaUI is only taken on the first call.
    /// </summary>
    public void Init(bool isskip, GachaUI gachaui, System.Action callback)
    {
        if (m_GachaUI == null) m_GachaUI = gachaui;
        GameMgr.GetIns().GetPrefabMgrIns().Load("Gacha/GachaObj");

        //Get Mgr
        isAutoOpen = isskip;
        m_InputMgrIns   = GameMgr.InputMgrIns();
        m_EfcMgrIns     = GameMgr.EffectMgrIns();
        
        // Create card pack instance
        CardPackParent = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(GameMgr.GetIns().GetPrefabMgrIns().GetObj("Gacha/GachaObj") as GameObject);
        CardPackParent.layer = layer_Gacha;
        CardPackParent.transform.localScale = new Vector3(SCALE_3D_OBJECT, SCALE_3D_OBJECT, SCALE_3D_OBJECT);

        GachaObj gachaObj = CardPackParent.GetComponent<GachaObj>();
        // Kept inactive until StartInstantiateCardPack shows it.
        CardPackParent.SetActive(false);

        GachaCamera = gachaObj.GachaCamera;
        GachaLight = gachaObj.GachaLight;
        GachaBox = gachaObj.GachaBox;
        ClanLabels = gachaObj.ClanLabels;
        DarkSideTex = gachaObj.DarkSideTex;
        BgBlackTex = gachaObj.BgBlackTex;
        ClanLabelList.Clear();
        for (int i = 0; i < ClanLabels.transform.childCount; i++)
        {
            ClanLabelList.Add(ClanLabels.transform.GetChild(i).GetComponent<UILabel>());
        }
        
        //SetBtnCallback
        OkBtn.onClick.Clear();
        // Handlers are cleared first so repeated Init calls do not stack them.
        OkBtn.onClick.Add(new EventDelegate(() => OnClickNextBtn()));
        SkipBtn.onClick.Clear();
        // Skip is ignored while the card detail view is open.
        SkipBtn.onClick.Add(new EventDelegate(() => { if (!m_GachaUI.CardDetail.GetIsDetailOn()) OnClickSkipBtn(); }));

        //UIの文言設定
        TouchObj.labels[0].text = Wizard.Data.SystemText.Get("Common_0009");

        EffectMgr mgr = GameMgr.GetIns().GetEffectMgrIns();
        System.Action callbackPackEffect = () => Cute.EventExtension.Call(callback);
        mgr.InitCommonEffect("Json/CardPackEffectData", false, false, false, callbackPackEffect);
    }

    /// <summary>
    /// Starts one pack opening. It saves the BGM volume and fades it to zero over 2 seconds, resets
    /// counters and creates fresh per-card lists, and puts the camera and overlays into their start
    /// state. It then begins the asset load whose completion starts the animation.
    /// </summary>
    public void StartInstantiateCardPack(int parentId)
    {
        SoundMgr soundMgrIns = GameMgr.GetIns().GetSoundMgrIns();
        m_BackupBgmVolume = soundMgrIns.GetBgmVolume();
        soundMgrIns.FadeBgmVolume(0.0f, 2.0f);

        animCnt = 0;
        currentCnt = 0;
        packOpenCnt = 1;
        m_CardPackList    = new List<GameObject>();
        m_CardAnimList    = new List<GameObject>();
        m_CardOpenList    = new List<int>();
        m_CardPosList     = new List<Vector3>();
        m_CardRotList     = new List<Vector3>();
        m_RarityList      = new List<int>();

        m_CostIconList    = new List<GameObject>();
        m_LifeIconList    = new List<GameObject>();
        m_AtkIconList     = new List<GameObject>();
        m_NameLabelList   = new List<GameObject>();

        CardBefore = null;

        GachaCamera.transform.localPosition = new Vector3(0f, 360f, -840f);
        GachaCamera.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        GachaCamera.fieldOfView = (float)GameMgr.GetIns().GetFieldOfView();
        GachaBox.SetActive(true);
        LabelPackNum.gameObject.SetActive(false);
        OkBtn.gameObject.SetActive(true);
        // The OK button stays visible but disabled until step 8 of RunGachaAnim enables it.
        OkBtn.isEnabled = false;
        SkipBtn.gameObject.SetActive(true);
        ClanLabels.SetActive(false);
        DarkSideTex.alpha = 1f;
        // DarkSideTex starts at scale 2, and step 1 shrinks it to 1.
        DarkSideTex.transform.localScale = Vector3.one * 2f;
        BgBlackTex.alpha = 0;
        CardPackParent.SetActive(true);

        UIManager.GetInstance().ShowFooterMenu(false, m_GachaUI.gameObject);

        lastLoadedCardIndex = -1;
        InstantiateCardPack(parentId);

        GachaCamera.gameObject.SetActive(true);
    }

    /// <summary>
    /// Builds the card objects for the next page and sets m_IsNextCardCreated only when they and
    /// their effects are ready, which WaitForCreateCards relies on. With 20 cards and
    /// lastLoadedCardIndex at -1, the loop loads indices 0 to 7; later calls load 8 to 15, then 16
    /// to 19.
    /// </summary>
    private IEnumerator loadNextPage(System.Action onFinish)
    {
        m_IsNextCardCreated = false;
        List<GameObject> SetShaderList = new List<GameObject>();

        IList<int> CardPackList  = new List<int>();
        IList<UIBase_CardManager.CardObjData> CardObjList = new List<UIBase_CardManager.CardObjData>();

        int length = lastLoadedCardIndex;

        // length walks on from the last loaded index and stops after PAGE_CARD_COUNT cards or at
        // the final index, cardPackSize - 1.
        while (length < lastLoadedCardIndex + PAGE_CARD_COUNT && length < cardPackSize - 1)
        {
            length++;
            CardPack openDetail = Wizard.Data.PackOpen.data.pack_list[length];
            int PackCardID = openDetail.card_id;
            CardPackList.Add(PackCardID);
            m_RarityList.Add(GameMgr.GetIns().GetDataMgrIns().GetAllPrm(PackCardID).GetRarity());
        }

        // Card objects are created elsewhere. The waits below poll each frame until the list
        // exists, holds one entry per requested card, and the card manager reports that creation
        // and assets are finished.
        UIManager.GetInstance().CardLoadGachaPack(gameObject, CardPackList, layer_Gacha, false);

        while (UIManager.GetInstance().getSelectCardListObjs() == null) yield return null;

        while (UIManager.GetInstance().getSelectCardListObjs().Count < CardPackList.Count) yield return null;

        while (!UIManager.GetInstance().getUIBase_CardManager().getCreateEndFlag() || !UIManager.GetInstance().getUIBase_CardManager().isAssetAllReady) yield return null;


        CardObjList = UIManager.GetInstance().getSelectCardListObjs();

        for (int i = 0; i < CardPackList.Count; i++)
        {
            // Life and attack icons exist only on NORMAL cards. Other types get null placeholders
            // so all icon lists stay indexed by global card index.
            GameObject CardObj = CardObjList[i].CardObj.gameObject;

            //Status Icon
            if (GameMgr.GetIns().GetDataMgrIns().GetAllPrm(CardPackList[i]).GetCharaType()
                == CardBasePrm.CharaType.NORMAL)
            {
                m_LifeIconList.Add(CardObj.transform.FindChild("Life(Clone)").gameObject);
                m_AtkIconList.Add(CardObj.transform.FindChild("Atk(Clone)").gameObject);
                m_LifeIconList[m_LifeIconList.Count - 1].transform.localPosition = Global.POSITION_LIFE_ICON;
                m_AtkIconList[m_AtkIconList.Count - 1].transform.localPosition = Global.POSITION_ATK_ICON;
            }
            else
            {
                m_LifeIconList.Add(null);
                m_AtkIconList.Add(null);
            }

            m_CostIconList.Add(CardObj.transform.FindChild("Cost(Clone)").gameObject);
            m_CostIconList[m_CostIconList.Count - 1].transform.localPosition = Global.POSITION_COST_ICON;
            m_NameLabelList.Add(CardObj.transform.FindChild("Name(Clone)").gameObject);
            m_NameLabelList[m_NameLabelList.Count - 1].SetActive(false);

            // The specular sleeve is set up only when the card has a CardBase child.
            Transform transCardBase = CardObj.transform.FindChild("CardBase");
            if (transCardBase != null)
            {
                GameObject SpecularSleeve = transCardBase.FindChild("CardBase_Specular").gameObject;
                SpecularSleeve.layer = layer_Gacha;
                SpecularSleeve.SetActive(true);
                SpecularSleeve.GetComponent<MeshRenderer>().sharedMaterial = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cardbase_s", Cute.ResourcesManager.AssetLoadPathType.SleeveSpecular, true)) as Material;
            }
            CardObj.SetActive(true);

            // Rarity entries were appended in load order, so lastLoadedCardIndex + 1 + i is this
            // card's global index.
            if (m_RarityList[lastLoadedCardIndex + 1 + i] > 1)
            {
                GameObject RarityEffect = null;
                switch (m_RarityList[lastLoadedCardIndex + 1 + i])
                {
                case 2:
                    RarityEffect = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(GachaStay1Pool);
                    break;
                case 3:
                    RarityEffect = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(GachaStay2Pool);
                    break;
                case 4:
                    RarityEffect = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(GachaStay3Pool);
                    break;
                }
                RarityEffect.transform.parent = CardObj.transform;
                // The names cmn_gacha_stay and cmn_gacha_move are how OpenCardSetting,
                // AlignCardFirst and SetGachaMoveEffect find these effects later.
                RarityEffect.name = "cmn_gacha_stay";
                RarityEffect.transform.localPosition = Vector3.zero;
                RarityEffect.transform.localScale    = Vector3.one;
                RarityEffect.layer = 30;
                SetShaderList.Add(RarityEffect);

                Debug.Log(RarityEffect.activeSelf);
            }

            GameObject TwinkleEffect = null;
            TwinkleEffect = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(GachaTwinkle1Pool);
            TwinkleEffect.transform.parent   = CardObj.transform;
            TwinkleEffect.name               = "cmn_gacha_move";
            TwinkleEffect.transform.localPosition = Vector3.back * 0.2f;
            TwinkleEffect.transform.localScale    = Vector3.one;
            TwinkleEffect.layer = 30;
            SetShaderList.Add(TwinkleEffect);
            
            // The index stored in CharIdx is what IsOpenedCard, OpenCard and OpenCardSetting use
            // to look up rarity and icons.
            CardObj.GetComponent<CharIdx>().SetIdx(lastLoadedCardIndex + 1 + i);
            CardObj.transform.parent      = CardPackParent.transform;
            CardObj.layer                 = layer_Gacha;
            CardObj.transform.localScale  = GachaObjScale;

            //Save
            m_CardPackList.Add(CardObj);
        }

        // The next call continues after the last card loaded here.
        lastLoadedCardIndex = length;
        // The effects stay hidden once the shader is applied; OpenCardSetting and AlignCardFirst
        // show them later.
        GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(SetShaderList, () => {
            for (int i = 0; i < SetShaderList.Count; i++) SetShaderList[i].SetActive(false);
            m_IsNextCardCreated = true;
            if (onFinish != null) onFinish();
        });

    }

    /// <summary>
    /// Registers the shared effect assets, the idle, tap and shine effects for this pack id, and
    /// the box model, then loads them as one group. When the load finishes it builds the box and
    /// effects, loads the first page and starts RunGachaAnim at step 1.
    /// </summary>
    void InstantiateCardPack(int parent_id)
    {
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_stay_2", Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_stay_3", Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_stay_4", Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_move_1", Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format(PACK_EFFECT_IDLE_1, parent_id), Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format(PACK_EFFECT_TAP_1, parent_id), Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(string.Format(PACK_EFFECT_SHINE_1, parent_id), Cute.ResourcesManager.AssetLoadPathType.Effect2D, false));

        string parcBoxName = string.Format(PACK_BOX_NAME, parent_id);
        PackAssetNameList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(parcBoxName, Cute.ResourcesManager.AssetLoadPathType.PackBox, false));
        
        StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(PackAssetNameList, () =>
        {
            //Create gatya box
            GameObject gachaBoxPrefab = Cute.Toolbox.ResourcesManager.LoadObject(Cute.Toolbox.ResourcesManager.GetAssetTypePath(parcBoxName, Cute.ResourcesManager.AssetLoadPathType.PackBox, true)) as GameObject;
            GameObject gachaBox = NGUITools.AddChild(GachaBox, gachaBoxPrefab);
            GachaBoxAnim = gachaBox.GetComponent<Animation>();
            // The box clip is played here with speed -1, and step 4 plays it again with speed 1.
            GachaBoxAnim[GachaBoxAnim.clip.name].speed = -1f;
            GachaBoxAnim.Play();

            GameObject idleGachaEffect = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                string.Format(PACK_EFFECT_IDLE_1, parent_id),
                Cute.ResourcesManager.AssetLoadPathType.Effect2D,
                true
                ));

            GameObject tappingGachaEffect = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath(
                string.Format(PACK_EFFECT_TAP_1, parent_id),
                Cute.ResourcesManager.AssetLoadPathType.Effect2D,
                true
                ));

            GameObject shiningGachaEffect = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath(
               string.Format(PACK_EFFECT_SHINE_1, parent_id),
               Cute.ResourcesManager.AssetLoadPathType.Effect2D,
               true
               ));

            // The three box effects are created once and hidden, then switched on at steps 1, 3
            // and 4.
            PackEffectIdle1 = Object.Instantiate(idleGachaEffect) as GameObject;
            PackEffectIdle1.transform.position  = Vector3.zero;
            PackEffectIdle1.transform.parent    = m_EfcMgrIns.EffectContainer.transform;
            PackEffectIdle1.SetActive(false);

            PackEffectTap1 = Object.Instantiate(tappingGachaEffect) as GameObject;
            PackEffectTap1.transform.parent = m_EfcMgrIns.EffectContainer.transform;
            PackEffectTap1.transform.position = Vector3.zero;
            PackEffectTap1.SetActive(false);

            PackEffectShine1 = Object.Instantiate(shiningGachaEffect) as GameObject;
            PackEffectShine1.transform.parent = m_EfcMgrIns.EffectContainer.transform;
            PackEffectShine1.transform.position = Vector3.zero;
            PackEffectShine1.SetActive(false);

            GachaStay1Pool       = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_stay_2", Cute.ResourcesManager.AssetLoadPathType.Effect2D, true));
            GachaStay2Pool       = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_stay_3", Cute.ResourcesManager.AssetLoadPathType.Effect2D, true));
            GachaStay3Pool       = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_stay_4", Cute.ResourcesManager.AssetLoadPathType.Effect2D, true));
            GachaTwinkle1Pool    = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(Cute.Toolbox.ResourcesManager.GetAssetTypePath("cmn_gacha_move_1", Cute.ResourcesManager.AssetLoadPathType.Effect2D, true));

            cardPackSize           = Wizard.Data.PackOpen.data.pack_list.Count;
            cardPackNum            = cardPackSize / PAGE_CARD_COUNT;
            LabelPackUnit.text     = Wizard.Data.SystemText.Get("Shop_0089", new string[] { cardPackNum.ToString() });

            // The loading overlay closes and step 1 starts only after the first page is fully
            // built.
            StartCoroutine(loadNextPage(() =>
            {
                Wizard.ToolboxGame.UIManager.closeInSceneLoading();
                UIManager.GetInstance().CreatFadeOpen();
                SetLabelPackOpenCount();
                RunGachaAnim();

            }));

        }));
    }

    /// <summary>
    /// Runs after the closing fade. It waits until no page load or hide tween is in progress, then
    /// destroys the cards, effects and pack parent and hides the controls. It also reopens the
    /// gacha screen, fades the BGM back to the saved volume and frees the assets.
    /// </summary>
    void DisposeCardPackSecen()
    {
        //Instantialtionの遅延が終わるまで破棄処理を待機
        StartCoroutine(WaitForCreateCards(() =>
        {
            for (int i = 0; i < m_CardPackList.Count; i++)
            {
                Destroy(m_CardPackList[i]);
            }
            m_CardPackList.Clear();

            m_EfcMgrIns.DisposeLatestMadeEffects();
            Destroy(PackEffectIdle1);
            Destroy(PackEffectTap1);
            Destroy(PackEffectShine1);

            Destroy(CardPackParent);

            SkipBtn.gameObject.SetActive(false);
            OkBtn.gameObject.SetActive(false);
            LabelPackNum.gameObject.SetActive(false);
            TouchObj.gameObject.SetActive(false);

            UIManager ui = UIManager.GetInstance();
            ui.ShowFooterMenu(true, m_GachaUI.gameObject);
            ui.GetUIBase(UIManager.ViewScene.Gacha).Open();
            GameMgr.GetIns().GetSoundMgrIns().FadeBgmVolume(m_BackupBgmVolume, 2.0f);

            RemoveAssets();
            MyPageUINew.SetEnableReloadCard();
        }));

    }

    /// <summary>
    /// Both flags default to true so a wait before any load or hide passes at once. loadNextPage
    /// and HideCard clear them while their work is running.
    /// </summary>
    bool m_IsNextCardCreated = true;
    bool m_IsHideCardFinish = true;
    /// <summary>
    /// Polls each frame until both flags are true, then invokes callback. With isCenterLoading set,
    /// it shows a centre loading indicator if the next page is still being built.
    /// </summary>
    IEnumerator WaitForCreateCards(System.Action callback, bool isCenterLoading = false)
    {
        if (isCenterLoading && !m_IsNextCardCreated) UIManager.GetInstance().createInSceneCenterLoading(false, true);

        while (true)
        {
            if (!m_IsNextCardCreated) yield return null;
            else if (!m_IsHideCardFinish) yield return null;
            else break;
        }

        Cute.EventExtension.Call(callback);
    }

    /// <summary>
    /// OK is enabled at step 8. If cards remain, this advances the page and runs step 9, which
    /// hides this page and returns to dealing. Otherwise it fades out, stops step handling and
    /// disposes after 1 second with m_IsResult false.
    /// </summary>
    void OnClickNextBtn()
    {
        SoundMgr soundMgrIns = GameMgr.GetIns().GetSoundMgrIns();

        if (currentCnt < cardPackSize)
        {
            packOpenCnt++;
            SetLabelPackOpenCount();
            RunGachaAnim();

            soundMgrIns.PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            soundMgrIns.PlaySe(Se.TYPE.SYS_GACHA_CARD_OUT);
        }
        else
        {
            soundMgrIns.PlaySe(Se.TYPE.SYS_BTN_CANCEL_TRANS);
            m_GachaUI.m_IsResult = false;
            animCnt = ANIM_CNT_NONE;
            UIManager.GetInstance().CreatFadeClose();
            Invoke("DisposeCardPackSecen", 1);
        }
    }

    /// <summary>
    /// Ends the sequence at any step. It fades all sounds over DELAY_FADEOUT_SE, sets m_IsResult
    /// true, stops step handling and disposes after the 1-second fade.
    /// </summary>
    void OnClickSkipBtn()
    {
        GameMgr.GetIns().GetSoundMgrIns().StopSeAll(DELAY_FADEOUT_SE);
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL_TRANS);
        m_GachaUI.m_IsResult = true;
        animCnt = ANIM_CNT_NONE;
        UIManager.GetInstance().CreatFadeClose();
        Invoke("DisposeCardPackSecen", 1);
    }

    /// <summary>
    /// Input only matters at three steps: a tap at 2 opens the box, holding at 6 swipes cards open,
    /// and a tap at 8 opens the card detail view.
    /// </summary>
    void Update()
    {
        switch (animCnt)
        {
        case 2:
            if (m_InputMgrIns.IsDown())
            {
                RunGachaAnim();
            }
            break;

        case 6:
            if (m_InputMgrIns.IsDown() || m_InputMgrIns.IsPress())
            {
                CheckPressCardOpen();
                // Keeping the last position lets the next frame raycast along the whole drag.
                // Releasing resets it to zero so a new touch starts fresh.
                mousePosPrev = Input.mousePosition;
            }
            else
            {
                mousePosPrev = Vector3.zero;
            }
            break;

        case 8:
            if (m_InputMgrIns.IsDown())
            {
                CheckDownResult();
            }
            break;

        default: break;
        }
    }


    /// <summary>
    /// Advances animCnt and runs the matching step. Each step ends by scheduling the next call with
    /// Invoke, by waiting for input in Update, or by calling itself. Step 10 sets animCnt to 4 so
    /// each new page replays from step 5 without reopening the box.
    /// </summary>
    void RunGachaAnim()
    {
        animCnt++;
        switch (animCnt)
        {
        // Step 1: the box appears, the light spins, and the camera moves while the overlay shrinks
        // over 2 seconds.
        case 1:
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_GACHA_APPEAR);
            GachaLight.transform.localRotation = Quaternion.Euler(Vector3.up * 45);
            iTween.RotateBy(GachaLight, iTween.Hash("z", -1f, "time", 2f, "looptype", iTween.LoopType.loop, "easetype", iTween.EaseType.linear));
            PackEffectIdle1.SetActive(true);
            iTween.MoveTo(GachaCamera.gameObject, iTween.Hash("position", new Vector3(0f, -1200f, -2000f), "time", 2f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
            iTween.RotateTo(GachaCamera.gameObject, iTween.Hash("rotation", Vector3.left * 30f, "time", 2f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
            iTween.ScaleTo(DarkSideTex.gameObject, iTween.Hash("scale", Vector3.one, "time", 2f, "easetype", iTween.EaseType.easeInOutExpo));
            Invoke("RunGachaAnim", 2);
            break;

        // Step 2: shows the touch prompt and pulses the overlay until Update sees a tap.
        case 2:
            TouchObj.gameObject.SetActive(true);
            DarkSideTex.transform.localScale = Vector3.one;
            iTween.ScaleTo(DarkSideTex.gameObject, iTween.Hash("scale", Vector3.one * 1.1f, "time", 1f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeInOutQuad));
            break;

        // Step 3: swaps the idle effect for the tap effect and moves on after 1 second.
        case 3:
            PackEffectIdle1.SetActive(false);
            PackEffectTap1.SetActive(true);
            iTween.Stop(DarkSideTex.gameObject);
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_GACHA_OPEN);
            TouchObj.gameObject.SetActive(false);
            Invoke("RunGachaAnim", 1);
            break;

        // Step 4: opens the box, shows the shine, and enlarges the overlay after a 2.5-second
        // delay; step 5 follows at 3.5 seconds.
        case 4:
            GachaBoxAnim[GachaBoxAnim.clip.name].speed = 1f;
            GachaBoxAnim.Play();
            PackEffectShine1.SetActive(true);
            iTween.ScaleTo(DarkSideTex.gameObject, iTween.Hash("scale", Vector3.one * 1.5f, "time", 1f, "delay", 2.5f, "easetype", iTween.EaseType.easeInOutExpo));
            Invoke("RunGachaAnim", 3.5f);
            break;
        // Step 5: deals the next page. Every loaded card still held is placed at local (0, 0,
        // -200), turned 180 degrees about y, and shown.
        case 5:
            for (int i = 0; i < m_CardPackList.Count; i++)
            {
                if (m_CardPackList[i] == null) continue;
                m_CardPackList[i].transform.localPosition = Vector3.back * 200.0f;
                m_CardPackList[i].transform.localRotation = Quaternion.Euler(Vector3.up * 180.0f);
                m_CardPackList[i].SetActive(true);
            }

            // True only while a single page is loaded, so the camera move and fades run on the
            // first page. With 16 cards, the second page finds Count at 16 and leaves the camera
            // where it is.
            if (m_CardPackList.Count <= 8)
            {
                iTween.MoveTo(GachaCamera.gameObject, iTween.Hash("position", POSITION_CARDVIEW_CAMERA, "time", 2.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
                iTween.RotateTo(GachaCamera.gameObject, iTween.Hash("rotation", Vector3.zero, "time", 2.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
                TweenAlpha.Begin(DarkSideTex.gameObject, 2.5f, 0f);
                TweenAlpha.Begin(BgBlackTex.gameObject, 2.5f, 0.8f);
                iTween.RotateTo(GachaLight, iTween.Hash("x", -45.0f, "y", 0.0f, "time", 2.5f, "islocal", true, "easetype", iTween.EaseType.easeInOutExpo));
            }


            SetCardAnimList();

            // Auto mode lays cards straight into the result grid and sets animCnt to 7, so the
            // Invoke below lands on step 8 and skips the swipe steps.
            if (isAutoOpen)
            {
                SetCardPosResult();
                for (int i = 0; i < m_CardAnimList.Count; i++)
                {
                    StartCoroutine(AlignCardFirst(i));
                }
                SetGachaMoveEffect(false);

                animCnt = 7;
                Invoke("OpenCardAuto", DELAY_FADEOUT_SE);

            }
            else
            {
                SetCardPosFirst();
                for (int i = 0; i < m_CardAnimList.Count; i++)
                {
                    StartCoroutine(AlignCardFirst(i));
                }
            }
            // On the first page the card-in sound plays after 1.1 s and the next step comes at 2.5
            // s; on later pages these are 0.1 s and 1.5 s.
            float waitToDraw = 0.1f;
            float totalTime = DELAY_FADEOUT_SE;
            if (m_CardPackList.Count <= DRAW_NUM)
            {
                waitToDraw = 1.1f;
                totalTime = 2.5f;
            }
            Invoke("drawSound", waitToDraw);
            Invoke("RunGachaAnim", totalTime);
            m_openCardQueue.Clear();
            break;
        // Step 6: shows the page label, turns off card trails and starts swiping. OpenCard
        // schedules step 7 once every card on the page is open.
        case 6:
            LabelPackNum.gameObject.SetActive(true);
            SetGachaMoveEffect(false);
            m_CardOpenList.Clear();
            m_EfcMgrIns.Start(EffectMgr.EffectType.CMN_GACHA_CURSOR_1, new Vector3(30f, 0, -1.5f));

            StartCoroutine( "OpenCardList_Coroutine" );

            break;
        // Step 7: moves the opened cards into the result grid, then runs step 8 after 1.1 s.
        case 7:
            SetCardPosResult();
            AlignCard(0.5f, 0.5f);
            Invoke("RunGachaAnim", 1.1f);
            break;
        // Step 8: starts preloading the next page if cards remain, shows icons in auto mode and
        // enables OK.
        case 8:
            SetClanLabels(true);
            if (currentCnt < cardPackSize)
            {
                StartCoroutine(loadNextPage(null));
            }

            if (isAutoOpen)
            {
                for (int i = 0; i < m_CardAnimList.Count; i++)
                {
                    int idx = m_CardAnimList[i].GetComponent<CharIdx>().m_Idx;
                    if (m_LifeIconList[idx] != null) m_LifeIconList[idx].SetActive(true);
                    if (m_AtkIconList[idx] != null) m_AtkIconList[idx].SetActive(true);
                    if (m_CostIconList[idx] != null) m_CostIconList[idx].SetActive(true);
                    if (m_NameLabelList[idx] != null) m_NameLabelList[idx].SetActive(true);
                }

                LabelPackNum.gameObject.SetActive(true);
            }

            OkBtn.isEnabled = true;
            break;
        // Step 9 comes from OK: it hides the page and goes straight to step 10.
        case 9:
            SetClanLabels(false);
            OkBtn.isEnabled = false;
            HideCard();
            RunGachaAnim();
            break;
        // Step 10: waits for the preload and the hide tweens, then sets animCnt to 4 so the call
        // runs step 5 for the new page.
        case 10:
            StartCoroutine(WaitForCreateCards(() => { animCnt = 4; RunGachaAnim(); UIManager.GetInstance().closeInSceneCenterLoading(); }, true));
            break;
        case ANIM_CNT_NONE:
            break;
        default: break;
        }
    }

    /// <summary>
    /// Destroys the previous page's cards, nulls their slots in m_CardPackList, and takes up to
    /// DRAW_NUM more cards starting at currentCnt. With 20 cards, the first call takes 0 to 7, then
    /// 8 to 15, then 16 to 19.
    /// </summary>
    void SetCardAnimList()
    {
        foreach (GameObject obj in m_CardAnimList)
        {
            Destroy(obj);
        }
        m_CardAnimList.Clear();

        for (int i = 0; i < currentCnt; i++)
        {
            m_CardPackList[i] = null;
        }

        // The loop count is only an upper bound; each pass takes m_CardPackList[currentCnt].
        for (int i = 0; i < m_CardPackList.Count; i++)
        {
            if (m_CardAnimList.Count < DRAW_NUM && currentCnt < m_CardPackList.Count)
            {
                m_CardAnimList.Add(m_CardPackList[currentCnt]);
                currentCnt++;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Collects cards under the finger. With a previous sample it raycasts at 10 evenly spaced
    /// points from just past the previous position to the current one; from (100,100) to (200,100)
    /// it tests x = 110, 120, up to 200. Without one it casts a single ray at the current position.
    /// The parent of each hit collider is offered to the queue.
    /// </summary>
    void CheckPressCardOpen()
    {
        Vector3 mousePos = Input.mousePosition;

        if (mousePosPrev != Vector3.zero)
        {
            Vector3 vecPartial = (mousePos - mousePosPrev) / CARD_TOUCH_POS_DIV_CNT;
            for (int i = 1; i <= CARD_TOUCH_POS_DIV_CNT; i++)
            {
                Ray ray = GachaCamera.ScreenPointToRay(vecPartial * i + mousePosPrev);
                RaycastHit[] hit = Physics.RaycastAll(ray);
                for (int k = 0; k < hit.Length; k++)
                {
                    SetOpenCardQueue(hit[k].collider.transform.parent.gameObject);
                }
            }
        }
        else
        {
            Ray ray = GachaCamera.ScreenPointToRay(mousePos);
            RaycastHit[] hit = Physics.RaycastAll(ray);
            for (int k = 0; k < hit.Length; k++)
            {
                SetOpenCardQueue(hit[k].collider.transform.parent.gameObject);
            }
        }
    }

    /// <summary>
    /// Queues a Card-tagged object only if it is neither queued nor opened; all other hits are
    /// ignored.
    /// </summary>
    void SetOpenCardQueue(GameObject obj)
    {
        if (obj.CompareTag("Card"))
        {
            if (m_openCardQueue.Contains(obj)) return;
            if (!IsOpenedCard(obj))
            {
                m_openCardQueue.Enqueue(obj);
            }
        }
    }

    /// <summary>
    /// Opens at most one queued card per DelayOpenCard while step 6 lasts, and ends when animCnt
    /// leaves 6.
    /// </summary>
    IEnumerator OpenCardList_Coroutine()
    {
        while ( animCnt == 6 )
        {
            if (m_openCardQueue.Count > 0)
            {
                OpenCard(m_openCardQueue.Dequeue());
                yield return new WaitForSeconds( DelayOpenCard );
            }else yield return null;
        }
    }

    /// <summary>
    /// Opens the card detail view for the card under a tap, taking the card as the parent of the
    /// hit collider.
    /// </summary>
    void CheckDownResult()
    {
        Vector3 mousePos = Input.mousePosition;
        Ray ray = GachaCamera.GetComponent<Camera>().ScreenPointToRay(mousePos);
        RaycastHit hitResult = new RaycastHit();

        // reason) 同一インスタンスの2重生成を防ぐ( SKIPボタンとRTボタンの押下が同時だと実行される)
        if (!m_GachaUI.CardDetail.GetIsDetailOn()
            && Physics.Raycast(ray.origin, ray.direction, out hitResult, Mathf.Infinity)
            && hitResult.collider.transform.parent.CompareTag("Card")
            && !m_GachaUI.CardDetail.GetIsDetailOn())
        {
            m_GachaUI.CardDetail.OnPushCardDetailOn(hitResult.collider.transform.parent.gameObject);
        }
    }

    void AppearCardComplete(int cnt)
    {
        m_CardPackList[cnt].SetActive(false);
    }

    /// <summary>
    /// Linear search of this page's opened indices for the card's CharIdx.
    /// </summary>
    bool IsOpenedCard(GameObject obj)
    {
        for (int i = 0; i < m_CardOpenList.Count; i++)
        {
            if (m_CardOpenList[i] == obj.GetComponent<CharIdx>().m_Idx)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Opens a card once. It plays sound and rarity-specific effects, pulls the card toward x 30, y
    /// 0 and forward, brings it back, flips it and reveals its icons.
    /// </summary>
    void OpenCard(GameObject obj)
    {
        if (!IsOpenedCard(obj))
        {
            m_EfcMgrIns.Stop(EffectMgr.EffectType.CMN_GACHA_CURSOR_1);
            SoundMgr soundMgrIns = GameMgr.GetIns().GetSoundMgrIns();
            soundMgrIns.PlaySe(Se.TYPE.SYS_GACHA_COMMON);

            int idx = obj.GetComponent<CharIdx>().m_Idx;
            float animTime = 0.0f;

            // Each rarity scales the card's offset from (30, 0) by k and moves it forward in z.
            // Rarity 4 uses k 0.25, so a card at x 50, y 10 goes to x 35, y 2.5, z - 6. The effect
            // object follows the same path.
            switch (m_RarityList[idx])
            {
            case 1:
                animTime = 0.3f;
                iTween.MoveTo(obj, iTween.Hash("x", (obj.transform.position.x - 30f) * 0.95f + 30f, "y", obj.transform.position.y * 0.95f, "z", obj.transform.position.z - 0.5f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                break;
            case 2:
                soundMgrIns.StopSe(Se.TYPE.SYS_GACHA_COMMON);
                soundMgrIns.PlaySe(Se.TYPE.SYS_GACHA_RARE);
                animTime = 0.3f;
                GameObject Rare = m_EfcMgrIns.Start(EffectMgr.EffectType.CMN_GACHA_OPEN_2, obj.transform.position).GetGameObjIns();
                iTween.MoveTo(obj, iTween.Hash("x", (obj.transform.position.x - 30f) * 0.9f + 30f, "y", obj.transform.position.y * 0.9f, "z", obj.transform.position.z - 1f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                iTween.MoveTo(Rare, iTween.Hash("x", (obj.transform.position.x - 30f) * 0.9f + 30f, "y", obj.transform.position.y * 0.9f, "z", obj.transform.position.z - 1f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                break;
            case 3:
                soundMgrIns.StopSe(Se.TYPE.SYS_GACHA_COMMON);
                soundMgrIns.PlaySe(Se.TYPE.SYS_GACHA_EPIC);
                animTime = 0.5f;
                GameObject Super = m_EfcMgrIns.Start(EffectMgr.EffectType.CMN_GACHA_OPEN_3, obj.transform.position).GetGameObjIns();
                iTween.MoveTo(obj, iTween.Hash("x", (obj.transform.position.x - 30f) * 0.5f + 30f, "y", obj.transform.position.y * 0.5f, "z", obj.transform.position.z - 4f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                iTween.MoveTo(Super, iTween.Hash("x", (obj.transform.position.x - 30f) * 0.5f + 30f, "y", obj.transform.position.y * 0.5f, "z", obj.transform.position.z - 4f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                // Rarities 3 and 4 shake the camera, and InitCameraPos then puts it back at the
                // card-view position.
                iTween.ShakePosition(GachaCamera.gameObject, iTween.Hash("amount", Vector3.one * 0.1f, "time", animTime, "oncomplete", "InitCameraPos", "oncompletetarget", gameObject));
                break;
            case 4:
                soundMgrIns.StopSe(Se.TYPE.SYS_GACHA_COMMON);
                soundMgrIns.PlaySe(Se.TYPE.SYS_GACHA_LEGEND);
                animTime = 0.7f;
                GameObject Legend = m_EfcMgrIns.Start(EffectMgr.EffectType.CMN_GACHA_OPEN_4, obj.transform.position).GetGameObjIns();
                iTween.MoveTo(obj, iTween.Hash("x", (obj.transform.position.x - 30f) * 0.25f + 30f, "y", obj.transform.position.y * 0.25f, "z", obj.transform.position.z - 6f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                iTween.MoveTo(Legend, iTween.Hash("x", 30f + (obj.transform.position.x - 30f) * 0.25f, "y", obj.transform.position.y * 0.25f, "z", obj.transform.position.z - 6f, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));
                iTween.ShakePosition(GachaCamera.gameObject, iTween.Hash("amount", Vector3.one * 0.2f, "time", animTime, "oncomplete", "InitCameraPos", "oncompletetarget", gameObject));
                break;
            }
            // Sends the card back to the position captured here, starting after animTime.
            iTween.MoveTo(obj, iTween.Hash("position", obj.transform.position, "time", animTime, "delay", animTime, "easetype", iTween.EaseType.easeInExpo));

            // Flip direction: a card to the right of the previously opened one turns -180, and
            // otherwise 180. The first card is compared against the centre x 9600, so one at x
            // 8000 turns -180.
            float target = 0.0f;
            if (CardBefore != null)
            {
                if (obj.transform.localPosition.x > CardBefore.transform.localPosition.x)
                    target = -180.0f;
                else
                    target = 180.0f;
            }
            else
            {
                if ((obj.transform.localPosition.x - 9600.0f) < 0.0f)
                    target = -180.0f;
                else
                    target = 180.0f;
            }
            iTween.RotateAdd(obj, iTween.Hash("y", target, "time", animTime, "easetype", iTween.EaseType.easeOutExpo));

            CardBefore = obj;
            m_CardOpenList.Add(idx);
            // When every card on the page is open, step 7 starts 2 seconds later.
            if (m_CardOpenList.Count >= m_CardAnimList.Count)
            {
                Invoke( "RunGachaAnim" ,2 );
            }
            OpenCardSetting(obj);

        }
    }

    /// <summary>
    /// Target of the oncomplete callback from the camera shake in OpenCard.
    /// </summary>
    void InitCameraPos()
    {
        GachaCamera.transform.localPosition = POSITION_CARDVIEW_CAMERA;
    }

    /// <summary>
    /// Reveals a card: its stay effect for rarity above 1, and its status icons. Every card has a
    /// cost icon, but life and attack may be null.
    /// </summary>
    void OpenCardSetting(GameObject obj)
    {
        int idx = obj.GetComponent<CharIdx>().m_Idx;
        if (m_RarityList[idx] > 1)
            obj.transform.FindChild("cmn_gacha_stay")
            .gameObject.SetActive(true);

        m_CostIconList[idx].SetActive(true);
        if (m_LifeIconList[idx] != null)
            m_LifeIconList[idx].SetActive(true);
        if (m_AtkIconList[idx] != null)
            m_AtkIconList[idx].SetActive(true);
        if (m_NameLabelList[idx] != null)
            m_NameLabelList[idx].SetActive(true);
    }

    /// <summary>
    /// The auto-mode reveal for every card on the page.
    /// </summary>
    void OpenCardAuto()
    {
        for (int i = 0; i < m_CardAnimList.Count; i++)
        {
            OpenCardSetting(m_CardAnimList[i]);
        }
    }

    /// <summary>
    /// Deals card idx to its slot. It waits idx / (count - 1) × 0.5 s, so with 8 cards the last
    /// starts 0.5 s after the first. On the first page it slides to local z -1000 over 1 s; on
    /// later pages it shifts 1000 back at once. It then shows its move effect and tweens to its
    /// stored position and rotation.
    /// </summary>
    IEnumerator AlignCardFirst(int idx)
    {
        iTween.Stop(m_CardAnimList[idx]);
        yield return new WaitForSeconds((idx / (m_CardAnimList.Count - 1.0f)) * 0.5f);
        if (m_CardPackList.Count <= DRAW_NUM)
        {
            iTween.MoveTo(m_CardAnimList[idx], iTween.Hash("z", -1000f, "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            yield return new WaitForSeconds(1f);
        }
        else
        {
            m_CardAnimList[idx].transform.localPosition += Vector3.back * 1000;
        }
        m_CardAnimList[idx].transform.FindChild("cmn_gacha_move").gameObject.SetActive(true);
        iTween.MoveTo(m_CardAnimList[idx], iTween.Hash("position", m_CardPosList[idx], "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
        iTween.RotateTo(m_CardAnimList[idx], iTween.Hash("rotation", m_CardRotList[idx], "time", 1f, "easetype", iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// Plays the card-in sound unless exactly DRAW_NUM cards have been dealt so far, which happens
    /// on the first page of a pack with at least eight cards.
    /// </summary>
    void drawSound()
    {
        if (currentCnt != DRAW_NUM)
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_GACHA_CARD_IN);
    }

    /// <summary>
    /// Tweens every page card to its stored slot, with start delays spread from 0 up to delay
    /// across the page.
    /// </summary>
    void AlignCard(float time, float delay)
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_GACHA_MOVE);
        for (int i = 0; i < m_CardAnimList.Count; i++)
        {
            iTween.MoveTo(m_CardAnimList[i], iTween.Hash("position", m_CardPosList[i], "time", time, "delay", (i / (m_CardAnimList.Count - 1f)) * delay, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
            iTween.RotateTo(m_CardAnimList[i], iTween.Hash("rotation", m_CardRotList[i], "time", time, "delay", (i / (m_CardAnimList.Count - 1f)) * delay, "easetype", iTween.EaseType.easeOutExpo));
        }
    }

    /// <summary>
    /// Slides page cards to local x 14400, past the right edge of the result grid (which spans 7100
    /// to 12100), with starts staggered up to 0.2 s. Each 0.3 s tween is done by 0.5 s, and
    /// HideCardFinish sets the flag back at 0.6 s.
    /// </summary>
    void HideCard()
    {
        m_IsHideCardFinish = false;

        for (int i = 0; i < m_CardAnimList.Count; i++)
        {
            iTween.MoveTo(m_CardAnimList[i], iTween.Hash("x", 14400.0f, "time", 0.3f, "delay", (i / (m_CardAnimList.Count - 1f)) * 0.2f, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
        }

        Invoke("HideCardFinish", 0.6f);
    }

    void HideCardFinish()
    {
        m_IsHideCardFinish = true;
    }

    /// <summary>
    /// Fan layout for the swipe step. x spreads evenly over 4000 units around 9600 (with 8 cards,
    /// 7600 to 11600 in steps of about 571), y is 250 - 500 × |y1 - 0.5| with y1 from a two-part
    /// ease, each later card sits 10 units further toward -z, and the z tilt runs from -5 to 5
    /// degrees.
    /// </summary>
    void SetCardPosFirst()
    {
        m_CardPosList.Clear();
        m_CardRotList.Clear();

        for (int i = 0; i < m_CardAnimList.Count; i++)
        {
            float x1 = i / (m_CardAnimList.Count - 1f);
            float y1;
            if (x1 < 0.5)
            {
                y1 = MotionUtils.GetEase(x1 * 2, MotionUtils.EaseType.QuadIn) * 0.5f;
            }
            else
            {
                y1 = MotionUtils.GetEase(x1 * 2 - 1, MotionUtils.EaseType.QuadOut) * 0.5f + 0.5f;
            }
            Vector3 pos = new Vector3(x1 * 4000 - 2000 + 9600.0f, Mathf.Abs(y1 - 0.5f) * -500 + 250, i * -10 - 100);
            Vector3 rot = new Vector3(0, -185, x1 * 10 - 5);
            m_CardPosList.Add(pos);
            m_CardRotList.Add(rot);
        }
    }

    /// <summary>
    /// Result grid in a 5000 × 2800 area centred at x 9600: more than 5 cards use two rows of
    /// ceil(n/2) columns, and fewer use one row. With 7 cards XNum is 4 and YNum 2; first-row cells
    /// are 1250 wide (first x 7725, y 900), and the last row's 3 cards use 5000/3 (first x about
    /// 7933, y -500).
    /// </summary>
    void SetCardPosResult()
    {
        float width = 5000f;
        float height = 2800f;

        m_CardPosList.Clear();
        m_CardRotList.Clear();

        int YNum, XNum, num;
        if (m_CardAnimList.Count > 5)
        {
            XNum = (int)Mathf.Ceil(m_CardAnimList.Count / 2f);
        }
        else
        {
            XNum = m_CardAnimList.Count;
        }
        YNum = (int)Mathf.Ceil((float)m_CardAnimList.Count / (float)XNum);

        for (int i = 0; i < m_CardAnimList.Count; i++)
        {
            // Only the final partial row uses the remainder. When n divides evenly the remainder
            // is 0, so every row uses XNum and the divisor is never zero.
            if (i < m_CardAnimList.Count - (m_CardAnimList.Count % XNum))
            {
                num = XNum;
            }
            else
            {
                num = m_CardAnimList.Count % XNum;
            }

            float xou = width / num;
            float you = height / YNum;
            float _x = (i % XNum) * xou + xou / 2 - width / 2 + 9600.0f;
            float _y = Mathf.Floor((float)(i / XNum)) * -you - you / 2 + height / 2 + 200;
            Vector3 pos = new Vector3(_x, _y, -100f);
            Vector3 rot = Vector3.zero;
            m_CardPosList.Add(pos);
            m_CardRotList.Add(rot);
        }
    }

    void SetLabelPackOpenCount()
    {
        LabelPackNum.text = packOpenCnt + "/" + cardPackNum;
    }

    /// <summary>
    /// Activates the move effect on every page card; the flag only switches its trail renderer on
    /// or off.
    /// </summary>
    void SetGachaMoveEffect(bool flg)
    {
        for (int i = 0; i < m_CardAnimList.Count; i++)
        {
            m_CardAnimList[i].transform.FindChild("cmn_gacha_move").gameObject.SetActive(true);
            m_CardAnimList[i].transform.FindChild("cmn_gacha_move").GetComponentInChildren<TrailRenderer>().enabled = flg;
        }
    }

    void SetClanLabels(bool flg)
    {
    }
}
