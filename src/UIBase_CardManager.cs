/*
 * Builds card display objects for deck, collection, in-game selection, gacha and sleeve screens,
 * either as flat 2D NGUI cards or as 3D mesh cards with a sleeve back. Each public entry method
 * sets the load kind and the ID source, gathers the needed asset paths into a ResourcesManager
 * path list, loads that group asynchronously and then starts CreateDeckData. CreateDeckData loads
 * the template prefabs through Load2D or LoadNot2D and waits for both isAssetAllReady and
 * isReadyTemplate. It then asks ClearAndGetCount how many slots to fill and calls createCard once
 * per frame for each card; createCard uses loadKind to choose the ID source and the result list.
 * Callers poll getCreateEndFlag or pass onFinish, then read the results through the getters. Until
 * Start's coroutine sees Global.IS_LOAD_ALLDONE and sets loadEndAll, entry methods do little more
 * than reset state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Wizard;
using Cute;
using System.Linq;
using System.Text.RegularExpressions;
using CardParameter = Wizard.CardMaster.CardParameter;


/// <summary>
/// One loading pass at a time lives in this component's fields: loadKind, m_DeckID, CardNumPerPage,
/// SelectedCardIDList and loadSelectIds are set by an entry method and read later, frame by frame,
/// by CreateDeckData and its helpers. Starting a second pass while a first is still building
/// changes what the first one reads on its next card.
/// </summary>
public class UIBase_CardManager : MonoBehaviour
{

    /// <summary>
    /// NormalScale and ZoomedScale become the from and to values of the TweenScale added to each 3D
    /// card, while DetailScale is written straight into a 3D card's localScale when it is built.
    /// </summary>
    private Vector3 NormalScale = new Vector3(70f, 70f, 2f);	// 通常スケール
    private Vector3 ZoomedScale = new Vector3(80.0f, 80.0f, 1f);	// 拡大スケール
    private Vector3 DetailScale = new Vector3(200f, 200f, 100.0f);	// 拡大スケール

    /// <summary>
    /// Load2D loads frame textures numbered 00 to 03 for each card type, and create2DCard maps
    /// rarity r to Max(0, r - 1), so rarity 1 uses 00 and rarity 4 uses 03.
    /// </summary>
    public const int RARITY_RESOURCES_COUNT = 4;
    /// <summary>
    /// Chooses three things for a pass: where getCardBaseStatus and getCardBaselevelTable take each
    /// card ID, how ClearAndGetCount sizes the loop, and which result list createCard appends to.
    /// Kinds marked per page index into their source list as page times CardNumPerPage plus the
    /// slot.
    /// </summary>
    public enum LOAD_KIND
    {
        NOT_DECK_DATA = 0, //Deckのデータ呼ばわないように
        DECK_DATA = 1, //デッキのデータを読み込む
        DEFAULT_DECK_DATA = 2, //デフォルトデッキのデータ
        HAS_CARD_DATA = 3, //所持カードのデータを読む
        ALL_DATA = 4, //全てのデータを読み込む
        SELECT_DATA = 5, //ゲーム中の選択肢画面
        CARD_SLEEVE_DATA = 6, //カードスリーブのデータ
        HAS_CARD_DATA_PER_PAGE = 7, //ページ数で区切った所持カード
        HAS_CARD_DATA_CLAN = 8, //クラス毎の所持カード
        HAS_CARD_DATA_CONDITION = 9, //絞り込んだ所持カード
    }

    /// <summary>
    /// Tells the build loop in CreateDeckData what to do next: ADDED waits one frame before the
    /// next card, NOT_ADDED moves on in the same frame, and END stops the loop.
    /// </summary>
    private enum AddCardResult
    {
        ADDED,     // 追加
        NOT_ADDED, // 追加しない
        END        // 終了
    }

    /// <summary>
    /// Two orientations for a card list, starting at zero.
    /// </summary>
    public enum ScrollType
    {
        HORIZONTAL = 0,
        VERTICAL,
    }

    /// <summary>
    /// Per-card record filled by createCard and handed to screens through the getters. The string
    /// fields hold display text, and the Num fields hold the same values as integers. Life and
    /// attack come from the card's level table, not from its parameter.
    /// </summary>
    public class CardObjData
    {
        public GameObject CardObj;
        public string Cost;
        public int CostNum;
        /// <summary>
        /// Starts at 1. In deck overlap mode it rises by one for each further copy of the same ID;
        /// in ALL_DATA and NOT_DECK_DATA overlap mode it is replaced by the user's owned count.
        /// </summary>
        public int cardNum;
        /// <summary>
        /// Added to cardNum when CardNumUpdate writes the count label.
        /// </summary>
        public int cardNumDummey;

        /// <summary>
        /// Holds the card ID for card entries and the sleeve ID for entries built by
        /// CreateSleeveCard.
        /// </summary>
        public int ids;
        public string lifes;
        public int LifesNum;
        public string Atks;
        public int AtksNum;
        public string Names;
        public string Skills;
        public string Evo_Costs;
        public string Evo_lifes;
        public string Evo_Atks;
        public string Evo_Names;
        public string Evo_Skills;
        /// <summary>
        /// True for every type except spell, field and chant field. CardStatusIconOnOff and
        /// CardStatusZPointArranged touch the Atk and Life children only when it is true, because
        /// those children exist only on such cards.
        /// </summary>
        public bool EvolOk;
        public CardBasePrm.ClanType clan;
        public CardBasePrm.TribeType tribe;
        public CardBasePrm.CharaType cardType;
        public bool off;
    }

    /// <summary>
    /// Limits passed along with a filtered load. LoadCardsWithCondition uses MaxCards as the page
    /// size for both asset gathering and building.
    /// </summary>
    public class LoadCondition
    {
        // Card ID => Num
        public Dictionary<int, int> CurrentIds;
        // 最大カードs
        public int MaxCards;
        // カード毎の最大枚数
        public int MaxSameCard;

        /// <summary>
        /// Keeps the given dictionary by reference, so later changes by the caller show through.
        /// </summary>
        public LoadCondition(Dictionary<int, int> currentids, int maxCards, int maxSameCard)
        {
            this.CurrentIds = currentids;
            this.MaxCards = maxCards;
            this.MaxSameCard = maxSameCard;
        }

        /// <summary>
        /// The very large limits put a whole filtered list on page 0. With MaxCards 99999999,
        /// AddCardAssetPath takes indices 0 up to 99999998, and the build loop stops through END as
        /// soon as the index passes the list's end.
        /// </summary>
        public LoadCondition()
        {
            CurrentIds = new Dictionary<int, int>();
            MaxCards = 99999999;
            MaxSameCard = 9999999;
        }
    }

    /// <summary>
    /// Filter set for SelectCardIDInConditionMask. Each int field is a bit mask in which 0 means
    /// the field does not filter. Cost uses bit Min(cost, 8) - 1, Class uses bit clan, Foil uses 1
    /// for non-foil and 2 for foil, and Type uses 1 for unit or evolution, 2 for spell and 4 for
    /// field. Rarity uses bit rarity - 1, Own uses 1 for owned and 2 for not owned, and Craftable
    /// uses 1 for craftable and 2 for not craftable. Word holds search terms separated by spaces.
    /// </summary>
    public struct FilterParameter
    {
        public int Cost;
        public int Class;
        public int Foil;
        public int Type;
        public int Rarity;
        public int Own;
        public int Craftable;
        public string Word;
    }

    /// <summary>
    /// Sleeve number used to build asset names such as sleeve_5_M and sleeve_5 when SleeveId is 5.
    /// Entry methods either reset it to 1 or read it from the custom deck numbered m_DeckID.
    /// </summary>
    private int SleeveId = 1;
    private List<GameObject> normalCards;
    private List<GameObject> evoCards;
    private List<UILabel> CostLabels;
    private List<UILabel> LifeLabels;
    private List<UILabel> Skill_Labels;
    private List<UILabel> AtkLabels;
    private List<UILabel> NameLabels;
    /// <summary>
    /// Cleared when a pass starts and set to true after the last card of CreateDeckData's loop,
    /// just before onFinish runs.
    /// </summary>
    private bool CreateEndFlag = false;

    /// <summary>
    /// Result lists, each filled by a different kind of pass. CardListObjs takes 3D cards outside
    /// selection and CardList2DObjs takes 2D deck, selection and other cards. AllCardList2DObjs
    /// takes 2D collection kinds, SelectedCardList2DObjs takes 2D condition loads,
    /// SelectCardListObjs takes 3D selection cards and SleeveCardListObjs takes sleeves.
    /// </summary>
    private List<CardObjData> CardListObjs;
    private List<CardObjData> SelectCardListObjs;
    private List<CardObjData> CardList2DObjs;
    private List<CardObjData> AllCardList2DObjs;
    /// <summary>
    /// Filtered ID list that NOT_DECK_DATA and HAS_CARD_DATA_CONDITION passes walk page by page.
    /// The getter hands it out as well.
    /// </summary>
    private IList<int> SelectedCardIDList;
    private List<CardObjData> SelectedCardList2DObjs;
    private List<CardObjData> SleeveCardListObjs;

    /// <summary>
    /// Deck number whose custom or default deck the deck passes read, and whose sleeve ID the other
    /// passes look up.
    /// </summary>
    private int m_DeckID = 1;

    /// <summary>
    /// Each 3D card built adds its TweenScale to m_CardList and its GameObject to m_DCardList.
    /// Nothing in this class removes entries, so both lists grow across passes.
    /// </summary>
    IList<TweenScale> m_CardList = new List<TweenScale>();
    IList<GameObject> m_DCardList = new List<GameObject>();

    /// <summary>
    /// List of textures for the 2D card list.
    /// </summary>
    private List<Texture> CardList2DTextures;

    /// <summary>
    /// Maps a card ID to 1 once that ID has been placed, so a later copy in a deck overlap pass is
    /// stacked instead of built. CardList2DObjDict maps an ID to the NguiObjs of its first 2D card
    /// for kinds other than the collection kinds. Both are created or cleared at the start of every
    /// 2D pass.
    /// </summary>
    private IDictionary<int, int> CardList2DDict = null;
    private IDictionary<int, NguiObjs> CardList2DObjDict = null;

    /// <summary>
    /// Filled lazily by SetNetWorkManager.
    /// </summary>
    private NetworkManager networkManager = null;

    /// <summary>
    /// Parent transform that every 3D card is attached to after it is built.
    /// </summary>
    private Transform ScrollViewHorGrid = null;

    /// <summary>
    /// Sleeve list prefab, loaded once by Load2D or LoadNot2D during the first sleeve pass and then
    /// reused; CreateSleeveCard makes one copy per sleeve.
    /// </summary>
    private GameObject SleeveListObjPool = null;

    //select Object
    [HideInInspector]
    public UIButton m_BtnAddDeck = null;
    [HideInInspector]
    public GameObject m_BtnRemoveDeck = null;
    [HideInInspector]
    public GameObject m_BtnBack = null;
    //背へのボタン
    [HideInInspector]
    public GameObject m_BtnSubMenu = null;
    [HideInInspector]
    public GameObject m_BtnSubmit = null;
    //デッキ決定ボタン
    [HideInInspector]
    public GameObject m_WarnLabel = null;
    //警告文書
    [HideInInspector]
    public bool isDeckTouch = false;
    [HideInInspector]
    public bool isDeckFull = false;
    [HideInInspector]
    public bool isMenuOpen = false;
    /// <summary>
    /// Running count of built card objects, written into each card's CharIdx. Only cards that reach
    /// the end of createCard raise it, and nothing here resets it, so indices keep rising across
    /// passes.
    /// </summary>
    private int loadCnt = 0;
    [HideInInspector]
    public GameObject m_EvoPanel = null;
    //エヴォパネル
    [HideInInspector]
    public UILabel m_EvoNameLabel = null;
    //エボ名ラベル
    [HideInInspector]
    public UILabel m_EvoDispLabel = null;
    //エボ説明ラベル
    [HideInInspector]
    public UILabel m_EPLabel = null;
    [HideInInspector]
    public UILabel m_AtkLabel = null;
    [HideInInspector]
    public UILabel m_LifeLabel = null;
    /// <summary>
    /// Sleeve material from the last 3D pass that was not a selection pass. GetUIBaseSleeveTexture
    /// falls back to sleeve 1 when it is still null.
    /// </summary>
    private Material DeckBaseTexBase = null;

    /// <summary>
    /// Set once by Init after global loading is done; every entry method checks it before it builds
    /// anything.
    /// </summary>
    private bool loadEndAll = false;

    /// <summary>
    /// Kind of the current pass. Entry methods assign it, in some cases inside the asset-load
    /// callback, and CreateDeckData, LoadNot2D, Load2D and createCard read it later.
    /// </summary>
    private LOAD_KIND loadKind;

    /// <summary>
    /// IDs for SELECT_DATA passes. CrateSelectCard and CreateGachaCardPack assign it just after
    /// starting CreateDeckData, which still works because CreateDeckData yields on template loading
    /// before ClearAndGetCount reads the count.
    /// </summary>
    private IList<int>  loadSelectIds;

    /// <summary>
    /// Number of sleeves to build when the sleeve pass is not limited to owned ones.
    /// CreateCardSleeve assigns it after starting CreateDeckData, and it is read only after that
    /// coroutine's first yield.
    /// </summary>
    private int sleeveNum = 0;

    /// <summary>
    /// Card ID to parameter for every card of a real type that has been built, with duplicate IDs
    /// added once. Deck passes in 3D clear it before they start.
    /// </summary>
    public IDictionary<int, CardParameter> DetailBasePrmList = null;

    /// <summary>
    /// Set by AddAssetPath and AddCardAssetPath when a card of that type is in the list. They only
    /// ever become true here, so they pile up across passes and later passes keep requesting those
    /// assets and prefabs.
    /// </summary>
    private bool isContainesUnit = false;
    private bool isContainesSpell = false;
    private bool isContainesField = false;

    /// <summary>
    /// CreateDeckData waits until both flags are true. isAssetAllReady is raised by the entry
    /// method's load callback, right after it starts CreateDeckData. isReadyTemplate is raised by
    /// Load2D or LoadNot2D once the prefabs in CardPrefabs are ready.
    /// </summary>
    public bool isAssetAllReady = false;
    private bool isReadyTemplate = false;

    /// <summary>
    /// Page size for the paged load kinds. Entry methods overwrite it with their own page size or
    /// with LoadCondition.MaxCards.
    /// </summary>
    private int CardNumPerPage = 14;

    /// <summary>
    /// Drops references to the UI controls, the network manager and the two 3D card lists.
    /// </summary>
    void DisposeAllCardListData()
    {
        ScrollViewHorGrid = null;
        m_BtnAddDeck = null;
        m_BtnRemoveDeck = null;
        m_BtnBack = null;
        m_BtnSubMenu = null;
        m_BtnSubmit = null;
        m_WarnLabel = null;
        networkManager = null;
        m_EvoPanel = null;
        m_EvoNameLabel = null;
        m_EvoDispLabel = null;
        m_EPLabel = null;
        m_AtkLabel = null;
        m_LifeLabel = null;
        m_CardList = null;
        m_DCardList = null;
    }

    /// <summary>
    /// Building waits until global loading finishes, so setup runs in a coroutine instead of here.
    /// </summary>
    void Start()
    {
        StartCoroutine(WaitCallBack());
    }

    /// <summary>
    /// Checks the global flag once per frame, then caches the network manager and runs Init.
    /// </summary>
    IEnumerator WaitCallBack()
    {
        while (!Global.IS_LOAD_ALLDONE)
        {
            yield return null;
        }

        {
            SetNetWorkManager();

            Init();
        }

    }

    /// <summary>
    /// Asks Toolbox for the manager only the first time.
    /// </summary>
    void SetNetWorkManager()
    {
        // ネットワークマネージャ
        if (networkManager == null) { networkManager = Toolbox.NetworkManager; }
    }

    // 初期化
    private void Init()
    {
        // カードコンテナ
        GameMgr.GetIns().GetGameObjMgrIns().GetUIContainer().SetActive(true);

        // Opens the gate for all entry methods.
        loadEndAll = true;
    }

    /// <summary>
    /// True once Init has run; screens can poll it before they call an entry method.
    /// </summary>
    public bool getLoadEnd()
    {
        return loadEndAll;
    }

    /// <summary>
    /// True once the latest CreateDeckData loop has finished.
    /// </summary>
    public bool getCreateEndFlag()
    {
        return CreateEndFlag;
    }

    /// <summary>
    /// Indexed by a card's Rarity to build frame material names: 0 and 1 give Bronze, 2 Silver, 3
    /// Gold and 4 Legend, so rarity 3 on a unit gives CardFrame_F_Gold. A rarity above 4 would fall
    /// outside the array.
    /// </summary>
    string[] OldRaritySuffix = new[] { "Bronze", "Bronze", "Silver", "Gold", "Legend" };

	/// <summary>
	/// Prepares 2D templates: loads the list template prefab, stores it as both the spell and the
	/// unit template, then loads every rarity's frame textures and the foil textures. The sleeve
	/// list prefab is also loaded during a sleeve pass. It ends by handing the templates to
	/// CreateDeckData through the callback and raising isReadyTemplate.
	/// </summary>
	IEnumerator Load2D(int scene_layer, Action<CardPrefabs> SetCardPrefab) {
        yield return StartCoroutine(GameMgr.GetIns().GetPrefabMgrIns().LoadAync("Prefab/Cards/CardListTemplate"));
        CardPrefabs cp = new CardPrefabs();

        cp.SpellGameObj = cp.UnitGameObj = GameMgr.GetIns().GetPrefabMgrIns().Get("Prefab/Cards/CardListTemplate");
        // Both template fields point to one prefab, so this sets the layer on the loaded prefab
        // itself, and every 2D card built from it inherits the layer.
        cp.SpellGameObj.layer = cp.UnitGameObj.layer = scene_layer;
		
		List<string> AssetPaths = new List<string>();
		// Adds four paths per rarity, sixteen in all. For i = 2, for example, it adds
		// frame_card_unit_02, frame_card_spell_02 and frame_card_field_02, which create2DCard uses
		// for rarity 3. The foil texture path is repeated on each turn.
		for (int i = 0; i < RARITY_RESOURCES_COUNT; i++) {
			string num = i.ToString("00");
			AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("frame_card_unit_" + num, ResourcesManager.AssetLoadPathType.CardFrameTexture));
			AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("frame_card_spell_" + num, ResourcesManager.AssetLoadPathType.CardFrameTexture));
			AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("frame_card_field_" + num, ResourcesManager.AssetLoadPathType.CardFrameTexture));
			AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("foiltextures", ResourcesManager.AssetLoadPathType.FoilTextures));
		}
		
		// Waits for the whole group; no callback is needed because the next steps run after this
		// yield.
		yield return StartCoroutine(Toolbox.ResourcesManager.LoadAssetGroupAsync(AssetPaths, null, true));

        if (loadKind == LOAD_KIND.CARD_SLEEVE_DATA && SleeveListObjPool == null)
        {
            yield return StartCoroutine(GameMgr.GetIns().GetPrefabMgrIns().LoadAync("Prefab/CardDeco/SleeveListObj"));
            SleeveListObjPool = GameMgr.GetIns().GetPrefabMgrIns().GetObj("Prefab/CardDeco/SleeveListObj") as GameObject;
        }

		// The callback has to come before the flag, so that cp is already stored when
		// CreateDeckData stops waiting.
		SetCardPrefab(cp);
        isReadyTemplate = true;
	}

	/// <summary>
	/// Prepares 3D templates. It loads the name and skill prefabs and, during a sleeve pass, the
	/// sleeve list prefab, then loads the sleeve, specular and foil assets as a group. The icon
	/// labels, card base, sleeve material and per-type card prefabs are set up inside the group's
	/// completion callback, and only there are the templates handed over and isReadyTemplate
	/// raised.
	/// </summary>
	IEnumerator LoadNot2D(int scene_layer, Action<CardPrefabs> SetCardPrefab) {
		CardPrefabs cp = new CardPrefabs();
		yield return StartCoroutine(GameMgr.GetIns().GetPrefabMgrIns().LoadAync("Prefab/CardDeco/Name"));
		cp.m_NameIcon = GameMgr.GetIns().GetPrefabMgrIns().GetObj("Prefab/CardDeco/Name") as GameObject;


        yield return StartCoroutine(GameMgr.GetIns().GetPrefabMgrIns().LoadAync("Prefab/CardDeco/SkillDisc"));
        cp.m_SkillDisc = GameMgr.GetIns().GetPrefabMgrIns().GetObj("Prefab/CardDeco/SkillDisc") as GameObject;

        if (loadKind == LOAD_KIND.CARD_SLEEVE_DATA && SleeveListObjPool == null)
        {
            yield return StartCoroutine(GameMgr.GetIns().GetPrefabMgrIns().LoadAync("Prefab/CardDeco/SleeveListObj"));
            SleeveListObjPool = GameMgr.GetIns().GetPrefabMgrIns().GetObj("Prefab/CardDeco/SleeveListObj") as GameObject;
        }

        List<string> AssetPaths = new List<string>();

        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("CardBase", ResourcesManager.AssetLoadPathType.CardDeco));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_sleeve", ResourcesManager.AssetLoadPathType.SleeveMesh));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("cardbase_d", ResourcesManager.AssetLoadPathType.SleeveSpecular));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("cardbase_s", ResourcesManager.AssetLoadPathType.SleeveSpecular));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("foiltextures", ResourcesManager.AssetLoadPathType.FoilTextures));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_general_n", ResourcesManager.AssetLoadPathType.SleeveTexture));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1_a", ResourcesManager.AssetLoadPathType.SleeveTexture));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1_M", ResourcesManager.AssetLoadPathType.Sleeve));
        AssetPaths.Add(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1", ResourcesManager.AssetLoadPathType.SleeveTexture));

        yield return StartCoroutine(Toolbox.ResourcesManager.LoadAssetGroupAsync(AssetPaths, () =>
        {
            // A single copy of the attack label's material, switched to the cull-back transparent
            // shader and then shared by the attack, life and cost labels.
            Material uiMaterial = null;
// テクスチャのロード処理
{
            // These are the prefab assets returned by Resources.Load, not instances, so the layer,
            // name and label material set here carry over to every instance made later.
            cp.m_AtkIcon = Resources.Load("Prefab/CardDeco/Atk") as GameObject;
            cp.m_AtkIcon.layer = scene_layer;

            cp.m_AtkIcon.name = "Atk";
            UILabel lab1 = cp.m_AtkIcon.transform.FindChild("AtkLabel").GetComponent<UILabel>();
            // Debug.Assert is checked only in builds where Unity assertions are enabled; elsewhere
            // a missing shader is not caught here.
            Shader shader1 = Shader.Find("Unlit/Transparent Colored (CullBack)");
            Debug.Assert(null != shader1);
            uiMaterial = new Material(lab1.material);
            uiMaterial.shader = shader1;
            lab1.material = uiMaterial;

            cp.m_LifeIcon = Resources.Load("Prefab/CardDeco/Life") as GameObject;
            cp.m_LifeIcon.layer = scene_layer;
            cp.m_LifeIcon.name = "Life";
            UILabel lab2 = cp.m_LifeIcon.transform.FindChild("LifeLabel").GetComponent<UILabel>();
            lab2.material = uiMaterial;

            cp.m_CostIcon = Resources.Load("Prefab/CardDeco/Cost") as GameObject;
            cp.m_CostIcon.layer = scene_layer;
            cp.m_CostIcon.name = "Cost";
            UILabel lab3 = cp.m_CostIcon.transform.FindChild("CostLabel").GetComponent<UILabel>();
            lab3.material = uiMaterial;

}
// プレハブのロード処理
{
            cp.m_CardBase = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("CardBase", Cute.ResourcesManager.AssetLoadPathType.CardDeco, true));


            // Specular material shared by card bases; it receives the sleeve_1_a texture and the
            // general normal map below.
            Material CardSpecularMat = Cute.Toolbox.ResourcesManager.LoadObject(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("cardbase_s", Cute.ResourcesManager.AssetLoadPathType.SleeveSpecular, true)) as Material;

            Texture spectex = Cute.Toolbox.ResourcesManager.LoadObject(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1_a", Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true)) as Texture;
            Texture bumex = Cute.Toolbox.ResourcesManager.LoadObject(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("tx_general_n", Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true)) as Texture;


            // Shader property names on the specular material: one texture for ambient occlusion,
            // reflection and specular, and one for the normal map.
            CardSpecularMat.SetTexture("_AOREFSPEC", spectex);
            CardSpecularMat.SetTexture("_BumpMap", bumex);

            // Passes other than selection use the deck's sleeve and remember it in
            // DeckBaseTexBase. Selection passes always use sleeve 1 and leave DeckBaseTexBase as
            // it was. With SleeveId 5 this loads sleeve_5_M and gives it sleeve_5 as main texture.
            if (loadKind != LOAD_KIND.SELECT_DATA)
            {
                cp.BaseTexBase = Cute.Toolbox.ResourcesManager.LoadObject<Material>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("sleeve_" + SleeveId + "_M", Cute.ResourcesManager.AssetLoadPathType.Sleeve, true));
                cp.BaseTexBase.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("sleeve_" + SleeveId, Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true));

                // Replaces the material's shader with the one Shader.Find returns for the same
                // name, so the material uses a shader the running build can resolve.
                cp.BaseTexBase.shader = Shader.Find(cp.BaseTexBase.shader.name);
                DeckBaseTexBase = cp.BaseTexBase;
            }
            else
            {
                cp.BaseTexBase = Cute.Toolbox.ResourcesManager.LoadObject<Material>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1_M", Cute.ResourcesManager.AssetLoadPathType.Sleeve, true));
                cp.BaseTexBase.mainTexture = Cute.Toolbox.ResourcesManager.LoadObject<Texture>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1", Cute.ResourcesManager.AssetLoadPathType.SleeveTexture, true));
                cp.BaseTexBase.shader = Shader.Find(cp.BaseTexBase.shader.name);
            }

            cp.m_CardBase.layer = scene_layer;
            cp.m_CardBase.name = "CardBase";

            // Only types flagged by AddAssetPath or AddCardAssetPath get their prefab and specular
            // mesh; a type whose flag is still false keeps a null template.
            if(isContainesUnit)
            {
                cp.UnitGameObj = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("Unit", Cute.ResourcesManager.AssetLoadPathType.HandCard, true));
                
                cp.UnitSpecGameObj = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("SpecularUnit", Cute.ResourcesManager.AssetLoadPathType.HandCardSpecular, true));
                // Sets the specular mesh on the loaded prefab, so every card instance made from it
                // shares this mesh.
                cp.UnitSpecGameObj.GetComponent<MeshFilter>().sharedMesh = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("md_card_unit_specular", Cute.ResourcesManager.AssetLoadPathType.CardFrameMesh, true), true);

	            cp.UnitGameObj.layer = scene_layer;
            }
            if(isContainesSpell)
            {
	            cp.SpellGameObj = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("Spell", Cute.ResourcesManager.AssetLoadPathType.HandCard, true));
        
	            cp.SpellSpecGameObj = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("SpecularSpell", Cute.ResourcesManager.AssetLoadPathType.HandCardSpecular, true));
                cp.SpellSpecGameObj.GetComponent<MeshFilter>().sharedMesh = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("md_card_spell_specular", Cute.ResourcesManager.AssetLoadPathType.CardFrameMesh, true), true);

                cp.SpellGameObj.layer = scene_layer;
            }
            if(isContainesField)
            {
                cp.FieldGameObj = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("Field", Cute.ResourcesManager.AssetLoadPathType.HandCard, true));
                
                cp.FieldSpecGameObj = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(
                Cute.Toolbox.ResourcesManager.GetAssetTypePath("SpecularField", Cute.ResourcesManager.AssetLoadPathType.HandCardSpecular, true));
                cp.FieldSpecGameObj.GetComponent<MeshFilter>().sharedMesh = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(
                    Cute.Toolbox.ResourcesManager.GetAssetTypePath("md_card_field_specular", Cute.ResourcesManager.AssetLoadPathType.CardFrameMesh, true), true);

	            cp.FieldGameObj.layer = scene_layer;
            }
}
            SetCardPrefab(cp);
            isReadyTemplate = true;
        }, true));
	}
	
	
	// メインシーン用裏ガードをクラスごと1種類のみ OLD
	private List<string> GetAddUnitPathList(bool isContains)
	{
		// Always lists the unit hand prefab and both unit frame meshes; when isContains is true,
		// the specular mesh, specular material, specular prefab and two common unit textures
		// follow. Callers pass isContainesUnit, so the first three are requested even when no unit
		// is in the list.
		List<string> tmp = new List<string>();	
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("Unit", ResourcesManager.AssetLoadPathType.HandCard));
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_unit", ResourcesManager.AssetLoadPathType.CardFrameMesh));
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_unit_low", ResourcesManager.AssetLoadPathType.CardFrameMesh));
		if(isContains)
		{
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_unit_specular", ResourcesManager.AssetLoadPathType.CardFrameMesh));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("UnitCardFrameSpecularMat", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("SpecularUnit", ResourcesManager.AssetLoadPathType.HandCardSpecular));
		    tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Unit_n_4", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
		    tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Unit_a_4", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
        }
		
		return tmp;
	}
	
	// メインシーン用裏ガードをクラスごと1種類のみ OLD
	private List<string> GetAddSpellPathList(bool isContains)
	{
		// Same layout as the unit list, for spell assets: the hand prefab and both meshes always,
		// and the specular set only when a spell is present.
		List<string> tmp = new List<string>();
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("Spell", ResourcesManager.AssetLoadPathType.HandCard));
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_spell", ResourcesManager.AssetLoadPathType.CardFrameMesh));
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_spell_low", ResourcesManager.AssetLoadPathType.CardFrameMesh));

 		if(isContains)
		{
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_spell_specular", ResourcesManager.AssetLoadPathType.CardFrameMesh));
		    tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("SpellCardFrameSpecularMat", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("SpecularSpell", ResourcesManager.AssetLoadPathType.HandCardSpecular));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Spell_a_3", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Spell_n_3", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
        }
		
		return tmp;
	}
	
	// メインシーン用裏ガードをクラスごと1種類のみ OLD
	private List<string> GetAddFieldPathList(bool isContains)
	{
		// Same layout as the unit list, for field assets: the hand prefab and both meshes always,
		// and the specular set only when a field card is present.
		List<string> tmp = new List<string>();
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("Field", ResourcesManager.AssetLoadPathType.HandCard));
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_field", ResourcesManager.AssetLoadPathType.CardFrameMesh));
        tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_field_low", ResourcesManager.AssetLoadPathType.CardFrameMesh));
        if (isContains)
        {
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("md_card_field_specular", ResourcesManager.AssetLoadPathType.CardFrameMesh));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("FieldCardFrameSpecularMat", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("SpecularField", ResourcesManager.AssetLoadPathType.HandCardSpecular));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Field_a_3", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
            tmp.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Field_n_3", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
        }
		
		return tmp;
	}
	
	/// <summary>
	/// Returns the asset paths a deck needs, without loading anything. It starts with the two class
	/// icon paths, adds each card's art material and rarity frame material while skipping
	/// duplicates, then appends the per-type asset lists and the deck's sleeve assets. It also
	/// updates the isContaines flags and SleeveId as side effects that later steps depend on.
	/// Duplicate checks are linear scans of the growing list.
	/// </summary>
	public List<string> AddAssetPath(List<int> List, bool is2D) {
		List<string> tmpLists = new List<string>();

        // Class Icons
        tmpLists.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));
		tmpLists.Add(Toolbox.ResourcesManager.GetAssetTypePath("CardFrameClassIcon", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus));
        

		for (int i = 0; i < List.Count; i += 1) {
			// NORMAL cards use the unit material type and CardFrame_F_. SPELL cards use the spell
			// material type and CardFrame_S_. Any other type, evolution included, goes to the
			// default branch with the spell material type and CardFrame_SF_ and marks field assets
			// as needed. A NORMAL card of rarity 4, for example, adds its BaseCardId under unit
			// materials plus CardFrame_F_Legend.
			CardParameter prm = CardMaster.GetInstance().GetCardParameterFromId(List[i]);
			switch(prm.CharType) {
				case CardBasePrm.CharaType.NORMAL:
                    {
                        string path = Toolbox.ResourcesManager.GetAssetTypePath(prm.BaseCardId.ToString(), ResourcesManager.AssetLoadPathType.UnitCardMaterial);
                        if (!tmpLists.Contains(path))
                        { tmpLists.Add(path); }

                        string path2 = Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_F_"+OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial);
                        if (!tmpLists.Contains(path2))
                        { tmpLists.Add(path2); }
                        isContainesUnit = true;
                    }
                    break;
				case CardBasePrm.CharaType.SPELL:
                    {
                        string path = Toolbox.ResourcesManager.GetAssetTypePath(prm.BaseCardId.ToString(), ResourcesManager.AssetLoadPathType.SpellCardMaterial);
                        if (!tmpLists.Contains(path))
                        { tmpLists.Add(path); }

                        string path2 = Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_S_" + OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial);
                        if (!tmpLists.Contains(path2))
                        { tmpLists.Add(path2); }

                        isContainesSpell = true;
                    }
                    break;
				default:
                    {
                        string path = Toolbox.ResourcesManager.GetAssetTypePath(prm.BaseCardId.ToString(), ResourcesManager.AssetLoadPathType.SpellCardMaterial);
                        if (!tmpLists.Contains(path))
                        { tmpLists.Add(path); }

					    string path2 = Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_SF_" + OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial);
                        if (!tmpLists.Contains(path2))
                        { tmpLists.Add(path2); }

                        isContainesField = true;
                    }
                    break;
			}
		}

		tmpLists.AddRange(GetAddUnitPathList(isContainesUnit));
		tmpLists.AddRange(GetAddSpellPathList(isContainesSpell));
		tmpLists.AddRange(GetAddFieldPathList(isContainesField));
        // Uses the sleeve of the custom deck numbered m_DeckID, or sleeve 1 when that deck does
        // not exist. The lookup runs a second time to read the ID.
        SleeveId = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID) == null ? 1 : GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetDeckSleeveID();
        string path3 = Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + SleeveId + "_M"), ResourcesManager.AssetLoadPathType.SleeveMaterial);
        // The sleeve material path works as a marker: when it is already in the list, its two
        // textures are assumed to be there as well, so all three are added together or not at all.
        if (!tmpLists.Contains(path3))
        {
            tmpLists.Add(path3);
            tmpLists.Add(Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + SleeveId), ResourcesManager.AssetLoadPathType.SleeveTexture));
            tmpLists.Add(Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + SleeveId + "_a"), ResourcesManager.AssetLoadPathType.SleeveTexture));
        }
		
		return tmpLists;
	}

    /// <summary>
    /// Appends to the shared CardListAssetPathList rather than returning a list, so callers decide
    /// whether to clear it first. With page -1 every ID is taken. Otherwise only positions from
    /// page times perPage up to, but not including, the next page start are taken; page 2 with 14
    /// per page covers positions 28 to 41. Type flags and SleeveId are updated the same way as in
    /// AddAssetPath.
    /// </summary>
    private void AddCardAssetPath(List<int> List, int page, int perPage)
    {
        // Class Icons
		Toolbox.ResourcesManager.CardListAssetPathList.Add(Toolbox.ResourcesManager.GetAssetTypePath("CardFrameClassIcon", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus));
		Toolbox.ResourcesManager.CardListAssetPathList.Add(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon));		
	
        for (int i = 0; i < List.Count; i += 1)
        {
            // && binds tighter than ||, so the test reads as in-range or page equals -1.
            if (i >= page * perPage && i < Mathf.Abs((page + 1) * perPage)|| page == -1)
            {
                CardParameter prm = CardMaster.GetInstance().GetCardParameterFromId(List[i]);
                switch (prm.CharType)
                {
                    case CardBasePrm.CharaType.NORMAL:
                        {
                            string path1 = Toolbox.ResourcesManager.GetAssetTypePath(prm.BaseCardId.ToString(), ResourcesManager.AssetLoadPathType.UnitCardMaterial);
                            if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path1))
                            { Toolbox.ResourcesManager.CardListAssetPathList.Add(path1); }

                            string path2 = Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_F_" + OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial);
                            if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path2))
                            { Toolbox.ResourcesManager.CardListAssetPathList.Add(path2); }
                            isContainesUnit = true;
                        }
                        break;
                    case CardBasePrm.CharaType.SPELL:
                        {
                            string path1 = Toolbox.ResourcesManager.GetAssetTypePath(prm.BaseCardId.ToString(), ResourcesManager.AssetLoadPathType.SpellCardMaterial);
                            if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path1))
                            { Toolbox.ResourcesManager.CardListAssetPathList.Add(path1); }

                            string path2 = Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_S_" + OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial);
                            if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path2))
                            { Toolbox.ResourcesManager.CardListAssetPathList.Add(path2); }

                            isContainesSpell = true;
                        }
                        break;
                    default:
                        {
                            string path1 = Toolbox.ResourcesManager.GetAssetTypePath(prm.BaseCardId.ToString(), ResourcesManager.AssetLoadPathType.SpellCardMaterial);
                            if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path1))
                            { Toolbox.ResourcesManager.CardListAssetPathList.Add(path1); }

                            string path2 = Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_SF_" + OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial);
                            if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path2))
                            { Toolbox.ResourcesManager.CardListAssetPathList.Add(path2); }

                            isContainesField = true;
                        }
                        break;
                }
            }
        }

        // The per-type lists are appended without a duplicate check, so calling this again without
        // clearing the list repeats them.
        Toolbox.ResourcesManager.CardListAssetPathList.AddRange(GetAddUnitPathList(isContainesUnit));
        Toolbox.ResourcesManager.CardListAssetPathList.AddRange(GetAddSpellPathList(isContainesSpell));
        Toolbox.ResourcesManager.CardListAssetPathList.AddRange(GetAddFieldPathList(isContainesField));
        SleeveId = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID) == null ? 1 : GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetDeckSleeveID();
        string path3 = Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + SleeveId + "_M"), ResourcesManager.AssetLoadPathType.SleeveMaterial);
        if (!Toolbox.ResourcesManager.CardListAssetPathList.Contains(path3))
        {
            Toolbox.ResourcesManager.CardListAssetPathList.Add(path3);
            Toolbox.ResourcesManager.CardListAssetPathList.Add(Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + SleeveId), ResourcesManager.AssetLoadPathType.SleeveTexture));
            Toolbox.ResourcesManager.CardListAssetPathList.Add(Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + SleeveId + "_a"), ResourcesManager.AssetLoadPathType.SleeveTexture));
        }
    }

    /// <summary>
    /// Starts building the custom deck numbered deckNum. It returns true once an asset load has
    /// started, and false when global loading has not finished or the deck is missing or empty. In
    /// the empty case onFinish runs at once and isAssetAllReady is set so that no one waits. When
    /// loading finishes, the callback sets loadKind to DECK_DATA and starts CreateDeckData with no
    /// clan filter on page 0.
    /// </summary>
    public bool CreateDeckCard(GameObject returnObj, int deckNum, int layer, bool is2D, bool isOverlap, Action onFinish = null)
    {
        isAssetAllReady = false;
        isReadyTemplate = false;
        m_DeckID = deckNum;
        // Runs before the loadEndAll check, so the previous asset group and the 2D lookup tables
        // are dropped even when this call builds nothing.
        if (is2D)
        {
            Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.Card2DAssetPathList);
            Toolbox.ResourcesManager.Card2DAssetPathList.Clear();

            if (CardList2DDict == null)
            {
                CardList2DDict = new Dictionary<int, int>();
                CardList2DObjDict = new Dictionary<int, NguiObjs>();
            }
            else
            {
                CardList2DDict.Clear();
                CardList2DObjDict.Clear();
            }
        }
        else
        {
            Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.Card3DAssetPathList);
            Toolbox.ResourcesManager.Card3DAssetPathList.Clear();
        }
        if (loadEndAll)
        {
            CreateEndFlag = false;


            DeckData deckData = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID);

            // A missing deck and a deck with no cards are treated the same: nothing is loaded.
            if (deckData != null && !deckData.IsNoCard())
            {
                // The deck's IDs become the current deck data first, and AddAssetPath then reads
                // them back from there.
                GameMgr.GetIns().GetDataMgrIns().SetCurrentDeckData(deckData.GetCardIdList());
                List<string> assetPathList;
                if (is2D)
                {
                    assetPathList = Toolbox.ResourcesManager.Card2DAssetPathList;
                }
                else
                {
                    assetPathList = Toolbox.ResourcesManager.Card3DAssetPathList;
                    // Only 3D deck passes reset the parameter map; 2D passes keep adding to it.
                    if (DetailBasePrmList == null)
                    {
                        DetailBasePrmList = new Dictionary<int, CardParameter>();
                    }
                    else
                    {
                        DetailBasePrmList.Clear();
                    }
                }
                assetPathList.AddRange(
                    AddAssetPath(GameMgr.GetIns().GetDataMgrIns().GetCurrentDeckData().ToList(), is2D)
                );
                // Runs after the asset group is loaded. A sleeve ID of 0 is treated as 1, and
                // isAssetAllReady is raised after CreateDeckData starts, which is enough because
                // CreateDeckData waits for it.
                Action createDeck = () =>
                {
                    if (SleeveId == 0) { SleeveId = 1; }

                    loadKind = LOAD_KIND.DECK_DATA;
                    StartCoroutine(CreateDeckData(layer, is2D, isOverlap, CardBasePrm.ClanType.MAX, 0, false, onFinish));
                    isAssetAllReady = true;
                };
                StartCoroutine(Toolbox.ResourcesManager.LoadAssetGroupAsync(assetPathList, createDeck, true));


                return true;
            }
            if (onFinish != null)
            {
                onFinish();
            }
            isAssetAllReady = true;
        }
        return false;
    }

    /// <summary>
    /// Same flow as CreateDeckCard, but the IDs come from the default deck list at index deckNum,
    /// and loadKind is set to DEFAULT_DECK_DATA. The only check is for a null entry; in that case,
    /// or before global loading is done, it returns false.
    /// </summary>
    public bool CreateDefaultDeckCard(GameObject returnObj, int deckNum, int layer, bool is2D, bool isOverlap, Action onFinish = null)
    {
        isAssetAllReady = false;
        isReadyTemplate = false;
        m_DeckID = deckNum;
        if (is2D)
        {
            Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.Card2DAssetPathList);
            Toolbox.ResourcesManager.Card2DAssetPathList.Clear();

            if (CardList2DDict == null)
            {
                CardList2DDict = new Dictionary<int, int>();
                CardList2DObjDict = new Dictionary<int, NguiObjs>();
            }
            else
            {
                CardList2DDict.Clear();
                CardList2DObjDict.Clear();
            }
        }
        else
        {
            Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.Card3DAssetPathList);
            Toolbox.ResourcesManager.Card3DAssetPathList.Clear();
        }
        if (loadEndAll)
        {
            CreateEndFlag = false;

            // A null entry means no default deck for this number; onFinish then runs immediately.
            if (GameMgr.GetIns().GetDataMgrIns().GetDefaultDeckList()[m_DeckID] != null) 
            {
                GameMgr.GetIns().GetDataMgrIns().SetCurrentDeckData(GameMgr.GetIns().GetDataMgrIns().GetDefaultDeckList()[m_DeckID]);
                List<string> assetPathList;
                if (is2D)
                {
                    assetPathList = Toolbox.ResourcesManager.Card2DAssetPathList;
                }
                else
                {
                    assetPathList = Toolbox.ResourcesManager.Card3DAssetPathList;
                    if (DetailBasePrmList == null)
                    {
                        DetailBasePrmList = new Dictionary<int, CardParameter>();
                    }
                    else
                    {
                        DetailBasePrmList.Clear();
                    }
                }
                assetPathList.AddRange(AddAssetPath(
                GameMgr.GetIns().GetDataMgrIns().GetCurrentDeckData().ToList(), is2D));
                StartCoroutine(
                    Toolbox.ResourcesManager.LoadAssetGroupAsync(assetPathList, () =>
                    {
                        if (SleeveId == 0) { SleeveId = 1; }

                        loadKind = LOAD_KIND.DEFAULT_DECK_DATA;
                        StartCoroutine(CreateDeckData(layer, is2D, isOverlap, CardBasePrm.ClanType.MAX, 0, false, onFinish));
                        
                        isAssetAllReady = true; 
                    }, true)
                );

                return true;
            }
            if (onFinish != null)
            {
                onFinish();
            }
            isAssetAllReady = true;
        }
        return false;
    }
    public void CreateCurrentPageCardInConditionMask(GameObject returnObj, int page, int clantype, int cost, int withFoil, bool unit, bool spell, bool setting, bool bronze, bool silver, bool gold, bool legend, int numperpage, bool own, LOAD_KIND load, int layer, List<int> dontRemove)
    {
        // Filters the whole card pool into an ID list using default, effectively unlimited
        // conditions, then builds only the requested page of it through
        // CreateCurrentPageWithSelection.
        IList<int> cardsSelection = SelectAllCardIDInConditionMask(cost, clantype, withFoil, unit, spell, setting, bronze, silver, gold, legend, own, new LoadCondition());
        CreateCurrentPageWithSelection(cardsSelection, page, numperpage, load, layer, dontRemove);
    }

    /// <summary>
    /// Builds one page of 2D cards from a ready-made ID list, with overlap counts shown. It first
    /// unloads the previous card-list assets except those whose path contains one of the dontRemove
    /// IDs, then gathers only this page's asset paths and loads them. After that it starts
    /// CreateDeckData with the caller's load kind. Does nothing but clear isAssetAllReady before
    /// global loading is done.
    /// </summary>
    public void CreateCurrentPageWithSelection(IList<int> cardsSelection, int page, int numperpage, LOAD_KIND load, int layer, List<int> dontRemove)
    {
        isAssetAllReady = false;
        if (loadEndAll == true)
        {
            List<string> removelist = new List<string>();
            foreach (var card in Toolbox.ResourcesManager.CardListAssetPathList)
            {
                var nodel = false;
                foreach (var dnelm in dontRemove)
                {
                    // Plain substring test on the path: keeping ID 1001 also keeps any path that
                    // contains 1001 inside a longer number.
                    if (card.Contains(dnelm.ToString()))
                    {
                        nodel = true;
                        break;
                    }
                }
                if(nodel == false)
                { removelist.Add(card); }
            }
            Toolbox.ResourcesManager.RemoveAssetGroup(removelist);
            Toolbox.ResourcesManager.CardListAssetPathList.Clear();
            CreateEndFlag = false;
            // Page loads always use sleeve 1 rather than the deck's sleeve.
            SleeveId = 1;
            loadKind = load;
            CardNumPerPage = numperpage;
            SelectedCardIDList = cardsSelection;
            // Converts the list to List form because AddCardAssetPath takes List<int>.
            AddCardAssetPath(SelectedCardIDList.ToList(), page, numperpage);

            StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(Toolbox.ResourcesManager.CardListAssetPathList, () =>
            {
                StartCoroutine(CreateDeckData(layer, true, true, CardBasePrm.ClanType.MAX, page, false));
                isAssetAllReady = true;
            }, true));
        }
    }

    public void LoadCardsWithCondition(GameObject returnObj, int page, int clantype, int cost, int withFoil, bool unit, bool spell, bool setting, bool bronze, bool silver, bool gold, bool legend, bool own, LOAD_KIND load, int layer, LoadCondition cond)
    {
        // Filters and builds in one call, using cond.MaxCards as the page size. The path list is
        // cleared here without calling RemoveAssetGroup on it first.
        isAssetAllReady = false;
        if (loadEndAll == true)
        {
            Toolbox.ResourcesManager.CardListAssetPathList.Clear();
            CreateEndFlag = false;
            SleeveId = 1;
            loadKind = load;
            CardNumPerPage = cond.MaxCards;
            SelectedCardIDList = SelectAllCardIDInConditionMask(cost, clantype, withFoil, unit, spell, setting, bronze, silver, gold, legend, own, cond);
            AddCardAssetPath(SelectedCardIDList.ToList(), page, cond.MaxCards);

            StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(Toolbox.ResourcesManager.CardListAssetPathList, () => 
            { 
                StartCoroutine(CreateDeckData(layer, true, true, CardBasePrm.ClanType.MAX, page, false));
                isAssetAllReady = true;
            }, true));
        }
    }


    /// <summary>
    /// Returns the IDs from idList that pass every filter, sorted by ComparableCard. Each filter
    /// receives the card's parameter and the FilterParameter, and any field left at 0 lets every
    /// card through. Filters that look at ownership read the user's owned-card data once per card.
    /// </summary>
    public IList<int> SelectCardIDInConditionMask(List<int> idList, FilterParameter filterParam)
    {
        // The filters are chained into one multicast delegate and run one by one through
        // callAllFilters below.
        Func<CardParameter, FilterParameter, bool> filters = null;

        // OWN CRAFT
        filters += (card, param) => {
            // A card the user does not own gets an owned count of 0, because TryGetValue leaves
            // the default when the key is missing. Own 1 keeps owned cards, Own 2 keeps unowned
            // ones and Own 3 keeps both.
            if (param.Own == 0) { return true; } // OWN ALL            
            int own = 0;
            GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().TryGetValue(card.CardId, out own);
            return (param.Own & (own > 0 ? 1 : 2)) != 0; // Own 1 , No 2
        };
        filters += (card, param) => {
            if (param.Craftable == 0) { return true; } // Craftable All
            int own = 0;
            GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().TryGetValue(card.CardId, out own);
            // Owned cards always pass. Other cards pass when their craftable bit is set, and a
            // card counts as craftable when UseRedEther is above 0.
            int craft = card.UseRedEther > 0 ? 1 : 2; // Craftable 1, NonCraftable 2
            return own > 0 || (param.Craftable & craft) != 0; 
        };

        // CLASS
        filters += (card, param) =>
        {
            // The clan value is used as a bit index, so Class 1 << 3 keeps only clan 3 and a mask
            // with several bits keeps any of those clans.
            return param.Class == 0 || (param.Class & (1 << (int)card.Clan)) != 0;
        };

        // COST
        filters += (card, param) => {
            // Costs of 8 and above share bit 7, and cost 3 uses bit 2, which is value 4. For cost
            // 0 the shift count is -1; C# masks it to 31, so such cards need bit 31.
            return param.Cost == 0 || (param.Cost & (1 << Mathf.Min(card.Cost,8)-1)) != 0;
        };

        // Foil
        filters += (card, param) => {
            // Non-foil cards need bit 1 and foil cards need bit 2; a mask of 3 keeps both.
            return param.Foil == 0 || (param.Foil & (card.IsFoil ? 2 : 1)) != 0;
        };

        // Type
        filters += (card, param) => {
            // Units and evolutions share bit 1. Types outside the listed ones fail whenever Type
            // is not 0.
            if (param.Type == 0) { return true; }
            int n = 0;
            switch (card.CharType)
            {
                case CardBasePrm.CharaType.NORMAL: case CardBasePrm.CharaType.EVOLUTION:
                    n = 1;
                    break;
                case CardBasePrm.CharaType.SPELL:
                    n = 2;
                    break;
                case CardBasePrm.CharaType.FIELD: case CardBasePrm.CharaType.CHANT_FIELD:
                    n = 4;
                    break;
                default:
                    return false;
            }
            return (param.Type & n) != 0;
        };

        // Rarity
        filters += (card, param) => {
            // Rarity 1 to 4 maps to bits 1, 2, 4 and 8, so bronze plus gold is a mask of 5.
            return param.Rarity == 0 || (param.Rarity & (1 << (card.Rarity - 1))) != 0;
        };

        // Inclusion
        filters += (card, param) =>
        {
            // No search text means no text filter.
            if (param.Word == null || param.Word.Length == 0) { return true;}

            // Matches a square-bracket token made of lowercase letters, digits, slashes or
            // hyphens, optionally followed by rub<...> groups, so removing matches leaves only the
            // readable text. For example, [b]Fire[/b] becomes Fire.
            const string rubyPattern = @"(\[[a-z0-9\/\-]*(rub\<[^\>]*\>)*\])";
            List<string> names = new List<string>();
            // Text the search terms are matched against: the localized type label, the tribe name,
            // the card name, the localized rarity label, and the skill and evolved skill text,
            // with markup removed from the name and both skill texts.
            switch (card.CharType)
            {
                case CardBasePrm.CharaType.NORMAL:
                    names.Add(Data.SystemText.Get("Card_0044")); // ユニット
                    break;
                case CardBasePrm.CharaType.SPELL:
                    names.Add(Data.SystemText.Get("Card_0045")); // スペル
                    break;
                case CardBasePrm.CharaType.FIELD: case CardBasePrm.CharaType.CHANT_FIELD:
                    names.Add(Data.SystemText.Get("Card_0046")); // フィールド
                    break;
            }
            names.Add(card.TribeName);
            names.Add(Regex.Replace(card.CardName, rubyPattern, string.Empty));
            switch (card.Rarity)
            {
                case 1: names.Add(Data.SystemText.Get("Card_Rarity_0001"));break;
                case 2: names.Add(Data.SystemText.Get("Card_Rarity_0002"));break;
                case 3: names.Add(Data.SystemText.Get("Card_Rarity_0003"));break;
                case 4: names.Add(Data.SystemText.Get("Card_Rarity_0004"));break;
            }
            names.Add(Regex.Replace(card.SkillDisc, rubyPattern, string.Empty));
            names.Add(Regex.Replace(card.EvoSkillDisc, rubyPattern, string.Empty));
            
            // Full-width spaces count as separators. Two spaces in a row produce an empty term,
            // and IndexOf finds an empty string at position 0, so such a term matches everything.
            var searchWords = param.Word.Replace('　',' ').Split(' ');
            
            // A card passes only when a single one of its texts contains every term, ignoring
            // case. With the terms fire and dragon, a name containing fire and a skill text
            // containing dragon does not pass.
            return names.Any(src => searchWords.All(req => src.IndexOf(req, StringComparison.OrdinalIgnoreCase) >= 0));
        };

        // Invoking a multicast Func returns only the last handler's result, so each filter is
        // called on its own; All stops at the first filter that returns false.
        Func<CardParameter, FilterParameter, bool> callAllFilters = (card, param) =>
        {
            return filters.GetInvocationList().All(func => (func as Func<CardParameter, FilterParameter, bool>)(card, param));
        };

        var origList = idList;
        // OrderBy is a stable sort, so cards that ComparableCard ranks equal keep their order from
        // idList.
        var filterdList = origList
            .Select(id => new { id, card = CardMaster.GetInstance().GetCardParameterFromId(id) })
            .Where(a => callAllFilters(a.card, filterParam))
            .OrderBy(a => new ComparableCard(a.card.CardId)) // Sorted
            .Select(a => a.id)
            .ToList();

        return filterdList;
    }

    // フィルター
    public IList<int> SelectAllCardIDInConditionMask(FilterParameter filterParam)
    {
        // Runs the filters over every card ID in the game data.
        return SelectCardIDInConditionMask(GameMgr.GetIns().GetDataMgrIns().GetAllCardID().ToList(), filterParam);
    }

    /// <summary>
    /// Converts the screen's flags and masks into a FilterParameter and filters the whole card
    /// pool. The cond and search arguments are not read here.
    /// </summary>
    public IList<int> SelectAllCardIDInConditionMask(int cost, int clan, int foil, bool unit, bool spell, bool setting, bool bronze, bool silver, bool gold, bool legend, bool own, LoadCondition cond, string search = "")
    {
        FilterParameter filterParam = new FilterParameter();
        {
            // The caller's cost mask sits one bit higher than the mask the filter reads; a caller
            // value of 8 becomes 4, which matches cards of cost 3.
            filterParam.Cost = cost >> 1;
            filterParam.Class = clan;
            filterParam.Foil = foil;
            // unit gives 1, spell gives 2 and setting gives 4, so unit plus setting gives 5.
            filterParam.Type = (unit?1:0)+((spell?1:0)<<1)+((setting?1:0)<<2);
            // bronze, silver, gold and legend give 1, 2, 4 and 8.
            filterParam.Rarity = (bronze?1:0)+((silver?1:0)<<1)+((gold?1:0)<<2)+((legend?1:0)<<3);
            // true keeps only owned cards, and false turns the ownership filter off.
            filterParam.Own = own ? 1 : 0;
            // With Craftable fixed at 1, a card the user does not own survives only when its
            // UseRedEther is above 0, even when own is false.
            filterParam.Craftable = 1; // OWNフィルターに含める
        }
        return SelectAllCardIDInConditionMask(filterParam);
    }

    public List<int> SortIDList(IList<int> idList)
    {
        // Same ordering as the filter path, but with no filtering; duplicate IDs stay in the
        // result.
        var origList =  idList;
        var filterdList = origList
            .Select(id => new { id, card = CardMaster.GetInstance().GetCardParameterFromId(id) })
            .OrderBy(a => new ComparableCard(a.card.CardId)) // Sorted
            .Select(a => a.id)
            .ToList();
        return filterdList;
    }
    
    // クラフト
    public void CreateCraftCard(GameObject returnObj)
    {
        // Builds every card as 2D with overlap counts on layer 24. No assets are loaded here, so
        // CreateDeckData waits until an earlier pass has left isAssetAllReady set to true.
        if (loadEndAll)
        {
            CreateEndFlag = false;
            SleeveId = 1;
            loadKind = LOAD_KIND.ALL_DATA;
            StartCoroutine(CreateDeckData(24, true, true));
        }
    }
    // ゲーム中の選択画面
    public void CrateSelectCard(GameObject returnObj, IList<int> cardIds, int layer, bool is2D, Action onFinish = null)
    {
        // Builds the cards offered during a match, keeping the given order. All IDs are taken
        // (page -1). When loading finishes, the callback sets the sleeve from the deck numbered
        // m_DeckID and starts a SELECT_DATA pass without overlap.
        isAssetAllReady = false;
        if (is2D)
        {
            // 2Pickではリロードをしない
            if (!UIManager.GetInstance().IsCurrentScene(UIManager.ViewScene.TwoPick))
            {
                Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.CardListAssetPathList);
                Toolbox.ResourcesManager.CardListAssetPathList.Clear();
            }

            if (CardList2DDict == null)
            {
                CardList2DDict = new Dictionary<int, int>();
                CardList2DObjDict = new Dictionary<int, NguiObjs>();
            }
            else
            {
                CardList2DDict.Clear();
                CardList2DObjDict.Clear();
            }
        }
        if (loadEndAll)
        {

            SelectCardListObjs = null;
            AddCardAssetPath(cardIds.ToList(), -1, 0);
            StartCoroutine(Toolbox.ResourcesManager.LoadAssetGroupAsync(Toolbox.ResourcesManager.CardListAssetPathList, () => {
                CreateEndFlag = false;
                // A sleeve ID of 0 is not mapped to 1 here, but a SELECT_DATA pass makes LoadNot2D
                // use sleeve 1 whatever SleeveId holds.
                SleeveId = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID) == null ? 1 : GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetDeckSleeveID();
                loadKind = LOAD_KIND.SELECT_DATA;
                StartCoroutine(CreateDeckData(layer, is2D, false, CardBasePrm.ClanType.MAX, 0, false, onFinish));
                loadSelectIds = cardIds;

                isAssetAllReady = true;
            }, true));
        }
    }

    /// <summary>
    /// Coroutine form of CrateSelectCard for card packs: the caller must run it with
    /// StartCoroutine. It waits on its own for the asset load and then starts the build, and it
    /// finishes before the cards exist, so CreateEndFlag still signals completion. The path list is
    /// always cleared here, even in the two-pick scene.
    /// </summary>
    public IEnumerator CreateGachaCardPack(GameObject returnObj, IList<int> cardIds, int layer, bool is2D)
    {
        isAssetAllReady = false;
        if (is2D)
        {
            if (!UIManager.GetInstance().IsCurrentScene(UIManager.ViewScene.TwoPick))
            {
                Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.CardListAssetPathList);
                Toolbox.ResourcesManager.CardListAssetPathList.Clear();
            }

            if (CardList2DDict == null)
            {
                CardList2DDict = new Dictionary<int, int>();
                CardList2DObjDict = new Dictionary<int, NguiObjs>();
            }
            else
            {
                CardList2DDict.Clear();
                CardList2DObjDict.Clear();
            }
        }
        if (loadEndAll)
        {
            SelectCardListObjs = null;
            Toolbox.ResourcesManager.CardListAssetPathList.Clear();
            AddCardAssetPath(cardIds.ToList(), -1, 0);

            // Captured by the load callback; the loop below checks it once per frame.
            bool isFinish = false;
            StartCoroutine(Toolbox.ResourcesManager.LoadAssetGroupAsync(Toolbox.ResourcesManager.CardListAssetPathList, () => {
                isFinish = true;
            }, true));

            while (isFinish != true)
            {
                yield return null;
            }

            CreateEndFlag = false;
            SleeveId = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID) == null ? 1 : GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetDeckSleeveID();
            if (SleeveId == 0) { SleeveId = 1; }

            loadKind = LOAD_KIND.SELECT_DATA;
            StartCoroutine(CreateDeckData(layer, is2D, false, CardBasePrm.ClanType.MAX, 0, false));
            loadSelectIds = cardIds;

            isAssetAllReady = true;
        }
    }

    /// <summary>
    /// Loads the material and front texture of every sleeve in the master list, then builds a
    /// sleeve pass on layer 0. num is the sleeve count used when own is false; with own true the
    /// user's sleeve list sets the count. The previous sleeve assets are unloaded even when global
    /// loading has not finished.
    /// </summary>
    public void CreateCardSleeve(GameObject returnObj, int num, bool is2D, bool own)
    {
        Toolbox.ResourcesManager.RemoveAssetGroup(Toolbox.ResourcesManager.SleeveListAssetPathList);
        Toolbox.ResourcesManager.SleeveListAssetPathList.Clear();
        if (loadEndAll)
        {
            CreateEndFlag = false;
            loadKind = LOAD_KIND.CARD_SLEEVE_DATA;
            
            // Two paths per master sleeve, the front texture before the material; with 10 sleeves
            // the group holds 20 paths.
            for(int i = 0; i < Data.Master.SleeveList.Count; i ++)
            {
                int cardSleeveId = Data.Master.SleeveList[i].sleeve_id;
                string numMatTextureName = Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + cardSleeveId + "_M"), ResourcesManager.AssetLoadPathType.SleeveMaterial);
                string frontTextureName = Toolbox.ResourcesManager.GetAssetTypePath(("sleeve_" + cardSleeveId), ResourcesManager.AssetLoadPathType.SleeveTexture);
                Toolbox.ResourcesManager.SleeveListAssetPathList.Add(frontTextureName);
                Toolbox.ResourcesManager.SleeveListAssetPathList.Add(numMatTextureName);
            }
            
            StartCoroutine(Toolbox.ResourcesManager.LoadAssetGroupAsync(Toolbox.ResourcesManager.SleeveListAssetPathList, () =>
            {
                StartCoroutine(CreateDeckData(0, is2D, false, CardBasePrm.ClanType.MAX, 0, own));
                sleeveNum = num;
                isAssetAllReady = true;
                // The centre loading indicator is closed as soon as the load finishes, before the
                // sleeves are built.
                UIManager.GetInstance().closeInSceneCenterLoading(true);
            }, true));
        }
    }

    /// <summary>
    /// Returns how many times CreateDeckData calls createCard, and resets the result list that
    /// belongs to the current kind. Deck, all, owned and selection kinds return the full list
    /// length. Paged kinds return the page size, and a short last page ends early through END. For
    /// example, 30 owned cards with 14 per page on page 2 build indices 28 and 29, and index 30
    /// stops the loop. A kind not listed here returns 0.
    /// </summary>
    private int ClearAndGetCount(CardBasePrm.ClanType clantype, bool own)
    {
        int count = 0;
        if (loadKind == LOAD_KIND.DECK_DATA)
        {
            count = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetCardIdList().Count;
        }
        else if (loadKind == LOAD_KIND.DEFAULT_DECK_DATA)
        {
            count = GameMgr.GetIns().GetDataMgrIns().GetDefaultDeckList()[m_DeckID].Count;
        }
        else if (loadKind == LOAD_KIND.ALL_DATA)
        {
            if (AllCardList2DObjs == null)
            {
                AllCardList2DObjs = new List<CardObjData>();
            }
            else
            {
                AllCardList2DObjs.Clear();
            }
            count = GameMgr.GetIns().GetDataMgrIns().GetAllCardID().Count;
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA)
        {
            if (AllCardList2DObjs == null)
            {
                AllCardList2DObjs = new List<CardObjData>();
            }
            else
            {
                AllCardList2DObjs.Clear();
            }
            count = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Count;
        }
        else if (loadKind == LOAD_KIND.NOT_DECK_DATA)
        {
            count = CardNumPerPage;
        }
        else if (loadKind == LOAD_KIND.SELECT_DATA)
        {
            // A new list is created rather than clearing the old one, so a list a caller obtained
            // earlier stays as it was.
            SelectCardListObjs = new List<CardObjData>();
            count = loadSelectIds.Count;
        }
        else if (loadKind == LOAD_KIND.CARD_SLEEVE_DATA)
        {
            if (own)
            {
                count = Data.Load.data.user_sleeve_list.Count;
            }
            else
            {
                count = sleeveNum;
            }
            if (SleeveCardListObjs == null)
            {
                SleeveCardListObjs = new List<CardObjData>();
            }
            else
            {
                SleeveCardListObjs.Clear();
            }
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_PER_PAGE)
        {
            if (AllCardList2DObjs == null)
            {
                AllCardList2DObjs = new List<CardObjData>();
            }
            else
            {
                AllCardList2DObjs.Clear();
            }
            count = CardNumPerPage;
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CLAN)
        {
            if (AllCardList2DObjs == null)
            {
                AllCardList2DObjs = new List<CardObjData>();
            }
            else
            {
                AllCardList2DObjs.Clear();
            }
            count = CardNumPerPage;
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CONDITION)
        {
            if (SelectedCardList2DObjs == null)
            {
                SelectedCardList2DObjs = new List<CardObjData>();
            }
            else
            {
                SelectedCardList2DObjs.Clear();
            }
            count = CardNumPerPage;
        }
        return count;
    }

    /// <summary>
    /// Builds the objects for one pass after the entry method has loaded assets. It loads templates
    /// for 2D or 3D, waits for both ready flags, replaces the two main result lists, and then
    /// creates cards one after another. Each added card yields one frame, so N cards take about N
    /// frames, while stacked duplicates cost no frame. At the end it reports 100 to the loading
    /// display, raises CreateEndFlag and calls onFinish.
    /// </summary>
    IEnumerator CreateDeckData(int scene_layer, bool is2D, bool isOverlap = false, CardBasePrm.ClanType clantype = CardBasePrm.ClanType.MAX, int currentPage = 0, 
        bool own = false, Action onFinish = null)
    {
        //Check type
        CardPrefabs cp = null;
        if (!is2D)
        {
            yield return StartCoroutine(LoadNot2D(scene_layer, 
                (v) => { cp = v; }
            ));
        }
        else
        {
            // The stacking tables are reset again here, so counting duplicates covers this pass
            // only.
            if (CardList2DDict == null)
            {
                CardList2DDict = new Dictionary<int, int>();
                CardList2DObjDict = new Dictionary<int, NguiObjs>();
            }
            else
            {
                CardList2DDict.Clear();
                CardList2DObjDict.Clear();
            }

            yield return StartCoroutine(Load2D(scene_layer,
                (v) => { cp = v; }
            ));
        }

        // Both flags are needed: the entry method's asset group and the templates from Load2D or
        // LoadNot2D.
        while (!isAssetAllReady || !isReadyTemplate)
        {
            yield return null;
        }

        // These two lists are replaced on every pass, while the other result lists are reset by
        // ClearAndGetCount according to the kind.
        CardListObjs = new List<CardObjData>();
        CardList2DObjs = new List<CardObjData>();

        int len = ClearAndGetCount(clantype, own);

        for (int i = 0; i < len; i++)
        {
            AddCardResult result = createCard(i, is2D, clantype, currentPage, isOverlap, scene_layer, own, cp);
            if (result == AddCardResult.NOT_ADDED)
            {
                continue;
            }
            if (result == AddCardResult.END)
            {
                break; // 終了
            }
            yield return null;
        }

        UIManager.GetInstance().UpdateLoadingNum(100);
        CreateEndFlag = true;
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>
    /// Sets baseStatus to the card parameter for slot cardIndex of the current kind. Deck, all,
    /// owned and selection kinds use cardIndex as the position directly. Paged kinds use page times
    /// CardNumPerPage plus cardIndex and return false once that passes the end of their list. For a
    /// sleeve pass no branch matches, baseStatus stays null and the result is true.
    /// </summary>
    private bool getCardBaseStatus(int cardIndex, bool is2D, int currentPage, CardBasePrm.ClanType clantype, ref CardParameter baseStatus)
    {
        Func<int, CardParameter> getPrm = CardMaster.GetInstance().GetCardParameterFromId;

        // Getting Param
        if (loadKind == LOAD_KIND.DECK_DATA)
        {
            int id = GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetCardIdList()[cardIndex];
            baseStatus = getPrm(id);
            if (is2D)
            {
                // In 2D deck passes ReduceUpdateOwnCardNum is called once for every deck slot,
                // including duplicates, because it runs before the overlap check in createCard.
                GameMgr.GetIns().GetDataMgrIns().ReduceUpdateOwnCardNum(id);
            }
        }
        else if (loadKind == LOAD_KIND.DEFAULT_DECK_DATA)
        {
            baseStatus = getPrm(GameMgr.GetIns().GetDataMgrIns().GetDefaultDeckList()[m_DeckID][cardIndex]);
        }
        else if (loadKind == LOAD_KIND.ALL_DATA)
        {
            baseStatus = getPrm(GameMgr.GetIns().GetDataMgrIns().GetAllCardID()[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA)
        {
            baseStatus = getPrm(GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardIdList()[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.NOT_DECK_DATA)
        {
            // Page 1 with 14 per page turns slot 3 into position 17 of the filtered list.
            int index = currentPage * CardNumPerPage + cardIndex;
            if (index >= SelectedCardIDList.Count)
            {
                return false;
            }
            baseStatus = getPrm(SelectedCardIDList[index]);
        }
        else if (loadKind == LOAD_KIND.SELECT_DATA)
        {
            baseStatus = getPrm(loadSelectIds[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_PER_PAGE)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            // The bound comes from the owned-card data's count while the ID comes from the owned
            // ID list, so the two must hold the same number of entries.
            if (index >= GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Count)
            {
                return false;
            }
            baseStatus = getPrm(GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardIdList()[index]);
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CLAN)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            // The bound comes from the clan's data list and the ID from its parameter list, so
            // both must have the same length for this clan.
            if (index >= GameMgr.GetIns().GetDataMgrIns().GetUserOwnClanCardDataList(clantype).Count)
            {
                return false;
            }
            baseStatus = getPrm(GameMgr.GetIns().GetDataMgrIns().GetUserOwnClanCardPrmList(clantype)[index].GetID());
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CONDITION)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            if (index >= SelectedCardIDList.Count)
            {
                return false;
            }
            baseStatus = getPrm(SelectedCardIDList[index]);
        }

        return true;
    }

    /// <summary>
    /// Twin of getCardBaseStatus that fetches the card's level table, giving the life and attack
    /// values shown. Its branches and bounds must stay in step with getCardBaseStatus so that both
    /// refer to the same card. For a sleeve pass it leaves the table null and returns true.
    /// </summary>
    private bool getCardBaselevelTable(int cardIndex, int currentPage, CardBasePrm.ClanType clantype, ref PlayerData baseLevelTable)
    {
        if (loadKind == LOAD_KIND.DECK_DATA)
        {
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable
                (GameMgr.GetIns().GetDataMgrIns().GetCustomDeck_UsingDeckId(m_DeckID).GetCardIdList()[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.DEFAULT_DECK_DATA)
        {
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable
                (GameMgr.GetIns().GetDataMgrIns().GetDefaultDeckList()[m_DeckID][cardIndex]);
        }
        else if (loadKind == LOAD_KIND.ALL_DATA)
        {
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(GameMgr.GetIns().GetDataMgrIns().GetAllCardID()[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA)
        {
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardIdList()[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.NOT_DECK_DATA)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            if (index >= SelectedCardIDList.Count)
            {
                return false;
            }
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(SelectedCardIDList[index]);
        }
        else if (loadKind == LOAD_KIND.SELECT_DATA)
        {
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(loadSelectIds[cardIndex]);
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_PER_PAGE)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            if (index >= GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().Count)
            {
                return false;
            }
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardIdList()[index]);
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CLAN)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            if (index >= GameMgr.GetIns().GetDataMgrIns().GetUserOwnClanCardDataList(clantype).Count)
            {
                return false;
            }
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(GameMgr.GetIns().GetDataMgrIns().GetUserOwnClanCardPrmList(clantype)[index].GetID());
        }
        else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CONDITION)
        {
            int index = currentPage * CardNumPerPage + cardIndex;
            if (index >= SelectedCardIDList.Count)
            {
                return false;
            }
            baseLevelTable = GameMgr.GetIns().GetDataMgrIns().GetAllLevelTable(SelectedCardIDList[index]);
        }

        return true;
    }

    /// <summary>
    /// Builds one slot. It gets the card's parameter and level table, hands sleeve passes to
    /// CreateSleeveCard, fills a CardObjData, and in deck overlap mode stacks duplicates onto the
    /// first copy. Otherwise it builds a 2D or 3D object, tags it with CharIdx, fills labels or
    /// child icons, and adds the record to the result list for the current kind.
    /// </summary>
    private AddCardResult createCard(int cardIndex, bool is2D, CardBasePrm.ClanType clantype, int currentPage, bool isOverlap, int scene_layer, bool own, CardPrefabs cp) 
    {
        //From Param
        GameObject costTempGameObj = cp.m_CostIcon;
        Material BaseTexBase = cp.BaseTexBase;
        GameObject CardBaseGameObj = cp.m_CardBase;
        GameObject AtkTempGameObj = cp.m_AtkIcon;
        GameObject LifeTempGameObj = cp.m_LifeIcon;
        GameObject NameTempGameObj = cp.m_NameIcon;
        GameObject SkillDiscTempGameObj = cp.m_SkillDisc;

        CardObjData winCardObj = new CardObjData();

        CardParameter baseStatus = null;
        bool loopContinue = getCardBaseStatus(cardIndex, is2D, currentPage, clantype, ref baseStatus);
        if (!loopContinue)
        {
            return AddCardResult.END;
        }

        PlayerData baseLevelTable = null;
        loopContinue = getCardBaselevelTable(cardIndex, currentPage, clantype, ref baseLevelTable);
        if (!loopContinue)
        {
            return AddCardResult.END;
        }


        // A sleeve pass leaves baseStatus null, so it has to branch off here before any field of
        // it is read.
        if (loadKind == LOAD_KIND.CARD_SLEEVE_DATA)
        {
            CreateSleeveCard(cardIndex, own, cp, ref winCardObj);
            return AddCardResult.ADDED;
        }

        CardBasePrm.CharaType charaType = baseStatus.CharType;
        winCardObj.cardType = charaType;

        // A NONE card counts as added but builds no object and does not raise loadCnt.
        if (charaType == CardBasePrm.CharaType.NONE)
        {
            return AddCardResult.ADDED;
        }
        else
        {
            if (DetailBasePrmList == null)
            {
                DetailBasePrmList = new Dictionary<int, CardParameter>();
            }
            if (!DetailBasePrmList.ContainsKey(baseStatus.CardId))
            {
                DetailBasePrmList.Add(baseStatus.CardId, baseStatus);
            }
        }

        string id = "";
        int NormalImageCnt;
        int o;
        GameObject NormalCard;
        switch (charaType)
        {
            // Spell and field cards get no evolution fields, and EvolOk false keeps the icon
            // helpers away from their Atk and Life children.
            case CardBasePrm.CharaType.SPELL: case CardBasePrm.CharaType.FIELD:case CardBasePrm.CharaType.CHANT_FIELD:
                {
                    winCardObj.Skills = baseStatus.SkillDisc;
                    winCardObj.EvolOk = false;
                }
                break;
            default:
                {
                    winCardObj.Evo_lifes = baseStatus.EvoLife.ToString();
                    winCardObj.Evo_Atks = baseStatus.EvoAtk.ToString();
                    // The evolved cost is the card's base cost.
                    winCardObj.Evo_Costs = baseStatus.Cost.ToString();
                    winCardObj.Evo_Names = baseStatus.CardName;
                    winCardObj.Evo_Skills = baseStatus.EvoSkillDisc;
                    winCardObj.Skills = baseStatus.SkillDisc;
                    winCardObj.EvolOk = true;
                }
                break;
        }

        // Life and attack shown on the card come from the level table, not from the card
        // parameter.
        winCardObj.lifes = baseLevelTable.GetLife().ToString();
        winCardObj.LifesNum = baseLevelTable.GetLife();
        winCardObj.Atks = baseLevelTable.GetAtk().ToString();
        winCardObj.AtksNum = baseLevelTable.GetAtk();

        winCardObj.Names = baseStatus.CardName;
        winCardObj.Cost = baseStatus.Cost.ToString();
        winCardObj.CostNum = baseStatus.Cost;

        winCardObj.clan = baseStatus.Clan;
        winCardObj.tribe = baseStatus.Tribe;

        // カードのID付
        winCardObj.ids = baseStatus.CardId;
        id = baseStatus.CardId.ToString();
		
		 //overlap draw
        NormalImageCnt = baseStatus.CardId;
		winCardObj.ids = baseStatus.CardId;
        winCardObj.cardNum = 1;
        // Stacking applies only to deck passes with isOverlap. The first copy of an ID is built as
        // usual. A later copy finds the first one in CardList2DObjs, increments its cardNum,
        // rewrites label 5 and returns NOT_ADDED, so three copies leave one object labelled 3.
        if (loadKind == LOAD_KIND.DECK_DATA || loadKind == LOAD_KIND.DEFAULT_DECK_DATA)
        {
            // ゲームでのオーバーラップ描画する。
            if (isOverlap)
            {
                if (!CardList2DDict.ContainsKey(NormalImageCnt))
                {
                    CardList2DDict.Add(NormalImageCnt, 1);
                }
                else
                {
                    for (o = 0; o < CardList2DObjs.Count; o++)
                    {
                        if (CardList2DObjs[o].ids == NormalImageCnt)
                        {
                            CardList2DObjs[o].cardNum++;
                            NguiObjs cardNum = CardList2DObjs[o].CardObj.GetComponent<NguiObjs>();
                            cardNum.labels[5].text = CardList2DObjs[o].cardNum.ToString();
                            break;
                        }
                    }

                    return AddCardResult.NOT_ADDED;
                }
            }
        }

        //make Card Object
        NormalCard = null;
        if (id == "")
        {
        }
        else if (is2D)
        {
            NormalCard = create2DCard(baseStatus, id, cp);
        }
        else
        {
            NormalCard = createNot2DCard(baseStatus, id, cp, scene_layer);
        }

        // Layer 0 leaves the template's own layer in place.
        if (scene_layer != 0)
        {
            NormalCard.layer = scene_layer;
        }

        // CharIdx records the running build index and the card ID for later use by the screens.
        CharIdx charidx = NormalCard.AddComponent<CharIdx>();
        charidx.SetIdx(loadCnt);
        charidx.SetCardId(NormalImageCnt);


        if (is2D)
        {
            // Label slots in the 2D template, as this code uses them: 0 name, 2 attack, 3 life, 4
            // cost, 5 count and 7 new marker, with 1 and 6 hidden.
            NguiObjs nobjs = NormalCard.GetComponent<NguiObjs>();

            // Only non-collection kinds record the first NguiObjs for each ID.
            if (loadKind != LOAD_KIND.HAS_CARD_DATA &&
                loadKind != LOAD_KIND.ALL_DATA &&
                loadKind != LOAD_KIND.HAS_CARD_DATA_PER_PAGE &&
                loadKind != LOAD_KIND.HAS_CARD_DATA_CLAN &&
                loadKind != LOAD_KIND.HAS_CARD_DATA_CONDITION &&
                !CardList2DObjDict.ContainsKey(NormalImageCnt))
            {
                CardList2DObjDict.Add(NormalImageCnt, nobjs);
            }

            nobjs.labels[1].gameObject.SetActive(false);
            nobjs.labels[6].gameObject.SetActive(false);
            nobjs.labels[0].text = baseStatus.CardName;
            Global.SetRepositionNameLabel(nobjs.labels[0], baseStatus.CardName, true);
            if (GameMgr.GetIns().GetDataMgrIns().GetAllPrm(NormalImageCnt).GetIsNew())
            {
                nobjs.labels[7].gameObject.SetActive(true);
            }
            else
            {
                nobjs.labels[7].gameObject.SetActive(false);
            }
            // Only NORMAL cards write attack and life; other types keep the template's text.
            if (charaType == CardBasePrm.CharaType.NORMAL)
            {
                nobjs.labels[2].text = baseLevelTable.GetAtk().ToString();
                nobjs.labels[3].text = baseLevelTable.GetLife().ToString();
            }
            nobjs.labels[4].text = baseStatus.Cost.ToString();
            // The count label depends on the kind. HAS_CARD_DATA hides it with its backing sprite.
            // ALL_DATA shows the owned count from the user's card data, NOT_DECK_DATA shows
            // GetOwnCardNum, and any other kind shows 1, which stacking later raises for deck
            // passes.
            if (isOverlap)
            {
                if (loadKind == LOAD_KIND.HAS_CARD_DATA)
                {
                    nobjs.labels[5].gameObject.SetActive(false);
                    nobjs.sprites[0].gameObject.SetActive(false);
                }
                else if (loadKind == LOAD_KIND.ALL_DATA)
                {
                    nobjs.labels[5].text = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[NormalImageCnt].ToString();
                    winCardObj.cardNum = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[NormalImageCnt];
                }
                else if (loadKind == LOAD_KIND.NOT_DECK_DATA)
                {
                    nobjs.labels[5].text = GameMgr.GetIns().GetDataMgrIns().GetOwnCardNum(NormalImageCnt).ToString();
                    winCardObj.cardNum = GameMgr.GetIns().GetDataMgrIns().GetOwnCardNum(NormalImageCnt);
                }
                else
                {
                    winCardObj.cardNum = 1;
                    nobjs.labels[5].text = "1";
                }
            }

            winCardObj.CardObj = NormalCard;
            // Routes the record by kind: collection kinds go to AllCardList2DObjs, condition loads
            // go to SelectedCardList2DObjs, and everything else goes to CardList2DObjs.
            if (loadKind == LOAD_KIND.HAS_CARD_DATA ||
                loadKind == LOAD_KIND.ALL_DATA ||
                loadKind == LOAD_KIND.HAS_CARD_DATA_PER_PAGE ||
                loadKind == LOAD_KIND.HAS_CARD_DATA_CLAN)
            {
                AllCardList2DObjs.Add(winCardObj);
            }
            else if (loadKind == LOAD_KIND.HAS_CARD_DATA_CONDITION)
            {
                SelectedCardList2DObjs.Add(winCardObj);
            }
            else
            {
                CardList2DObjs.Add(winCardObj);
            }
            // Names the object after the kind and the slot. Paged kinds use the position in the
            // whole list, so page 2, slot 2 with 14 per page becomes HAS_CARD_DATA_PER_PAGE 30.
            if (loadKind != LOAD_KIND.HAS_CARD_DATA_PER_PAGE &&
                loadKind != LOAD_KIND.HAS_CARD_DATA_CLAN)
            {
                winCardObj.CardObj.name = loadKind + " " + cardIndex;
            }
            else
            {
                winCardObj.CardObj.name = loadKind + " " + (currentPage * CardNumPerPage + cardIndex);
            }
        }
        else
        {
            //Not 2D is this only
            
            //Cost Icon
            GameObject TempCost = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(costTempGameObj);
            TempCost.transform.parent = NormalCard.transform;
            int cost = baseStatus.Cost;
            TempCost.transform.FindChild("CostLabel").GetComponent<UILabel>().text = cost.ToString();
            TempCost.SetActive(true);
            TempCost.transform.localPosition = Global.POSITION_COST_ICON;
            TempCost.transform.localScale = Global.SCALE_CARD_ICON;
            TempCost.gameObject.layer = scene_layer;

            // Registered right after creation, before the rest of its children are added.
            m_DCardList.Add(NormalCard);

            if(loadKind != LOAD_KIND.HAS_CARD_DATA_PER_PAGE && loadKind != LOAD_KIND.HAS_CARD_DATA_CLAN)
            {
                // 3D cards are named by index alone, using the position in the whole list for
                // paged kinds.
                NormalCard.gameObject.name = cardIndex.ToString();
            }
            else
            {
                NormalCard.gameObject.name = (currentPage * CardNumPerPage + cardIndex).ToString();
            }
            NormalCard.layer = scene_layer;

            //Card Base
            GameObject TempCardBase = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(CardBaseGameObj);
            TempCardBase.name = "CardBase";
			// The card base uses the sleeve mesh and the pass's sleeve material: the deck's
			// sleeve, or sleeve 1 in a selection pass.
			TempCardBase.GetComponent<MeshFilter>().sharedMesh = Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_sleeve", ResourcesManager.AssetLoadPathType.SleeveMesh, true));
            MeshRenderer rendBase = TempCardBase.GetComponent<MeshRenderer>();
            rendBase.material = BaseTexBase;
            TempCardBase.transform.parent = NormalCard.transform;
            TempCardBase.transform.localPosition = new Vector3(Global.CARD_BASE_POS.x, Global.CARD_BASE_POS.y, Global.CARD_BASE_POS.z);
            TempCardBase.transform.localRotation = Quaternion.Euler(Global.CARD_BASE_ROT.x, Global.CARD_BASE_ROT.y, Global.CARD_BASE_ROT.z);
            TempCardBase.transform.localScale = new Vector3(1, 1, 1);

            Transform specRend = TempCardBase.transform.FindChild("CardBase_Specular");
            specRend.GetComponent<MeshFilter>().sharedMesh = Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_sleeve", ResourcesManager.AssetLoadPathType.SleeveMesh, true));
            MeshRenderer specMesh = specRend.GetComponent<MeshRenderer>();
            // Reading Renderer.material gives this renderer its own material copy, so setting the
            // texture here affects only this card.
            Material specMat = specMesh.GetComponent<MeshRenderer>().material;
            specMat.SetTexture("_AOREFSPEC", Toolbox.ResourcesManager.LoadObject<Texture>(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1_a", ResourcesManager.AssetLoadPathType.SleeveTexture, true)));


            NormalCard.tag = "Card";
            //カードオブジェクトをレイヤー反映
            NormalCard.layer = scene_layer;

            // Set directly, while the tween below only holds NormalScale and ZoomedScale; it stays
            // disabled until a screen enables it.
            NormalCard.transform.localScale = DetailScale;

            NormalCard.AddComponent<UIDragScrollView>();
            TweenScale tScale = NormalCard.AddComponent<TweenScale>();
            m_CardList.Add(NormalCard.GetComponent<TweenScale>());
            tScale.from = NormalScale;
            tScale.to = ZoomedScale;
            tScale.duration = 0.2f;
            tScale.enabled = false;

            NormalCard.transform.parent = ScrollViewHorGrid;
            // Built cards start inactive under the grid, and the caller decides when to show them.
            NormalCard.gameObject.SetActive(false);

            // Life and attack icons are added only for types other than spell and field, which
            // matches the EvolOk value set above.
            if (charaType != CardBasePrm.CharaType.SPELL && charaType != CardBasePrm.CharaType.FIELD && charaType != CardBasePrm.CharaType.CHANT_FIELD)
            {
                // Life Attack
                GameObject TempLife = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(LifeTempGameObj);
                TempLife.transform.parent = NormalCard.transform;
                TempLife.transform.FindChild("LifeLabel").GetComponent<UILabel>().text = baseLevelTable.GetLife().ToString();
                TempLife.transform.localPosition = Global.POSITION_LIFE_ICON;
                GameObject TempAtk = GameMgr.GetIns().GetGameObjMgrIns().AddUIManagerChildPrefab(AtkTempGameObj);
                TempAtk.transform.parent = NormalCard.transform;
                TempAtk.transform.FindChild("AtkLabel").GetComponent<UILabel>().text = baseLevelTable.GetAtk().ToString();
                TempAtk.transform.localPosition = Global.POSITION_ATK_ICON;
                TempLife.transform.localScale = TempAtk.transform.localScale = Global.SCALE_CARD_ICON;
                if (scene_layer != 0)
                {
                    TempAtk.layer = scene_layer;
                    TempLife.layer = scene_layer;
                }

                TempAtk.SetActive(true);
                TempLife.SetActive(true);
            }

            // Name Icon
            GameObject TempName = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(NameTempGameObj);
            TempName.transform.parent = NormalCard.transform;

            UILabel lnl = TempName.transform.FindChild("NameLabel").GetComponent<UILabel>();
            lnl.text = baseStatus.CardName;
            Global.SetRepositionNameLabel(lnl, baseStatus.CardName, false);

            TempName.transform.localScale = Global.SCALE_NAME_TEXT;
            TempName.transform.localPosition = Global.POSITION_NAME_TEXT;


            //Skill Disc
            GameObject TempDisc = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(SkillDiscTempGameObj);
            TempDisc.transform.parent = NormalCard.transform;
            UILabel ld = TempDisc.transform.FindChild("Label").GetComponent<UILabel>();
            // Global.GetConvertWrapText fits the skill text to this label before it is shown.
            ld.text = Global.GetConvertWrapText(ld, baseStatus.SkillDisc);

            TempDisc.transform.localPosition = Global.POSITION_SKILL_TEXT;
            TempDisc.transform.localScale = Global.SCALE_SKILL_TEXT;
            if (scene_layer != 0)
            {
                TempName.layer = scene_layer;
                TempDisc.layer = scene_layer;
                TempCardBase.layer = scene_layer;
            }

            ///CardObjにコンポーネントを登録        
            winCardObj.CardObj = NormalCard;
            // Selection passes keep their 3D cards apart from the regular 3D list.
            if (loadKind == LOAD_KIND.SELECT_DATA)
            {
                SelectCardListObjs.Add(winCardObj);
            }
            else
            {
                CardListObjs.Add(winCardObj);
            }
            // The skill description starts hidden.
            TempDisc.SetActive(false);
        }

        // Counts only objects that were actually built, so stacked copies and NONE cards leave it
        // unchanged.
        ++loadCnt;
        return AddCardResult.ADDED;
    }

    /// <summary>
    /// Makes a 2D card from the list template and fills its art material and rarity frame texture.
    /// Spell and field cards use the spell template and look up spell-type art; everything else
    /// uses the unit template and unit art. If the material lookup or texture setup throws, the
    /// error is swallowed and the card is returned with whatever was filled before the failure.
    /// </summary>
    private GameObject create2DCard(CardParameter prm, string PrefabPath, CardPrefabs cp)
    {
        GameObject card = null;
        string path = "frame_card_";
        ResourcesManager.AssetLoadPathType matType = ResourcesManager.AssetLoadPathType.SpellCardMaterial;
        if (prm.CharType == CardBasePrm.CharaType.SPELL)
        {
            card = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.SpellGameObj);
            path += "spell_";
        }
        else if (prm.CharType == CardBasePrm.CharaType.FIELD || prm.CharType == CardBasePrm.CharaType.CHANT_FIELD)
        {
            card = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.SpellGameObj);
            path += "field_";
        }
        else
        {
            card = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.UnitGameObj);
            path += "unit_";
            matType = ResourcesManager.AssetLoadPathType.UnitCardMaterial;
        }

        Material m = null;
        try
        {
            m = Toolbox.ResourcesManager.FindCardMaterial(prm.CardId, matType);
            m.shader = Shader.Find(m.shader.name);

            // Rarity 1 gives 00 and rarity 4 gives 03; rarity 0 also gives 00 because of Math.Max.
            // Together with the type this gives names such as frame_card_spell_02.
            string index = Math.Max(0, prm.Rarity - 1).ToString("00");
            string resourcePath = Cute.Toolbox.ResourcesManager.GetAssetTypePath(path + index, ResourcesManager.AssetLoadPathType.CardFrameTexture, true);
            SetCardTexture(resourcePath, card, m, prm);
        }
        catch
        {
            m = null;
        }

        return card;
    }

    /// <summary>
    /// Sets texture slot 0 to the card art material with the shared 2D UV rectangle, slot 1 to the
    /// frame texture, and slot 2 to the class icon.
    /// </summary>
    private void SetCardTexture(string resourceName, GameObject GameObj, Material CTexNormalMat, CardParameter prm) {
        Texture CTexNormal = Toolbox.ResourcesManager.LoadObject(resourceName) as Texture;

        NguiObjs NormalCardObjs = GameObj.GetComponent<NguiObjs>();

        NormalCardObjs.textures[0].material = CTexNormalMat;
        NormalCardObjs.textures[0].uvRect = Global.CARD_2D_UV_RECT;
		NormalCardObjs.textures[1].mainTexture = CTexNormal;
		
		string classIconPath = Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon);
        // When the class icon bundle is not loaded yet, the icon is loaded asynchronously and set
        // later, so it can appear after the card has already been handed out.
        if (Toolbox.ResourcesManager.IsLoadedAssetBundle(classIconPath))
        {
            SetupClassIcon(NormalCardObjs, prm);
        }
        else
        {
            StartCoroutine(Toolbox.ResourcesManager.LoadAssetAsync(classIconPath, () =>
            {
                SetupClassIcon(NormalCardObjs, prm);
            }));
        }
		
    }

    /// <summary>
    /// Uses the common class icon texture, tinted with the colour for the card's clan.
    /// </summary>
    private void SetupClassIcon(NguiObjs obj, CardParameter prm)
    {
        obj.textures[2].mainTexture = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon, true)) as Texture;
        obj.textures[2].color = ClassCharaPrm.GetClassIconColor((int)prm.Clan);
    }

    /// <summary>
    /// Builds a 3D spell or field card: adds the specular child, swaps in the full and low frame
    /// meshes, and assigns three materials to every LOD renderer. Any other type is passed to
    /// createNot2DFieldCard, which builds from the unit prefab. Finally it moves the whole
    /// hierarchy to scene_layer.
    /// </summary>
    private GameObject createNot2DCard(CardParameter prm, string PrefabPath, CardPrefabs cp, int scene_layer)
    {
        GameObject card = null;
        string path = string.Empty;
        // Spell and field both look up spell-type art, matching the paths AddAssetPath requests
        // for them.
        ResourcesManager.AssetLoadPathType cardType = ResourcesManager.AssetLoadPathType.SpellCardMaterial;
        MeshFilter[] meshFilters;
        Mesh assetMesh = null;
        Mesh assetMesh2 = null;
        if (prm.CharType == CardBasePrm.CharaType.SPELL)
        {
            card = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.SpellGameObj);
            card.name = "Spell";
            NGUITools.AddChild(card, cp.SpellSpecGameObj).name = "SpecularSpell";
            path = Cute.Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_S_"+OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial, true);
			meshFilters = card.GetComponentsInChildren<MeshFilter>();
			
			assetMesh = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_spell", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
			assetMesh2 = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_spell_low", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
        }
        else if (prm.CharType == CardBasePrm.CharaType.FIELD || prm.CharType == CardBasePrm.CharaType.CHANT_FIELD)
        {
            card = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.FieldGameObj);
            card.name = "Field";
            NGUITools.AddChild(card, cp.FieldSpecGameObj).name = "SpecularField";
            path = Cute.Toolbox.ResourcesManager.GetAssetTypePath("CardFrame_SF_" + OldRaritySuffix[prm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial, true);
			meshFilters = card.GetComponentsInChildren<MeshFilter>();

            assetMesh = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_field", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
			assetMesh2 = Cute.Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_field_low", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
        }
        else
        {
            return createNot2DFieldCard(prm, cp, scene_layer);
        }
		
		
		// Assumes the first two MeshFilters found under the card are the full and low frame
		// meshes, in that order.
		meshFilters[0].sharedMesh = assetMesh;
		meshFilters[1].sharedMesh = assetMesh2;

        // Both filters are given one rotation, built by Quaternion.Euler from the first filter's
        // rotation components with 180 added to y.
        meshFilters[1].transform.rotation = meshFilters[0].transform.rotation = Quaternion.Euler(
			meshFilters[0].transform.rotation.x, 
			meshFilters[0].transform.rotation.y+180, 
			meshFilters[0].transform.rotation.z);

            //native scale
        card.transform.localScale = new Vector3(card.transform.localScale.x, card.transform.localScale.y, 1);
        // The rarity frame material, such as CardFrame_S_Gold.
        string resourceName = path;
        Material CardMat1 = Toolbox.ResourcesManager.LoadObject<Material>(resourceName);
        CardMat1.shader = Shader.Find(CardMat1.shader.name);

        Material CardMat2 = Toolbox.ResourcesManager.FindCardMaterial(prm.CardId, cardType);
        Material ClassIconMat = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath("CardFrameClassIcon", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus, true)) as Material;
        ClassIconMat.mainTexture = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon, true)) as Texture;

        if (CardMat2 != null)
        {
            CardMat2.shader = Shader.Find(CardMat2.shader.name);
        }
        // Material slot order the LOD renderers expect: 0 frame, 1 card art, 2 class icon.
        Material[] materials = new Material[3];
        materials[0] = CardMat1;
        materials[1] = CardMat2;
        materials[2] = ClassIconMat;

        LODGroup lodGroup = card.GetComponent<LODGroup>();
        LOD[] lods = lodGroup.GetLODs();
        foreach (var lod in lods)
        {
            // Each LOD must have exactly one renderer, since only renderers[0] receives the
            // materials.
            Debug.Assert(1 == lod.renderers.Length);
            lod.renderers[0].materials = materials;
            // Reading materials back gives this renderer's own copies, so the clan colour is set
            // on the copy and not on the shared class icon asset.
            lod.renderers[0].materials[2].color = ClassCharaPrm.GetClassIconColor((int)prm.Clan);
        }

        UIManager.GetInstance().SetLayerRecursive(card.transform, scene_layer);
        return card;
    }

    /// <summary>
    /// Builds a 3D card from the unit prefab for every type that is not spell or field. It fetches
    /// the card's art material in non-specular and specular form, but only the non-specular one
    /// goes into the material array. The layout of meshes, rotation, materials and LODs is the same
    /// as in createNot2DCard.
    /// </summary>
    private GameObject createNot2DFieldCard(CardParameter prm, CardPrefabs cp, int scene_layer)
    {
        GameObject card = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.UnitGameObj);
        card.name = "Unit";
        NGUITools.AddChild(card, cp.UnitSpecGameObj).name = "SpecularUnit";
        Material cardBgMat = null;
        Material cardChMat = Toolbox.ResourcesManager.FindCardMaterial(prm.CardId, ResourcesManager.AssetLoadPathType.UnitCardMaterial, false);
        Material cardSpectMat = Toolbox.ResourcesManager.FindCardMaterial(prm.CardId, ResourcesManager.AssetLoadPathType.UnitCardMaterial, true);
        // Shaders are rebound only when both art materials were found.
        if (cardChMat != null && cardSpectMat != null) //null check
        {
            cardChMat.shader = Shader.Find(cardChMat.shader.name);
            cardSpectMat.shader = Shader.Find(cardSpectMat.shader.name);
        }

        card.transform.localScale = new Vector3(card.transform.localScale.x, card.transform.localScale.y, 1);
        MeshFilter[] mfs = card.GetComponentsInChildren<MeshFilter>();
        Mesh mesh1 = Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_unit", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
        Mesh mesh2 = Toolbox.ResourcesManager.LoadObject<Mesh>(Toolbox.ResourcesManager.GetAssetTypePath("md_card_unit_low", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
        mfs[0].sharedMesh = mesh1;
        mfs[1].sharedMesh = mesh2;

        mfs[1].transform.rotation = mfs[0].transform.rotation = Quaternion.Euler(
            mfs[0].transform.rotation.x,
            mfs[0].transform.rotation.y + 180,
            mfs[0].transform.rotation.z);

        // Units use the CardFrame_F_ frame for their rarity, for example CardFrame_F_Silver for
        // rarity 2.
        string resourceName = Cute.Toolbox.ResourcesManager.GetAssetTypePath(("CardFrame_F_"+OldRaritySuffix[prm.Rarity]), ResourcesManager.AssetLoadPathType.CardFrameMaterial, true);

        cardBgMat = Toolbox.ResourcesManager.LoadObject<Material>(resourceName);
        cardBgMat.shader = Shader.Find(cardBgMat.shader.name);

        Material ClassIconMat = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath("CardFrameClassIcon", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus, true)) as Material;
        ClassIconMat.mainTexture = Toolbox.ResourcesManager.LoadObject(Toolbox.ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon, true)) as Texture;

        Material[] materials = new Material[3];
        materials[0] = cardBgMat;
        materials[1] = cardChMat;
        materials[2] = ClassIconMat;

        LODGroup lodGroup = card.GetComponent<LODGroup>();
        LOD[] lods = lodGroup.GetLODs();
        foreach (var lod in lods)
        {
            Debug.Assert(1 == lod.renderers.Length);
            lod.renderers[0].materials = materials;
            lod.renderers[0].materials[2].color = ClassCharaPrm.GetClassIconColor((int)prm.Clan);
        }

        UIManager.GetInstance().SetLayerRecursive(card.transform, scene_layer);
        return card;
    }

    /// <summary>
    /// Builds one sleeve entry: a copy of the sleeve list prefab holding a card base with its
    /// collider disabled, turned 180 degrees about z. The sleeve ID comes from the master list, or
    /// from the user's sleeve list when own is true. The master list is read first either way, so
    /// index i must exist there too. The loaded sleeve material overwrites cp.BaseTexBase, which
    /// the templates share, and the entry is added to SleeveCardListObjs.
    /// </summary>
    private void CreateSleeveCard(int i, bool own, CardPrefabs cp, ref CardObjData cardObjData)
    {
        GameObject sleeveListObj = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(SleeveListObjPool);
        GameObject CardBaseGameObj = GameMgr.GetIns().GetGameObjMgrIns().AddUIContainerChildPrefab(cp.m_CardBase);
        CardBaseGameObj.GetComponent<Collider>().enabled = false;
        CardBaseGameObj.transform.eulerAngles = new Vector3(0, 0, 180);
        CardBaseGameObj.transform.parent = sleeveListObj.transform;
        int id = Data.Master.SleeveList[i].sleeve_id;
        if (own)
        {
            id = Data.Load.data.user_sleeve_list[i];
        }
        string mat_Name = Toolbox.ResourcesManager.GetAssetTypePath("sleeve_" + id + "_M", ResourcesManager.AssetLoadPathType.Sleeve, true);
        cp.BaseTexBase = Cute.Toolbox.ResourcesManager.LoadObject<Material>(mat_Name);
        cp.BaseTexBase.shader = Shader.Find(cp.BaseTexBase.shader.name);
        MeshRenderer rendBase = CardBaseGameObj.GetComponent<MeshRenderer>();
        rendBase.material = cp.BaseTexBase;
        cardObjData.CardObj = sleeveListObj;
        cardObjData.ids = id;
        SleeveCardListObjs.Add(cardObjData);
    }

    /// <summary>
    /// These getters return the live lists; the next pass replaces or clears them, and each can be
    /// null before its first pass.
    /// </summary>
    public List<CardObjData> getCardListObjs()
    {
        return CardListObjs;
    }

    public List<CardObjData> getCardList2DObjs()
    {
        return CardList2DObjs;
    }

    public List<CardObjData> getAllCardList2DObjs()
    {
        return AllCardList2DObjs;
    }
    public List<CardObjData> getSelectedCardList2DObjs()
    {
        return SelectedCardList2DObjs;
    }

    public IList<int> getSelectedCardIDList()
    {
        return SelectedCardIDList;
    }

    public List<CardObjData> getSelectCardListObjs()
    {
        return SelectCardListObjs;
    }

    public List<CardObjData> getSleeveListObjs()
    {
        return SleeveCardListObjs;
    }

    /// <summary>
    /// Returns the deck sleeve material from the last non-selection 3D pass, or loads and keeps
    /// sleeve_1_M when there has been none.
    /// </summary>
    public Material GetUIBaseSleeveTexture() {
        if (DeckBaseTexBase == null) { DeckBaseTexBase = Toolbox.ResourcesManager.LoadObject<Material>(Toolbox.ResourcesManager.GetAssetTypePath("sleeve_1_M", ResourcesManager.AssetLoadPathType.Sleeve, true)); }
        return DeckBaseTexBase;
    }
    /// <summary>
    /// Expects the card's first child to carry the NguiObjs and writes cardNumDummey plus cardNum
    /// into label 5; 1 and 2 show as 3.
    /// </summary>
    public static void CardNumUpdate(CardObjData st)
    {
        NguiObjs cardnum = st.CardObj.transform.GetChild(0).gameObject.GetComponent<NguiObjs>();
        cardnum.labels[5].text = (st.cardNumDummey + st.cardNum).ToString();
    }
    /// <summary>
    /// Works on 3D cards and finds their icons by the clone names Cost(Clone), Atk(Clone) and
    /// Life(Clone). Atk and Life are touched only when EvolOk is true, because spell and field
    /// cards have no such children.
    /// </summary>
    public static void CardStatusIconOnOff(CardObjData st, bool onoff)
    {
        GameObject card = st.CardObj;
        GameObject cost = card.transform.FindChild("Cost(Clone)").gameObject;
        cost.SetActive(onoff);
        if (st.EvolOk)
        {
            GameObject atk = card.transform.FindChild("Atk(Clone)").gameObject;
            atk.SetActive(onoff);
            GameObject life = card.transform.FindChild("Life(Clone)").gameObject;
            life.SetActive(onoff);
        }
    }
    //Set up z coordinates
    public static void CardStatusZPointArranged(CardObjData st)
    {
        // Brings the cost, name, attack and life icons forward to z -1 and moves the card base
        // back to z 1 at the shared base scale, so the icons draw in front of the sleeve. The
        // children are found by their clone names, and a missing one would make .gameObject fail.
        GameObject card = st.CardObj;
        //cost
        GameObject cost = card.transform.FindChild("Cost(Clone)").gameObject;
        Vector3 tmpClV = cost.transform.localPosition;
        tmpClV.z = -1;
        cost.transform.localPosition = tmpClV;
        //name
        GameObject rname = card.transform.FindChild("Name(Clone)").gameObject;
        Vector3 tmpCrV = rname.transform.localPosition;
        tmpCrV.z = -1;
        rname.transform.localPosition = tmpCrV;
        //skilldisc
        GameObject disc = card.transform.FindChild("SkillDisc(Clone)").gameObject;
        Vector3 tmpCdV = disc.transform.localPosition;
        disc.transform.localPosition = tmpCdV;
        //base
        GameObject bases = card.transform.FindChild("CardBase").gameObject;
        bases.transform.localScale = Global.CARD_BASE_SCALE;
        Vector3 tmpCbV = bases.transform.localPosition;
        tmpCbV.z = 1;
        bases.transform.localPosition = tmpCbV;
        if (st.EvolOk)
        {
            GameObject atk = card.transform.FindChild("Atk(Clone)").gameObject;
            Vector3 tmpCaV = atk.transform.localPosition;
            tmpCaV.z = -1;
            atk.transform.localPosition = tmpCaV;
            GameObject life = card.transform.FindChild("Life(Clone)").gameObject;
            Vector3 tmpClfV = life.transform.localPosition;
            tmpClfV.z = -1;
            life.transform.localPosition = tmpClfV;
        }
    }

    /// <summary>
    /// Copies the display fields of data2 into data and returns data. CardObj, cardNum,
    /// cardNumDummey, LifesNum, AtksNum, clan, tribe and off are left as they were.
    /// </summary>
    public static CardObjData cardDataCopy(CardObjData data, CardObjData data2)
    {
        data.Cost = data2.Cost;
        data.CostNum = data2.CostNum;
        data.lifes = data2.lifes;
        data.ids = data2.ids;
        data.Atks = data2.Atks;
        data.Names = data2.Names;
        data.Skills = data2.Skills;
        data.Evo_Costs = data2.Evo_Costs;
        data.Evo_lifes = data2.Evo_lifes;
        data.Evo_Atks = data2.Evo_Atks;
        data.Evo_Names = data2.Evo_Names;
        data.Evo_Skills = data2.Evo_Skills;
        data.EvolOk = data2.EvolOk;
        data.cardType = data2.cardType;
        
        return data;
    }


    /// <summary>
    /// Template objects handed from Load2D or LoadNot2D to createCard. Load2D fills only the spell
    /// and unit fields, both with the same list template. LoadNot2D fills the icons, the card base,
    /// the sleeve material and the per-type prefabs that the isContaines flags allow.
    /// </summary>
    public class CardPrefabs
    {
        public GameObject SpellGameObj = null;
        public GameObject SpellGameObj_LG = null;
        public GameObject SpellSpecGameObj = null;
        public GameObject FieldGameObj = null;
        public GameObject FieldSpecGameObj = null;
        public GameObject UnitGameObj = null;
        public GameObject UnitSpecGameObj = null;
        public GameObject UnitGameObj_SR = null;
        public GameObject UnitGameObj_LG = null;
        public GameObject m_CardBase = null;
        public GameObject m_EPIcon = null;
        public GameObject m_AtkIcon = null;
        public GameObject m_LifeIcon = null;
        public GameObject m_CostIcon = null;
        public GameObject m_NameIcon = null;
        public GameObject m_SkillDisc = null;
        public Material BaseTexBase = null;
    }


    /// <summary>
    /// Sort key for card lists. Cards are ordered by cost, then clan, then type (unit before spell,
    /// spell before field, field before the rest), then by position in the full card ID list. Each
    /// tie on type runs two linear IndexOf searches over that list.
    /// </summary>
    private class ComparableCard : IComparable<ComparableCard>
    {
        enum CardTypeSortOrder
        {
            UNIT,
            SPELL,
            FIELD,
            OTHER,
        }
        private CardParameter prm;

        public ComparableCard(int id) { prm = CardMaster.GetInstance().GetCardParameterFromId(id); }

        /// <summary>
        /// Two cost-2 cards of the same clan, one a unit and one a spell, compare by type, so the
        /// unit comes first; the ID list position is used only when the types also match.
        /// </summary>
        public int CompareTo(ComparableCard other)
        {
            CardTypeSortOrder prmType = CharaTypeToSortOrderType(prm.CharType);
            CardTypeSortOrder otherType = CharaTypeToSortOrderType(other.prm.CharType);
            if (prm.Cost == other.prm.Cost)
            {
                if (prm.Clan == other.prm.Clan)
                {
                    if (prmType == otherType)
                    {
                        int otherIndex = GameMgr.GetIns().GetDataMgrIns().GetAllCardID().IndexOf(other.prm.CardId);
                        return GameMgr.GetIns().GetDataMgrIns().GetAllCardID().IndexOf(prm.CardId).CompareTo(otherIndex);
                    }
                    return prmType.CompareTo(otherType);
                }
                return prm.Clan.CompareTo(other.prm.Clan);
            }
            return prm.Cost.CompareTo(other.prm.Cost);
        }

        /// <summary>
        /// Evolution and any other unlisted type fall into OTHER, which sorts after fields.
        /// </summary>
        private CardTypeSortOrder CharaTypeToSortOrderType(CardBasePrm.CharaType type)
        {
            switch (type)
            {
                case CardBasePrm.CharaType.NORMAL: return CardTypeSortOrder.UNIT;
                case CardBasePrm.CharaType.SPELL: return CardTypeSortOrder.SPELL;
                case CardBasePrm.CharaType.FIELD: case CardBasePrm.CharaType.CHANT_FIELD: return CardTypeSortOrder.FIELD;
                default: return CardTypeSortOrder.OTHER;
            };
        }
    }
}
