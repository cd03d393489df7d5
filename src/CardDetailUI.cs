/*
 * Shows a detail popup for one card. A click on an object carrying CharIdx looks up that card's
 * CardParameter and picks one of three 3D card models (unit, spell, or field). It gives the model
 * frame, art and class-icon materials on every LOD, tweens it from the click position to the
 * centre, and fills the stat, skill and introduction labels. Initialize must run first: it builds
 * the models, colliders, input handlers and cost/attack/life/name decorations, either at once or
 * after an async bundle load that finishes in OnLoadedAllAssets. From the open detail the user can
 * enlarge the card, switch between stats and introduction text, flip a unit to its evolved form,
 * or craft or destroy copies through a confirmation dialog and the CardMake component. Two flags
 * gate input: IsAnimationPlaying, which OnAnimationOver clears when an iTween finishes, and
 * isAnimation, which covers the craft and destroy coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using Cute;

using CardParameter = Wizard.CardMaster.CardParameter;

/// <summary>
/// カード詳細UI
/// </summary>
public class CardDetailUI : UIBase
{
#region - Variables -

    /// <summary>
    /// PREFIX, a type code and a RARITY suffix are joined into a frame material asset name; for
    /// example PREFIX + SPELL + RARITY[3] gives "CardFrame_S_Gold".
    /// </summary>
    private const string PREFIX = "CardFrame_";
    private const string UNIT  = "F";
    private const string SPELL = "S";
    private const string FIELD = "SF";
    
    /// <summary>
    /// Asset name of the evolve particle effect. OnChangeEvoCard loads it on first use and
    /// CloseDefault releases it.
    /// </summary>
    private const string EVO_EFFECT_PATH = "cmn_deckedit_evo_1";
    /// <summary>
    /// Uniform local scale given to the instantiated evolve effect once it is parented under
    /// CardTexture.
    /// </summary>
    private const float EVO_EFFECT_SCALE = 600f;

    //-------------------------------------
    // Inspector設定

    /// <summary>カードの表示位置</summary>
    [SerializeField]
    GameObject CardTexture;
    /// <summary>左上のボタン、レアリティアイコンのツリー</summary>
    [SerializeField]
    GameObject CardDetailTopBar;
    /// <summary>カードドラッグ時に切り替わるテキストの親フレーム</summary>
    [SerializeField]
    GameObject CardText;
    /// <summary>ユニットカードのステータスツリー</summary>
    [SerializeField]
    GameObject UnitCardStatusObj;
    /// <summary>ユニットカードの解説ツリー</summary>
    [SerializeField]
    GameObject UnitCardIntroductionObj;
    /// <summary>設置カードのステータスツリー</summary>
    [SerializeField]
    GameObject SettingCardStatusObj;
    /// <summary>設置カードの解説ツリー</summary>
    [SerializeField]
    GameObject SettingCardIntroductionObj;
    /// <summary>スペルのツリー</summary>
    [SerializeField]
    GameObject SpellCardStatusObj;
    /// <summary>スペルのツリー</summary>
    [SerializeField]
    GameObject SpellCardIntroductionObj;
    /// <summary>カードビューのフレーム</summary>
    [SerializeField]
    GameObject CardViewBG;
    /// <summary>カードビューのツリー</summary>
    [SerializeField]
    GameObject CardView;
    /// <summary>カードの影</summary>
    [SerializeField]
    GameObject CardShadow;
    /// <summary>ユニットカードのテキストビュー</summary>
    [SerializeField]
    UIScrollView UnitCardTextScrollView;
    /// <summary>スペルカードのテキストビュー</summary>
    [SerializeField]
    UIScrollView SpellCardTextScrollView;
    /// <summary>設置カードのテキストビュー</summary>
    [SerializeField]
    UIScrollView SettingCardTextScrollView;
    /// <summary>カードを表示するテクスチャー</summary>
    [SerializeField]
    UITexture CardShowingImage;
    /// <summary>カードビューのフレームテクスチャー</summary>
    [SerializeField]
    UITexture CardShowingFrame;
    /// <summary>カードを表示するテクスチャー（大）</summary>
    [SerializeField]
    UITexture CardViewImage;
    /// <summary>カードビューのフレームテクスチャー（大）</summary>
    [SerializeField]
    UITexture CardViewFrame;
    /// <summary> ユニットカードのコストラベル </summary>
    [SerializeField]
    UILabel UnitCost;
    /// <summary> ユニットカードのアタックラベル </summary>
    [SerializeField]
    UILabel UnitAtk;
    /// <summary> ユニットカードのライフラベル </summary>
    [SerializeField]
    UILabel UnitLife;
    /// <summary> ユニットカードのネームラベル </summary>
    [SerializeField]
    UILabel UnitName;
    /// <summary> スペルカードのコストラベル </summary>
    [SerializeField]
    UILabel SpellCost;
    /// <summary> スペルカードのネームラベル </summary>
    [SerializeField]
    UILabel SpellName;
    /// <summary> 設置カードのコストラベル </summary>
    [SerializeField]
    UILabel FieldCost;
    /// <summary> 設置カードのネームラベル </summary>
    [SerializeField]
    UILabel FieldName;
    /// <summary> 現在表示中のカードの種類表記テキスト </summary>
    [SerializeField]
    UILabel CardShowingType;
    /// <summary> カードビューのコストラベル </summary>
    [SerializeField]
    UILabel CardViewCost;
    /// <summary> カードビューのアタックラベル </summary>
    [SerializeField]
    UILabel CardViewAtk;
    /// <summary> カードビューのライフラベル </summary>
    [SerializeField]
    UILabel CardViewLife;
    /// <summary> カードビューのネームラベル </summary>
    [SerializeField]
    UILabel CardViewName;
    /// <summary> カードビューの種類表記テキスト </summary>
    [SerializeField]
    UILabel CardViewType;

    /// <summary> 実際に表示するユニットカードのオブジェクト </summary>
    GameObject    UnitCardObj    = null;
    /// <summary> 実際に表示するスペルカードのオブジェクト </summary>
    GameObject    SpellCardObj   = null;
    /// <summary> 実際に表示する設置カードのオブジェクト </summary>
    GameObject    FieldCardObj   = null;

    /// <summary> カードの詳細IDのタイプ </summary>
    [HideInInspector]
    public DetailIDType m_DetailIDType = DetailIDType.NONE;

    [SerializeField]
    /// <summary> ユニットカードの右側の名前ラベル </summary>
    UILabel UnitCardNameRight;
    [SerializeField]
    /// <summary> ユニットカードのスキル説明ラベル </summary>
    UILabel UnitCardSkill;
    [SerializeField]
    /// <summary> ユニットカードの進化時のスキル説明ラベル </summary>
    UILabel UnitCardEvoSkill;
    [SerializeField]
    /// <summary> ユニットカードの右側の攻撃力ラベル </summary>
    UILabel UnitCardAtkRight;
    [SerializeField]
    /// <summary> ユニットカードの右側の体力ラベル </summary>
    UILabel UnitCardLifeRight;
    [SerializeField]
    /// <summary> ユニットカードの右側の進化時攻撃力ラベル </summary>
    UILabel UnitCardEvoAtkRight;
    [SerializeField]
    /// <summary> ユニットカードの右側の進化時体力ラベル </summary>
    UILabel UnitCardEvoLifeRight;
    [SerializeField]
    /// <summary> ユニットカードの解説ラベル </summary>
    UILabel UnitCardIntroduction;
    [SerializeField]
    /// <summary> スペルカードの右側の名前ラベル </summary>
    UILabel SpellCardNameRight;
    [SerializeField]
    /// <summary> スペルカードのスキル説明ラベル </summary>
    UILabel SpellCardSkill;
    [SerializeField]
    /// <summary> スペルカードの解説ラベル </summary>
    UILabel SpellCardIntroduction;
    [SerializeField]
    /// <summary> 設置系カードの名前ラベル </summary>
    UILabel SettingCardNameRight;
    [SerializeField]
    /// <summary> 設置系カードのスキルラベル </summary>
    UILabel SettingCardSkill;
    [SerializeField]
    /// <summary> 設置系カードの解説ラベル </summary>
    UILabel SettingCardIntroduction;
    [SerializeField]
    /// <summary> デッキ編集に戻るボタン </summary>
    GameObject ReturnButton;
    [SerializeField]
    /// <summary> カードビューを開くボタン </summary>
    GameObject OpenCardViewButton;
    [SerializeField]
    /// <summary> カードビューを閉じるボタン </summary>
    GameObject CloseCardViewButton;
    [SerializeField]
    /// <summary> カード解説のボタン </summary>
    GameObject CardIntroductionButton;
    [SerializeField]
    /// <summary> カードの進化の表示切り替えのボタン </summary>
    GameObject CardEvolButton;
    [SerializeField]
    /// <summary> カードの破棄に切り替えるボタン </summary>
    GameObject ButtonSell;
    [SerializeField]
    /// <summary> カードの作成に切り替えるボタン </summary>
    GameObject ButtonBuy;
    [SerializeField]
    /// <summary> カードの破棄の親ツリー </summary>
    GameObject SellPart;
    [SerializeField]
    /// <summary> カードの作成の親ツリー </summary>
    GameObject BuyPart;
    /// <summary>
    /// Static caption labels. Start fills them in order from system text IDs; later code rewrites
    /// Labels[2] and toggles Labels[13] and Labels[14].
    /// </summary>
    [SerializeField]
    UILabel[] Labels;
    /// <summary>
    /// Value labels by index: 0 tribe, 1 class, 2 current red ether, 3 GetRedEther, 4 UseRedEther,
    /// 5 owned copies. Index 5 and RedEtherIcon also serve as start and end points for the craft
    /// particle paths.
    /// </summary>
    [SerializeField]
    UILabel[] LabelsValue;
    [SerializeField]
    /// <summary> カード所持数表示のためのツリー </summary>
    GameObject CardNum;
    [SerializeField]
    /// <summary> レッドエーテルの保有数表記Frame </summary>
    GameObject RedEtherFrame;
    [SerializeField]
    /// <summary> レッドエーテルの消費分表記アイコン </summary>
    GameObject RedEtherIcon;
    [SerializeField]
    /// <summary> メイトルートタイトル画像 </summary>
    GameObject SingleTitle;
#pragma warning disable 0649
    [SerializeField]
    /// <summary> 押せるボタンの背景 </summary>
    public GameObject Frame;
    [SerializeField]
    /// <summary> キーワード詳細ボタン </summary>
    public GameObject QuestionMark;
    /// <summary>
    /// A fresh instance is made for every confirmation dialog in CreateDialog and handed to the
    /// dialog with SetObj.
    /// </summary>
    [SerializeField]
    /// <summary> カードの購入・破棄ダイアログ用プレハブ </summary>
    PurchaseConfirm PurchaseConfirmPrefab;
#pragma warning restore 0649
    
    /// <summary>
    /// These are the models that animations, decorations, shadow placement and material swaps act
    /// on. Initialize fills them through SetCardObjects with the same instances as
    /// UnitCardObj/SpellCardObj/FieldCardObj, and callers can replace them through SetCardObjects
    /// or SetUnitCard.
    /// </summary>
    GameObject UnitCardObject;
    GameObject SpellCardObject;
    GameObject FieldCardObject;
    /// <summary>
    /// Clone of the current model shown in enlarged view mode; OnCloseCardViewMode destroys it.
    /// </summary>
    GameObject ViewCardObject;
    /// <summary>
    /// Set by SetMeshVariables to the unit model before its materials are rebuilt.
    /// </summary>
    GameObject ParentObj;
    
    /// <summary> カード詳細の背景パネル </summary>
    [SerializeField]
    GameObject DarkPanel;

    /// <summary>
    /// Box colliders that make the models clickable; OnAnimationOver puts their size back after
    /// every tween.
    /// </summary>
    BoxCollider UnitCardCollider;
    BoxCollider SpellCardCollider;
    BoxCollider FieldCardCollider;

    /// <summary>
    /// When true, a unit shows its evolved stats, art and description. Every OnPushCardDetailOn
    /// resets it to false, so a card always opens in base form.
    /// </summary>
    bool isEvolCard = false;
    /// <summary>
    /// True while the enlarged clone is visible. CloseDefault then only leaves view mode, so
    /// closing the detail takes a second call.
    /// </summary>
    bool isCardViewMode = false;
    /// <summary>
    /// True during the craft and destroy coroutines, about 0.7 s each. It blocks CloseDefault, view
    /// mode and new confirmation dialogs.
    /// </summary>
    bool isAnimation = false;
    /// <summary>
    /// True between opening and closing the detail. With it set, the next OnPushCardDetailOn closes
    /// instead of opening.
    /// </summary>
    bool isDetailOn = false;

    /// <summary>
    /// Indexed by rarity in ChangeCardMaterial; rarity 0 and 1 both give the Bronze frame.
    /// </summary>
    readonly string[] OldRaritySuffix = new string[5] { "Bronze", "Bronze", "Silver", "Gold", "Legend" };

    /// <summary>
    /// Created on the first evolve toggle and replayed on later ones. CloseDefault destroys it, so
    /// the next toggle loads it again.
    /// </summary>
    ParticleSystem _evolEffect = null;
    
    /// <summary>
    /// Local scale the card model reaches at the end of the opening tween. AttachShadow uses its
    /// reciprocal for the shadow.
    /// </summary>
    static readonly float kCARD_SCALE = 90;
    /// <summary>
    /// Local z where the model rests after opening and after view mode closes; the shadow sits one
    /// unit behind it.
    /// </summary>
    static readonly float kCARD_POS_Z = -4;
    /// <summary>
    /// Same rarity mapping as OldRaritySuffix, but with a leading underscore because it is appended
    /// straight after the type code.
    /// </summary>
    static readonly string[] RARITY = new string[]{"_Bronze", "_Bronze", "_Silver", "_Gold", "_Legend"};
    
    /// <summary>カードのCardParameter</summary>
    public CardParameter CardData { get; private set; }
    
    /// <summary>
    /// Host callbacks. OnCardSellId and OnCardBuy are passed on to CardMake, OnClose runs at the
    /// end of CloseDefault, and OnDragCard receives swipe deltas while no tween is playing.
    /// </summary>
    public System.Action<int> OnCardSellId;
    public System.Action OnCardBuy;
    public System.Action OnClose;
    public System.Action<Vector2> OnDragCard;
    
    /// <summary>
    /// Initialize resets this to true. Together with CraftFeatureEnabled it decides whether the
    /// sell and buy parts appear.
    /// </summary>
    public bool IsShowCraftButtons { get; set; }
    
    /// <summary>
    /// Set when an opening or view-mode tween starts. OnAnimationOver clears it when the tween
    /// reports completion, and ShutDownCardDetail also clears it. While set, it blocks reopening,
    /// view mode and swipes.
    /// </summary>
    bool IsAnimationPlaying = false;
    /// <summary>
    /// Type of the last card opened; MAX means no card has been opened yet.
    /// </summary>
    CardBasePrm.CharaType m_CharType = CardBasePrm.CharaType.MAX;
    /// <summary>
    /// True while the stats panel is shown and false while the introduction panel is shown;
    /// ShiftCardText flips it.
    /// </summary>
    bool isCardStatus = true;
    /// <summary>
    /// Layer given to the detail, its card models and the keyword dialog. Initialize or SetLayer
    /// replaces this default.
    /// </summary>
    int LayerDetail = 14;
    /// <summary>
    /// Local scale of the enlarged clone in view mode.
    /// </summary>
    Vector3 CardViewScale = new Vector3(150, 150, 1);

    /// <summary>
    /// Owned count defaults to 0 when the id is absent from the collection. Crafting needs enough
    /// red ether, a non-foil card and fewer than 3 copies; for example, 2 owned with 100 ether
    /// against a cost of 50 gives true, and 3 owned gives false.
    /// </summary>
    bool isAbleToCraft
    {
        get
        {
            int owned = 0;
            if (GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().ContainsKey(CardData.CardId))
            {
                owned = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[CardData.CardId];
            }
            int use = CardData.UseRedEther;
            return PlayerStaticData.UserRedEtherCount >= use && !CardData.IsFoil && owned < 3;
        }
    }
    /// <summary>
    /// True only when the collection holds the id with a count of at least 1.
    /// </summary>
    bool isAbleToDestruct
    {
        get
        {
            return GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().ContainsKey(CardData.CardId)
                && GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[CardData.CardId] > 0;
        }
    }

    /// <summary>
    /// Switches set by the host. CraftFeatureEnabled hides the sell/buy parts and the red ether
    /// frame, DisplayOwnedNumber hides the owned count, and ViewModeEnabled disables the enlarged
    /// view.
    /// </summary>
    public bool CraftFeatureEnabled = true;
    public bool DisplayOwnedNumber = true;
    public bool ViewModeEnabled = true;
    
#endregion


#region - Implement Interface -

    void Start()
    {
        // Caption IDs are applied to Labels in this order. Mathf.Min stops at the shorter array,
        // so extra labels keep their text and extra IDs are ignored.
        var textIDs = new string[]
        {
            "Card_0134",
            "Card_0135",
            "Card_0030",
            "Card_0037",
            "Card_0038",
            "Card_0057",
            "Card_0023",
            "Card_0058",
            "Card_0035",
            "Card_0059",
            "Card_0028",
            "Card_0045",
            "Card_0046",
            "Card_0075",
            "Card_0076",
            "Card_0098",
            "Card_0099"
        };
        var sysText = Wizard.Data.SystemText;
        for (var i = 0; i < Mathf.Min(Labels.Length, textIDs.Length); ++i)
            Labels[i].text = sysText.Get(textIDs[i]);
        
        // The shadow material loads asynchronously and is applied whenever that load completes.
        SetupCardShadow(CardShadow);
    }

    // Activate前にセッティングすること
    public void Initialize(int DetailLayer)
    {
        // The layer is stored before any model is created, because SetLayerRecursive below reads
        // LayerDetail.
        IsShowCraftButtons = true;
        LayerDetail = DetailLayer;
        gameObject.layer = LayerDetail;

        // The paths built with false are the ones checked with IsLoadedAssetBundle and handed to
        // LoadAssetGroupAsync; the paths built with true are passed to LoadObject.
        string unitAssetPath = ResourcesManager.GetAssetTypePath("Unit", ResourcesManager.AssetLoadPathType.HandCard, false);
        string spellAssetPath = ResourcesManager.GetAssetTypePath("Spell", ResourcesManager.AssetLoadPathType.HandCard, false);
        string fieldAssetPath = ResourcesManager.GetAssetTypePath("Field", ResourcesManager.AssetLoadPathType.HandCard, false);
        // Setup runs here only when all three hand-card bundles are already loaded. Otherwise the
        // same steps run in OnLoadedAllAssets, so any change in this block must be mirrored there.
        if (ResourcesManager.IsLoadedAssetBundle(unitAssetPath) && ResourcesManager.IsLoadedAssetBundle(spellAssetPath) && ResourcesManager.IsLoadedAssetBundle(fieldAssetPath))
        {
            // LoadObject gives the prefab, and AddChild then replaces each field with an instance
            // parented under CardTexture.
            UnitCardObj = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("Unit", ResourcesManager.AssetLoadPathType.HandCard, true)) as GameObject;
            SpellCardObj = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("Spell", ResourcesManager.AssetLoadPathType.HandCard, true)) as GameObject;
            FieldCardObj = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("Field", ResourcesManager.AssetLoadPathType.HandCard, true)) as GameObject;
    
            UnitCardObj = NGUITools.AddChild(GetCardTexture(), UnitCardObj);
            UnitCardObj.SetActive(false);
            SpellCardObj = NGUITools.AddChild(GetCardTexture(), SpellCardObj);
            SpellCardObj.SetActive(false);
            FieldCardObj = NGUITools.AddChild(GetCardTexture(), FieldCardObj);
            FieldCardObj.SetActive(false);
    
            // Spell and field models start pushed back to z -500, while the unit model keeps its
            // prefab position.
            FieldCardObj.transform.localPosition = SpellCardObj.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
            UnitCardCollider = UnitCardObj.AddComponent<BoxCollider>();
            SpellCardCollider = SpellCardObj.AddComponent<BoxCollider>();
            FieldCardCollider = FieldCardObj.AddComponent<BoxCollider>();
            // All three models get the same box size, and OnAnimationOver reapplies it after each
            // tween.
            SpellCardCollider.size = FieldCardCollider.size =  UnitCardCollider.size = new Vector3(3.6f, 5.5f, 1);
    
            // The shadow starts under the unit model. OpenCardDetail reparents it to whichever
            // model is opened.
            AttachShadow(UnitCardObj, CardShadow.gameObject);
            
            UIManager.GetInstance().SetLayerRecursive(UnitCardObj.transform, LayerDetail);
            UIManager.GetInstance().SetLayerRecursive(SpellCardObj.transform, LayerDetail);
            UIManager.GetInstance().SetLayerRecursive(FieldCardObj.transform, LayerDetail);
            
            // The return button, dark panel and Frame all route to OnPushCardDetailOn. They have
            // no CharIdx, so while the detail is open they close it, and otherwise they do
            // nothing.
            UIEventListener.Get(GetReturnButton()).onClick += OnPushCardDetailOn;
            UIEventListener.Get (DarkPanel.gameObject).onClick += OnPushCardDetailOn;
            UIEventListener.Get(Frame.gameObject).onClick += OnPushCardDetailOn;
            
            // SetCardObjects must come before InitializeCardDecoration, which parents the
            // decorations under the *Object fields.
            SetCardObjects(UnitCardObj, SpellCardObj, FieldCardObj);
            
            ButtonActivate();
            InitializeCardDecoration();
        }
        else
        {
            var assetPaths = new List<string>();
            assetPaths.Add(unitAssetPath);
            assetPaths.Add(spellAssetPath);
            assetPaths.Add(fieldAssetPath);
            // Runs on the UIManager because this component may still be inactive, and Unity cannot
            // start a coroutine on an inactive object.
            UIManager.GetInstance().StartCoroutine(
                ResourcesManager.LoadAssetGroupAsync(assetPaths, OnLoadedAllAssets, true)
            );
        }
    }

    void SetCardMeshes(CardBasePrm.CharaType type = CardBasePrm.CharaType.MAX)
    {
        // Gives the first two MeshFilters found (inactive children included) the high and low
        // detail frame mesh for the type. Types with no case here, including the MAX default,
        // leave the meshes as they are.
        switch(type)
        {
        case CardBasePrm.CharaType.NORMAL:
            {
                var frames = UnitCardObj.GetComponentsInChildren<MeshFilter>(true);
                frames[0].sharedMesh = ResourcesManager.LoadObject<Mesh>(ResourcesManager.GetAssetTypePath("md_card_unit", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
                frames[1].sharedMesh = ResourcesManager.LoadObject<Mesh>(ResourcesManager.GetAssetTypePath("md_card_unit_low", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
                const float X_ANGLE = 0f;
                Quaternion rot = frames[0].transform.rotation;
                var temp = Quaternion.Euler(X_ANGLE, rot.y + 180f, 0f);
                // Both LOD meshes get the same rotation so the two detail levels stay aligned.
                frames[0].transform.rotation = frames[1].transform.rotation = temp;
            }
            break;
        case CardBasePrm.CharaType.SPELL:
            {
                var frames = SpellCardObj.GetComponentsInChildren<MeshFilter>(true);
                frames[0].sharedMesh = ResourcesManager.LoadObject<Mesh>(ResourcesManager.GetAssetTypePath("md_card_spell", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
                frames[1].sharedMesh = ResourcesManager.LoadObject<Mesh>(ResourcesManager.GetAssetTypePath("md_card_spell_low", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
                const float X_ANGLE = 0f;
                Quaternion rot = frames[0].transform.rotation;
                var temp = Quaternion.Euler(X_ANGLE, rot.y + 180f, 0f);
                frames[0].transform.rotation = frames[1].transform.rotation = temp;
            }
            break;
        case CardBasePrm.CharaType.FIELD:
        // Chant fields share the field frame mesh.
        case CardBasePrm.CharaType.CHANT_FIELD:
            { 
                var frames = FieldCardObj.GetComponentsInChildren<MeshFilter>(true);
                frames[0].sharedMesh = ResourcesManager.LoadObject<Mesh>(ResourcesManager.GetAssetTypePath("md_card_field", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
                frames[1].sharedMesh = ResourcesManager.LoadObject<Mesh>(ResourcesManager.GetAssetTypePath("md_card_field_low", ResourcesManager.AssetLoadPathType.CardFrameMesh, true));
                const float X_ANGLE = 0f;
                Quaternion rot = frames[0].transform.rotation;
                var temp = Quaternion.Euler(X_ANGLE, rot.y + 180f, 0f);
                frames[0].transform.rotation = frames[1].transform.rotation = temp;
            }
            break;
        }
    }

    public void CloseDefault()
    {
        // Close requests are ignored while a craft or destroy effect runs.
        if (isAnimation) return;
        
        if (isCardViewMode)
        {
            OnCloseCardViewMode();
            return;
        }

        // The unit model's scale is reset here; the other models are left to ShutDownCardDetail,
        // which hides them.
        UnitCardObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        UnitCardObj.SetActive(false);
        ShutDownCardDetail();
        DarkPanel.SetActive(false);
        isDetailOn = false;
        m_DetailIDType = DetailIDType.NONE;

        DialogBase dialog = UIManager.GetInstance().NowOpenDialog;
        // Destroys only the input-blocking dialog that OpenCardDetail created for this detail,
        // leaving any other open dialog alone.
        if (dialog != null && dialog.cardDetailDialog == this)
            Destroy(dialog.gameObject);

        if (_evolEffect != null)
        {
            Destroy(_evolEffect.gameObject);
            // The effect asset is released as well, so the next evolve toggle loads it afresh;
            // Unity's == treats the destroyed effect as null from then on.
            ResourcesManager.RemoveAsset(ResourcesManager.GetAssetTypePath(EVO_EFFECT_PATH, ResourcesManager.AssetLoadPathType.Effect2D, false));
        }

        if (OnClose != null)
            OnClose();
    }

    /// <summary>
    /// カードがクリックされた時の呼ばれる.
    /// </summary>
    public void OnPushCardDetailOn(GameObject g)
    {
        // Runs for both opening and closing, so the evolve state is cleared first either way.
        isEvolCard = false;
        
        if (isDetailOn)
        {
            CloseDefault();
            return;
        }

        // Clicks on objects without CharIdx are ignored when the detail is closed.
        var charaIdx = g.GetComponent<CharIdx>();
        if (!charaIdx)
            return;

        int cardId = charaIdx.GetCardId();
        var cardParam = CardMaster.GetInstance().GetCardParameterFromId(cardId);
        // Opening a card's detail clears its new flag.
        GameMgr.GetIns().GetDataMgrIns().GetAllPrm(cardId).SetIsNew(false);

        m_CharType = cardParam.CharType;
        isDetailOn = true;

        // カードオブジェクトを表示
        var cardPos = new Vector3(
            GameMgr.GetIns().GetInputMgrIns().GetFixedPos().x,
            GameMgr.GetIns().GetInputMgrIns().GetFixedPos().y,
            -1.0f);
        // goldMat is the rarity frame and atrbMat is the card art. The class-icon material below
        // is tinted with the clan colour.
        Material atrbMat = null, goldMat = null;
        var rarityIdx = cardParam.Rarity;
        var cardClassIconMat = ResourcesManager.LoadObject(
            ResourcesManager.GetAssetTypePath("CardFrameClassIcon", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus, true)) as Material;

        cardClassIconMat.mainTexture = 
            ResourcesManager.LoadObject(
                ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon, true)) as Texture;

        cardClassIconMat.color = ClassCharaPrm.GetClassIconColor((int)cardParam.Clan);
        
        // Frame meshes must be in place before materials are assigned to the LOD renderers.
        SetCardMeshes(m_CharType);
        if (m_CharType == CardBasePrm.CharaType.SPELL)
        {
            // The model starts at the input position with z -1, and OpenCardDetail tweens it to
            // local origin.
            SpellCardObj.transform.position = cardPos;
            // Material slots are frame, art, class icon. The one array is assigned to the single
            // renderer of every LOD.
            var mats = new Material[3];

            var additionalPath = PREFIX + SPELL + RARITY[rarityIdx];
            goldMat = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(additionalPath, ResourcesManager.AssetLoadPathType.CardFrameMaterial, true)) as Material;
            goldMat.shader = Shader.Find(goldMat.shader.name);
            // If the art lookup throws, slot 1 is left null and opening continues without card
            // art.
            try
            {
                atrbMat = ResourcesManager.FindCardMaterial(cardId, ResourcesManager.AssetLoadPathType.SpellCardMaterial, false);
                atrbMat.shader = Shader.Find(atrbMat.shader.name);
            }
            catch
            {
                atrbMat = null;
            }
            mats[0] = goldMat;
            mats[1] = atrbMat;
            mats[2] = cardClassIconMat;
            // マテリアルの設定
            var lodGroup = SpellCardObj.GetComponent<LODGroup>();
            LOD[] lods = lodGroup.GetLODs();
            foreach (var lod in lods)
            {
                // Each LOD must have exactly one renderer; this is checked only by assertion.
                Debug.Assert(1 == lod.renderers.Length);
                lod.renderers[0].materials = mats;
            }
            SpellCardObj.SetActive(true);
        }
        else if((m_CharType == CardBasePrm.CharaType.FIELD) || (m_CharType == CardBasePrm.CharaType.CHANT_FIELD))
        {
            FieldCardObj.transform.position = cardPos;
            var mats = new Material[3];

            var additionalPath = PREFIX + FIELD + RARITY[rarityIdx];
            goldMat = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(additionalPath, ResourcesManager.AssetLoadPathType.CardFrameMaterial, true)) as Material;

            goldMat.shader = Shader.Find(goldMat.shader.name);
            try
            {
                // Field cards look up art with the spell material path type, the same as spells.
                atrbMat = ResourcesManager.FindCardMaterial(cardId, ResourcesManager.AssetLoadPathType.SpellCardMaterial, false);
                atrbMat.shader = Shader.Find(atrbMat.shader.name);
            }
            catch
            {
                atrbMat = null;
            }
            mats[0] = goldMat;
            mats[1] = atrbMat;
            mats[2] = cardClassIconMat;
            // マテリアルの設定
            var lodGroup = FieldCardObj.GetComponent<LODGroup>();
            LOD[] lods = lodGroup.GetLODs();
            foreach (var lod in lods)
            {
                Debug.Assert(1 == lod.renderers.Length);
                lod.renderers[0].materials = mats;
            }
            FieldCardObj.SetActive(true);
        }
        else // ユニットカード
        {
            UnitCardObj.transform.position = cardPos;
            Material atrbUnitMat = null;
            // Unit cards get two slots here, frame and art. For NORMAL cards, SetCardInfo then
            // calls ChangeCardMaterial on UnitCardObject, which assigns a three-slot array.
            var mats = new Material[2];

            var additionalPath = PREFIX + UNIT + RARITY[rarityIdx];
            goldMat = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath(additionalPath, ResourcesManager.AssetLoadPathType.CardFrameMaterial, true)) as Material;
            goldMat.shader = Shader.Find(goldMat.shader.name);
            try
            {
                atrbMat = ResourcesManager.FindCardMaterial(cardId, ResourcesManager.AssetLoadPathType.UnitCardMaterial, false);
                atrbMat.shader = Shader.Find(atrbMat.shader.name);
                // The lookup with true fetches the evolved art, the same variant
                // ChangeCardMaterial uses when isEvolCard is set.
                atrbUnitMat = ResourcesManager.FindCardMaterial(cardId, ResourcesManager.AssetLoadPathType.UnitCardMaterial, true);
                atrbUnitMat.shader = Shader.Find(atrbUnitMat.shader.name);
            }
            catch
            {
                atrbUnitMat = null;
            }
            mats[0] = goldMat;
            mats[1] = atrbMat;
            // マテリアルの設定
            var lodGroup = UnitCardObj.GetComponent<LODGroup>();
            LOD[] lods = lodGroup.GetLODs();
            foreach (var lod in lods)
            {
                Debug.Assert(1 == lod.renderers.Length);
                lod.renderers[0].materials = mats;
            }
            UnitCardObj.SetActive(true);
        }

        // OpenCardDetail sets CardData, fills the text and starts the tweens; the dark panel goes
        // on behind them.
        OpenCardDetail(cardParam);
        DarkPanel.SetActive(true);
    }


#endregion


#region - Method -

    /// <summary>
    /// カード詳細を表示する処理
    /// </summary>
    void ShowCardDetail()
    {
        // Scroll views are reset before text changes so the new content starts at the top.
        resetScrollViewPosition();

        var systemText = Wizard.Data.SystemText;

        //何らかのアニメーション中に、次のアニメーションがスタートしてしまうと、
        //オブジェクト場所のｚ値がおかしくなり、カードが白くなって訳がわからなくなる。
        //なので、アニメーションストップ。
        iTween.Stop(gameObject);

        // A tribe of "ALL" is shown as a dash.
        LabelsValue[0].text = CardData.TribeName;
        if (LabelsValue[0].text == "ALL")
        {
            LabelsValue[0].text = "-";
        }
        
        Labels[2].text = systemText.Get("Card_0030"); // 愛称
        // Class caption ID is "Common_01" plus 4 + Clan as two digits; for example, Clan 2 gives
        // type 6 and "Common_0106".
        var type = 4 + (int)CardData.Clan;
        var classTextID = "Common_01" + type.ToString("00");
        LabelsValue[1].text = systemText.Get(classTextID); // クラス
        
        LabelsValue[2].text = PlayerStaticData.UserRedEtherCount.ToString();
        int red = CardData.GetRedEther;
        int use = CardData.UseRedEther;
        LabelsValue[3].text = red.ToString();
        LabelsValue[4].text = use.ToString();

        SetCardInfo();

        // A card with zero GetRedEther and zero UseRedEther can be neither crafted nor destroyed,
        // so its sell and buy parts stay hidden.
        bool isRegular = (red == 0 && use == 0);
        int owned = 0;
        if (GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().ContainsKey(CardData.CardId))
        {
            owned = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[CardData.CardId];
        }
        
        // ヘルプアイコンボタン
        UIEventListener.Get(this.QuestionMark).onClick =  delegate (GameObject g)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
            DialogBase dialog = Wizard.Battle.View.BattlePlayerView.CreateKeyPanel(CardData);
            // In battle, the keyword dialog is moved to the detail's layer and z -5, and every
            // inner panel gets the base depth added, so it draws above the detail.
            if( UIManager.GetInstance().GetCurrentScene() == UIManager.ViewScene.Battle )
            {
                int basedepth = 105;
                dialog.SetPanelDepth(basedepth);
                Vector3 pos = dialog.gameObject.transform.localPosition;
                pos.z = -5f;
                pos.y = 0f;
                dialog.gameObject.transform.localPosition = pos;
                ChangeLayer(dialog.gameObject, LayerDetail);
                dialog.SetBackViewLayer(LayerDetail);
                dialog.SetBackViewPosition(new Vector3(0f, 0f, -5f));
                foreach(var p in dialog.InsideObject.GetComponentsInChildren<UIPanel>())
                {
                    p.depth += basedepth;
                }
            }
        };
        this.QuestionMark.SetActive(Wizard.Battle.View.BattlePlayerView.HasKeyword(CardData));

        // Labels[13] appears only for foil cards that are not regular, and Labels[14] only for
        // regular cards.
        var create = isRegular;
        var destruct = !isRegular && CardData.IsFoil;

        Labels[13].gameObject.SetActive(IsShowCraftButtons && CraftFeatureEnabled && destruct);
        Labels[14].gameObject.SetActive(IsShowCraftButtons && CraftFeatureEnabled && create);
        // 破棄表示
        SellPart.SetActive(IsShowCraftButtons && CraftFeatureEnabled && !isRegular);
        UIManager.SetObjectToGrey(ButtonSell, !isAbleToDestruct);
        // つくる表示
        BuyPart.SetActive(IsShowCraftButtons && CraftFeatureEnabled && !isRegular && !CardData.IsFoil);
        UIManager.SetObjectToGrey(ButtonBuy, !isAbleToCraft);
        // レッドエーテル表示
        RedEtherFrame.SetActive(CraftFeatureEnabled);

        // カード所持数
        CardNum.SetActive(owned > 0 && DisplayOwnedNumber);
        LabelsValue[5].text = owned.ToString();

        // 文章表示
        UpdateExplainText(owned, false);
    }

    /// <summary>
    /// カードの名前とデフォルトステータスを表示する
    /// </summary>
    void SetCardInfo()
    {
        // The skill text is converted once and used by whichever card type is shown.
        var skillText = BattleCardBase.ConvertSkillDiscText(CardData.SkillDisc, null);

        // カードの種類ごとの設定
        if (CardData.CharType == CardBasePrm.CharaType.NORMAL)
        {
            // ユニットカードの場合
            CardShowingImage.mainTexture = null;
            CardShowingFrame.mainTexture = null;

            // 小さいカードビュー
            UnitCost.text = CardData.Cost.ToString();
            UnitAtk.text = CardData.Atk.ToString();
            UnitLife.text = CardData.Life.ToString();
            UnitName.text = CardData.CardName;
            // Adjusts the name label's position for the given name.
            Global.SetRepositionNameLabel(UnitName, CardData.CardName);

            // 右側の説明ビュー
            UnitCardNameRight.text = CardData.CardName;
            // Skill texts pass through GetConvertWrapText with their target label.
            UnitCardSkill.text = Global.GetConvertWrapText(UnitCardSkill, skillText);
            var evoSkillText = BattleCardBase.ConvertSkillDiscText(CardData.EvoSkillDisc, null);
            UnitCardEvoSkill.text = Global.GetConvertWrapText(UnitCardEvoSkill, evoSkillText);
            UnitCardAtkRight.text = CardData.Atk.ToString();
            UnitCardLifeRight.text = CardData.Life.ToString();
            UnitCardEvoAtkRight.text = CardData.EvoAtk.ToString();
            UnitCardEvoLifeRight.text = CardData.EvoLife.ToString();

            //有効状態を切り替え
            UnitCardTextScrollView.gameObject.SetActive(true);
            ResetUnitScrollView();
            SpellCardTextScrollView.gameObject.SetActive(false);
            SettingCardTextScrollView.gameObject.SetActive(false);

            // 進化の色設定
            var evoObj = UnitCardObject.transform.FindChild("CardObj");
            // Materials follow the current isEvolCard, which is false right after opening.
            ChangeCardMaterial(UnitCardObject, CardData);
        }else if(CardData.CharType == CardBasePrm.CharaType.SPELL)
        {
            // スペルカードの場合
            CardShowingImage.mainTexture = null;
            CardShowingFrame.mainTexture = null;

            // 小さいカードビュー
            SpellCost.text = CardData.Cost.ToString();
            SpellName.text = CardData.CardName;
            Global.SetRepositionNameLabel(SpellName, CardData.CardName);

            // 右側の説明ビュー
            SpellCardNameRight.text = CardData.CardName;
            SpellCardSkill.text = Global.GetConvertWrapText(SpellCardSkill, skillText);

            //有効状態を切り替え
            UnitCardTextScrollView.gameObject.SetActive(false);
            SpellCardTextScrollView.gameObject.SetActive(true);
            SettingCardTextScrollView.gameObject.SetActive(false);
        }
        else if ((CardData.CharType == CardBasePrm.CharaType.FIELD) || (CardData.CharType == CardBasePrm.CharaType.CHANT_FIELD))
        {
            // 設置系カードの場合
            CardShowingImage.mainTexture = null;
            CardShowingFrame.mainTexture = null;

            // 小さいカードビュー
            FieldCost.text = CardData.Cost.ToString();
            FieldName.text = CardData.CardName;
            Global.SetRepositionNameLabel(FieldName, CardData.CardName);

            // 右側の説明ビュー
            SettingCardNameRight.text = CardData.CardName;
            SettingCardSkill.text = Global.GetConvertWrapText(SettingCardSkill, skillText);

            //有効状態を切り替え
            UnitCardTextScrollView.gameObject.SetActive(false);
            SpellCardTextScrollView.gameObject.SetActive(false);
            SettingCardTextScrollView.gameObject.SetActive(true);
        }

        // Runs for every type; only units can show the evolve button.
        updateEvolutionButton();
    }

    /// <summary>
    /// オブジェクトのレイヤーを引数のレイヤーに変更する (子要素も)
    /// </summary>
    void ChangeLayer(GameObject o, int layer)
    {
        // Depth-first: the parent's layer is set first, then each child and its descendants.
        o.layer = layer;
        for(int i=0; i<o.transform.childCount; ++i)
        {
            ChangeLayer(o.transform.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// 引数カードの枠とカード絵のマテリアルを設定する.
    /// </summary>
    /// <param name="gameObject">カードを格納しているオブジェクト</param>
    /// <param name="cardPrm">カード情報</param>
    void ChangeCardMaterial(GameObject gameObject, CardParameter cardPrm)
    {
        // Slot 0 is the frame, for example rarity 2 gives "CardFrame_F_Silver". Slot 1 is evolved
        // art when isEvolCard is set, otherwise base art looked up by type. Slot 2 is the class
        // icon. Unlike OnPushCardDetailOn, the art lookup here is not wrapped in try.
        Material[] materials = new Material[3] { null, null, null };
        var orgMat = ResourcesManager.LoadObject<Material>(ResourcesManager.GetAssetTypePath("CardFrame_F_" + OldRaritySuffix[cardPrm.Rarity], ResourcesManager.AssetLoadPathType.CardFrameMaterial, true));
        orgMat.shader = Shader.Find(orgMat.shader.name);
        var cardClassMat = ResourcesManager.LoadObject(
            ResourcesManager.GetAssetTypePath("CardFrameClassIcon", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus, true)) as Material;
        cardClassMat.mainTexture = 
            ResourcesManager.LoadObject(
                ResourcesManager.GetAssetTypePath("tx_Card_Classicon", ResourcesManager.AssetLoadPathType.CardFrameTextureCommon, true)) as Texture;
        cardClassMat.color = ClassCharaPrm.GetClassIconColor((int)cardPrm.Clan);
        materials[0] = orgMat;
        // Evolved art is requested with the unit path type for any card; this path is reached only
        // after OnChangeEvoCard.
        if (isEvolCard)
        {
            Material evoTransformMat = ResourcesManager.FindCardMaterial(cardPrm.CardId, ResourcesManager.AssetLoadPathType.UnitCardMaterial, true);
            materials[1] = evoTransformMat;
        }
        else
        {
            Material evoNothingMat = null;
            if (cardPrm.CharType != CardBasePrm.CharaType.NORMAL)
            {
                evoNothingMat = ResourcesManager.FindCardMaterial(cardPrm.CardId, ResourcesManager.AssetLoadPathType.SpellCardMaterial, false);
            }
            else
            {
                evoNothingMat = ResourcesManager.FindCardMaterial(cardPrm.CardId, ResourcesManager.AssetLoadPathType.UnitCardMaterial, false);
            }

            materials[1] = evoNothingMat;
        }
        materials[2] = cardClassMat;
        // The same array goes to the single renderer of every LOD, as in OnPushCardDetailOn.
        var lodGroup = gameObject.GetComponent<LODGroup>();
        LOD[] lods = lodGroup.GetLODs();
        foreach (var lod in lods)
        {
            Debug.Assert(1 == lod.renderers.Length);
            lod.renderers[0].materials = materials;
        }
    }

    /// <summary>
    /// ボタンのアクションについての初期化メソッド.
    /// </summary>
    public void ButtonActivate()
    {
        // ドラッグの入る親オブジェクてにスクリプトをくっつける.
        var u = UnitCardObj.AddComponent<UIWidget>();
        var s = SpellCardObj.AddComponent<UIWidget>();
        var f = FieldCardObj.AddComponent<UIWidget>();
        // The three widgets share depth 1.
        u.depth = s.depth = f.depth = 1;
        // Handlers are added with +=, so calling this twice makes every click fire twice.
        UIEventListener.Get(CardIntroductionButton).onClick += OnShiftToCardIntroduction;
        UIEventListener.Get(CardShowingImage.gameObject).onClick += OnOpenCardViewMode;
        UIEventListener.Get(CloseCardViewButton).onClick += OnCloseCardViewMode;
        UIEventListener.Get(CardViewBG).onClick += OnCloseCardViewMode;
        // Tapping any model opens view mode. Dragging a model, Frame, the text area or the keyword
        // button forwards a swipe instead.
        UIEventListener.Get(UnitCardObj).onClick += OnOpenCardViewMode;
        UIEventListener.Get(SpellCardObj).onClick += OnOpenCardViewMode;
        UIEventListener.Get(FieldCardObj).onClick += OnOpenCardViewMode;
        UIEventListener.Get(CardEvolButton).onClick += OnChangeEvoCard;
        UIEventListener.Get(UnitCardObj).onDrag += OnSwipeCard;
        UIEventListener.Get(SpellCardObj).onDrag += OnSwipeCard;
        UIEventListener.Get(FieldCardObj).onDrag += OnSwipeCard;
        UIEventListener.Get(Frame).onDrag += OnSwipeCard;
        UIEventListener.Get(CardText).onDrag += OnSwipeCard;
        UIEventListener.Get(QuestionMark).onDrag += OnSwipeCard;

        // Null checks let layouts without craft buttons skip these handlers.
        if(ButtonSell != null)
        {
            UIEventListener.Get (ButtonSell).onClick += delegate (GameObject g) {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                // The dialog's OK button starts the destroy; the false argument selects the sell
                // layout.
                CreateDialog(StartCardDestruct, false);
            };
        }
        
        if(ButtonBuy != null)
        {
            UIEventListener.Get (ButtonBuy).onClick += delegate (GameObject g) {
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
                CreateDialog(StartCardCraft, true);
            };
        }
    }

    /// <summary>
    /// カードの詳細を開いた時の処理
    /// </summary>
    void OpenCardDetail(CardParameter card)
    {
        // A second open during the opening tween is dropped; OnAnimationOver clears the flag.
        if (IsAnimationPlaying) return;

        IsAnimationPlaying = true;

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_INFO);

        // 操作が不能にするためにDialogBaseを開く
        UIManager.GetInstance().CreateDialogBaseOpenCardDetail(this);

        // CardData must be set before ShowCardDetail, which reads it throughout.
        CardData = card;
        gameObject.SetActive(true);
        ShowCardDetail();

        // カードオブジェクトを表示
        CardShowingImage.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        iTween.ScaleTo(CardShowingImage.gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f));
        if (CardData.CharType == CardBasePrm.CharaType.NORMAL)
        {
            UnitCardObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            iTween.ScaleTo(UnitCardObject, iTween.Hash("islocal", true, "scale", new Vector3(kCARD_SCALE, kCARD_SCALE, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
            iTween.MoveTo(UnitCardObject, iTween.Hash("islocal", true, "x", 0f, "y", 0f, "z", kCARD_POS_Z, 
                                                      "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver", 
                                                      "easetype", iTween.EaseType.easeOutExpo));
        }
        else if (CardData.CharType == CardBasePrm.CharaType.SPELL)
        {
            SpellCardObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            iTween.ScaleTo(SpellCardObject, iTween.Hash("islocal", true, "scale", new Vector3(kCARD_SCALE, kCARD_SCALE, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
            iTween.MoveTo(SpellCardObject, iTween.Hash("islocal", true, "x", 0f, "y", 0f, "z", kCARD_POS_Z, 
                                                       "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver", 
                                                       "easetype", iTween.EaseType.easeOutExpo));
        }
        else
        {
            FieldCardObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            iTween.ScaleTo(FieldCardObject, iTween.Hash("islocal", true, "scale", new Vector3(kCARD_SCALE, kCARD_SCALE, 1f), "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
            iTween.MoveTo(FieldCardObject, iTween.Hash("islocal", true, "x", 0f, "y", 0f, "z", kCARD_POS_Z, 
                                                       "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver", 
                                                       "easetype", iTween.EaseType.easeOutExpo));
        }

        // Picks the same model that was animated, so the shadow attaches to the visible card.
        GameObject cardGameObj = null;
        switch (card.CharType)
        {
            case CardBasePrm.CharaType.SPELL:
                {
                    cardGameObj = SpellCardObject;
                }
                break;
            case CardBasePrm.CharaType.FIELD:
            case CardBasePrm.CharaType.CHANT_FIELD:
                {
                    cardGameObj = FieldCardObject;
                }
                break;
            default:
                {
                    cardGameObj = UnitCardObject;
                }
                break;
        }
        
        if (null != cardGameObj)
        {
            var viewScene = UIManager.GetInstance().GetCurrentScene();
            // In deck edit and card list, the shadow shows only when no copy is owned; other
            // scenes hide it. If anything in the block throws, it is logged and opening continues.
            switch (viewScene)
            {
                case UIManager.ViewScene.DeckCardEdit:
                case UIManager.ViewScene.CardAllList:
                    try
                    {
                        AttachShadow(cardGameObj, CardShadow.gameObject);
                        
                        int ownedCard = 0;
                        if (GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().ContainsKey(card.CardId))
                        {
                            ownedCard = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[card.CardId];
                        }
                        
                        if (ownedCard == 0)
                        {
                            CardShadow.gameObject.SetActive(true);
                        }
                        else
                        {
                            CardShadow.gameObject.SetActive(false);
                        }
                    }
                    catch
                    {
                        Toolbox.DebugManager.Log("This Function is only for CardList or CardCraft");
                    }
                    break;
                default:
                    CardShadow.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public void ShutDownCardDetail()
    {
        // Switching back to stats here means the next opening starts on the stats panel.
        if (isCardStatus == false)
        {
            ShiftCardText();
        }

        // The cancel sound plays only if the detail was visible.
        if (gameObject.activeSelf == true)
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
        }

        ActivateCardObjects(false);
        gameObject.SetActive(false);
        
        // Cleared here in case a tween was cut off before it could call OnAnimationOver.
        IsAnimationPlaying = false;
    }

    public void ActivateCardObjects(bool isActive)
    {
        // All three models are toggled whatever type is shown.
        UnitCardObject.SetActive(isActive);
        SpellCardObject.SetActive(isActive);
        FieldCardObject.SetActive(isActive);
    }
    
    public void SetLayer(int layer)
    {
        // Only stores the value; objects already created keep their layer.
        LayerDetail = layer;
    }
    
    /// <summary>
    /// デッキ編集に戻るボタンの取得
    /// </summary>
    public GameObject GetReturnButton()
    {
        return ReturnButton;
    }
    /// <summary>
    /// カードの表示位置の取得
    /// </summary>
    public GameObject GetCardTexture()
    {
        return CardTexture;
    }

    public void SetCardObjects(GameObject UnitCard, GameObject SpellCard, GameObject FieldCard)
    {
        // These are the objects the tweens, decorations and material swaps act on.
        UnitCardObject = UnitCard;
        SpellCardObject = SpellCard;
        FieldCardObject = FieldCard;
    }

    public void SetUnitCard(GameObject card)
    {
        // Replaces only the unit model; the spell and field models are kept.
        UnitCardObject = card;
    }

    public void InitializeCardDecoration()
    {        
        // Cost and Name are added to all three models, while Atk and Life go only on the unit.
        // Name comes through the prefab manager and the rest through Resources.Load.
        var CostPrefab = Resources.Load("Prefab/CardDeco/Cost") as GameObject;
        var AtkPrefab = Resources.Load("Prefab/CardDeco/Atk") as GameObject;
        var LifePrefab = Resources.Load("Prefab/CardDeco/Life") as GameObject;
        var NamePrefab = GameMgr.GetIns().GetPrefabMgrIns().GetObj("Prefab/CardDeco/Name") as GameObject;
        var UnitCostObj = NGUITools.AddChild(UnitCardObject, CostPrefab) as GameObject;    
        var UnitAtkObj = NGUITools.AddChild(UnitCardObject, AtkPrefab) as GameObject;    
        var UnitLifeObj = NGUITools.AddChild(UnitCardObject, LifePrefab) as GameObject;    
        var UnitNameObj = NGUITools.AddChild(UnitCardObject, NamePrefab) as GameObject;    
        var SpellCostObj = NGUITools.AddChild(SpellCardObject, CostPrefab) as GameObject;    
        var SpellNameObj = NGUITools.AddChild(SpellCardObject, NamePrefab) as GameObject;    
        
        var FieldCostObj = NGUITools.AddChild(FieldCardObject, CostPrefab) as GameObject;    
        var FieldNameObj = NGUITools.AddChild(FieldCardObject, NamePrefab) as GameObject;    

        
        // Positions and scales come from Global constants shared with other card displays.
        FieldCostObj.transform.localPosition = SpellCostObj.transform.localPosition = UnitCostObj.transform.localPosition = Global.POSITION_COST_ICON;
        UnitAtkObj.transform.localPosition = Global.POSITION_ATK_ICON;
        UnitLifeObj.transform.localPosition = Global.POSITION_LIFE_ICON;
        FieldNameObj.transform.localPosition = SpellNameObj.transform.localPosition = UnitNameObj.transform.localPosition = Global.POSITION_NAME_TEXT;

        SpellNameObj.transform.localScale = FieldNameObj.transform.localScale = UnitNameObj.transform.localScale = Global.SCALE_NAME_TEXT;
        UnitLifeObj.transform.localScale = UnitAtkObj.transform.localScale = FieldCostObj.transform.localScale = UnitCostObj.transform.localScale = SpellCostObj.transform.localScale = Global.SCALE_CARD_ICON;

        // The label fields are rebound to the new children by child name, replacing any references
        // set in the inspector.
        UnitCost = UnitCostObj.transform.FindChild("CostLabel").GetComponent<UILabel>();
        UnitAtk = UnitAtkObj.transform.FindChild("AtkLabel").GetComponent<UILabel>();
        UnitLife = UnitLifeObj.transform.FindChild("LifeLabel").GetComponent<UILabel>();
        UnitName = UnitNameObj.transform.FindChild("NameLabel").GetComponent<UILabel>();

        SpellCost = SpellCostObj.transform.FindChild("CostLabel").GetComponent<UILabel>();
        SpellName = SpellNameObj.transform.FindChild("NameLabel").GetComponent<UILabel>();

        FieldCost = FieldCostObj.transform.FindChild("CostLabel").GetComponent<UILabel>();
        FieldName = FieldNameObj.transform.FindChild("NameLabel").GetComponent<UILabel>();
    }

    /// <summary>
    /// カード解説ボタンを押したときの解説と数値の切替を行う
    /// </summary>
    void OnShiftToCardIntroduction(GameObject g)
    {
        // The toggle sound plays after the panels switch.
        ShiftCardText();
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
    }

    /// <summary>
    /// カードの数値と解説表記を切り替えるスクリプト
    /// </summary>
    void ShiftCardText()
    {
        // Switches between stats and introduction panels for the current type. The unit scroll
        // view pivots to the top for stats and to the centre for the introduction.
        if (isCardStatus == false)
        {
            if (CardData.CharType == CardBasePrm.CharaType.NORMAL)
            {
                UnitCardStatusObj.SetActive(true);
                UnitCardIntroductionObj.SetActive(false);
                UnitCardTextScrollView.contentPivot = UIWidget.Pivot.Top;
                UnitCardTextScrollView.ResetPosition();
            }
            else if (CardData.CharType == CardBasePrm.CharaType.SPELL)
            {
                SpellCardStatusObj.SetActive(true);
                SpellCardTextScrollView.ResetPosition();
                SpellCardIntroductionObj.SetActive(false);
            }
            else if ((CardData.CharType == CardBasePrm.CharaType.FIELD) || (CardData.CharType == CardBasePrm.CharaType.CHANT_FIELD))
            {
                SettingCardStatusObj.SetActive(true);
                SettingCardTextScrollView.ResetPosition();
                SettingCardIntroductionObj.SetActive(false);
            }
            
            isCardStatus = true;
        }
        else
        {
            if (CardData.CharType == CardBasePrm.CharaType.NORMAL)
            {
                UnitCardStatusObj.SetActive(false);
                UnitCardIntroductionObj.SetActive(true);
                UnitCardTextScrollView.contentPivot = UIWidget.Pivot.Center;
                UnitCardTextScrollView.ResetPosition();
            }
            else if (CardData.CharType == CardBasePrm.CharaType.SPELL)
            {
                SpellCardStatusObj.SetActive(false);
                SpellCardIntroductionObj.SetActive(true);
                SpellCardTextScrollView.ResetPosition();
            }
            else if ((CardData.CharType == CardBasePrm.CharaType.FIELD) || (CardData.CharType == CardBasePrm.CharaType.CHANT_FIELD))
            {
                SettingCardStatusObj.SetActive(false);
                SettingCardIntroductionObj.SetActive(true);
                SettingCardTextScrollView.ResetPosition();
            }
            
            isCardStatus = false;
        }
        // ヘルプアイコン
        this.QuestionMark.SetActive(isCardStatus && Wizard.Battle.View.BattlePlayerView.HasKeyword(CardData));
    }

    /// <summary>
    /// カードが大きく表示，カード操作ができないモードのモードを開始する
    /// </summary>
    void OnOpenCardViewMode(GameObject g)
    {
        // Guards: view mode disabled; an unowned card outside Battle and TwoPick (for example, 0
        // copies in the card list); or any running animation.
        if (!ViewModeEnabled) return;
        if (GetCardNum() == 0 && UIManager.GetInstance().GetCurrentScene() != UIManager.ViewScene.Battle 
            && UIManager.GetInstance().GetCurrentScene() != UIManager.ViewScene.TwoPick) return;
        if (IsAnimationPlaying) return;
        if (isAnimation) return;

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_CARD_INFO);
        // Taps while already in view mode play the sound and do nothing else.
        if (isCardViewMode == false)
        {
            CardViewBG.SetActive(true);
            
            IsAnimationPlaying = true;
            if (CardData.CharType == CardBasePrm.CharaType.SPELL)
            {
                // Clones the current model under this object, scales it to CardViewScale and turns
                // it 90° on z. Only the rotation tween carries OnAnimationOver.
                ViewCardObject = NGUITools.AddChild(gameObject, SpellCardObject);
                iTween.ScaleTo(ViewCardObject, iTween.Hash("Scale", CardViewScale, "time", 0.3f));
                iTween.RotateTo(ViewCardObject, iTween.Hash("z", 90f, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver"));
            }
            else if ((CardData.CharType == CardBasePrm.CharaType.FIELD) || (CardData.CharType == CardBasePrm.CharaType.CHANT_FIELD))
            {
                ViewCardObject = NGUITools.AddChild(gameObject, FieldCardObject);
                iTween.ScaleTo(ViewCardObject, iTween.Hash("Scale", CardViewScale, "time", 0.3f));
                iTween.RotateTo(ViewCardObject, iTween.Hash("z", 90f, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver"));
            }
            else
            {
                ViewCardObject = NGUITools.AddChild(gameObject, UnitCardObject);
                iTween.ScaleTo(ViewCardObject, iTween.Hash("Scale", CardViewScale, "time", 0.3f));
                iTween.RotateTo(ViewCardObject, iTween.Hash("z", 90f, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver"));
            }
            // The clone is placed at z -100, in front of the detail.
            ViewCardObject.transform.localPosition = new Vector3(0f, 0f, -100f);
            isCardViewMode = true;
        }
    }

    /// <summary>
    /// カードが大きく表示，カード操作ができないモードのモードを終了する
    /// </summary>
    void OnCloseCardViewMode()
    {
        // The flag set here is cleared by OnAnimationOver when the move-back tween below finishes.
        if (IsAnimationPlaying) return;
        IsAnimationPlaying = true;

        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
        if (isCardViewMode == true)
        {
            // The clone is destroyed, and the original model is tweened back to kCARD_POS_Z on z
            // only.
            Destroy(ViewCardObject);
            if (CardData.CharType == CardBasePrm.CharaType.SPELL)
            {
                iTween.MoveTo(SpellCardObject, iTween.Hash("islocal", true, "z", kCARD_POS_Z, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver"));
            }
            else if ((CardData.CharType == CardBasePrm.CharaType.FIELD) || (CardData.CharType == CardBasePrm.CharaType.CHANT_FIELD))
            {
                iTween.MoveTo(FieldCardObject, iTween.Hash("islocal", true, "z", kCARD_POS_Z, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver"));
            }
            else
            {
                iTween.MoveTo(UnitCardObject, iTween.Hash("islocal", true, "z", kCARD_POS_Z, "time", 0.3f, "oncompletetarget", gameObject, "oncomplete", "OnAnimationOver"));
            }
            CardViewBG.SetActive(false);
            isCardViewMode = false;
        }
    }

    /// <summary>
    /// カードを大きく表示モードを閉じる
    /// </summary>
    void OnCloseCardViewMode(GameObject g)
    {
        // Overload matching the UIEventListener signature, for the close button and the
        // background.
        OnCloseCardViewMode();
    }

    /// <summary>
    /// 変身後カードに変更する
    /// </summary>
    void OnChangeEvoCard(GameObject g)
    {
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_MYPAGE_EVOLVE);
        
        // Toggles the evolved form and reapplies the unit model's materials to match.
        isEvolCard = !isEvolCard;
        SetMeshVariables();

        var systemText = Wizard.Data.SystemText;
        //進化後カードの値に変更
        if (isEvolCard)
        {
            // Only the unit's small-view labels change; the right-hand panel already shows both
            // base and evolved values.
            UnitCost.text = CardData.Cost.ToString();
            UnitAtk.text = CardData.EvoAtk.ToString();
            UnitLife.text = CardData.EvoLife.ToString();

            Labels[2].text = systemText.Get("Card_0067"); // 変身後
        }
        else
        {
            //変身前の値に戻す
            Labels[2].text = systemText.Get("Card_0030"); // 愛称
            UnitCost.text = CardData.Cost.ToString();
            UnitAtk.text = CardData.Atk.ToString();
            UnitLife.text = CardData.Life.ToString();
        }

        int owned = 0;
        // TryGetValue leaves owned at 0 when the card is absent, so the description falls back to
        // "???".
        GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().TryGetValue(CardData.CardId, out owned);
        UpdateExplainText(owned, isEvolCard);
		
        // After the first load, later toggles only replay the existing effect.
        if (_evolEffect != null)
        {
            _evolEffect.Play();
            return;
        }
        
        // On first use, loads the effect bundle, instantiates it under CardTexture 10 units toward
        // the camera, copies this object's layer to every transform, and plays it after the UI
        // particle shader setup completes.
        StartCoroutine(
            ResourcesManager.LoadAssetAsync(
                ResourcesManager.GetAssetTypePath(EVO_EFFECT_PATH, ResourcesManager.AssetLoadPathType.Effect2D, false),
                () =>
                {
                    // 進化演出用のエフェクトをインスタンス化
                    GameObject effectObj = ResourcesManager.LoadObject(
                                                ResourcesManager.GetAssetTypePath(
                                                    EVO_EFFECT_PATH,
                                                    ResourcesManager.AssetLoadPathType.Effect2D,
                                                    true)) as GameObject;
                                    
                    if (effectObj != null)
                    {
                        ParticleSystem particleNotInstantiated = effectObj.GetComponent<ParticleSystem>();
                        // playOnAwake is turned off before Instantiate, so the clone only plays
                        // when the shader callback calls Play.
                        particleNotInstantiated.playOnAwake = false;
                        _evolEffect = UnityEngine.Object.Instantiate(particleNotInstantiated);
                        _evolEffect.transform.parent = CardTexture.transform;
                        _evolEffect.transform.localPosition = Vector3.back * 10;
                        _evolEffect.transform.localRotation = Quaternion.identity;
                        _evolEffect.transform.localScale = Vector3.one * EVO_EFFECT_SCALE;
                        _evolEffect.gameObject.layer = this.gameObject.layer;
                        // GetComponentsInChildren also returns the root's own Transform, so the
                        // loop covers the root too.
                        Transform[] childrenExceptForSelf = _evolEffect.GetComponentsInChildren<Transform>();
                        foreach (Transform child in childrenExceptForSelf)
                        {
                            child.gameObject.layer = this.gameObject.layer;
                        }

                        GameMgr.GetIns().GetEffectMgrIns().SetUIParticleShader(new List<GameObject>() { _evolEffect.gameObject }, () =>
                        {
                            _evolEffect.gameObject.SetActive(true);
                            _evolEffect.Play();
                        }, true, false);
                    }
                }));
    }
    private void OnSwipeCard(GameObject g, Vector2 dir)
    {
        // Swipes during an opening or view-mode tween are dropped; otherwise the delta goes to
        // OnDragCard through EventExtension.Call.
        if (!IsAnimationPlaying)
        {
            Cute.EventExtension.Call(OnDragCard, dir);
        }
    }
    
    /// <summary>
    /// カードの破棄開始
    /// </summary>
    void StartCardDestruct()
    {
        // Called from the sell dialog's OK button.
        StartCoroutine(RunCardDestruct());
    }

    /// <summary>
    /// カードを破棄する
    /// </summary>
    IEnumerator RunCardDestruct()
    {
        // One track particle is launched per rarity point, for example 3 for rarity 3. Each flies
        // from the owned-count label to the red ether icon along a quadratic Bezier whose middle
        // point is offset by a random amount in [-1.5, 1.5] on x and y.
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_GET_RED_ETHER);

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_CARD_1, CardTexture.transform.position);

        for(int i = 0; i < CardData.Rarity; ++i)
        {
            var ef = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_TRACK_1, LabelsValue[5].transform.position).GetGameObjIns();
            var pos = new Vector3(
                UnityEngine.Random.value * 3 - 1.5f,
                UnityEngine.Random.value * 3 - 1.5f,
                -1f);
            Vector3[] path = MotionUtils.GetBezierQuad(LabelsValue[5].transform.position, LabelsValue[5].transform.position + pos, RedEtherIcon.transform.position);
            iTween.MoveTo(ef, iTween.Hash("path", path, "time", 0.5f, "movetopath", false, "easetype", iTween.EaseType.linear));
        }

        // isAnimation blocks closing and new dialogs for the 0.5 s and 0.2 s waits.
        this.isAnimation = true;
        yield return new WaitForSeconds(0.5f);

        // Rarity 1 to 4 each get a matching splash; any other rarity gets none.
        switch(CardData.Rarity)
        {
            case 1:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_1, RedEtherIcon.transform.position);
                break;
            case 2:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_2, RedEtherIcon.transform.position);
                break;
            case 3:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_3, RedEtherIcon.transform.position);
                break;
            case 4:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_4, RedEtherIcon.transform.position);
                break;
        }
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_ICON_1, RedEtherIcon.transform.position);

        // The check runs again after the effects, and an id of 0 is skipped. CardMake does the
        // destroy, and its OnClose refreshes the ether count-down, owned count, button greying,
        // shadow and evolve button.
        if (CardData.CardId != 0 && isAbleToDestruct)
        {
            CardMake cm = gameObject.GetComponent<CardMake>();
            cm.OnCardBuy = OnCardBuy;
            cm.OnCardSellId = OnCardSellId;
            cm.OnClose = () =>
            {
                // カウントダウン演出
                iTween.ValueTo(gameObject, 
                               iTween.Hash(
                                            "from", int.Parse(LabelsValue[2].text), 
                                            "to", PlayerStaticData.UserRedEtherCount, 
                                            "time", 0.5f, 
                                            "onupdate", "OnUpdateRedEther", 
                                            "oncomplete", "OnCompleteRedEther", 
                                            "easetype", iTween.EaseType.easeOutQuad));
                var own = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[CardData.CardId];
                LabelsValue[5].text = own.ToString();
                UIManager.SetObjectToGrey(ButtonSell, !isAbleToDestruct);
                UIManager.SetObjectToGrey(ButtonBuy, !isAbleToCraft);
                // The shadow returns once no copies remain.
                CardShadow.gameObject.SetActive(own <= 0);
                updateEvolutionButton();
            };
            cm.StartCardDestruct(CardData.CardId);
        }

        // A short wait keeps isAnimation set until the CardMake request has been started.
        yield return new WaitForSeconds(0.2f);
        this.isAnimation = false;
    }

    /// <summary>
    /// カードの作成開始
    /// </summary>
    void StartCardCraft()
    {
        StartCoroutine(RunCardCraft());
    }

    IEnumerator RunCardCraft()
    {
        // Mirrors RunCardDestruct in reverse: particles fly from the red ether icon to the
        // owned-count label.
        for(int i = 0; i < CardData.Rarity; ++i)
        {
            var ef = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_TRACK_1, RedEtherIcon.transform.position).GetGameObjIns();
            var pos = new Vector3(
                UnityEngine.Random.value * 3 - 1.5f,
                UnityEngine.Random.value * 3 - 1.5f,
                -1f);
            Vector3[] path = MotionUtils.GetBezierQuad(RedEtherIcon.transform.position, RedEtherIcon.transform.position + pos, LabelsValue[5].transform.position);
            iTween.MoveTo(ef, iTween.Hash("path", path, "time", 0.5f, "movetopath", false, "easetype", iTween.EaseType.linear));
        }

        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_ICON_1, RedEtherIcon.transform.position);
        GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_USE_RED_ETHER);
        this.isAnimation = true;
        yield return new WaitForSeconds(0.5f);
        // The card effect is placed one unit toward the camera from CardTexture.
        GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_CARD_2, CardTexture.transform.position + Vector3.back);
        switch(CardData.Rarity)
        {
            case 1:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_1, LabelsValue[5].transform.position);
                break;
            case 2:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_2, LabelsValue[5].transform.position);
                break;
            case 3:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_3, LabelsValue[5].transform.position);
                break;
            case 4:
                GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CRAFT_SPLASH_4, LabelsValue[5].transform.position);
                break;
        }

        // Only OnCardBuy is passed on here. OnClose refreshes the count, the evolve materials and
        // description, the sell part (now shown only when copies are owned) and button greying.
        if (CardData.CardId != 0 && isAbleToCraft)
        {
            CardMake cm = gameObject.GetComponent<CardMake>();
            cm.OnCardBuy = OnCardBuy;
            cm.OnClose = () =>
            {
                // カウントダウン演出
                iTween.ValueTo(
                    gameObject,
                    iTween.Hash(
                        "from", int.Parse(LabelsValue[2].text),
                        "to", PlayerStaticData.UserRedEtherCount,
                        "time", 0.5f,
                        "onupdate", "OnUpdateRedEther",
                        "oncomplete", "OnCompleteRedEther",
                        "easetype", iTween.EaseType.easeOutQuad));
                var own = GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData()[CardData.CardId];
                LabelsValue[5].text = own.ToString();
                CardNum.SetActive(own > 0 && DisplayOwnedNumber);
                SetMeshVariables();
                UpdateExplainText(own, isEvolCard);

                var isRegular = (CardData.GetRedEther == 0 && CardData.UseRedEther == 0);
                SellPart.SetActive(CraftFeatureEnabled && !isRegular && own > 0);
                UIManager.SetObjectToGrey(ButtonSell, !isAbleToDestruct);
                UIManager.SetObjectToGrey(ButtonBuy, !isAbleToCraft);
                updateEvolutionButton();
            };
            // The shadow is hidden as soon as the craft starts.
            CardShadow.gameObject.SetActive(false);
            cm.StartCardCraft(CardData);
        }

        yield return new WaitForSeconds(0.2f);
        this.isAnimation = false;
    }

    /// <summary>
    /// レッドエーテル演出の更新
    /// </summary>
    void OnUpdateRedEther(int value)
    {
        // iTween calls this by name from ValueTo's onupdate, so renaming the method breaks the
        // count-down.
        LabelsValue[2].text = value.ToString();
    }

    /// <summary>
    /// レッドエーテルカウント演出終了
    /// </summary>
    void OnCompleteRedEther()
    {
        // Called by name at the end of the count-down and snaps the label to the exact total.
        LabelsValue[2].text = PlayerStaticData.UserRedEtherCount.ToString();
    }

    public bool GetIsDetailOn()
    {
        return isDetailOn;
    }

    /// <summary>
    /// カードシャドウのマテリアルセットアップ
    /// </summary>
    void SetupCardShadow(GameObject shadowObj)
    {
        // The shadow's UITexture gets its material only after the async load; failures trip
        // assertions and leave the texture as it was.
        UITexture shadowTexture = shadowObj.transform.FindChild("ShadowTexture").GetComponent<UITexture>();
        if (null == shadowTexture)
        {
            return;
        }

        StartCoroutine(
            ResourcesManager.LoadAssetAsync(
                ResourcesManager.GetAssetTypePath("SelectiveToneEffectGrab", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus, false),
                () =>
                {
                    Material shadowMat = ResourcesManager.LoadObject(
                        ResourcesManager.GetAssetTypePath("SelectiveToneEffectGrab", ResourcesManager.AssetLoadPathType.CardFrameMaterialPlus, true)) as Material;

                    if (null != shadowMat)
                    {
                        // The shader is looked up by name and assigned before the material goes on
                        // the texture.
                        var shader = Shader.Find("Wizard/Post Effect/Selective ToneEffect Grab");
                        if (null != shader)
                        {
                            shadowMat.shader = shader;
                            shadowTexture.material = shadowMat;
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
                })
            );
    }
    
    void CreateDialog(System.Action onOk, bool buy)
    {
        // Dialogs are not opened while a craft or destroy effect runs.
        if (isAnimation) return;

        var dialog = UIManager.GetInstance().CreateDialogClose(false);
        dialog.onPushButton1 = onOk;

        // The OK button calls onOk. Buy shows the UseRedEther cost; sell shows GetRedEther and the
        // foil flag.
        var confirm = Instantiate(PurchaseConfirmPrefab);
        dialog.SetObj(confirm.gameObject);

        var hasRed = PlayerStaticData.UserRedEtherCount;
        var systemText = Wizard.Data.SystemText;
        if (buy)
        {
            dialog.SetTitleLabel(systemText.Get("Card_0081"));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText(systemText.Get("Dia_CardList_003_Button"), null, null);
            var costRed = CardData.UseRedEther;
            confirm.SetCardBuy(systemText.Get("Common_0205"), hasRed, costRed, CardData.CardName);
        }
        else
        {
            dialog.SetTitleLabel(systemText.Get("Card_0080"));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.RedBtn_CancelBtn);
            dialog.SetButtonText(systemText.Get("Dia_CardList_002_Button"), null, null);
            var borrowed = CardData.GetRedEther;
            confirm.SetCardSell(systemText.Get("Common_0205"), hasRed, borrowed, CardData.CardName, CardData.IsFoil);
        }
    }

    private static void AttachShadow(GameObject parentObj, GameObject shadowObj)
    {
        // The shadow's scale is the reciprocal of kCARD_SCALE, about 0.011 for 90, so once the
        // card grows to 90 the shadow's own scale comes out as 1.
        Transform parentTransform = parentObj.transform;
        Transform shadowTransform = shadowObj.transform;
        shadowTransform.parent = parentTransform;
        // One unit behind the card's resting z, so -5 with kCARD_POS_Z at -4.
        shadowTransform.localPosition = new Vector3(0f, 0f, kCARD_POS_Z - 1);
        shadowTransform.localRotation = Quaternion.identity;
        shadowTransform.localScale = new Vector3(1.0f / kCARD_SCALE, 1.0f / kCARD_SCALE, 1.0f);
        shadowObj.layer = parentObj.layer;
    }

    public void SetSingleTitle(bool b)
    {
        // True hides the introduction toggle and false shows it.
        if (b)       { CardIntroductionButton.SetActive(false);}
        else{ CardIntroductionButton.SetActive(true);}
    }

    /// <summary>
    /// カード解説の更新を行う
    /// </summary>
    /// <param name="num">所有数</param>
    void UpdateExplainText(int num, bool evo)
    {
        // Shows "???" centred unless the user owns a copy or the scene is TwoPick; then the base
        // or evolved description is shown left-aligned.
        string str = "???";
        NGUIText.Alignment aline = NGUIText.Alignment.Center;
        if( num > 0 || UIManager.GetInstance().GetCurrentScene() == UIManager.ViewScene.TwoPick )
        {
            if (evo)
            {
                str = CardData.EvoDescription;
            }
            else
            {
                str = CardData.Description;
            }
            
            aline = NGUIText.Alignment.Left;
        }
        
        // All three introduction labels are written whatever the card type; only the active scroll
        // view is visible.
        UnitCardIntroduction.text = Global.GetConvertWrapText(UnitCardIntroduction, str);
        SpellCardIntroduction.text = Global.GetConvertWrapText(SpellCardIntroduction, str);
        SettingCardIntroduction.text = Global.GetConvertWrapText(SettingCardIntroduction, str);
        
        UnitCardIntroduction.alignment = aline;
        SpellCardIntroduction.alignment = aline;
        SettingCardIntroduction.alignment = aline;

        resetScrollViewPosition();
    }

    /// <summary>
    /// メッシュを切り替えるための親オブジェクトと，切り替える前のメッシュを格納する
    /// </summary>
    void SetMeshVariables()
    {
        // Always targets the unit model, whatever type is shown.
        ParentObj = UnitCardObject;
        ChangeCardMaterial(ParentObj, CardData);
    }

    void resetScrollViewPosition()
    {
        // All three views are reset, including the hidden ones.
        UnitCardTextScrollView.ResetPosition();
        SpellCardTextScrollView.ResetPosition();
        SettingCardTextScrollView.ResetPosition();
    }

    int GetCardNum()
    {
        // Returns 0 when the collection has no entry for the card.
        var owned = 0;
        GameMgr.GetIns().GetDataMgrIns().GetUserOwnCardData().TryGetValue(CardData.CardId, out owned);
        return owned;
    }

    void updateEvolutionButton()
    {
        // Only units can evolve. Battle and TwoPick always show the evolve button; other scenes
        // show it only for owned cards.
        if (CardData.CharType == CardBasePrm.CharaType.NORMAL)
        {
            if (UIManager.GetInstance().GetCurrentScene() == UIManager.ViewScene.Battle || UIManager.GetInstance().GetCurrentScene() == UIManager.ViewScene.TwoPick)
                // 対戦では無条件で有効
                CardEvolButton.gameObject.SetActive(true);
            else
                // 他所ではコレクションにあるカードのみ
                CardEvolButton.gameObject.SetActive(GetCardNum() > 0);
        }
        else
        {
            CardEvolButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// UnitCardTextScrollViewの初期設定
    /// </summary>
    void ResetUnitScrollView()
    {
        // Activates the unit scroll view and resets its position.
        UnitCardTextScrollView.gameObject.SetActive(true);
        UnitCardTextScrollView.ResetPosition();
    }

    /// <summary>
    /// カードの読み込みをすべて終えたらコールバックされる
    /// </summary>
    private void OnLoadedAllAssets()
    {
        // Same setup as the synchronous branch of Initialize, run once the async bundle load
        // completes.
        UnitCardObj = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("Unit", ResourcesManager.AssetLoadPathType.HandCard, true)) as GameObject;
        SpellCardObj = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("Spell", ResourcesManager.AssetLoadPathType.HandCard, true)) as GameObject;
        FieldCardObj = ResourcesManager.LoadObject(ResourcesManager.GetAssetTypePath("Field", ResourcesManager.AssetLoadPathType.HandCard, true)) as GameObject;

        UnitCardObj = NGUITools.AddChild(GetCardTexture(), UnitCardObj);
        UnitCardObj.SetActive(false);
        SpellCardObj = NGUITools.AddChild(GetCardTexture(), SpellCardObj);
        SpellCardObj.SetActive(false);
        FieldCardObj = NGUITools.AddChild(GetCardTexture(), FieldCardObj);
        FieldCardObj.SetActive(false);

        FieldCardObj.transform.localPosition = SpellCardObj.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);
        UnitCardCollider = UnitCardObj.AddComponent<BoxCollider>();
        SpellCardCollider = SpellCardObj.AddComponent<BoxCollider>();
        FieldCardCollider = FieldCardObj.AddComponent<BoxCollider>();
        SpellCardCollider.size = FieldCardCollider.size = UnitCardCollider.size = new Vector3(3.6f, 5.5f, 1);

        AttachShadow(UnitCardObj, CardShadow.gameObject);

        UIManager.GetInstance().SetLayerRecursive(UnitCardObj.transform, LayerDetail);
        UIManager.GetInstance().SetLayerRecursive(SpellCardObj.transform, LayerDetail);
        UIManager.GetInstance().SetLayerRecursive(FieldCardObj.transform, LayerDetail);

        UIEventListener.Get(GetReturnButton()).onClick += OnPushCardDetailOn;
        UIEventListener.Get(DarkPanel.gameObject).onClick += OnPushCardDetailOn;
        UIEventListener.Get(Frame.gameObject).onClick += OnPushCardDetailOn;

        SetCardObjects(UnitCardObj, SpellCardObj, FieldCardObj);

        ButtonActivate();
        InitializeCardDecoration();
    }
#endregion
    /// <summary>
    /// カードの詳細IDのタイプ
    /// </summary>
    public enum DetailIDType
    {
        /// <summary>
        /// Public field type. Within this class, m_DetailIDType is only reset to NONE in
        /// CloseDefault.
        /// </summary>
        NONE = 0,
        ID,
        NAME
    }

    void OnAnimationOver()
    {
        // iTween calls this by name at the end of opening and view-mode tweens. It clears the
        // input block and puts the collider size back to the same value Initialize sets.
        IsAnimationPlaying = false;

        UnitCardCollider.size = FieldCardCollider.size = SpellCardCollider.size
            = new Vector3(3.6f, 5.5f, 1);
    }
}
