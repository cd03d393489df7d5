/*
 * Manages the UI layer of the game: it keeps one instance per ViewScene, built from prefabs under
 * Resources "UI/", plus a stack of dialogs, several loading overlays and one fade object.
 * ChangeViewScene is the central path. It loads the UI asset bundles, swaps BGM, hides and
 * destroys views, opens the next one, and then waits on a lock counter. The finish callbacks, the
 * loading close and the BGM start run only after every pending load, the delay and the new scene's
 * OnReadyViewScene have released that counter. The same instance also builds the top bar and
 * footer, the shop, settings, web and URL dialogs, and the account-transfer dialog chain. That
 * chain remembers the pressed service and the typed code or address in fields between steps. Awake
 * must run first, because it registers the instance that GetInstance returns and creates the lists
 * used everywhere else.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Wizard;
using Wizard.Dialog.Setting;
using Wizard.RoomMatch;
using Wizard.Title;
using Wizard.Shop;
using Cute;

/// <summary>
/// A MonoBehaviour whose Awake stores it in ToolboxGame.UIManager; GetInstance returns that stored
/// value, so the static helpers here only work once Awake has run.
/// </summary>
public class UIManager : MonoBehaviour, Cute.IManager
{
	// 使用中のパス一覧
	public Dictionary<UIManager.ViewScene, UIBase> BackSceneDict = new Dictionary<ViewScene, UIBase>();
	// 使用中のボタンパラメータ
	public Dictionary<ViewScene, ChangeViewSceneParam> TopBarBackParameterDict = new Dictionary<ViewScene, ChangeViewSceneParam>();

	[SerializeField]
	private Footer prefabFooter;

	/// <summary>
	/// Lazily created footer; Unity's null check is also true after the object is destroyed, so a
	/// destroyed footer is rebuilt on the next access.
	/// </summary>
	private Footer m_Footer;
	public Footer _Footer {
		get {
			if (m_Footer == null) {
				// The footer is parented under the MyPage UI camera object, so that object must be
				// assigned before the first access; it starts with its menu hidden.
				m_Footer = NGUITools.AddChild(m_myPageUICameraObj, prefabFooter.gameObject).GetComponent<Footer>();
				m_Footer._footerMenuObj.SetActive(false);
            }
			return m_Footer;
		}
    }
        
    [SerializeField]
	private GameObject m_myPageUICameraObj;
    public GameObject MyPageUICameraObj{
		get{ return m_myPageUICameraObj; }
	}
	
	[SerializeField]
	private DialogBase dialogOriginalClose;
    [SerializeField]
    private NguiObjs dialogInputOriginalClose;
	[SerializeField]
	private GameObject MaintenancePanel;
	[SerializeField]
	private GameObject roomIdInputObj;

	/// <summary>
	/// Dialog stack in creation order; the last entry is the topmost dialog, and entries turn null
	/// when a dialog is destroyed without going through this class.
	/// </summary>
	private List<DialogBase> dialogObjList;

	/// <summary>
	/// Prunes destroyed entries, then returns the last one; for example [A, destroyed, B] becomes
	/// [A, B] and B is returned, while an empty or all-destroyed list gives null.
	/// </summary>
	public DialogBase NowOpenDialog{
		get{
			int n = dialogObjList.Count;
			for( int i = 0; i < n; i++ ){
				if( dialogObjList[i] == null ){
					// Removing at i shifts the next entry into slot i, so i and the cached count n
					// both step back to avoid skipping it or reading past the end.
					dialogObjList.RemoveAt( i );
					--i;
					--n;
				}
			}

			if ( n > 0 ) {
				return dialogObjList[ n - 1 ];
			}

			return null;
		}
	}

	[SerializeField]
	private GameObject frontLayer;
	[SerializeField]
	private GameObject SystemLayer;
	/// <summary>
	/// Camera of the front dialog layer, fetched once in Awake and returned by getCamera.
	/// </summary>
	private Camera frontCamera;

	[SerializeField]
	private LoadingBase LoadingInDownLoad;
	private LoadingBase LoadingObjInDownLoad;

	[SerializeField]
	private LoadingInScene lodingInScene;
	private LoadingInScene lodingInSceneObj;
	/// <summary>
	/// Sticky flag: once a forced in-scene loading has been requested, a non-forced close is
	/// ignored until a forced close clears it.
	/// </summary>
	private bool lodingInSceneForce = false;

	/// <summary>
	/// Same sticky forced-open rule as lodingInSceneForce, but for the centered loading overlay.
	/// </summary>
	private bool lodingInSceneCenterForce = false;
	[SerializeField]
	private LoadingInScene lodingInSceneCenter;
	private LoadingInScene lodingInSceneCenterObj;

	[SerializeField]
	private LoadingInScene lodingInSceneMatching;
	private LoadingInScene lodingInSceneMatchingObj;

	[SerializeField]
	private LoadingInScene lodingInSceneBattle;
	private LoadingInScene lodingInSceneBattleObj;
	
	[SerializeField]
	private LoadingInScene notNetwork;
	private LoadingInScene notNetworkObj;

	[SerializeField]
	private GameObject LoadingLayer;
	[SerializeField]
	private GameObject NotTouchOriginal;
	private GameObject NotTouch;
	[SerializeField]
	private FadeManager feadOriginal;
	private FadeManager nowFadeObj;

	[SerializeField]
	private MyPageUINew myPageOriginal;
	private MyPageUINew mypageObj;
	[SerializeField]
	private GameObject MyPageLayer;

	[SerializeField]
	public UIRoot UIManagerRoot;
	[SerializeField]
	public Transform UIRootLoadingTransform;
	[SerializeField]
	public Camera UIRootLoadingCamera;

	[SerializeField]
	private GameObject _support;

	[SerializeField]
	private GameObject _replayDialog;

	[SerializeField]
	private RewardBase _rewardBase;

	private List<UnityEngine.Object[]> assetBundleDatas;
	/// <summary>
	/// Every object that finished loading through AssetBundleLoad, including ones that turned out
	/// not to be GameObjects; cleared on each reload.
	/// </summary>
	private List<UnityEngine.Object> assetObjList;
	/// <summary>
	/// The UIAtlas components found among the loaded assets; SetAssetName and AttachAtlas rebind
	/// sprites to these.
	/// </summary>
	private List<UIAtlas> Asset_Atlas = new List<UIAtlas>();
	/// <summary>
	/// Set once a load group has finished; AssetBundleLoad uses it to skip reloading when a
	/// callback is waiting.
	/// </summary>
	private bool isAsseBundleEnd = false;
	/// <summary>
	/// Bundle file names of the current load group; null until the first AssetBundleLoad, then kept
	/// so the next call can unload the same group.
	/// </summary>
	private List<string> UIAssetPath = null;

	/// <summary>
	/// Each member's ToString builds both a bundle file name and a resource path in
	/// GetSceneAssetPath, so renaming a member changes which files load; Max is the loop bound, not
	/// a bundle.
	/// </summary>
	public enum AssetBundleNames{
		MypageComon,
		Battle,
		RoomMatch,
		AreaSelect,
		DeckList,
		DeckEdit,
		Arena,
		Gacha,
		Profile,
		Ranking,
		Friend,
		Max
	}

	/// <summary>
	/// Kept after an account link request so ShowAccountChainResult can read its rewards when its
	/// dialog closes; only AddAccountBySocialAccountExecute assigns it.
	/// </summary>
	private UpdateSocialAccountTask _updateSocialAccountTask;

	private UIBase_CardManager uiCardManager;

	[SerializeField]
	private NguiObjs OriginalTopBar;
	/// <summary>
	/// The most recently created or passed top bar; SetBackButtonEvent and SetBackButtonEnable act
	/// on it, so they reach only that bar.
	/// </summary>
	private NguiObjs TopBar;

	[SerializeField]
	private GameObject FirstTipsPrefab;
	/// <summary>
	/// Holds the last tips object from CheckFirstTips so FirstTipsStart can reveal it after the
	/// fade; a second call before the reveal replaces it.
	/// </summary>
	private GameObject FirstTipsObject = null;

    [SerializeField] private GameObject VideoHostingSettingRootPrefab = null;
    [SerializeField] private GameObject VideoHostingHUDPrefab = null;
    private VideoHostingHUD VideoHostingHUDObject = null;

	/// <summary>
	/// Set by DestroyWebView so that the delayed open in OpenWebView is skipped if the dialog
	/// closed during the delay.
	/// </summary>
	private bool _isDestroyedWebView = false;

	private UnityEngine.GameObject[] RootObjects;

	/// <summary>
	/// Alpha and panel fade-in duration passed to the in-scene loading overlay's FadeIn.
	/// </summary>
	private const float LOADINGINSCENE_ALPHA = 1.0f;
	private const float LOADINGINSCENE_PANELFADEINDUR = 0.1f;
	
	/// <summary>
	/// Last percentage passed to UpdateLoadingNum, used as the start value of the next tween;
	/// createLoding resets it to zero.
	/// </summary>
	private int LoadingCnt = 0;
	private int SceneLoadCnt = 0;

    /// <summary>
    /// PrepareOpenUrl fades BGM out over SOUND_FADE_TIME before opening a URL and restores the
    /// saved volume over SOUND_FADE_TIME_BACKUP; m_backupBgmVolume is null when no volume is
    /// waiting to be restored.
    /// </summary>
    private const float SOUND_FADE_TIME = 0.3f;
    private const float SOUND_FADE_TIME_BACKUP = 0.5f;
    private float? m_backupBgmVolume = null;

	/// <summary>
	/// NGUI inline color tags, placed before label text to tint what follows.
	/// </summary>
	public const string YELLOW_COLOR = "[ffca45]";
	public const string WHITE_COLOR = "[ffffff]";

	/// <summary>
	/// INPUT values fit the characterLimit argument of CreateInputDialogClose and FIX values its
	/// trim length; zero means no UIInput limit and, in OnTouchScreenKeyboardClose, no trimming.
	/// </summary>
	public const int CHARALIMIT_INPUT_USERNAME = 24;
	public const int CHARALIMIT_INPUT_DECKNAME = 30;
	public const int CHARALIMIT_INPUT_TRANSITIONCODE = 16;
	public const int CHARALIMIT_INPUT_ACCOUNT = 0;
	public const int CHARALIMIT_INPUT_DECKCODE = 16;
	public const int CHARALIMIT_FIX_USERNAME = 12;
	public const int CHARALIMIT_FIX_DECKNAME = 24;
	public const int CHARALIMIT_FIX_TRANSITIONCODE = 16;
	public const int CHARALIMIT_FIX_ACCOUNT = 0;
	public const int CHARALIMIT_FIX_DECKCODE = 16;
	/// <summary>
	/// Keyboard types meant to pair with the same input kinds as the limits above.
	/// </summary>
	public const UIInput.KeyboardType KEYBOARD_USERNAME = UIInput.KeyboardType.Default;
	public const UIInput.KeyboardType KEYBOARD_DECKNAME = UIInput.KeyboardType.Default;
	public const UIInput.KeyboardType KEYBOARD_TRANSITIONCODE = UIInput.KeyboardType.EmailAddress;
	public const UIInput.KeyboardType KEYBOARD_ACCOUNT = UIInput.KeyboardType.EmailAddress;

	private const float FLICK_THRESHOLD = 50.0f;
	/// <summary>
	/// Panel depth given to web, URL and account dialogs; in NGUI a higher depth draws over lower
	/// panels.
	/// </summary>
	private const int NICONICO_NOTIFICATION_URLDIALOG_DEPTH = 3000;
	private const float CHANGEVIEWSCENE_WAITTIME = 0.5f;

	/// <summary>
	/// Typed mail address for the code-issue dialog, updated on each change and read by
	/// SendTransferCode.
	/// </summary>
	private string UserInputAddress = string.Empty;
	/// <summary>
	/// Typed transfer code, updated on each change of the code input and read by
	/// DataTransferByTransferCode.
	/// </summary>
	private string UserInputTransitionCode = string.Empty;
	/// <summary>
	/// Screen the account dialog was opened from; the confirm dialogs branch on whether it is
	/// TITLE.
	/// </summary>
	private AccountBase.TransitionOriginalScreen TransitionFromScreen;
	/// <summary>
	/// Service chosen in the account dialog; the later confirm, execute and result steps choose
	/// texts, ids and sign-out calls from it.
	/// </summary>
	private Cute.CuteNetworkDefine.ACCOUNT_TYPE PressedTransitongButton = Cute.CuteNetworkDefine.ACCOUNT_TYPE.NONE;

	public bool isBattleRecovery{ get; set; }

	/// <summary>
	/// Parent transform for views, the touch blocker, tips and the video HUD, looked up in Awake at
	/// UIRoot/CameraUI.
	/// </summary>
	private Transform creatSceneUIPoint;

	/// <summary>
	/// One live UIBase per ViewScene; CreateView adds, DestroyView removes, and views only hidden
	/// by OffView stay registered.
	/// </summary>
	private IDictionary<UIManager.ViewScene, UIBase> UIBaseList;

	public UIManager()
	{
	}

	/// <summary>
	/// Every top bar's currency labels, appended per bar and never pruned; the update methods skip
	/// labels that have been destroyed.
	/// </summary>
	public IList<UILabel> m_CrystalLabelList = new List<UILabel>();
	public IList<UILabel> m_RupyLabelList = new List<UILabel>();

	[UnityEngine.SerializeField]
	GameObject DeckSelectOriginal;
	private Cute.NetworkManager networkManager;

	/// <summary>
	/// With isload false it returns a bundle file name, for example AreaSelect gives
	/// "ui_areaselect.unity3d"; with isload true it returns the resource path of the atlas inside
	/// the bundle. A non-empty singlebundlename replaces the enum name in either form.
	/// </summary>
	public string GetSceneAssetPath( AssetBundleNames assetname , string singlebundlename = "" , bool isload = false)
    {
        string path = string.Empty;
        if(isload){
            if(string.IsNullOrEmpty(singlebundlename))
            {
                // Max and unknown values hit default and leave path empty; null singlebundlename
                // counts as empty here, which the load callbacks rely on.
                switch(assetname){
    	            case AssetBundleNames.MypageComon:
                        path = "Ui/TextureAtlas/MyPageSubTextureAtlas/" + assetname.ToString();
                        break;
                    case AssetBundleNames.Battle:
                        path = "Ui/TextureAtlas/BattleTextureAtlas/" + assetname.ToString();
                        break;
    	            case AssetBundleNames.RoomMatch:
    	            	path = "Ui/TextureAtlas/RoomMatchAtlas/" + assetname.ToString();
                		break;
    	            case AssetBundleNames.AreaSelect:
                        path = "Ui/TextureAtlas/AreaSelectTextureAtlas/" + assetname.ToString();
                        break;
    	            case AssetBundleNames.DeckList:
    	            	path = "Ui/TextureAtlas/DeckListTextureAtlas/" + assetname.ToString();
                        break;
                    case AssetBundleNames.DeckEdit:
                        path = "Ui/TextureAtlas/DeckEditTextureAtlas/" + assetname.ToString();
                        break;
    	            case AssetBundleNames.Arena:
    	            	path = "Ui/TextureAtlas/ArenaTextureAtlas/" + assetname.ToString();
                        break;
    	            case AssetBundleNames.Gacha:
    	            	path = "Ui/TextureAtlas/GachaTextureAtlas/" + assetname.ToString();
                        break;
                    case AssetBundleNames.Profile:
                        path = "Ui/TextureAtlas/Profile/" + assetname.ToString();
                        break;
    	            case AssetBundleNames.Ranking:
    	            	path = "Ui/TextureAtlas/Ranking/" + assetname.ToString();
                        break;
                    case AssetBundleNames.Friend:
                        path = "Ui/TextureAtlas/Friend/" + assetname.ToString();
                        break;
                    default:
                        break;    
                        }
            }
            else
            {
                switch(assetname){
                    case AssetBundleNames.MypageComon:
                        path = "Ui/TextureAtlas/MyPageSubTextureAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.Battle:
                        path = "Ui/TextureAtlas/BattleTextureAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.RoomMatch:
                        path = "Ui/TextureAtlas/RoomMatchAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.AreaSelect:
                        path = "Ui/TextureAtlas/AreaSelectTextureAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.DeckList:
                        path = "Ui/TextureAtlas/DeckListTextureAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.Arena:
                        path = "Ui/TextureAtlas/ArenaTextureAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.Gacha:
                        path = "Ui/TextureAtlas/GachaTextureAtlas/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.Profile:
                        path = "Ui/TextureAtlas/Profile/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.Ranking:
                        path = "Ui/TextureAtlas/Ranking/" + singlebundlename.ToString();
                        break;
                    case AssetBundleNames.Friend:
                        path = "Ui/TextureAtlas/Friend/" + singlebundlename.ToString();
                        break;
                    default:
                        break;    
                        }
            }
        }
        else
        {
            // The bundle file name is lowercased, but the load path keeps the enum's casing.
            if(string.IsNullOrEmpty(singlebundlename))
            {
                path = "ui_" + assetname.ToString().ToLower() +".unity3d";
            }
            else
            {
                path = "ui_" + singlebundlename.ToString().ToLower() +".unity3d";
            }
        }
        return path;
    }

	/// <summary>
	/// Registers this instance and prepares the lists before any coroutine or other object can call
	/// in; the order matters because GetInstance and the dialog methods read these fields.
	/// </summary>
	void Awake()
	{
		creatSceneUIPoint = this.transform.FindChild("UIRoot/CameraUI");
		UIBaseList = new Dictionary<ViewScene, UIBase>();
        ToolboxGame.UIManager = this;
        // Called right after the instance is registered in ToolboxGame.
        ToolboxGame.DestroyNetworkAgent();

        SetDeviceOrientation();

		dialogObjList = new List<DialogBase>();
		frontCamera = frontLayer.GetComponent<Camera>();

		uiCardManager = GetComponent<UIBase_CardManager>();

		lodingInSceneObj = null;

		// Downloadアセットの使用するシーンを一番最初にロードしておく
		StartCoroutine( AssetBundleLoadAllStart() );
	}
	
	void Start()
	{
	}

	void OnDestroy()
	{
	}

	public Camera getCamera(){
		return frontCamera;
	}

	/// <summary>
	/// Returns whatever Awake stored; before that it returns whatever ToolboxGame held.
	/// </summary>
	public static UIManager GetInstance()
	{
		return ToolboxGame.UIManager;
	}

	/// <summary>
	/// Gives a fresh view built from the prefab, not the cached one, because DestroyView drops the
	/// cached instance first.
	/// </summary>
	public void RiLoadView( UIManager.ViewScene RiLoadScene  )
	{
		DestroyView( RiLoadScene );
		ViewOpen( RiLoadScene );
	}

	private IEnumerator AssetBundleLoadAllStart(){
		// Created here, before the wait, because a later AssetBundleLoad clears this list and
		// would fail on null.
		assetObjList = new List<UnityEngine.Object>();
		// アセットバンドルは遅延ロードしてもらう
		while (!Global.IS_LOAD_ALLDONE)
		{
			yield return null;
		}

		AssetBundleLoad();
		yield break;
	}

	public List<UnityEngine.Object> getAssetObjList()
	{
		return assetObjList;
	}

	/// <summary>
	/// Loads the UI bundle group asynchronously and then pulls the atlas prefab from each bundle
	/// into assetObjList and Asset_Atlas. It returns early only when a load has finished and a
	/// callback was given; a call without a callback always reloads.
	/// </summary>
	public void AssetBundleLoad( Action callback = null ){

		// This path runs the callback synchronously, so ChangeViewScene continues in the same
		// frame once bundles are ready.
		if( isAsseBundleEnd && callback != null ){
			callback();
			return;
		}
		
		// The first call only creates the lists; each later call unloads the previous group from
		// ResourcesManager before building a new one.
		if( UIAssetPath == null ){
			UIAssetPath = new List<string>();
			Asset_Atlas = new List<UIAtlas>();
		}else{
	        Cute.Toolbox.ResourcesManager.RemoveAssetGroup(UIAssetPath);
			UIAssetPath.Clear();
			Asset_Atlas.Clear();
			assetObjList.Clear();
		}
		
		// Any tutorial step other than 100 loads just AreaSelect and Battle; step 100 loads every
		// bundle up to Max.
		if( Wizard.Data.Load.data.user_tutorial.tutorial_step != 100 ){

        	// Kept parallel to UIAssetPath, so index i in the callback maps a loaded bundle back
        	// to its enum for the resource path.
        	List<AssetBundleNames> UIAssetBundleNames = new List<AssetBundleNames>();
	      	// チュートリアル段階によってロードするアセットを変える
	    	AssetBundleNames nameAreaSelect = AssetBundleNames.AreaSelect;
	    	UIAssetBundleNames.Add(nameAreaSelect);
	            string pathAreaSelect = GetSceneAssetPath( AssetBundleNames.AreaSelect ,string.Empty , false );
	        UIAssetPath.Add(pathAreaSelect);    	

	    	AssetBundleNames nameBattle = AssetBundleNames.Battle;
	    	UIAssetBundleNames.Add(nameBattle);
	            string pathBattle = GetSceneAssetPath( AssetBundleNames.Battle ,string.Empty , false );
	        UIAssetPath.Add(pathBattle);

	        StartCoroutine(
                // マルチロード関数
                Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(UIAssetPath, () =>
                {
                    for (int i = 0; i < UIAssetPath.Count; i++)
                    {
                        // Passing null makes GetSceneAssetPath fall back to the enum name, giving
                        // the atlas path inside the bundle.
                        UnityEngine.Object obj1 = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(GetSceneAssetPath(UIAssetBundleNames[i],null,true));
                        AddAssetObjList(obj1);
                    }
                    isAsseBundleEnd = true;
                    if ( callback != null )
                    {
                        callback();
                    }
                })
            );
	    }else{

	    	// The loop stops before Max, giving one file name per real bundle, from MypageComon
	    	// through Friend.
	    	for( int i = 0; i < (int)AssetBundleNames.Max; ++i ){
	    		AssetBundleNames name = (AssetBundleNames)i;
	            string path = GetSceneAssetPath( (AssetBundleNames)name , string.Empty , false );
	            UIAssetPath.Add(path);
	    	}

	        StartCoroutine(
                // マルチロード関数
                Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(UIAssetPath, () =>
                {
                    // j indexes UIAssetPath and advances only when an entry is used, while i walks
                    // the enum.
                    int j = 0;
                    for (int i = 0; i < (int)AssetBundleNames.Max; ++i)
                    {
                        AssetBundleNames name = (AssetBundleNames)i;
                        //differenceを見て、使わないasset名を取得できなければ、ユニティー側でエラーが流れるので、名前が取得出来たものだけロードする
                        if (!string.IsNullOrEmpty(UIAssetPath[j]))
                        {
                            UnityEngine.Object obj1 = Cute.Toolbox.ResourcesManager.LoadObject<GameObject>(GetSceneAssetPath(name, null, true));
                            AddAssetObjList(obj1);
                            j++;
                        }
                    }
                    isAsseBundleEnd = true;

                    if ( callback != null )
                    {
                        callback();
                    }
                })
            );
	    }
	}

	/// <summary>
	/// Adds the asset to assetObjList and, when it is a GameObject with a UIAtlas, also to
	/// Asset_Atlas. A failed cast or a missing object throws inside the try and is swallowed, so
	/// such an entry lands only in assetObjList.
	/// </summary>
	void AddAssetObjList(UnityEngine.Object listData){
		
		assetObjList.Add(listData);
		UIAtlas _uiAtlas;
		var _work = listData;
		try{
		    GameObject _obj = (GameObject)_work;
		    _uiAtlas = _obj.GetComponent<UIAtlas>();
			if (_uiAtlas != null)
		    {
		        Asset_Atlas.Add(_uiAtlas);
		    }
		}
		catch
		{
            //何もしない
		}
	}

	public List<UIAtlas> GetAtlasList(){
		
		return Asset_Atlas;
	}
	
	/// <summary>
	/// Rebinds every sprite under the object, inactive ones included, to the loaded atlases; it
	/// reads Asset_Atlas through GetAtlasList, so it should run after AssetBundleLoad has finished.
	/// </summary>
	public void SetAssetName( GameObject inSetGameObject ){
		
		List<UIAtlas> _Asset_Atlas = GetAtlasList();
		UISprite[] objSpriteAll = inSetGameObject.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite spriteData in objSpriteAll)
		{
            // A sprite with no atlas falls through and is bound too; only sprites on the two
            // shared common atlases keep their atlas.
            if (spriteData.atlas == null) {
            } else if (spriteData.atlas.name.Equals("Common") || spriteData.atlas.name.Equals("CuteCommonTextureAtlas")) {
                continue;//何もしない
            }

			// With no atlas list there is nothing to bind, so every sprite is skipped.
			if( _Asset_Atlas == null ){
				continue;
			}
			//Listの要素数が一つ、常に同じ要素を取っていれば、Atlasのクローンに要素数の変更を反映できる気がする、
			//とりあえず、多分新しい物を持って行ってるから、名前チェックは入れずに処理して見る	
			if( _Asset_Atlas.Count == 1 ){
				spriteData.atlas = _Asset_Atlas[0];
			}else{
				//Atlasが複数ある場合の処理
				foreach( UIAtlas _UIAtlasData in _Asset_Atlas ){
					// The break leaves only this inner loop, so the search goes on through the
					// remaining atlases and the last atlas in list order that holds the name wins;
					// a sprite found in none keeps its atlas.
					foreach ( UISpriteData _SpriteData in _UIAtlasData.spriteList ){
						if ( spriteData.spriteName == _SpriteData.name ){
							spriteData.atlas = _UIAtlasData;
							break;
						}
					}
				}
			}
		}
	}

	public bool getAssetBundleEnd(){
		return isAsseBundleEnd;
	}

	/// <summary>
	/// Setting false makes the next AssetBundleLoad call reload even when a callback is given.
	/// </summary>
	public void setAssetBundleEnd( bool flag ){
		isAsseBundleEnd = flag;
	}
	
	/// <summary>
	/// A cached view is reactivated and its Open called; a view not yet registered is built by
	/// CreateView, which activates it but does not call Open. beforeOpening runs before either path
	/// shows the view.
	/// </summary>
	private UIBase ViewOpen(UIManager.ViewScene openScene, System.Action<GameObject> beforeOpening = null)
	{
		if(UIBaseList.ContainsKey(openScene))
		{
		    UIBase ui = UIBaseList[openScene];
			ui.gameObject.SetActive(true);
            if ( beforeOpening != null ) beforeOpening(ui.gameObject);
            ui.Open();
            return ui;
		}
		else
		{
			return CreateView(openScene, beforeOpening);
		}
	}


	/// <summary>
	/// Builds the view from Resources "UI/" plus the scene name and registers it; call it only for
	/// an unregistered scene, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	UIBase CreateView(UIManager.ViewScene scene, System.Action<GameObject> beforeOpening = null)
	{
        string viewName = scene.ToString();
        // MyPageSub is the one scene whose prefab name differs from its enum name.
        if (scene == UIManager.ViewScene.MyPageSub) {
            viewName = "MyPageSub_OBT";
        }

        // アセットからシーンのPrefabを読み込み
        GameObject viewObj = (GameObject)Resources.Load("UI/" + viewName);

		// プレハブが無いならエラー
        if (viewObj == null)
		{
			// A missing prefab logs an error and returns null, and nothing is registered.
			Debug.LogError(viewName + " そのようなUIシーンプレハブは存在しません ");
			return null;
		}

		// ロードしたオブジェクトからUISceneを取り出して
        var UIOb = (GameObject)GameObject.Instantiate( viewObj );
		// Parented under the camera UI point, with position and scale reset so that the prefab's
		// local layout is kept.
		UIOb.transform.parent = creatSceneUIPoint;
		UIOb.transform.localPosition = Vector3.zero;
		UIOb.transform.localScale = new Vector3( 1,1,1 );
		UIOb.name = viewName;

        // Runs after the object is placed but before the scene is registered.
        if ( beforeOpening != null ) beforeOpening( UIOb );

		// スタックへ挿入
		UIBase component = UIOb.GetComponent<UIBase>();
        component.gameObject.SetActive(true);
		UIBaseList.Add(scene, component);
		return component;
	}

	/// <summary>
	/// Removes the entry before deleteAction and Close run, so anything those steps look up no
	/// longer finds this scene; an unregistered scene is ignored.
	/// </summary>
	public void DestroyView( UIManager.ViewScene scene )
	{
        if (UIBaseList.ContainsKey(scene))
        {
            UIBase UIScene = UIBaseList[scene];
            UIBaseList.Remove( scene );
            //Clone側singleton削除対応の為
            UIScene.deleteAction();
            UIScene.Close();
            Destroy(UIScene.gameObject);
        }
	}

	private void DestroyView(List<UIManager.ViewScene> sceneList)
	{
		for (int i = 0; i < sceneList.Count; i++)
		{
			this.DestroyView(sceneList[i]);
		}
	}

	public void DestroyViewAll()
	{
		// The keys are copied first, because DestroyView removes entries and a dictionary cannot
		// change while its keys are being enumerated.
		this.DestroyView(new List<UIManager.ViewScene>(this.UIBaseList.Keys));
	}

	public void DestroyViewAllExcept(UIManager.ViewScene scene)
	{
		this.DestroyView(new List<UIManager.ViewScene>(from x in this.UIBaseList.Keys
		where x != scene
		select x));
	}	

	/// <summary>
	/// Only registered views count. MyPageSub is judged by MyPageUINew.IsShowOther rather than by
	/// whether it is active, and it is false when no MyPageUINew exists.
	/// </summary>
	public bool isViewOpen( UIManager.ViewScene scene )
	{
        if (UIBaseList.ContainsKey(scene))
        {
            if (scene == UIManager.ViewScene.MyPageSub) {
                return IsShowMyPageSubOther();
            } else {
                if(UIBaseList[scene].gameObject.activeSelf == true){
                    return true;
                }
                return false;
            }
        }
        return false;
	}

	/// <summary>
	/// Hides without unregistering, so the next ViewOpen reuses the instance; if Close has removed
	/// the scene from the list, the object is not touched.
	/// </summary>
	public void OffView(UIManager.ViewScene scene)
	{
		if (UIBaseList.ContainsKey(scene))
		{
			UIBase UIScene = UIBaseList[scene];
			UIScene.Close();
            if (UIBaseList.ContainsKey(scene)) { //CloseがMypageを自動でOpenする場合があったので
                UIScene.gameObject.SetActive(false);
            }
		}
	}

	private void OffView(List<UIManager.ViewScene> sceneList)
	{
		for (int i = 0; i < sceneList.Count; i++)
		{
			this.OffView(sceneList[i]);
		}
	}

	public void OffViewAll()
	{
		// Copies the keys for the same reason as DestroyViewAll: OffView can trigger changes to
		// UIBaseList.
		this.OffView(new List<UIManager.ViewScene>(from x in this.UIBaseList.Keys select x));
	}

	/// <summary>
	/// Hides every registered view except the given one; a scene that is not registered has no
	/// effect.
	/// </summary>
	public void OffViewAllOutside(UIManager.ViewScene scene)
	{
		this.OffView(new List<UIManager.ViewScene>(from x in this.UIBaseList.Keys
		where x != scene
		select x));
	}

	/// <summary>
	/// Returns null for an unregistered scene rather than throwing.
	/// </summary>
	public UIBase GetUIBase( UIManager.ViewScene scene)
	{
        if (this.UIBaseList.ContainsKey(scene))
        {
            return this.UIBaseList[scene];
        }
        return null;
	}
	/// <summary>
	/// The scene must be registered, because the indexer throws on a missing key; the callback runs
	/// after the view's assetSetting coroutine ends.
	/// </summary>
	public IEnumerator SetUIAtlas( UIManager.ViewScene scene, Action callback ){
		yield return StartCoroutine( this.UIBaseList[scene].assetSetting());
		callback();
	}
	// イベント関数
	public void ChangeViewScene( ViewScene nextScene, ChangeViewSceneParam param = null )
	{
		// Resets the lock counter, the pending BGM and the finish callbacks, so any change still
		// in progress loses its pending callbacks. None returns at once, after this reset; a null
		// param means every default in ChangeViewSceneParam.
		Cute.Toolbox.DebugManager.DebugPage.m_SceneChangeTimeType = DebugPage.CalcChangeTimeType.START;
		m_LockCountOnChangeView = 0;
		m_BgmOnChangeView = Bgm.BGM_TYPE.NONE;
		m_OnFinishChangeView = null;


		if ( nextScene == ViewScene.None ) return;
		if ( param == null ) param = new ChangeViewSceneParam();


		// Collected here and run by Decrement_LockCountChangeView only when the counter reaches
		// zero.
		m_OnFinishChangeView += param.OnFinishChangeView;


		// The simple path switches in this frame, with no fade, bundle load, BGM change or lock; a
		// later OnReadyViewScene then takes the counter below zero, which still runs the finish
		// callbacks.
		if ( param.IsSimpleChange ){
			// シンプル急速切り替え
			ChangeViewScene_Main( nextScene, param );
			return;
		}


		// フェードタイム中にシーン切り替えが実行されても回らないようにカウントをインクリメントしておく
		// （フェードキャンセルは走らせたい処理によって回避できないので）
		Increment_LockCountChangeView();


		// フェードアウト開始
		if ( param.IsFadeout ) this.CreatFadeClose();


		// Worked count from MyPage into Battle: 1 initial, plus 2 BGM loads, plus 1 stop, plus 1
		// delay gives 5. The delay, the loads and the stop bring it down to 1, and
		// OnReadyViewScene takes it to 0 and finishes.
		AssetBundleLoad( ( ) => {
			ChangeViewScene_Bgm( nextScene, param ); // BGMロード開始

			Increment_LockCountChangeView();
			// The delay is param.WaitTime seconds; during it the fade-out can play before views
			// are hidden and destroyed.
			StartCoroutine(Timer.DelayMethod(param.WaitTime, () => // 「タップされたらシーン切り替えるよ」から次シーンのロード……まで
			{
				ChangeViewScene_OnFinishWait( nextScene, param ); // 指定パラメータで機能を反映
				Decrement_LockCountChangeView();
			}));
		});
	}

	// シーン切り替え終了時に呼んであげてね
	public void OnReadyViewScene(
		bool isFadein = true,
		System.Action onFinishChangeView = null,
		System.Action onFinishFadeIn = null){

		// Call it once from the new scene when it is ready. With isFadein the fade-in is queued
		// after earlier finish callbacks, and onFinishFadeIn runs when that fade ends.
		if( isFadein ){
			m_OnFinishChangeView += ( ) => {
				CreatFadeOpen( onFinishFadeIn );
			};
		}

		m_OnFinishChangeView += onFinishChangeView;

		// シーン切り替え終了
		Decrement_LockCountChangeView();
	}

	/// <summary>
	/// Each forced increment needs a matching Force_Decrement, or the change never finishes and the
	/// loading stays up.
	/// </summary>
	public void Force_Increment_LockCountChangeView(){ // コールすると「tap to」が消えなくなる
		Increment_LockCountChangeView();
	}

	public void Force_Decrement_LockCountChangeView(){
		Decrement_LockCountChangeView();
	}

	// フェードタイム中にシーン切り替えが実行されても回らないように。
	// 危険な処理を走らせている回避できなそうなときはInc使ってね
	private void Increment_LockCountChangeView(){
		// Holds the change open; each call needs a matching Decrement_LockCountChangeView.
		m_LockCountOnChangeView++;
	}

	private void Decrement_LockCountChangeView(){
		// Only the step that brings the counter to zero or below runs the finish work; callbacks
		// are cleared after running, so they fire once.
		if ( --m_LockCountOnChangeView > 0 ) return;

		if ( m_OnFinishChangeView != null ){ // 最後のデクリメントだけ
			m_OnFinishChangeView();
			m_OnFinishChangeView = null;
		}

		// Both in-scene and battle loading overlays are closed, forced, whichever of them the
		// change opened.
		closeInSceneLoading ();
		closeInSceneLoadingBattle ();
		
		// Plays the first track of the next scene's list, or NONE when no list was chosen.
		GameMgr.GetIns().GetSoundMgrIns().PlayBGM( m_BgmOnChangeView );
	}


	private void ChangeViewScene_Main( ViewScene nextScene, ChangeViewSceneParam param )
	{
		// Set first, so every IsCurrentScene check below already refers to the scene being opened.
		SetCurrentScene(nextScene);

		// Entering MyPage always opens its MyPageSub background; the card circle is reloaded first
		// only when MyPageUINew.CardUpdateFlag is set and a MyPageUINew exists.
		if( IsCurrentScene( ViewScene.MyPage ) ){

            if(MyPageUINew.CardUpdateFlag){
    			if( MyPageUINew.GetInstance() != null ){
                    MyPageUINew.GetInstance().ReloadCardCircle();
                }
    			ViewOpen(UIManager.ViewScene.MyPageSub);
            }else{
    			ViewOpen(UIManager.ViewScene.MyPageSub);
    		}

			if(MyPageUINew.GetInstance() != null){
				MyPageUINew.GetInstance().ChangeMenu( param.MyPageMenuIndex, param.IsCutCardMotion );
			}else{
				_Footer.UpdateCurrentIndex( param.MyPageMenuIndex );
			}
		}else{
        	// For other scenes the footer can be moved to that scene's tab; entering Battle also
        	// stores the selected deck and class in PlayerPrefs.
        	if( param.IsUpdateFooterMenuTexture ) UpdateFooterMenuTexture( nextScene );

            if( IsCurrentScene( ViewScene.Battle ) ){
                DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
                PlayerPrefsWrapper.SetBool(PlayerPrefsWrapper.LAST_BATTLE_IS_DEFDECK, dataMgr.GetSelectDefDeck());
                PlayerPrefsWrapper.SetValue(PlayerPrefsWrapper.LAST_BATTLE_DECK_ID, dataMgr.GetSelectDeckId());
                PlayerPrefsWrapper.SetValue(PlayerPrefsWrapper.LAST_BATTLE_LEADER_ID, dataMgr.GetClassId());
            }
		}

		// A view that is already visible is hidden first, so ViewOpen activates it again and runs
		// Open as for a fresh entry.
		if ( isViewOpen( nextScene ) ){
			OffView( nextScene ); // OpenViewで既に開いている場合Activeがfalseになったままになるので閉じておいて貰う
		}

		UIBase openUI = ViewOpen( nextScene, param.BeforeOpening );

        // Views that share the common background also open MyPage behind them.
        if (openUI.IsUseCommonBackground()) {
            ViewOpen(UIManager.ViewScene.MyPage);
        }

		Cute.Toolbox.DebugManager.DebugPage.m_SceneChangeTimeType = DebugPage.CalcChangeTimeType.END;
	}

	private void ChangeViewScene_OnFinishWait( ViewScene nextScene, ChangeViewSceneParam param ){


		// With the default IsInactive_AllView true, the current-view and list options below apply
		// only when a caller sets it to false; the destroy options work the same way.
		if ( param.IsInactive_AllView ){
			OffViewAll();
		}else{

			// GetCurrentScene still returns the scene being left here, because
			// ChangeViewScene_Main has not run yet.
			if ( param.IsInactive_CurrentView ) OffView( GetCurrentScene() );
		
			if ( param.InactiveViewList != null ) OffView( param.InactiveViewList );
		}

		if ( param.IsDestroy_AllView ){
			DestroyViewAll();
		}else{

			if( param.IsDestroy_CurrentView ) DestroyView( GetCurrentScene() );
		
			if ( param.DestroyViewList != null ) DestroyView( param.DestroyViewList );
		}

		if(param.IsDestroy_AllDialog){
			// Runs by default, since IsDestroy_AllDialog starts true.
			dialogAllClear();
		}


		// The card introduction overlay takes priority; the plain loading icon appears only when
		// it is not requested.
		if ( param.IsShow_CardIntroduction ) {
			createInSceneLoadingBattle();
		} else if ( param.IsShow_LoadingIcon ){
			createInSceneLoading();
		}



		// Runs after hiding, destroying and the loading overlay, so the next view opens behind the
		// overlay.
		ChangeViewScene_Main( nextScene, param );


		if ( param.OnChange != null ) param.OnChange();


		Cute.Toolbox.DebugManager.DebugPage.m_SceneChangeTimeType = DebugPage.CalcChangeTimeType.END;
	}

	private void ChangeViewScene_Bgm( ViewScene nextScene, ChangeViewSceneParam param )
	{
		// The lists are shared arrays, so == compares identity; scenes mapped to the same list
		// keep their BGM playing, while any change into or out of Battle always reloads.
		Bgm.BGM_TYPE[] nowBgmList = GetBgmList( GetCurrentScene() );
		Bgm.BGM_TYPE[] nextBgmList = GetBgmList( nextScene );

		if ( nowBgmList == nextBgmList && GetCurrentScene() != ViewScene.Battle && nextScene != ViewScene.Battle ) return;

		SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();

		// One lock per track; m_BgmOnChangeView is the first track, which plays when the change
		// finishes.
		if ( nextBgmList != null ){
			m_BgmOnChangeView = nextBgmList[0];
			for ( int i = 0; i < nextBgmList.Length; i++ ){
				Increment_LockCountChangeView();
				soundMgr.LoadBGM( nextBgmList[i], ( ) => {
					Decrement_LockCountChangeView();
				});
			}
		}

		// The stop waits 2.0 seconds, then unloads every old track before releasing its lock;
		// Scenario has no list, so nothing is stopped when leaving it.
		if ( nowBgmList != null ){
			Increment_LockCountChangeView();
			soundMgr.StopBGM( ( ) => {
				for ( int i = 0; i < nowBgmList.Length; i++ ){
					soundMgr.UnloadBGM( nowBgmList[i] );
				}
				Decrement_LockCountChangeView();
			}, 2.0f );
		}
	}

	/// <summary>
	/// Options for ChangeViewScene. Defaults: a 0.5-second wait, a fade-out, the loading icon,
	/// every view hidden and every dialog destroyed.
	/// </summary>
	public class ChangeViewSceneParam
	{
		public ChangeViewSceneParam()
		{
			OnChange					= null;
			IsInactive_CurrentView		= false;
			InactiveViewList			= null;
			IsDestroy_AllView			= false;
			IsDestroy_CurrentView		= false;
			DestroyViewList				= null;
			IsSimpleChange				= false;
			MyPageMenuIndex				= 0;
			IsCutCardMotion				= false;
			IsUpdateFooterMenuTexture	= false;
			OnFinishChangeView			= null;
			// Seconds between the bundle load and hiding the old views; NotWait sets it to zero.
			WaitTime					= 0.5f;
			IsFadeout					= true;
			IsShow_LoadingIcon			= true;
			IsShow_CardIntroduction		= false;
			IsInactive_AllView			= true;
			IsDestroy_AllDialog			= true;		
		}

		public Action OnChange						{ get; set; }
		public float  WaitTime						{ get; set; }
		public bool	  IsFadeout						{ get; set; }
		public bool   IsInactive_AllView			{ get; set; }
		public bool	  IsInactive_CurrentView		{ get; set; }
		/// <summary>
		/// Used only when IsInactive_AllView is false; entries that are not registered are ignored.
		/// </summary>
		public List<ViewScene> InactiveViewList		{ get; set; }
		public bool   IsDestroy_AllView				{ get; set; }
		public bool	  IsDestroy_CurrentView			{ get; set; }
		/// <summary>
		/// Used only when IsDestroy_AllView is false.
		/// </summary>
		public List<ViewScene> DestroyViewList		{ get; set; }
		public bool   IsDestroy_AllDialog			{ get; set; }
		public bool	  IsShow_LoadingIcon			{ get; set; }
		public bool	  IsShow_CardIntroduction		{ get; set; }
		public bool	  IsSimpleChange				{ get; set; }
		/// <summary>
		/// Passed to MyPageUINew.ChangeMenu when entering MyPage, or used as the footer index when
		/// no MyPageUINew exists.
		/// </summary>
		public int	  MyPageMenuIndex				{ get; set; }
		public bool	  IsCutCardMotion				{ get; set; }
		public bool	  IsUpdateFooterMenuTexture		{ get; set; }
		/// <summary>
		/// Given the view's GameObject before it is shown, for both new and cached views.
		/// </summary>
		public Action<GameObject> BeforeOpening		{ get; set; }
		public Action OnFinishChangeView			{ get; set; }

		/// <summary>
		/// Drops the wait, the fade-out and the loading icon, but keeps the default hiding and
		/// destroying.
		/// </summary>
		public void NotWait( ){
			WaitTime = 0.0f;
			IsFadeout = false;
			IsShow_LoadingIcon = false;
		}
	}

    /// <summary>
    /// Level progress built by GetClassCharaExps; ExpRatioInCurrentLv runs from 0 to 1 within the
    /// current level.
    /// </summary>
    public class CharaExps
    {
        public int ClassLv;
        public int ExpInCurrentLv;
        public int MaxExpInCurrentLv;
        public float ExpRatioInCurrentLv;
        public int ExpRequiredInLvUp;
    }

	/// <summary>
	/// Element 0 of the battle list is rewritten to BATTLE on every GetBgmList call, so the first
	/// track of a battle is always that type.
	/// </summary>
	private Bgm.BGM_TYPE[] m_BattleBgmList	= new Bgm.BGM_TYPE[]	{
		Bgm.BGM_TYPE.BATTLE,
		Bgm.BGM_TYPE.SYS_WIN_LOOP
	};
	private Bgm.BGM_TYPE[] m_ArenaBgmList	= new Bgm.BGM_TYPE[]	{
		Bgm.BGM_TYPE.BATTLE_STANDBY
	};
	private Bgm.BGM_TYPE[] m_TitleBgmList	= new Bgm.BGM_TYPE[]	{
		Bgm.BGM_TYPE.TITLE
	};
	private Bgm.BGM_TYPE[] m_HomeBgmList		= new Bgm.BGM_TYPE[]	{
		Bgm.BGM_TYPE.HOME
	};

	/// <summary>
	/// Count of outstanding work holding the current scene change open; reset by every
	/// ChangeViewScene.
	/// </summary>
	private	int					m_LockCountOnChangeView;
	private Bgm.BGM_TYPE		m_BgmOnChangeView;
	private Action				m_OnFinishChangeView;

	/// <summary>
	/// BGMリストを取得
	/// </summary>
	/// <returns>The B gm list.</returns>
	/// <param name="scene">対象</param>
	private Bgm.BGM_TYPE[] GetBgmList( ViewScene scene ){
		// Each scene returns the same array instance on every call, which lets ChangeViewScene_Bgm
		// compare lists with ==.
		if ( scene == ViewScene.Battle ) {
			m_BattleBgmList[0] = Bgm.BGM_TYPE.BATTLE;
			return m_BattleBgmList;
		}
		else if ( scene == ViewScene.TwoPick ) {
			return m_ArenaBgmList;
		}
		else if ( scene == ViewScene.Title || scene == ViewScene.Prologue || scene == ViewScene.Ending ) {
			return m_TitleBgmList;
		}
        else if ( scene == ViewScene.Scenario ) {
            // Scenario returns null, so entering it loads no BGM and leaving it stops nothing.
            return null;
        }

		return m_HomeBgmList; // バトル・フリーバトル以外がOBTでは全部「BGM停止→HOME.ogg再生」という変な挙動をしているので
	}

	public void UpdateFooterMenuTexture( ViewScene scene ){
		// Maps a scene to a footer tab: Profile gives 6, Gacha or the sleeve shop gives 5, the
		// deck screens 4, class selection 1, and every other scene 0.
		int footerMenuIndex = 0;
		switch ( scene ) {
		case ViewScene.Gacha:
		case ViewScene.CardSleevePurchasePage:
			footerMenuIndex = 5;
			break;

		case ViewScene.ClassSelectionPage:
			footerMenuIndex = 1;
			break;

		case ViewScene.DeckList:
		case ViewScene.DeckCardEdit:
		case ViewScene.CardAllList:
			footerMenuIndex = 4;
			break;

		case ViewScene.Profile:
			footerMenuIndex = 6;
			break;
			
        default:
            break;
		}
		
		_Footer.UpdateCurrentIndex( footerMenuIndex );	
	}

	/// <summary>
	/// The scene last opened through ChangeViewScene_Main; it starts as None and does not change
	/// when views are opened directly.
	/// </summary>
	private ViewScene nowScene = ViewScene.None;
	public ViewScene GetCurrentScene( ){
		return this.nowScene;
	}
	private void SetCurrentScene(ViewScene scene ){
		this.nowScene = scene;
	}
	public bool IsCurrentScene( ViewScene scene ){
		return GetCurrentScene() == scene;
	}
	public UIBase GetUiBaseOfCurrentScene( ){
		return GetUIBase( GetCurrentScene() );
	}

	// ホームのスタックを除去することなく閉じているときもtrue。それは本当にホームなのか議論の余地あり
	public bool IsHome( ){
		// True on MyPage when either no MyPageUINew exists or the footer shows tab 0.
		return IsCurrentScene( ViewScene.MyPage ) && ( MyPageUINew.GetInstance() == null || _Footer.CurrentIndex == 0 );
	}

	public void OpenNotTouch(){

		// The blocker is created once and then only toggled; both methods create it if it is
		// missing.
		creatNotTouch();
		NotTouch.SetActive( true );
	}
	
	public void offNotTouch(){

		creatNotTouch();
		NotTouch.SetActive( false );
	}

	private void creatNotTouch(){
		if( NotTouch == null ){
			// Placed under the camera UI point with the same position and scale reset as the
			// views.
			NotTouch = (GameObject)GameObject.Instantiate( NotTouchOriginal );
			NotTouch.transform.parent = creatSceneUIPoint;
			NotTouch.transform.localPosition = new Vector3( 0,0,0 );
			NotTouch.transform.localScale = new Vector3( 1,1,1 );
		}
	}

	public void CreateMaintenanceLog()
	{
		// The maintenance panel is added under the system layer, and its log is shown with a
		// default DateTime.
		Wizard.MaintenanceBase maintenance = NGUITools.AddChild(GetInstance().SystemLayer, this.MaintenancePanel).GetComponentInChildren<Wizard.MaintenanceBase>();
		maintenance.ShowMaintenanceLog(new DateTime());
	}

	/// <summary>
	/// Returns null when isNoAvailMemory is set. Otherwise the new dialog is pushed on the dialog
	/// stack under the system layer or the front layer, starting with no buttons.
	/// </summary>
	public DialogBase CreateDialogClose( bool isSystem = false )
	{
		if(isNoAvailMemory){
			return null;
		}
		DialogBase dialog = ( DialogBase )Instantiate( dialogOriginalClose );
		if( isSystem ){
			dialog.transform.parent = SystemLayer.transform;
		}else{
			dialog.transform.parent = frontLayer.transform;
		}
		dialog.transform.localPosition = new Vector3( 0,0,0 );
		// Pushing here makes the dialog the one returned by NowOpenDialog and closed by
		// CloseLatestDialog.
		dialogObjList.Add( dialog );
		dialog.transform.localScale = new Vector3( 1,1,1 );
        dialog.SetButtonLayout(DialogBase.ButtonLayout.NONE);
        return dialog;
	}

    /// <summary>
    /// The dummy is inactive, is not parented to any layer, and carries the card detail UI, so
    /// closing the top of the stack can return from the card detail.
    /// </summary>
    public void CreateDialogBaseOpenCardDetail(CardDetailUI detailUI)
    {
        // ダミーのダイアログを作り、それでStackを回せばダイアログが存在しなくてもStackを戻すことができるようになる
        DialogBase dialog = (DialogBase)Instantiate(dialogOriginalClose);
        dialog.cardDetailDialog = detailUI;
        dialog.InactiveBackView();
        dialog.gameObject.SetActive(false);
        this.dialogObjList.Add(dialog);
    }

    // 確認ダイアログを作る
    public DialogBase CreateConfirmationDialog(string message){
        // Uses the standard close dialog with an OK button and a fixed title; the caller supplies
        // only the body text.
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetTitleLabel(systemText.Get("Common_0021"));
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        dialog.SetText(message);
        return dialog;
    }

	// ダイアログ全削除
	public void dialogAllClear(){

		// Destroyed entries are skipped; the list is replaced afterwards, so destroy calls made
		// during the loop do not alter what it enumerates.
		foreach( DialogBase dialogCloneData in dialogObjList ){
			if( dialogCloneData == null ){
			}else{
				Destroy( dialogCloneData.gameObject );	
			}
		}
		dialogObjList = new List<DialogBase>();
	}
	
	// 生成したダイアログを全てアクティブ、非アクティブにする
	public void ActiveChangeDialogAll( bool active ){
		
		// Destroyed entries are skipped; the stack order is left unchanged.
		foreach( DialogBase _DialogBaseData in dialogObjList ){
			if( _DialogBaseData == null ){
			}else{
				_DialogBaseData.gameObject.SetActive( active );
			}
		}
	}

	// 一番最近出したダイアログを消す
	public bool CloseLatestDialog(){
		
		// Returns true whenever the stack was non-empty, even if the top entry was an
		// already-destroyed dialog that was only removed from the list.
		if(dialogObjList.Count > 0){
			DialogBase dialog = dialogObjList[ dialogObjList.Count - 1 ];
            // Unity's bool conversion of a destroyed object is false, so a dead entry is dropped
            // without a CloseWithoutSelect call.
            if (dialog) { // Reloginするタイミングによっては、ダイアログが出たあとにreloginからボタン画像が壊れた旨で程よくダイアログが出たり？
                dialog.CloseWithoutSelect();
                dialogObjList.Remove(dialog);
            } else {
                dialogObjList.RemoveAt(dialogObjList.Count - 1);
            }
            return true;
		}
		return false;
	}

    //ダイアログが開かれているかどうかを得る
    public bool isOpenDialog()
    {
    	// True if any dialog on the stack reports scene 0 from GetNowScene.
    	foreach( DialogBase _DialogBaseData in dialogObjList ){
    		if(_DialogBaseData.GetNowScene() == 0) {
    			return true;
    		}
    	}
    	return false;
    }
	/// <summary>
	/// Checks activeSelf, not only whether each instance exists, because closed overlays are kept
	/// and hidden; the no-network overlay is not counted.
	/// </summary>
	public bool isOpenLoading(){

		if( LoadingObjInDownLoad != null && LoadingObjInDownLoad.gameObject.activeSelf == true ){ // Instanceの生存だけじゃ駄目
			return true;
		}
		if( lodingInSceneObj != null && lodingInSceneObj.gameObject.activeSelf == true){
			return true;
		}
		if( lodingInSceneCenterObj != null && lodingInSceneCenterObj.gameObject.activeSelf == true ) { 
			return true;
		}
		if( lodingInSceneMatchingObj != null && lodingInSceneMatchingObj.gameObject.activeSelf == true ) { 
			return true;
		}
		if( lodingInSceneBattleObj != null && lodingInSceneBattleObj.gameObject.activeSelf == true ) { 
			return true;
		}
		return false;
	}

///////////////////////////////////////////////////////////////////////
// Load Method start //////////////////////////////////////////////////
	public void createLoding(){
		// Builds the download loading screen once, with the fade object, and afterwards only
		// resets LoadingCnt.
		if(isNoAvailMemory){
			return;
		}
		LoadingCnt = 0;
		if( LoadingInDownLoad == null ){
   			LoadingInDownLoad = Resources.Load("UI/layoutParts/LoadingInDownload", typeof(LoadingBase)) as LoadingBase;
		}
		if( LoadingObjInDownLoad == null ){
			LoadingObjInDownLoad = ( LoadingBase )Instantiate( LoadingInDownLoad );
			LoadingObjInDownLoad.transform.parent = LoadingLayer.transform;
			LoadingObjInDownLoad.transform.localPosition = Vector3.zero;
			LoadingObjInDownLoad.transform.localScale = Vector3.one;
			this.CreatFadeObj();
		}
	}
	
	
	public void createInSceneLoading( bool notBlack = false, bool notCollider = false, bool force = true){
		if(isNoAvailMemory){
			return;
		}
		//self_secrch_flagにより強制フラグに決定する
		this.lodingInSceneForce = this.lodingInSceneForce || force ;
		
		// force is ORed into lodingInSceneForce before the instance is checked; the overlay is
		// then created, or faded in again when it is hidden or fading out, and left alone when it
		// is already showing.
		if( lodingInSceneObj == null ){
			this.lodingInSceneObj = ( LoadingInScene )Instantiate( lodingInScene );
			lodingInSceneObj.transform.parent = LoadingLayer.transform;
			lodingInSceneObj.transform.localScale = Vector3.one;
			lodingInSceneObj.FadeIn( notBlack, notCollider,  LOADINGINSCENE_ALPHA, LOADINGINSCENE_PANELFADEINDUR );
		}else{
			if( !lodingInSceneObj.isActiveAndEnabled || lodingInSceneObj.IsFadeout ){
				lodingInSceneObj.gameObject.SetActive( true );
				lodingInSceneObj.FadeIn( notBlack, notCollider,  LOADINGINSCENE_ALPHA, LOADINGINSCENE_PANELFADEINDUR );
			}
		}
	}
	
	/// <summary>
	/// Trace: create(force false), then close(false), fades out. Create(force true), then
	/// close(false), keeps the overlay up until a close(true) fades it and clears the flag.
	/// </summary>
	public void closeInSceneLoading( bool force = true){
		if(isNoAvailMemory){
			return;
		}

		//NowLoadフラグを使用するメソッドなので、別のものが使用しようとしていたら、強制消去したくないと認識する
		if( lodingInSceneObj != null ){
			//強制フラグか、非強制登録時に、非強制が来たら、消去しない
			if( force || !this.lodingInSceneForce ){
				lodingInSceneObj.FadeOut();
				//強制フラグはここでもおろしとく
				this.lodingInSceneForce = false;
			}
		}
	}
	// load end ///////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////

	public void createInSceneCenterLoading( bool notBlack = false, bool notCollider = false, bool force = true){
		// Same forced-open rule as the in-scene loading, but here SetActive and FadeIn run on
		// every call, even when the overlay is already showing.
		if(isNoAvailMemory){
			return;
		}


		if( lodingInSceneCenterObj == null ){
			this.lodingInSceneCenterObj = (LoadingInScene)Instantiate( lodingInSceneCenter );
			lodingInSceneCenterObj.transform.parent = LoadingLayer.transform;
			lodingInSceneCenterObj.transform.localScale = Vector3.one;
		}

		//self_secrch_flagにより強制フラグに決定する
		this.lodingInSceneCenterForce = this.lodingInSceneCenterForce || force ;

		lodingInSceneCenterObj.gameObject.SetActive( true );
		lodingInSceneCenterObj.FadeIn( notBlack, notCollider );
	}
	
	public void closeInSceneCenterLoading( bool force = true){
		
		if(isNoAvailMemory){
			return;
		}
		if( lodingInSceneCenterObj != null ){
			//強制フラグか、非強制登録時に、非強制が来たら、消去しない
			if( force || !this.lodingInSceneCenterForce ){
				lodingInSceneCenterObj.FadeOut();
				//強制フラグはここでもおろしとく
				this.lodingInSceneCenterForce = false;
			}
		}
	}

	/// <summary>
	/// Created once and then reused; a fade-in runs only when it is new, hidden or fading out.
	/// Returns null when memory is low, else the overlay.
	/// </summary>
	public LoadingInScene createInSceneLoadingMatching( bool notBlack = false, bool notCollider = false){
		if( isNoAvailMemory ){
			return null;
		}
		if( lodingInSceneMatchingObj == null ){
			this.lodingInSceneMatchingObj = ( LoadingInScene )Instantiate( lodingInSceneMatching );
			lodingInSceneMatchingObj.transform.parent = LoadingLayer.transform;
			lodingInSceneMatchingObj.transform.localScale = Vector3.one;
			lodingInSceneMatchingObj.FadeIn( notBlack, notCollider );
		}else{
			if( !lodingInSceneMatchingObj.isActiveAndEnabled || lodingInSceneMatchingObj.IsFadeout ){
				lodingInSceneMatchingObj.gameObject.SetActive( true );
				lodingInSceneMatchingObj.FadeIn( notBlack, notCollider );
			}
		}
		return lodingInSceneMatchingObj;
	}

	/// <summary>
	/// Fades out without destroying; returns the overlay, which is null if it was never created.
	/// </summary>
	public LoadingInScene closeInSceneLoadingMatching(){

		if( isNoAvailMemory ){
			return null;
		}
		if( lodingInSceneMatchingObj != null ){
			lodingInSceneMatchingObj.FadeOut();
		}
		return lodingInSceneMatchingObj;
	}

	public LoadingInScene createInSceneLoadingBattle( bool notBlack = false, bool notCollider = false){
		if( isNoAvailMemory ){
			return null;
		}
		// Set when the overlay is shown again, so progress is reset only at the start of a new
		// battle load, not on repeated calls.
		bool needToSetShowProgress = false;
		if( lodingInSceneBattleObj == null ){
			this.lodingInSceneBattleObj = ( LoadingInScene )Instantiate( lodingInSceneBattle );
			lodingInSceneBattleObj.transform.parent = LoadingLayer.transform;
			lodingInSceneBattleObj.transform.localScale = Vector3.one;
			lodingInSceneBattleObj.FadeIn( notBlack, notCollider );
			needToSetShowProgress = true;
		}else{
			if( !lodingInSceneBattleObj.isActiveAndEnabled || lodingInSceneBattleObj.IsFadeout ){
				lodingInSceneBattleObj.gameObject.SetActive( true );
				lodingInSceneBattleObj.FadeIn( notBlack, notCollider );
				needToSetShowProgress = true;
			}
		}

		if(needToSetShowProgress){
			// Resets ResourcesManager's load count so the progress starts at zero, then sets a
			// fixed maximum asset count.
			Cute.Toolbox.ResourcesManager.ClearLoadCount();
			lodingInSceneBattleObj.SetShowProgress(true);
			//ここを変更したらMechanic_battlestartloadf1のパスチェック項目にも影響しました。
			if (lodingInSceneBattleObj.ProgressObj)
			{
                lodingInSceneBattleObj.ProgressObj.setLoadingComment(Data.SystemText.Get("System_0001"));
                lodingInSceneBattleObj.ProgressObj.setMaxAssetsNum(true, 145);
			}
		}

		return lodingInSceneBattleObj;
	}

	public LoadingInScene closeInSceneLoadingBattle(){
		
		if( isNoAvailMemory ){
			return null;
		}
		if( lodingInSceneBattleObj != null ){
			lodingInSceneBattleObj.FadeOut();
		}
		return lodingInSceneBattleObj;
	}

	public void createInSceneNotNetwork(){
		if(isNoAvailMemory){
			return;
		}
		if( notNetworkObj == null ){
			this.notNetworkObj = ( LoadingInScene )Instantiate( notNetwork );
			notNetworkObj.transform.parent = LoadingLayer.transform;
			notNetworkObj.transform.localScale = Vector3.one;
		}

		notNetworkObj.gameObject.SetActive( true );
		// Fades in with collider and timing values different from the other loading overlays.
		notNetworkObj.FadeIn ( false, true, 0.5f, 0.5f );
	}
	
	public void closeInSceneNotNetwork(){
		if(isNoAvailMemory){
			return;
		}
		if( notNetworkObj != null ){
			notNetworkObj.FadeOut();
		}
	}

	/// <summary>
	/// Pushes an input dialog on the stack; every UIInput inside accepts charalimitinput characters
	/// and is trimmed to charalimitfix on submit or deselect. Unlike CreateDialogClose, it does not
	/// check isNoAvailMemory.
	/// </summary>
	public DialogBase CreateInputDialogClose( int charalimitinput, int charalimitfix,UIInput.KeyboardType keyboard = UIInput.KeyboardType.Default )
	{
		DialogBase dialog = ( DialogBase )Instantiate( dialogOriginalClose );
		dialog.transform.parent = frontLayer.transform;
		dialog.transform.localPosition = new Vector3( 0,0,0 );
		dialogObjList.Add( dialog );
		dialog.transform.localScale = new Vector3( 1,1,1 );
		dialog.SetButtonLayout( DialogBase.ButtonLayout.DecisionBtn );
		// The input area is a child of the dialog but keeps the template's local position.
		dialog.InputAreaObjs = NGUITools.AddChild( dialog.gameObject, dialogInputOriginalClose.gameObject ).GetComponent<NguiObjs>();
		dialog.InputAreaObjs.transform.localPosition = dialogInputOriginalClose.transform.localPosition;

		UIInputWizard[] uiInputs = dialog.InputAreaObjs.GetComponentsInChildren<UIInputWizard>(true);
		if(null != uiInputs){
			// NGUI binds the delegate by method name, so renaming OnTouchScreenKeyboardClose
			// breaks the trim; one delegate, with its parameter set to charalimitfix, is shared by
			// all inputs.
			EventDelegate ed = new EventDelegate(this, "OnTouchScreenKeyboardClose");
			ed.parameters[0].value = charalimitfix;
			UIInput input = null;
			for(int i = 0; i < uiInputs.Length; i++){
				input = uiInputs[i];
				input.keyboardType = keyboard;
				input.characterLimit = charalimitinput;
				input.onSubmit.Add(ed);
				input.onDeselect.Add(ed);
			}
		}

		return dialog;
	}
	 
	/// <summary>
	/// Trims UIInput.current to charalimitfix characters: with a limit of 12, a 15-character value
	/// keeps its first 12. A limit of zero or less, or no current input, changes nothing.
	/// </summary>
	private void OnTouchScreenKeyboardClose(int charalimitfix){  
		if(0 >= charalimitfix)
			return;
		if(null == UIInput.current)
			return;
		//		入力文字数が、表示できる限界文字数よりも上回っていたら。			表示できる文字数よりも多い場合にだけ制限する	文字数が変更されていても、すでに制限を超えている場合は表示を修正する
		if(charalimitfix < UIInput.current.value.Length){
			//vurtual_keyboradのほうからクランプされているけど、未入力でOKした場合は表示最大値よりも超えている場合があるので、ここで表示を制限する
			UIInput.current.value = UIInput.current.value.Substring(0, charalimitfix);
			// The label is set as well, so the shown text matches the trimmed value at once.
			UIInput.current.label.text = UIInput.current.value;
		}
	}  

	/// <summary>
	/// One fade object is kept for the manager's lifetime and recreated only after it has been
	/// destroyed.
	/// </summary>
	private void CreatFadeObj(){
		if( nowFadeObj == null ){ //あえて　Instanceの生死で判別よろしく

			this.nowFadeObj = ( FadeManager )Instantiate( feadOriginal );
			nowFadeObj.transform.parent = LoadingLayer.transform;
		}
	}


	/// <summary>
	/// The fade methods create the fade object on demand, so any of them can run first.
	/// </summary>
	public void CreatFadeOpen( System.Action onFinishCallback = null)
	{
		CreatFadeObj();
		nowFadeObj.setFadeOpen( onFinishCallback );
	}

	public void CreatFadeClose( System.Action onFinishCallback = null)
	{
		CreatFadeObj();
		nowFadeObj.setFadeClose(onFinishCallback);
	}

	public void CreatFadeStop()
	{
		CreatFadeObj();
		nowFadeObj.Close();
	}

	public void CreatFadeBlack(){
		CreatFadeObj();
		nowFadeObj.setBlack();
	}

	/// <summary>
	/// False when no fade object exists; FirstTipsStart polls this each frame.
	/// </summary>
	public bool isFading()
	{
		return ( nowFadeObj != null )&&( !( nowFadeObj.getFadeScene() == FadeManager.FadeScene.NONE ) );
	}
	
	/// <summary>
	/// Tweens from the previous percentage to the new one over 0.25 seconds; iTween sends each step
	/// to a method named UpdateHandler on this GameObject.
	/// </summary>
	public void UpdateLoadingNum( int percent )
	{
		int preCnt = LoadingCnt;
		LoadingCnt = percent;

		iTween.ValueTo( gameObject, iTween.Hash(
			"from"    ,   preCnt,
			"to"      ,   LoadingCnt,
			"time"    ,   0.25f,
			"onupdate",   "UpdateHandler"
		));
	}

	public void URLSchemePopUp()
	{
	}

	/// <summary>
	/// Both methods do nothing when the download loading was never created.
	/// </summary>
	public void fadeOutLoading(){
		if( LoadingObjInDownLoad != null ){
			LoadingObjInDownLoad.fadeOutLoading();
		}
	}

	public void closeLoding(){
		if( LoadingObjInDownLoad != null ){
			LoadingObjInDownLoad.closeLoading();
		}
	}

	/// <summary>
	/// Maps the type to a server path and a title key, shows an XL close dialog and opens the web
	/// view 0.4 seconds later. NONE leaves the path null; INFO has no title, hides the title line
	/// and disables closing.
	/// </summary>
	public DialogBase OpenWebView( WebViewType webviewtype){
		// Cleared at each open, so a DestroyWebView from an earlier dialog does not stop this one.
		_isDestroyedWebView = false;

		string openUrl = null;
		string titlemsg = null;
		switch (webviewtype)
		{
			case WebViewType.INFO:
				openUrl = @"information/top";
				titlemsg = null;
				break;
			
			case WebViewType.HELP:
				openUrl = @"faq/top";
				titlemsg = @"OtherTop_0006";//ヘルプ&FAQ
				break;
			
			case WebViewType.TOS:
				openUrl = @"information/tos";
				titlemsg = @"OtherTop_0010";//利用規約
				break;
			
			case WebViewType.PRIVACY_POLICY:
				openUrl = @"information/policy";
				titlemsg = @"OtherTop_0009";//プライバシーポリシー
				break;
			
			case WebViewType.COPYRIGHT:
				openUrl = @"information/copyright";
				titlemsg = @"OtherTop_0022";//著作権情報
				break;
			
			case WebViewType.GACHARATE:
				openUrl = @"information/gacharate";
				titlemsg = @"Shop_0004";//提供割合
				break;

			case WebViewType.LEGALTEXT:
			    openUrl = @"information/legaltext";
			    titlemsg = @"Shop_0005";//特商法
			    break;
			case WebViewType.FUND_SETTLEMENT:
				openUrl = @"information/fund_settlement";
				titlemsg = @"Shop_0077";
				break;
			case WebViewType.POINT_INFO:
				openUrl = @"todo";
				titlemsg = @"OtherTop_0023";//AMAZONポイント
				break;
		}

		DialogBase dialog = CreateDialogClose();
        dialog.SetSize(DialogBase.Size.XL);
        if( titlemsg != null ){
			dialog.SetTitleLabel( Data.SystemText.Get( titlemsg ) );
		}else{
			dialog.SetTitleLabel( string.Empty );
			dialog.SetTitleLineVisible( false );
			dialog.CloseOnOff( false );
		}
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
		// All four return slots name DestroyWebView, so every way of closing the dialog tears down
		// the web view.
		dialog.SetReturnMsg( base.gameObject, "DestroyWebView","DestroyWebView","DestroyWebView","DestroyWebView" );
		dialog.SetAnchors();
		dialog.SetPanelDepth( UIManager.NICONICO_NOTIFICATION_URLDIALOG_DEPTH );

		WebViewScreen curr = WebViewManager.getInstance ().m_WebViewScreen;

		// INFO gets the large collider size and a custom centre; every other type uses the normal
		// size centred at zero.
		if ( webviewtype == WebViewType.INFO ){
			curr.CurBoxCollider.size = Global.WEBVIEW_LARGE_SIZE;
			curr.CurBoxCollider.center = Global.WEBVIEW_LARGE_PIBOT;
		} else {
			curr.CurBoxCollider.size = Global.WEBVIEW_NORMAL_SIZE;
			curr.CurBoxCollider.center = Vector2.zero;
		}

		// When offline, an error text is shown instead and the web view is never opened.
		if (Application.internetReachability == NetworkReachability.NotReachable){
			dialog.SetText(Data.SystemText.Get(@"Error_0012"), false);
		} else {
			// The server URL, the path and the device locale form the address; the check inside
			// runs after the delay, so a dialog closed in that time opens nothing.
			StartCoroutine(Timer.DelayMethod(0.4f, () => {

				if (_isDestroyedWebView == false) {
					WebViewManager.getInstance().OpenWeb(CustomPreference.GetApplicationServerURL() +  openUrl + "?lang=" + Cute.Toolbox.DeviceManager.GetLocale());
				}

			}));
		}
		return dialog;
	}

	/// <summary>
	/// Guarded by the flag, so repeated calls tear down the web view and clear its callback only
	/// once.
	/// </summary>
	public void DestroyWebView(){
		if (_isDestroyedWebView == false) {
			_isDestroyedWebView = true;

			WebViewManager webViewManager = WebViewManager.getInstance();
			webViewManager.DestroyWebView();
			webViewManager.SetCallback(null);
		}
	}

	/// <summary>
	/// The support URL is read from DialogSupport when the button is pressed, after errorCode has
	/// been set on it.
	/// </summary>
	public DialogBase CreateSupportDialog( string errorCode = null ){

	  	DialogBase dialog = CreateDialogClose();
	  	dialog.SetSize(DialogBase.Size.XL);
	  	SystemText systemText = Data.SystemText;
		dialog.SetTitleLabel(systemText.Get("Contact_Dialog_001_Header"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
		dialog.SetButtonText(systemText.Get("Contact_Dialog_001_Button"));

		GameObject supportObject = Instantiate (this._support) as GameObject;
		dialog.SetObj(supportObject);

		var ds = supportObject.GetComponent<DialogSupport>();
		ds.ErrorCode = errorCode;

		// The URL opens only after PrepareOpenUrl has faded the BGM out; the volume is restored
		// after the call.
		dialog.onPushButton1 = ( ) => {
			string supportUrl = ds.GetUrl( );
			PrepareOpenUrl( ( ) => {
				Application.OpenURL( supportUrl );
			});
	    };

	 	return dialog;
	}

	// The replay list (Data.ReplayInfo, from ReplayInfoTask) in a dialog; a replay chosen closes it.
	public DialogBase CreateReplayDialog(){
		DialogBase dialog = CreateDialogClose();
		dialog.SetSize(DialogBase.Size.L);
		dialog.SetTitleLabel(Data.SystemText.Get("Dia_Replay_001"));
		dialog.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
		dialog.SetButtonText(Data.SystemText.Get("Common_0008"));

		Wizard.ReplayDialog replay = (Instantiate(this._replayDialog) as GameObject).GetComponent<Wizard.ReplayDialog>();
		dialog.SetObj(replay.gameObject);
		// Choosing a replay closes the whole dialog through DialogBase.Close.
		replay.OnClickReplayButton = dialog.Close;
		replay.SetupContents(Data.ReplayInfo.Items, null);
		return dialog;
	}

	// The top bar's back button goes back to backScene, or runs onBack when one is given.
	public void SetBackButtonEvent(GameObject obj, UIManager.ViewScene backScene, EventDelegate onBack){
		this.setBackScene(obj, backScene);
		// Without onBack the existing handler from creatTopBar is kept; with it, the handler is
		// replaced on the most recent top bar only.
		if (onBack != null) {
			this.TopBar.buttons[0].onClick.Clear();
			this.TopBar.buttons[0].onClick.Add(onBack);
		}
	}

	/// <summary>
	/// Shows the centered loading (not forced), saves the BGM volume and fades it to zero over 0.3
	/// seconds. It then runs onFinish, closes the loading with a non-forced close and restores the
	/// volume over 0.5 seconds.
	/// </summary>
	private void PrepareOpenUrl(Action onFinish){
		// A non-forced show, so the non-forced close below cannot hide a loading that someone else
		// opened with force.
		GetInstance().createInSceneCenterLoading(false, false, false);
		float fadeTime = SOUND_FADE_TIME;
		SoundMgr soundMgr = GameMgr.GetIns().GetSoundMgrIns();
		m_backupBgmVolume = soundMgr.GetBgmVolume();
		soundMgr.FadeBgmVolume(0, fadeTime);
		StartCoroutine(Timer.DelayMethod(fadeTime, () => {
			onFinish();
			GetInstance().closeInSceneCenterLoading(false);
			// The null check and reset ensure the saved volume is restored once per save.
			if (m_backupBgmVolume != null) {
				GameMgr.GetIns().GetSoundMgrIns().FadeBgmVolume(m_backupBgmVolume.Value, SOUND_FADE_TIME_BACKUP);
				m_backupBgmVolume = null;
			}
		}));
	}

	// URL直叩くやつ。WebView使えるタイミングが見つかったら破棄してWebView使うように
	public DialogBase CreateOpenURLWindow(UrlType type){
		// The dialog is created before the switch so that some cases can raise its panel depth.
		string BaseUrl = CustomPreference.GetApplicationServerURL();
		string Lang = "?lang=" + Cute.Toolbox.DeviceManager.GetLocale();
		string openUrl = null;
		string titlemsg = null;
		DialogBase dialog = CreateDialogClose();
		switch (type)
		{
			case UrlType.POLICY:
				dialog.SetPanelDepth( UIManager.NICONICO_NOTIFICATION_URLDIALOG_DEPTH );
				openUrl = BaseUrl + "information/policy" + Lang;
				titlemsg = "OtherTop_0009";
				break;
			
			// FACEBOOK sets no URL; pressing the button starts DataTransferByFaceBook instead of
			// opening a page.
			case UrlType.FACEBOOK:
				titlemsg = "Account_0038";
				break;
			
			case UrlType.RECOMMENDED_DEVICE:
				titlemsg = "Common_0134";
				openUrl = @"https://portal.example/device.php";
				break;

			case UrlType.GAME_GUIDE:
				openUrl = @"http://gameguide.portal.example/en/";
				titlemsg = "OtherTop_0021";
				break;

			case UrlType.NICONICO:
				dialog.SetPanelDepth( UIManager.NICONICO_NOTIFICATION_URLDIALOG_DEPTH );
				titlemsg = "VideoHosting_0034";
				openUrl = "https://account.nicovideo.jp/rules/account";
				break;
			case UrlType.NICONICO_PUBLISH:
				dialog.SetPanelDepth( UIManager.NICONICO_NOTIFICATION_URLDIALOG_DEPTH );
				titlemsg = "VideoHosting_0035";
				openUrl = "http://live.nicovideo.jp/static/rule.html";
				break;



		}

		SystemText systemText = Data.SystemText;
		dialog.SetTitleLabel( systemText.Get( titlemsg ) );
		dialog.SetText(systemText.Get("Common_0208"), false);
		dialog.SetButtonLayout( DialogBase.ButtonLayout.BlueBtn_CancelBtn );
        dialog.SetButtonText(systemText.Get("Dia_Web_001_Button"));
		// Every type goes through PrepareOpenUrl before anything opens.
		dialog.onPushButton1 = ( ) => {
			PrepareOpenUrl(( ) => {
				if (type == UrlType.FACEBOOK)
				{
					DataTransferByFaceBook();
					return;
				}

				Application.OpenURL( openUrl );
			});
	    };
	    return dialog;
	}

	// CreateOpenURLWindow for a title and URL given as they are.
	public static DialogBase ShowDialogUrl(string title, string url){
		// Uses the same layout as CreateOpenURLWindow, but the title is used as given rather than
		// looked up as a text key.
		SystemText systemText = Data.SystemText;
		DialogBase dialog = GetInstance().CreateDialogClose();
		dialog.SetTitleLabel( title );
		dialog.SetText(systemText.Get("Common_0208"), false);
		dialog.SetButtonLayout( DialogBase.ButtonLayout.BlueBtn_CancelBtn );
		dialog.SetButtonText(systemText.Get("Dia_Web_001_Button"));
		dialog.onPushButton1 = ( ) => {
			GetInstance().PrepareOpenUrl(( ) => {
				Application.OpenURL( url );
			});
		};
		return dialog;
	}

	// OpenWebView with the callbacks of its dialog's closing (start and end).
	public DialogBase OpenWebView( WebViewType webviewtype, Action onClose, Action onCloseStart = null ){
		// The handlers are added to the dialog's events, so existing handlers stay attached.
		DialogBase dialog = OpenWebView( webviewtype );
		dialog.OnClose += onClose;
		dialog.OnCloseStart += onCloseStart;
		return dialog;
	}

	// A picker dialog: one row a text in its scroll view, the chosen one highlighted; a row tapped calls onSelect with its index.
	public DialogBase CreateDrumrollDialogClose( List<string> texts, int index, Action<int> onSelect ){
		DialogBase dialog = CreateDialogClose();
		dialog.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
		List<UILabel> labels = new List<UILabel>();
		// Colours the selected row as enabled and all the others as disabled; an index outside the
		// rows leaves every row disabled.
		Action<int> select = ( int selected ) => {
			for ( int i = 0; i < labels.Count; i++ ){
				labels[i].color = i == selected ? LabelDefine.TEXT_COLOR_BUTTON_ENABLE : LabelDefine.TEXT_COLOR_BUTTON_DISABLE;
			}
		};
		for ( int i = 0; i < texts.Count; i++ ){
			// A per-iteration copy, because the click lambdas would otherwise all capture the
			// single loop variable i and report texts.Count.
			int rowIndex = i;
			GameObject row = NGUITools.AddChild( dialog.gameObject );
			row.name = "Item" + i;
			dialog.AttachToScrollView( row.transform );
			// Rows are 60 units apart, going down: row 3 sits at y = -180.
			row.transform.localPosition = new Vector3( 0, -60 * i, 0 );
			UILabel label = row.AddComponent<UILabel>();
			label.text = texts[i];
			labels.Add( label );
			row.AddComponent<BoxCollider>();
			row.AddComponent<UIButton>().onClick.Add( new EventDelegate( ( ) => {
				GameMgr.GetIns().GetSoundMgrIns().PlaySe( Se.TYPE.SYS_BTN_DECIDE );
				select( rowIndex );
				onSelect( rowIndex );
			}));
		}
		// The highlight is set once from index; clicks then move it and report the new row.
		select( index );
		return dialog;
	}

	// The language picker (SwitchLanguage); decideCallback runs once a new language is set.
	public void CreateSwitchLanguageDialog( Action decideCallback ){
		// A new SwitchLanguage object is created for each call.
		new SwitchLanguage().CreateSwitchLanguageDialog( decideCallback );
	}
	/// <summary>
	/// These card methods only forward to the UIBase_CardManager found on this GameObject in Awake.
	/// </summary>
	public bool isCardFirstLoadEnd(){
		return uiCardManager.getLoadEnd();
	}

	public bool CardLoadDeck(GameObject returnObj,int deckNum,int layer,bool is2D = false,bool isOverlap = false,Action onFinish = null){
		return uiCardManager.CreateDeckCard(returnObj, deckNum,layer,is2D, isOverlap, onFinish);
	}

	public bool CardLoadDefaultDeck(GameObject returnObj, int deckNum, int layer, bool is2D = false, bool isOverlap = false) {
		return uiCardManager.CreateDefaultDeckCard(returnObj, deckNum, layer, is2D, isOverlap);
	}

	public void CardLoadSelect(GameObject returnObj, IList<int> CardNums,int layer,bool is2D = false, Action onFinish = null){
		uiCardManager.CrateSelectCard(returnObj,CardNums, layer,is2D, onFinish);
	}
	public void CardLoadGachaPack(GameObject returnObj, IList<int> CardNums, int layer, bool is2D) {
		// Runs the pack creation as a coroutine on this manager, so it stops if this object is
		// destroyed.
		StartCoroutine(uiCardManager.CreateGachaCardPack(returnObj, CardNums, layer, is2D));
	}
	public bool isCardCreatEnd(){
		return uiCardManager.getCreateEndFlag();
	}

	public List<UIBase_CardManager.CardObjData> getCardListObjs(){
		return uiCardManager.getCardListObjs();
	}

	public List<UIBase_CardManager.CardObjData> getSelectCardListObjs(){
		return uiCardManager.getSelectCardListObjs();
	}

	public List<UIBase_CardManager.CardObjData> getCardList2DObjs(){
		return uiCardManager.getCardList2DObjs();
	}

	public List<UIBase_CardManager.CardObjData> getAllCardList2DObjs(){
		return uiCardManager.getAllCardList2DObjs();
	}

	public List<UIBase_CardManager.CardObjData> getSelectedCardList2DObjs(){
		return uiCardManager.getSelectedCardList2DObjs();
	}

	public IList<int> GetSelectedCardIDList()
	{
		return uiCardManager.getSelectedCardIDList();
	}

	public List<UIBase_CardManager.CardObjData> getSleeveListObjs(){
		return uiCardManager.getSleeveListObjs();
	}

	public UIBase_CardManager getUIBase_CardManager(){
		return this.uiCardManager;
	}


	/// <summary>
	/// Cleared each time creatDeckWindow opens, then invoked by deckSelectOk after deckSelectEnd.
	/// </summary>
	public Action<int, bool,bool> OnSelectDeck { get; set; }

	GameObject DeckListClone;
	DialogBase deckDialogClone;
	GameObject deckSelectBaseObj;
	/// <summary>
	/// Clears both selection callbacks, builds an XL dialog around a new deck list, and shows a
	/// forced centered loading while DeckListUI fills it.
	/// </summary>
	public DialogBase creatDeckWindow( GameObject baseObj, bool isBattleEnd = false, int clanID = 0, bool isVisibleCreateNew = true, string dialogTitle = null ){

		OnSelectDeck = null;
		deckSelectEnd.OnConfirmed = null;
		deckSelectBaseObj = baseObj;
		DeckListClone = (GameObject)GameObject.Instantiate( DeckSelectOriginal );

		deckDialogClone = CreateDialogClose();
        deckDialogClone.SetSize(DialogBase.Size.XL);
        deckDialogClone.SetObj(DeckListClone.gameObject);

        SystemText systemText = Data.SystemText;
        // Without an explicit title, the title comes from the current battle type; any other
        // battle type leaves it null.
        if (dialogTitle == null)
		{
			switch( GameMgr.GetIns().GetDataMgrIns().m_BattleType )
			{
                         case DataMgr.BattleType.FREEBATTLE:
                             dialogTitle = systemText.Get("Battle_0005");
                             break;
                         case DataMgr.BattleType.RANKBATTLE:
                             dialogTitle = systemText.Get("Battle_0006");
                             break;
                         case DataMgr.BattleType.QUEST:
                             dialogTitle = systemText.Get("Story_0018");
                             break;
                         case DataMgr.BattleType.PRACTICE:
                             dialogTitle = systemText.Get("Story_0017");
                             break;
						case DataMgr.BattleType.ROOMBATTLE:
							dialogTitle = systemText.Get("Battle_0007");
							break;
			}
		}
        deckDialogClone.SetTitleLabel( dialogTitle );

		DeckListClone.gameObject.SetActive( true );

		deckDialogClone.SetButtonLayout(DialogBase.ButtonLayout.NONE);

		createInSceneCenterLoading ( true, false, true);
        DeckListUI deckListUi = DeckListClone.GetComponent<DeckListUI>();
		deckListUi.DeckClanID = clanID;
        deckListUi.DeckSelDialogOpen(deckDialogClone, isBattleEnd, isVisibleCreateNew);
		return deckDialogClone;
	}
	
	//デッキ決定
	public void deckSelectOk( int selDeck, bool def, bool isBattleEnd ){
		// deckSelectEnd receives the deck number and the default flag packed into an object array,
		// and OnSelectDeck then receives them as separate arguments.
		object[] obj = new object[ 2 ];
		obj[ 0 ] = selDeck;
        obj[ 1 ] = def;
        deckSelectEnd.OnSelectDeck(obj, isBattleEnd);

		if(OnSelectDeck != null){
			OnSelectDeck(selDeck, def, isBattleEnd);
		}

		// Caches Toolbox's NetworkManager once for later use.
		if(networkManager == null){
			networkManager = Cute.Toolbox.NetworkManager;
		}
	}

	/// <summary>
	/// Does nothing if no deck window was opened.
	/// </summary>
	public void closeDeckWindow(){
		if( deckDialogClone != null ){
			deckDialogClone.CloseWithoutSelect();
		}
	}

	/// <summary>
	/// The obj must carry a UIBase; the back scene is always set on it, but the dictionary keeps
	/// only the first UIBase per current scene.
	/// </summary>
	public void setBackScene(GameObject obj, UIManager.ViewScene backScene){
        UIBase backUIBase = obj.GetComponent<UIBase>();
		backUIBase.setBackScene(backScene);

		if(!this.BackSceneDict.ContainsKey(this.nowScene)){
			this.BackSceneDict.Add( this.nowScene, backUIBase );
		}
	}

	public GameObject creatTopBar( GameObject obj, string titleMsg, UIManager.ViewScene backScene = UIManager.ViewScene.None, bool MoneyDraw = true, ChangeViewSceneParam Param = null )
	{
		// Returns null and builds nothing while GameMgr has no instance.
		if(GameMgr.GetIns() == null )
		 	return null;

        // A new bar is created for every call and becomes the TopBar that later back-button calls
        // change.
        TopBar = (NguiObjs)UnityEngine.Object.Instantiate(this.OriginalTopBar);
		TopBar.transform.parent = obj.transform;
		TopBar.transform.localPosition = new Vector3(0, 0, 0);
		TopBar.transform.localScale = new Vector3(1f, 1f, 1f);

		this.setBackScene(obj, backScene);

		//毎回この処理が通ってBackSceneDictに追加されない場合があるので、保存しておく
		this.SetBackButtonParameter( Param );

		// The title object shows only when a title is given.
		this.TopBar.objs[ 1 ].SetActive(titleMsg != null);
        this.TopBar.labels[0].text = titleMsg;
		this.TopBar.labels[1].text = PlayerStaticData.UserRupyCount.ToString();
		// The currency labels are added to lists that UpDateRupyNum and UpDateCrystalNum refresh.
		this.m_RupyLabelList.Add(this.TopBar.labels[1]);
		this.TopBar.labels[2].text = PlayerStaticData.UserCrystalCount.ToString();
		this.m_CrystalLabelList.Add(this.TopBar.labels[2]);
		this.TopBar.labels[3].text = Data.SystemText.Get("Common_0137");
        this.TopBar.buttons[0].onClick.Clear();
        this.TopBar.buttons[0].onClick.Add(new EventDelegate(delegate ()
        {
			// The click reads the UIBase and its back scene at click time, so a later setBackScene
			// on this object changes where it goes.
			UIBase current = obj.GetComponent<UIBase>();

			Action onFinishGetOutOfScene = () => {
				GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL_TRANS);
                // With no back scene, the view's own PushTurnButton handles the press instead of a
                // scene change.
                if (backScene == UIManager.ViewScene.None)
                {
                    current.PushTurnButton();
					return;
                }
				
				//部屋作成中だった場合の確認処理
				if ( UIManager.GetInstance().IsCurrentScene( UIManager.ViewScene.Room ) ) {

					RoomUI roomUI = UIManager.GetInstance().GetUIBase( UIManager.ViewScene.Room ) as RoomUI;
					// On Room, the room view asks for confirmation first; the parameter is looked
					// up under the scene current at click time.
					roomUI.CreateChangeSceneDialog( current.getBackScene(), TopBarBackParameterDict[ this.nowScene ] );
				
				} else {

					GetInstance().ChangeViewScene ( current.getBackScene(), TopBarBackParameterDict[ this.nowScene ] );

				}
			};

			// Runs the leave at once only when IsGetOutOfScene returns true; otherwise the view
			// receives the callback and runs it itself.
			if ( current.IsGetOutOfScene( onFinishGetOutOfScene ) ) {
				onFinishGetOutOfScene();
			}
        }));
		TopBar.buttons[1].onClick.Clear();
		TopBar.buttons[1].onClick.Add(new EventDelegate(delegate ()
        {
            this.creatBuyCrysytal();
        }));
		// The money group is hidden when MoneyDraw is false.
		if ( !MoneyDraw )
		{
			TopBar.objs[0].gameObject.SetActive(false);
		}
		return TopBar.gameObject;
	}

	/// <summary>
	/// Only the first parameter per current scene is kept, even if it is null.
	/// </summary>
	public void SetBackButtonParameter( ChangeViewSceneParam in_Param )
	{
		if ( !this.TopBarBackParameterDict.ContainsKey( this.nowScene ) ){
			this.TopBarBackParameterDict.Add( this.nowScene, ( in_Param ) );
		}
	}

	/// <summary>
	/// Also switches the hardware back key, and greys the button so it matches its state.
	/// </summary>
	public void SetBackButtonEnable(NguiObjs inTopBar, bool inEnable )
	{
		TopBar = inTopBar;
		GameMgr.InputMgrIns().isBackKeyEnable = inEnable;
		TopBar.buttons[0].enabled = inEnable;
		SetObjectToGrey(TopBar.buttons[0].gameObject, !inEnable);
	}

	/// <summary>
	/// Shows PlayerStaticData's crystal count on every live top bar label.
	/// </summary>
	public void UpDateCrystalNum()
	{
		for (int i = 0; i < m_CrystalLabelList.Count; i++)
		{
            if (this.m_CrystalLabelList[i] != null)
            {
			    m_CrystalLabelList[i].text = PlayerStaticData.UserCrystalCount.ToString();
            }
		}
	}


	public void UpDateRupyNum()
	{
		for (int i = 0; i < m_RupyLabelList.Count; i++)
		{
            if (this.m_RupyLabelList[i] != null)
		    {
		        m_RupyLabelList[i].text = PlayerStaticData.UserRupyCount.ToString();
		    }
		}
	}

	/// <summary>
	/// On success sets the quest enemy's class, skin and AI deck from AreaSelectUI's constants; a
	/// network error leaves everything unchanged.
	/// </summary>
	private void OnRequestFinished2(NetworkTask.ResultCode error)
	{
		//通信エラー時はエラー表示に進ませる
		if (error == NetworkTask.ResultCode.Error)
		{
			return;
		}

		DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
		dataMgr.SetEnemyClassId( AreaSelectUI.SELECT_QUEST_ENEMY_CLASS_ID );
		dataMgr.SetEnemySkinId( dataMgr.GetAllClassPrm( AreaSelectUI.SELECT_QUEST_ENEMY_CLASS_ID ).GetSkinId() );

		dataMgr.SetCurrentEnemyDeckDataFromAIDeck( AreaSelectUI.SELECT_QUEST_ENEMY_CLAN_ID, AreaSelectUI.SELECT_QUEST_ENEMY_AI_LEVEL );
	}

	[SerializeField]
	SettingBase settingBaseOriginal;
	/// <summary>
	/// 設定ダイアログを生成
	/// </summary>
	/// <returns></returns>
	public DialogBase createSetting( SettingBase.Type type = SettingBase.Type.NORMAL ){

		// The settings content is built before the dialog, then placed inside it at its own local
		// position.
		SettingBase settingBaseClone = ( SettingBase )UnityEngine.Object.Instantiate( this.settingBaseOriginal );
		settingBaseClone.Create(type);
        
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetSize(DialogBase.Size.M);
        dialog.SetTitleLabel(Data.SystemText.Get("OtherTop_0003"));
        dialog.SetObj(settingBaseClone.gameObject, settingBaseClone.transform.localPosition);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        return dialog;
	}


	public RoomIDInput creatRoomIDInput( GameObject parentObj ){

		// Adds the room ID input prefab under parentObj and returns its RoomIDInput.
		GameObject clone = NGUITools.AddChild( parentObj, roomIdInputObj );
		RoomIDInput inputClone = clone.GetComponent<RoomIDInput>();

		return inputClone;
	}
	
	[SerializeField]
	private BuyCrystal buyCrystalOriginal;
	/// <summary>
	/// Starts the product list request. On PC platforms it uses PaymentPC, elsewhere PaymentImpl;
	/// either way the list dialog opens only from the success event.
	/// </summary>
	public void creatBuyCrysytal(bool isPlaySe = true){

		if(isPlaySe){
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
		}

		if (PaymentPC.IsPlatform) {
			PaymentPC paymentPC = PaymentPC.GetInstance();
			paymentPC.initialize();
			paymentPC.ProductListFailed += PaymentListErrorDialog;
			paymentPC.ProductListSucceeded += CheckVideoHostingRunningAndOpenItemList;
			return;
		}
		PaymentImpl payment = PaymentImpl.GetInstance();
		payment.initialize();

		// The fail handler shows an error dialog; PaymentFromScreen is set only on the non-PC
		// path.
		payment.ProductListFailed += PaymentListErrorDialog;
		payment.PaymentFromScreen = PaymentImpl.PaymentOriginalScreen.SHOP_PLUS;
		payment.ProductListSucceeded += CheckVideoHostingRunningAndOpenItemList;
	}

	/// <summary>
	/// Panel depth 100 keeps this error over lower panels.
	/// </summary>
	private void PaymentListErrorDialog()
	{
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetTitleLabel( Data.SystemText.Get( @"Shop_0094" ) );
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetText(Data.SystemText.Get( @"Shop_0093" ), false);
		dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
		dialog.SetPanelDepth( 100 );
	}

	/// <summary>
	/// While recording or publishing video, a privacy dialog comes first and opens the item list
	/// afterwards.
	/// </summary>
	private void CheckVideoHostingRunningAndOpenItemList()
	{
		if ( SingletonMonoBehaviour<VideoHostingManager>.instance.IsRecording() || SingletonMonoBehaviour<VideoHostingManager>.instance.IsPublising() ) {
			VideoHostingUtil.CreateDialogPrivacyBuyCrystalEnter( openItemList );
		} else {
			openItemList();
		}
	}

	/// <summary>
	/// Shows the crystal item list. The dialog stays open on button presses, and CreateItemList
	/// handles its two buttons.
	/// </summary>
	private void openItemList()
	{
		BuyCrystal buyCrystal = ( BuyCrystal )UnityEngine.Object.Instantiate( this.buyCrystalOriginal );
		DialogBase dialog = CreateDialogClose();
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetTitleLabel( Data.SystemText.Get( "Shop_0003" ) );
		dialog.SetObj( buyCrystal.gameObject );
		dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
		// With isNotCloseWindow set, pressing a button does not close the dialog, so the purchase
		// flow decides when it closes.
		dialog.isNotCloseWindow = true;
		dialog.SetButtonText( Data.SystemText.Get( "Dia_BuyCrystal_001_Button" ) );
		// Closing finalizes whichever payment object creatBuyCrysytal started, and shows the
		// privacy exit dialog when recording or publishing was paused automatically.
		dialog.OnClose = ( ) => {
			if (PaymentPC.IsPlatform) PaymentPC.GetInstance().finalize(); else PaymentImpl.GetInstance().finalize();
			if ( VideoHostingUtil.IsAutoPauseRecording() || VideoHostingUtil.IsAutoPausePublishing() ) {
				VideoHostingUtil.CreateDialogPrivacyBuyCrystalExit();
			}
		};
		// A forced close, so any in-scene loading shown while the list was fetched is removed.
		closeInSceneLoading();
		CreateItemList itemList = buyCrystal.gameObject.GetComponent<CreateItemList>();
		itemList.ParentDialogBase = dialog;
		dialog.onPushButton1 = itemList.BirthUpdateButtonClickCallBack;
		dialog.onPushButton2 = itemList.BirthCancelButtonClickCallBack;
	}

	[SerializeField]
	private FriendBase friendBaseOriginal;
	/// <summary>
	/// Returns the FriendBase rather than the dialog; the friend list is given the dialog so it can
	/// work with it.
	/// </summary>
	public FriendBase creatFriendList(){
        
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetSize(DialogBase.Size.XL);
        dialog.SetTitleLabel( systemText.Get( "RoomBattle_0008" ) );
		dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);

		FriendBase friendBase = NGUITools.AddChild(dialog.gameObject, this.friendBaseOriginal.gameObject).GetComponent<FriendBase>();
		friendBase.CreateFriendList(dialog);
		return friendBase;
	}

	[SerializeField]
	private AccountBase accountBaseOriginal;
	/// <summary>
	/// Builds the account dialog and connects every service button. Each button closes this dialog,
	/// records the chosen service and opens the next confirmation; the chain then continues through
	/// the string-named methods below.
	/// </summary>
	public DialogBase creatAccount( AccountBase.DisplayType type, AccountBase.TransitionOriginalScreen from ){

		Debug.Log("アカウント連携ウィンドウ type:" + type);
		Debug.Log("アカウント連携ウィンドウ from:" + from);

		// Stored so the later confirmation steps can tell a title-screen transfer from one started
		// in the game.
		TransitionFromScreen = from;
		AccountBase accountBaseObj = (AccountBase)UnityEngine.Object.Instantiate( this.accountBaseOriginal );
		SystemText systemText = Data.SystemText;
        accountBaseObj.SetDisplayType(type);

        DialogBase dialog = CreateDialogClose();
        dialog.SetSize(DialogBase.Size.M);
        dialog.SetObj(accountBaseObj.gameObject);

        // The code-issue variant clears the old address, and its send button stays disabled until
        // the privacy checkbox is ticked.
        if (type == AccountBase.DisplayType.GETCODE) {
            UserInputAddress = string.Empty;
            dialog.SetTitleLabel(systemText.Get( @"Account_0023" ));
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText(systemText.Get("Account_0041"));
            // The dialog is given method names as strings; SendTransferCode must keep its name on
            // this object.
            dialog.SetReturnMsg(base.gameObject, "SendTransferCode", string.Empty, string.Empty, string.Empty);
            dialog.SetButtonDisable(true);
        } else {
            if(type == AccountBase.DisplayType.OTHER){
                dialog.SetTitleLabel(systemText.Get( @"Account_0001" ));
            }else{
                dialog.SetTitleLabel(systemText.Get( @"Account_0004" ));
            }
            dialog.SetButtonLayout(DialogBase.ButtonLayout.CloseBtn);
        }

	    accountBaseObj.BtnTransferCode.buttons[0].onClick.Add(new EventDelegate(delegate (){
	        dialog.CloseWithoutSelect();
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
            // Code input: up to 16 characters, trimmed to 16, with an e-mail keyboard.
            DialogBase dia = GetInstance().CreateInputDialogClose(16, 16, UIInput.KeyboardType.EmailAddress);

            // Each edit copies the value into UserInputTransitionCode, where
            // DataTransferByTransferCode reads it later.
            dia.InputAreaObjs.GetComponentInChildren<UIInput>().onChange.Add(new EventDelegate(delegate (){
                UserInputTransitionCode = dia.InputAreaObjs.GetComponentInChildren<UIInput>().value;
            }));

	        dia.SetTitleLabel(systemText.Get("Account_0001"));
            dia.SetReturnMsg(this.gameObject, "DataTransferByTransferCode", string.Empty, string.Empty, string.Empty);
	        dia.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
	        dia.InputAreaObjs.labels[0].text = string.Empty;
	        dia.InputAreaObjs.labels[2].text = systemText.Get("Account_0008");
	        dia.InputAreaObjs.labels[3].text = systemText.Get("Account_0003");
        }));
		
		accountBaseObj.BtnGoogle.buttons[0].onClick.Add(new EventDelegate(delegate (){
            dialog.CloseWithoutSelect();
			PressedTransitongButton = CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE;
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
            DialogBase dia = GetInstance().CreateDialogClose();
            dia.SetSize(DialogBase.Size.M);
            dia.SetTitleLabel(systemText.Get("Account_0015"));
            dia.SetText(systemText.Get("Account_0077"));
            dia.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
            dia.SetButtonText(systemText.Get("Account_0084"), systemText.Get("Account_0080"));
            // OK runs DataTransfer, the generic social sign-in; the same is true for the
            // GameCenter button.
            EventDelegate okDelegate = new EventDelegate(delegate (){DataTransfer();});
            dia.SetButtonDelegate(okDelegate, null, null, null);
        }));
		
		accountBaseObj.BtnGameCenter.buttons[0].onClick.Add(new EventDelegate(delegate (){
            dialog.CloseWithoutSelect();
			PressedTransitongButton = CuteNetworkDefine.ACCOUNT_TYPE.IOS;
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
            DialogBase dia = GetInstance().CreateDialogClose();
            dia.SetSize(DialogBase.Size.M);
            dia.SetTitleLabel(systemText.Get("Account_0055"));
            dia.SetText(systemText.Get("Account_0078"));
            dia.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
            dia.SetButtonText(systemText.Get("Account_0084"), systemText.Get("Account_0080"));
            EventDelegate okDelegate = new EventDelegate(delegate () { DataTransfer();  });
            dia.SetButtonDelegate(okDelegate, null, null, null);
		}));
		
		accountBaseObj.BtnFaceBook.buttons[0].onClick.Add(new EventDelegate(delegate (){
            dialog.CloseWithoutSelect();
			PressedTransitongButton = CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK;
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
            DialogBase dia = GetInstance().CreateDialogClose();
            dia.SetSize(DialogBase.Size.M);
            dia.SetTitleLabel(systemText.Get("Account_0058"));
            dia.SetText(systemText.Get("Account_0079"));
            dia.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
            dia.SetButtonText(systemText.Get("Account_0084"), systemText.Get("Account_0080"));
            // For FACEBOOK, OK opens the URL window, whose button goes through PrepareOpenUrl to
            // DataTransferByFaceBook.
            EventDelegate okDelegate = new EventDelegate(delegate (){CreateOpenURLWindow(UrlType.FACEBOOK);});
            dia.SetButtonDelegate(okDelegate, null, null, null);
		}));
		
		accountBaseObj.ButtonGetCode.buttons[0].onClick.Add(new EventDelegate(delegate ()
        {
            dialog.CloseWithoutSelect();
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
			DialogBase dia = GetInstance().CreateDialogClose();
            dia.SetSize(DialogBase.Size.M);
            dia.SetTitleLabel(systemText.Get("Account_0023"));
            dia.SetText(systemText.Get("Account_0024"));
            dia.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dia.SetButtonText(systemText.Get("Account_0088"));
            // Opens a new account dialog in GETCODE mode with the same origin screen.
            EventDelegate okDelegate = new EventDelegate(delegate (){GetInstance().creatAccount(AccountBase.DisplayType.GETCODE, from);});
            dia.SetButtonDelegate(okDelegate, null, null, null);
		}));

		accountBaseObj.UserInputArea.keyboardType = UIInput.KeyboardType.EmailAddress;
		// No character limit on the address field; every edit is copied to UserInputAddress.
		accountBaseObj.UserInputArea.characterLimit = 0;
		accountBaseObj.UserInputArea.onChange.Add(new EventDelegate(delegate (){
			UserInputAddress = accountBaseObj.UserInputArea.value;
		}));
		
		accountBaseObj.ButtonOpenPrivacyPolicy.buttons[0].onClick.Add(new EventDelegate(delegate (){
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_COMMON_BUTTON);
            VideoHostingUtil.CheckPublishingAndExecWebView( WebViewType.PRIVACY_POLICY, null );
        }));

		// Captured by the checkbox handler, so the toggle sound plays only when the value actually
		// changes, while the button state is set on every event.
		bool isChecked = false;
	    accountBaseObj.CheckBoxPrivacyPolicy.onChange.Add(new EventDelegate(delegate (){
            if (accountBaseObj.CheckBoxPrivacyPolicy.value) {
                if (isChecked != accountBaseObj.CheckBoxPrivacyPolicy.value) {
                    isChecked = accountBaseObj.CheckBoxPrivacyPolicy.value;
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_ON);
                }
                dialog.SetButtonDisable(false);
            } else {
                if (isChecked != accountBaseObj.CheckBoxPrivacyPolicy.value){
                    isChecked = accountBaseObj.CheckBoxPrivacyPolicy.value;
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_TOGGLE_OFF);
                }
                dialog.SetButtonDisable(true);
            }
	    }));

	    return dialog;
	}
	
	/// <summary>
	/// Signs in through Facebook. On success it asks the server for game data linked to that
	/// account; on failure it signs out and shows an error dialog.
	/// </summary>
	private void DataTransferByFaceBook(){
		
		Debug.Log("UIManager DataTransferByFaceBook Start");
		// A non-forced close, matching the non-forced loading that PrepareOpenUrl opened before
		// this ran.
		GetInstance().closeInSceneCenterLoading(false);

	    SystemText systemText = Data.SystemText;
		Cute.SocialServiceUtility.Instance.FbSignIn((bool success) =>
		{
			if(success){
				GetGameDataBySocialAccountTask task = new GetGameDataBySocialAccountTask();
				// The Facebook account id and the numeric Facebook service id are sent.
				task.SetParameter(Cute.SocialServiceUtility.Instance.FaceBookAccountId, ((int)Cute.CuteNetworkDefine.SERVICE_ID.SERVICE_ID_FACEBOOK).ToString());
				
				StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task,ShowAccountMagritionConfirmBySocialAccount
                ));
			}else{
                Cute.SocialServiceUtility.Instance.FbSignOut();
				DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
				dialog.SetSize(DialogBase.Size.M);
				dialog.SetTitleLabel(systemText.Get( @"Account_0013" ));
				dialog.SetText(systemText.Get("Account_0014"), false);
				dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
				dialog.SetPanelDepth( NICONICO_NOTIFICATION_URLDIALOG_DEPTH );
			}
		});
	}
	
	private void DataTransfer(){

        Debug.Log("UIManager DataTransfer Start");
	    SystemText systemText = Data.SystemText;
        Cute.SocialServiceUtility.Instance.SignIn((bool success) =>
        {
            if(success){
                GetGameDataBySocialAccountTask task = new GetGameDataBySocialAccountTask();
                // The platform service user id and the service type found by GetSocialServiceType
                // are sent.
                task.SetParameter(Cute.SocialServiceUtility.Instance.SocialServiceUserId, Cute.SocialServiceUtility.GetSocialServiceType().ToString());
                
                StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task,ShowAccountMagritionConfirmBySocialAccount
                ));
            }else{
                Cute.SocialServiceUtility.Instance.SignOut(null);
                DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
                dialog.SetSize(DialogBase.Size.M);
                dialog.SetTitleLabel(systemText.Get( @"Account_0013" ));
                dialog.SetText(systemText.Get("Account_0014"), false);
                dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                dialog.SetPanelDepth( NICONICO_NOTIFICATION_URLDIALOG_DEPTH );
            }
        });
	}
	
	/// <summary>
	/// A code that is empty after trimming spaces shows an error dialog; otherwise the code is sent
	/// and the confirmation follows.
	/// </summary>
	private IEnumerator DataTransferByTransferCode(){
        SystemText systemText = Data.SystemText;
        if (UserInputTransitionCode.Trim() == string.Empty){
            DialogBase dia = UIManager.GetInstance().CreateDialogClose();
            dia.SetTitleLabel(systemText.Get("Account_0007"));
            dia.SetText(systemText.Get("Account_0086"), false);
            dia.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            dia.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        } else {
            Debug.Log("コード入力・データ引き継ぐ・送信処理実行");
            GetGameDataByTransitionCode task = new GetGameDataByTransitionCode();
            task.SetParameter(UserInputTransitionCode);

            yield return StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, ShowAccountMagritionConfirmByTransferCode));
        }
	}

	/// <summary>
	/// Branches on ChainedPlayData: no linked id offers to add a link; an id equal to this viewer's
	/// offers only to disconnect; a different id offers to take over that data.
	/// </summary>
	public void ShowAccountMagritionConfirmBySocialAccount(NetworkTask.ResultCode resultCode)
	{
        SystemText systemText = Data.SystemText;
        if (!string.IsNullOrEmpty(GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId) )
        {
            // The linked id is the viewer's own: from the title screen this is just a notice,
            // elsewhere the dialog offers disconnecting.
            if(GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId == Certification.ViewerId.ToString()){

                DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
                if(TransitionFromScreen == AccountBase.TransitionOriginalScreen.TITLE){
                    dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
                    dialog.SetTitleLabel(systemText.Get("Account_0020"));
                    dialog.SetText(systemText.Get("Account_0044"), false);
                }else{
                    dialog.SetButtonLayout(DialogBase.ButtonLayout.RedBtn_CancelBtn);
                    dialog.SetButtonText(systemText.Get("Account_0048"));
                    // DisconnectAccountBySocialAccountConfirm is named as a string, so it must
                    // keep that name.
                    dialog.SetReturnMsg(base.gameObject, "DisconnectAccountBySocialAccountConfirm", string.Empty, string.Empty, string.Empty);
                    if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK) {
                        dialog.SetTitleLabel(systemText.Get("Account_0059"));
                        dialog.SetText(string.Format(systemText.Get("Account_0060"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
                    } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE) {
                        dialog.SetTitleLabel(systemText.Get("Account_0030"));
                        dialog.SetText(string.Format(systemText.Get("Account_0031"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
                    } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.IOS) {
                        dialog.SetTitleLabel(systemText.Get("Account_0032"));
                        dialog.SetText(string.Format(systemText.Get("Account_0033"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
                    }
                }
                dialog.SetSize(DialogBase.Size.M);
                dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
            }else{
                // From the title screen the update confirmation opens directly; elsewhere the
                // player chooses between update and disconnect.
                if (TransitionFromScreen == AccountBase.TransitionOriginalScreen.TITLE){
                    UpdateAccountBySocialAccountConfirm();
                } else {
                    DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
                    dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_RedBtn);
                    // The first slot goes to update; the next two both go to disconnect.
                    dialog.SetReturnMsg(base.gameObject, "UpdateAccountBySocialAccountConfirm", "DisconnectAccountBySocialAccountConfirm", "DisconnectAccountBySocialAccountConfirm", string.Empty);
                    dialog.SetButtonText(systemText.Get("Account_0050"), systemText.Get("Account_0054"));
                    dialog.SetTitleLabel(systemText.Get("Account_0052"));
                    if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK) {
                        dialog.SetText(string.Format(systemText.Get("Account_0061"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
                    } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE) {
                        dialog.SetText(string.Format(systemText.Get("Account_0051"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
                    } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.IOS) {
                        dialog.SetText(string.Format(systemText.Get("Account_0053"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
                    }
                    dialog.SetSize(DialogBase.Size.M);
                    dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
                }
            }
        }else {

            // No linked data, so the dialog offers to add a link; every close path other than the
            // confirm button cancels and signs out.
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
            dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
            dialog.SetButtonText(Data.SystemText.Get("Dia_Transfer_006_Button"));
            dialog.SetReturnMsg(base.gameObject, "AddAccountBySocialAccountConfirm", "CancelAccountBySocialAccount", "CancelAccountBySocialAccount", "CancelAccountBySocialAccount");
            if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK) {
                dialog.SetText(systemText.Get("Account_0057"), false);
            } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE) {
                dialog.SetText(systemText.Get("Account_0042"), false);
            } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.IOS) {
                dialog.SetText(systemText.Get("Account_0017"), false);
            }

            dialog.SetSize(DialogBase.Size.M);
            dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        }
	}

	/// <summary>
	/// Empty linked id: an error notice. Same id as this viewer: an OK notice. Another id:
	/// confirming leads to UpdateAccountByTransferCodeConfirm.
	/// </summary>
	public void ShowAccountMagritionConfirmByTransferCode(NetworkTask.ResultCode resultCode)
	{
        SystemText systemText = Data.SystemText;
        DialogBase dia = UIManager.GetInstance().CreateDialogClose();

		dia.SetTitleLabel(systemText.Get("Account_0018"));

		if( !string.IsNullOrEmpty(GetGameDataByTransitionCode.ChainedPlayDatas.ChainedViewerId))
		{
		    if(GetGameDataByTransitionCode.ChainedPlayDatas.ChainedViewerId == Certification.ViewerId.ToString()){
		        dia.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
		        dia.SetText(systemText.Get("Account_0076"), false);
		    }else{
		        dia.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
                dia.SetButtonText(systemText.Get("Dia_Transfer_001_Button"));
                dia.SetReturnMsg(base.gameObject, "UpdateAccountByTransferCodeConfirm", string.Empty, string.Empty, string.Empty);
		        dia.SetText(string.Format(systemText.Get("Account_0019"), GetGameDataByTransitionCode.ChainedPlayDatas.ChainedViewerId, GetGameDataByTransitionCode.ChainedPlayDatas.UserName, GetGameDataByTransitionCode.ChainedPlayDatas.UserRank), false);
		    }
		} else {
            dia.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            dia.SetText(systemText.Get("Account_0009"), false);
		}

		dia.SetSize(DialogBase.Size.M);
		dia.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
	}

	/// <summary>
	/// An empty address shows an error and ends without any request; otherwise the address is sent
	/// and a result dialog follows.
	/// </summary>
	private IEnumerator SendTransferCode() {
		Debug.Log("コード発行・送信処理実行" + UserInputAddress);

		if(string.IsNullOrEmpty(UserInputAddress)) {
            SystemText systemText = Data.SystemText;
			DialogBase dia = UIManager.GetInstance().CreateDialogClose();
			dia.SetButtonLayout( DialogBase.ButtonLayout.OkBtn );
			dia.SetTitleLabel( systemText.Get( "Error_0002" ) );
			dia.SetText( systemText.Get("Account_0081"), false);
			yield break;
		}

		PublistTransitionCode getTransitionCode = new PublistTransitionCode();
		getTransitionCode.SetParameter(UserInputAddress);

		// The result dialog is built the same way whatever resultCode the request returns.
		yield return StartCoroutine(Cute.Toolbox.NetworkManager.Connect(getTransitionCode, (resultCode) => {
            SystemText systemText = Data.SystemText;
            DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
            dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            dialog.SetTitleLabel(systemText.Get("Account_0028"));
            dialog.SetText(systemText.Get("Account_0029"), false);
            dialog.SetSize(DialogBase.Size.M);
        }));
	}

	/// <summary>
	/// Second confirmation of adding a link; it shows this viewer's id together with the current
	/// user name and rank kept by the task.
	/// </summary>
	private void AddAccountBySocialAccountConfirm()
	{
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(systemText.Get("Dia_Transfer_002_Button"));

        dialog.SetTitleLabel(systemText.Get("Account_0045"));
        dialog.SetText(string.Format(systemText.Get("Account_0056"), Certification.ViewerId, GetGameDataBySocialAccountTask.NowUserName, GetGameDataBySocialAccountTask.NowUserRank), false);
        dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        dialog.SetReturnMsg(base.gameObject, "AddAccountBySocialAccountExecute", "CancelAccountBySocialAccount", "CancelAccountBySocialAccount", string.Empty);
	}

	/// <summary>
	/// Confirms disconnecting, using the linked account's id, name and rank; confirming runs
	/// DisconnectAccountBySocialAccountExecute.
	/// </summary>
	private void DisconnectAccountBySocialAccountConfirm()
	{
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(systemText.Get("Dia_Transfer_003_Button"));

        dialog.SetTitleLabel(systemText.Get("Account_0049"));
        dialog.SetText(string.Format(systemText.Get("Account_0047"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);
        dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        dialog.SetReturnMsg(base.gameObject, "DisconnectAccountBySocialAccountExecute", string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// First confirmation of taking over the linked data; confirming leads to the last
	/// confirmation, and cancelling signs out.
	/// </summary>
	private void UpdateAccountBySocialAccountConfirm()
	{
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(systemText.Get("Dia_Transfer_004_Button"));
        dialog.SetReturnMsg(base.gameObject, "UpdateAccountBySocialAccountConfirmLast", "CancelAccountBySocialAccount", "CancelAccountBySocialAccount", string.Empty);
        dialog.SetText(string.Format(systemText.Get("Account_0019"), GetGameDataBySocialAccountTask.ChainedPlayData.ChainedViewerId, GetGameDataBySocialAccountTask.ChainedPlayData.UserName, GetGameDataBySocialAccountTask.ChainedPlayData.UserRank), false);

        dialog.SetTitleLabel(systemText.Get("Account_0018"));
        dialog.SetSize(DialogBase.Size.M);
        dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
    }

	/// <summary>
	/// Last confirmation before the takeover request is sent.
	/// </summary>
	private void UpdateAccountBySocialAccountConfirmLast()
	{
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(systemText.Get("Dia_Transfer_004_Button"));
        dialog.SetTitleLabel(systemText.Get("Account_0045"));
        dialog.SetText(string.Format(systemText.Get("Account_0046"), PlayerStaticData.UserViewerID, GetGameDataBySocialAccountTask.NowUserName, GetGameDataBySocialAccountTask.NowUserRank), false);
        dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        dialog.SetReturnMsg(base.gameObject, "UpdateAccountBySocialAccountExecute", "CancelAccountBySocialAccount", "CancelAccountBySocialAccount", string.Empty);
    }

	/// <summary>
	/// The transfer code used later comes from the data that GetGameDataByTransitionCode returned,
	/// not from the typed code.
	/// </summary>
	private void UpdateAccountByTransferCodeConfirm()
	{
        SystemText systemText = Data.SystemText;
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
        dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_CancelBtn);
        dialog.SetButtonText(systemText.Get("Dia_Transfer_005_Button"));
        dialog.SetTitleLabel(systemText.Get("Account_0045"));
        dialog.SetText(string.Format(systemText.Get("Account_0046"), PlayerStaticData.UserViewerID, GetGameDataByTransitionCode.NowUserName, GetGameDataByTransitionCode.NowUserRank), false);
        dialog.SetSize(DialogBase.Size.M);
        dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        dialog.SetReturnMsg(base.gameObject, "UpdateAccountByTransitionCodeExecute", string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// First argument 1 here; the disconnect uses 2 and the update 3, each with the same id choice
	/// by service.
	/// </summary>
	private void AddAccountBySocialAccountExecute()
	{
		// Stored in the field so that ShowAccountChainResult can read the rewards this request
		// returns.
		this._updateSocialAccountTask = new UpdateSocialAccountTask();

		if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK)
		{
			this._updateSocialAccountTask.SetParameter(1, Cute.SocialServiceUtility.Instance.FaceBookAccountId, (int)Cute.CuteNetworkDefine.SERVICE_ID.SERVICE_ID_FACEBOOK);
		}else{
		this._updateSocialAccountTask.SetParameter(1, Cute.SocialServiceUtility.Instance.SocialServiceUserId, Cute.SocialServiceUtility.GetSocialServiceType());
		}
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(this._updateSocialAccountTask,ShowAccountChainResult
        ));
	}

	/// <summary>
	/// Only FACEBOOK and GOOGLE are signed out; the IOS choice has no sign-out here.
	/// </summary>
	private void CancelAccountBySocialAccount()
	{
		if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK){
			Cute.SocialServiceUtility.Instance.FbSignOut();
		}else if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE ){
			Cute.SocialServiceUtility.Instance.SignOut(null);
		}
	}

	private void DisconnectAccountBySocialAccountExecute()
	{
		UpdateSocialAccountTask task = new UpdateSocialAccountTask();
		if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK){
			task.SetParameter(2, Cute.SocialServiceUtility.Instance.FaceBookAccountId, (int)Cute.CuteNetworkDefine.SERVICE_ID.SERVICE_ID_FACEBOOK);
		}else{
		    task.SetParameter(2, Cute.SocialServiceUtility.Instance.SocialServiceUserId, Cute.SocialServiceUtility.GetSocialServiceType());
		}
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task,ShowAccountDisconnectResult
        ));
	}

	private void UpdateAccountBySocialAccountExecute()
	{
		UpdateSocialAccountTask task = new UpdateSocialAccountTask();
		if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK){
			task.SetParameter(3, Cute.SocialServiceUtility.Instance.FaceBookAccountId, (int)Cute.CuteNetworkDefine.SERVICE_ID.SERVICE_ID_FACEBOOK);
		}else{
		    task.SetParameter(3, Cute.SocialServiceUtility.Instance.SocialServiceUserId, Cute.SocialServiceUtility.GetSocialServiceType());
		}
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task,this.ShowAccountMagritionResult
        ));
	}

	/// <summary>
	/// The transfer code task is sent with 4 as its first argument, and the migration result dialog
	/// follows.
	/// </summary>
	private void UpdateAccountByTransitionCodeExecute()
	{
		UpdateTransitionCodeTask task = new UpdateTransitionCodeTask();
		task.SetParameter(4, GetGameDataByTransitionCode.ChainedPlayDatas.TransitionCode);
        StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task,this.ShowAccountMagritionResult
        ));
	}

	/// <summary>
	/// Signs out of the chosen service and picks the title by service; the body text is the same
	/// for all of them.
	/// </summary>
	public void ShowAccountDisconnectResult(NetworkTask.ResultCode resultCode)
	{
		DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        SystemText systemText = Data.SystemText;

		if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK){
			Cute.SocialServiceUtility.Instance.FbSignOut();
			dialog.SetTitleLabel(systemText.Get("Account_0062"));
		}else if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE ){
			Cute.SocialServiceUtility.Instance.SignOut(null);
			dialog.SetTitleLabel(systemText.Get("Account_0034"));
		}else if( this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.IOS ){
			dialog.SetTitleLabel(systemText.Get("Account_0035"));
		}

        dialog.SetText(systemText.Get("Account_0036"), false);
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
	}

	/// <summary>
	/// Result of a new link; the rewards, if any, appear in a second dialog when this one closes.
	/// </summary>
	public void ShowAccountChainResult(NetworkTask.ResultCode resultCode)
	{
        DialogBase dialog = UIManager.GetInstance().CreateDialogClose();
		dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

        SystemText systemText = Data.SystemText;

        if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.FACEBOOK) {
            dialog.SetTitleLabel(systemText.Get("Account_0058"));
            dialog.SetText(systemText.Get("Account_0063"), false);
        } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.GOOGLE) {
            dialog.SetTitleLabel(systemText.Get("Account_0015"));
            dialog.SetText(systemText.Get("Account_0016"), false);
        } else if (this.PressedTransitongButton == CuteNetworkDefine.ACCOUNT_TYPE.IOS) {
            dialog.SetTitleLabel(systemText.Get("Account_0055"));
            dialog.SetText(systemText.Get("Account_0064"), false);
        }
		dialog.OnClose = () => {
			// Checks the task and its reward count, so nothing appears when no link request ran or
			// it gave no rewards.
			bool hasAchievedInfo = this._updateSocialAccountTask != null && this._updateSocialAccountTask.AchievedInfo._rewards.Count > 0;
			if(hasAchievedInfo)
			{
                DialogBase dialogReward = UIManager.GetInstance().CreateDialogClose();
				dialogReward.SetTitleLabel(systemText.Get("Story_0029"));
                dialogReward.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
				// On the title screen only a text notice is shown; elsewhere each reward is
				// listed, and the currency totals are updated through ReceiveReward.
				if(this.nowScene == UIManager.ViewScene.Title)
				{
					// 報酬オブジェクト（タイトル画面の場合）
	                dialogReward.SetSize(DialogBase.Size.S);
                    dialogReward.SetText(systemText.Get("Mission_0040"), false);
	            }
	            else
	            {
					// 報酬オブジェクト（MyPageUIの場合）
					GetInstance().createInSceneCenterLoading ();
	                dialogReward.SetSize(DialogBase.Size.M);
                    // A forced centered loading opens before the rewards are built; closing it is
                    // left to RewardBase.
                    RewardBase _RewardBaseClone = NGUITools.AddChild((dialogReward.gameObject), this._rewardBase.gameObject).GetComponent<RewardBase>();

					for( int i = 0; i < this._updateSocialAccountTask.AchievedInfo._rewards.Count; ++ i)
					{
						_RewardBaseClone.AddReward(this._updateSocialAccountTask.AchievedInfo._rewards[i]);
					}
					ReceiveReward.updateAllMoney( this._updateSocialAccountTask.AchievedInfo._rewards );
				    _RewardBaseClone.EndCreate();
				}
			}
		};
		dialog.SetSize(DialogBase.Size.M);
		dialog.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
	}

	/// <summary>
	/// Closing this dialog resets the game through AccountMigrationResultReset, which is named as a
	/// string.
	/// </summary>
	public void ShowAccountMagritionResult(NetworkTask.ResultCode resultCode)
	{
        DialogBase dia = UIManager.GetInstance().CreateDialogClose();
        dia.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
        SystemText systemText = Data.SystemText;
        dia.SetTitleLabel(systemText.Get("Account_0020"));
        dia.SetReturnMsg(base.gameObject, "AccountMigrationResultReset", string.Empty, string.Empty, string.Empty);
        dia.SetText(systemText.Get("Account_0021"), false);
        dia.SetSize(DialogBase.Size.M);
        dia.SetPanelDepth(NICONICO_NOTIFICATION_URLDIALOG_DEPTH);
        dia.SetFadeButtonEnabled(false);
	}

	/// <summary>
	/// Restarts the whole game after a data takeover.
	/// </summary>
	public void AccountMigrationResultReset()
	{
        SoftwareReset.exec();
	}

	private static EventDelegate.Callback cxd;
	private static System.Action cxe;

	// ここから先、オーバーライドされてないだけで実質オーバーライドされてるやつがいくつかあるわ
	// 依存度高すぎる

	public static float getTargetAngle( Vector2 my, Vector2 target )
	{
		// Degrees from my to target, in the range -180 to 180: target (0,1) from (0,0) gives 90,
		// and (-1,0) gives 180.
		float radian = Mathf.Atan2( target.y - my.y, target.x - my.x );
		
		float angle = radian * 180 / Mathf.PI;
		
		return( angle );
	}


	/// <summary>
	/// Unity's integer Random.Range excludes max, so getRandInt(0, 3) returns 0, 1 or 2.
	/// </summary>
	public static int getRandInt(int min, int max){

		return( UnityEngine.Random.Range( min, max ) );
	}

    /// <summary>
    /// selectChara indexes the class list, and the level indexes the experience table from 1: level
    /// 1 reads entry 0.
    /// </summary>
    public CharaExps GetClassCharaExps(int selectChara)
    {
        CharaExps charaExps = new CharaExps();
        ClassCharaPrm classCharaPrm = GameMgr.GetIns().GetDataMgrIns().GetClassCharaPrm()[selectChara];
        int classLv = classCharaPrm.GetClassCharaLv();
        ClassCharaExp classCharaExp = Data.Load.data.class_chara_exp_list[(classLv - 1)];
        charaExps.ClassLv = classLv;
        // Example: a level with accumulate 300 and necessary 100 starts at 200, so 250 total gives
        // 50 in this level, a ratio of 0.5 and 50 still required.
        charaExps.ExpInCurrentLv = classCharaPrm.GetClassCharaExp() - (classCharaExp.accumulate_exp - classCharaExp.necessary_exp);
        charaExps.MaxExpInCurrentLv = classCharaExp.necessary_exp;
        // A level whose necessary experience is 0 counts as full, giving a ratio of 1 with no
        // division.
        charaExps.ExpRatioInCurrentLv = ((classCharaExp.necessary_exp > 0) ? ((float)charaExps.ExpInCurrentLv/(float)charaExps.MaxExpInCurrentLv) : 1);
        // Clamped at zero, so experience past the level cap never gives a negative requirement.
        charaExps.ExpRequiredInLvUp = Mathf.Max(0, charaExps.MaxExpInCurrentLv - charaExps.ExpInCurrentLv);
        return charaExps;
    }

	public void ShowFooterMenu( bool isShow, GameObject useObj ){
		this._Footer.ShowFooterMenu( isShow, useObj );
	}

	public void ResetFooterMenu( GameObject useObj ){
		this._Footer.ResetFooterMenu( useObj );
	}

	/// <summary>
	/// The MyPage camera stays on while the footer menu shows or MyPageUINew shows its other view.
	/// </summary>
	public void EnableMyPageCamera(){

		if( MyPageUINew.GetInstance() != null ){
			GetInstance().MyPageUICameraObj.SetActive( _Footer._footerMenuObj.activeSelf || MyPageUINew.GetInstance().IsShowOther() );
		}else{
			GetInstance().MyPageUICameraObj.SetActive( _Footer._footerMenuObj.activeSelf );
		}
	}

    /// <summary>
    /// False when no MyPageUINew exists.
    /// </summary>
    bool IsShowMyPageSubOther( ){

		MyPageUINew myPageNew = MyPageUINew.GetInstance();

		if( myPageNew != null ){
			return myPageNew.IsShowOther();
		}else{
			return false;
		}
	}

	/// <summary>
	/// b true greys and disables: it adds "_grey" to the name once, disables the collider and tints
	/// every widget. b false restores the enable colour, turns the collider back on and removes
	/// every "_grey" from the name.
	/// </summary>
	public static void SetObjectToGrey(GameObject o, bool b)
	{
		Color c = b ? LabelDefine.TEXT_COLOR_BUTTON_DISABLE : LabelDefine.TEXT_COLOR_BUTTON_ENABLE;
		string greyText = "_grey";
		if (b) {
			if (!o.name.Contains(greyText) ) {
				o.name = o.name + greyText;
			}
		} else {
			o.name = o.name.Replace(greyText, "");
		}
		BoxCollider bc = o.GetComponent<BoxCollider>();
		if (bc != null) {
			bc.enabled = !b;
		}
		UISprite[] objSprites = o.GetComponents<UISprite>();
		foreach (UISprite s in objSprites) {
			s.color = c;
		}
		UITexture[] objUTexis = o.GetComponentsInChildren<UITexture>(true);
		foreach (UITexture g in objUTexis)
		{
			g.color = c;
		}
		UISprite[] objSprite = o.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite k in objSprite)
		{
			k.color = c;
		}
		// All widgets, sprites and labels included, end up with the same colour, so the order of
		// these loops does not matter.
		UIWidget[] objWi = o.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget t in objWi)
		{
			t.color = c;
		}
		// Button state colours are overwritten too; otherwise NGUI's button tweening would replace
		// the tint on hover or press.
		UIButton[] objButton = o.GetComponentsInChildren<UIButton>(true);
		foreach (UIButton d in objButton)
		{
			d.defaultColor = c;
			d.disabledColor = c;
		}
		UILabel[] objLabel = o.GetComponentsInChildren<UILabel>(true);
		foreach (UILabel u in objLabel)
		{
			u.color = c;
		}
	}

	/// <summary>
	/// Public flags set by the error and retry paths; isNoAvailMemory makes the dialog and loading
	/// creators return early or give null.
	/// </summary>
	public bool isErrorProc;
	public bool isRetryProc;
    public bool isNoAvailMemory;
    /// <summary>
    /// Marks a retry without resetting; CommonResetGame marks an error and restarts.
    /// </summary>
    public void CommonRetry() {
		isRetryProc = true;
        this.isErrorProc = true;
    }
    public void CommonResetGame() {
        this.isErrorProc = true;
        SoftwareReset.exec();
    }

	/// <summary>
	/// The footer moves to tab 3 at once; the two-pick transition runs only after the MyPage change
	/// has fully finished.
	/// </summary>
	public void GoTo2Pick( Action onChange ){
		_Footer.UpdateCurrentIndex(3);
		ChangeViewSceneParam param = new ChangeViewSceneParam();
		param.MyPageMenuIndex = 3;
		param.IsCutCardMotion = true;
		// Runs from the finish callbacks, so MyPageUINew should exist by then; onChange follows
		// the transition.
		param.OnFinishChangeView = () => {
			MyPageUINew myPage = MyPageUINew.GetInstance();
			//遷移状態にしておく
			myPage.GoTo2Pick();
			if (onChange != null) {
				onChange();
			}
		};
		param.IsUpdateFooterMenuTexture = true;
		ChangeViewScene( UIManager.ViewScene.MyPage, param );
	}

	public void GoToRoomMatch( Action onChange = null ){
		// Same pattern as GoTo2Pick, but with tab and menu index 2 and the room match transition.
		_Footer.UpdateCurrentIndex( 2 );
		ChangeViewSceneParam param = new ChangeViewSceneParam();
		param.MyPageMenuIndex = 2;
		param.IsCutCardMotion = true;
		param.OnFinishChangeView = () => {
			MyPageUINew myPage = MyPageUINew.GetInstance();
			//遷移状態にしておく
			myPage.GoToRoomMatch();
			if ( onChange != null ) {
				onChange();
			}
		};
		param.IsUpdateFooterMenuTexture = true;
		ChangeViewScene( UIManager.ViewScene.MyPage, param );
	}
    
	//初回起票の確認
	public void CheckFirstTips(FirstTips.TipsType TipsType)
	{
		// The tips are built hidden, then shown by FirstTipsStart once no fade is running.
		if (FirstTips.IsFirstTipsOpen(TipsType) )
		{
			FirstTipsObject = (GameObject)GameObject.Instantiate(FirstTipsPrefab);
			FirstTipsObject.transform.parent = creatSceneUIPoint;
			FirstTipsObject.transform.localPosition = Vector3.zero;
			FirstTipsObject.transform.localScale = Vector3.one;
			FirstTips Tips_Script = FirstTipsObject.GetComponent<FirstTips>();
			Tips_Script.CreateTips(TipsType);

			FirstTipsObject.SetActive(false);
			StartCoroutine( FirstTipsStart() );
		}
	}

	//フェードアウト後表示するためのコルーチン
	public IEnumerator FirstTipsStart()
	{
		// Waits frame by frame while a fade runs, and shows the tips at once if none is running.
		while (isFading())
		{
			yield return null;
		}
		FirstTipsObject.SetActive(true);
	}

    public void CreateVideoHostingHUD (VideoHostingHUD.HUDMode mode)
    {
        // The HUD is built once under the camera UI point; Init runs on every call, so the mode
        // can change.
        if( null == VideoHostingHUDObject ) {
            VideoHostingHUDObject = ((GameObject)GameObject.Instantiate(VideoHostingHUDPrefab)).GetComponent<VideoHostingHUD>();
            VideoHostingHUDObject.transform.parent = this.creatSceneUIPoint;
            VideoHostingHUDObject.transform.localPosition = Vector3.zero;
            VideoHostingHUDObject.transform.localScale = Vector3.one;
        }

        VideoHostingHUDObject.Init(mode);
    }

    public void DestroyVideoHostingHUD()
    {
        // Safe to call when no HUD exists; the field is cleared so the next create builds a new
        // one.
        if( null == VideoHostingHUDObject ) {
            return;
        }

        GameObject.Destroy(VideoHostingHUDObject.gameObject);
        VideoHostingHUDObject = null;
    }

    public VideoHostingHUD GetVideoHostingHUD ()
    {
        return VideoHostingHUDObject;
    }

    public DialogBase CreateVideoHostingSettingRoot()
    {
        // The settings root is given the dialog so it can work with its parent.
        VideoHostingSettingRoot videoSettingRoot = ((GameObject)GameObject.Instantiate(VideoHostingSettingRootPrefab)).GetComponent<VideoHostingSettingRoot>();
        DialogBase dialog = GetInstance().CreateDialogClose();
        dialog.SetSize(DialogBase.Size.S);
        dialog.SetObj(videoSettingRoot.gameObject, videoSettingRoot.transform.localPosition);
        dialog.SetButtonLayout(DialogBase.ButtonLayout.GrayBtn);
        dialog.SetButtonText(Wizard.Data.SystemText.Get("Common_0008"));
        videoSettingRoot.SetParent( dialog );
        return dialog;
    }

    /// <summary>
    /// Depth-first: the parent is set, then every child subtree.
    /// </summary>
    public void SetLayerRecursive(Transform parentObj, int layer)
    {
        parentObj.gameObject.layer = layer;
        int childCnt = parentObj.childCount;
        for(int i = 0;i< childCnt;++i){
            Transform childObj = parentObj.GetChild(i);
            SetLayerRecursive(childObj, layer);
        }
    }

    /// <summary>
    /// With the orientation lock preference on, autorotation is limited to the current landscape
    /// side; with it off, both sides are allowed. Portrait or unknown orientations leave the flags
    /// unchanged while locked.
    /// </summary>
    public void SetDeviceOrientation()
    {
        if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.DEVICE_ORIENTATION)) {
            switch (Screen.orientation)
            {   
                case ScreenOrientation.LandscapeLeft:   //デバイスやシミュレータでは、こっちがReghtの場合がある
                    Screen.autorotateToLandscapeLeft = true;
                    Screen.autorotateToLandscapeRight = false;
                    break;
                case ScreenOrientation.LandscapeRight:  //デバイスやシミュレータでは、こっちがLeftの場合がある
                    Screen.autorotateToLandscapeLeft = false;
                    Screen.autorotateToLandscapeRight = true;
                    break;
                default:
                    break;
            }
        }
        else
        {
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
        }
    }
    /// <summary>
    /// On resume, both sides are allowed at first; the device is then polled every frame until it
    /// reports a landscape side, and autorotation is locked to that side. Faces up, down or
    /// portrait keep it waiting.
    /// </summary>
    private IEnumerator SetDeviceOrientationFromBackGround()
    {
        if (PlayerPrefsWrapper.GetBool(PlayerPrefsWrapper.DEVICE_ORIENTATION)) {
            //一時的に、左右どちらの画面向きも許可しておく。
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;

            while (true) {
                bool is_end = false;

                switch (Input.deviceOrientation) {
                    case DeviceOrientation.LandscapeLeft:
                        Screen.autorotateToLandscapeLeft = true;
                        Screen.autorotateToLandscapeRight = false;
                        is_end = true;
                        break;
                    case DeviceOrientation.LandscapeRight:
                        Screen.autorotateToLandscapeLeft = false;
                        Screen.autorotateToLandscapeRight = true;
                        is_end = true;
                        break;
                }

                if (is_end) {
                    break; //終了
                }

                yield return null;
            }
        }
    }

	/// <summary>
	/// Replaces the object's onDrag. Each drag delta is checked on its own, not summed: with a
	/// threshold of 50, dx 60 calls left, dx -55 calls right and dx 30 calls nothing.
	/// </summary>
	public static void SetObjectAsFlicker( 
		GameObject o,
		System.Action left,
		System.Action right,
		float threshold = 50.0f
	){

		UIEventListener.Get(o).onDrag = (
			GameObject g,
			Vector2 d
		) => {
			if ( d.x >= threshold )
			{
				if ( left != null ) left();
			}
			else if ( d.x <= -threshold )
			{
				if ( right != null ) right();
			}
		};
	}

    /// <summary>
    /// Only resuming (pauseStatus false) starts the orientation check; pausing does nothing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            StartCoroutine(SetDeviceOrientationFromBackGround());
        }
    }

	/// <summary>
	/// The same rebinding as SetAssetName, applied to every sprite under each object in the list;
	/// the callback runs after all of them.
	/// </summary>
	public void AttachAtlas(List<GameObject> obj_list, System.Action callback = null)
	{
		List<UIAtlas> _Asset_Atlas = GetAtlasList();

		List<UISprite> spriteData_list = new List<UISprite>();

		for(int i = 0; i < obj_list.Count; i++)
		{
			UISprite[] objSpriteAll = obj_list[i].GetComponentsInChildren<UISprite>(true);
			spriteData_list.AddRange(objSpriteAll);
		}

		for(int j = 0; j < spriteData_list.Count; j++)
		{
			UISprite spriteData = spriteData_list[j];

			if (spriteData.atlas == null) {

            } else if (spriteData.atlas.name.Equals("Common") || spriteData.atlas.name.Equals("CuteCommonTextureAtlas")) {
                continue;//何もしない
            }

            if( _Asset_Atlas == null ){
				continue;
			}

			// With one atlas every sprite is bound to it; with several, the last atlas in list
			// order that holds the sprite name wins.
			if( _Asset_Atlas.Count == 1 ){
				spriteData.atlas = _Asset_Atlas[0];
			}else{
				//Atlasが複数ある場合の処理
				foreach( UIAtlas _UIAtlasData in _Asset_Atlas ){
					foreach ( UISpriteData _SpriteData in _UIAtlasData.spriteList ){
						if ( spriteData.spriteName == _SpriteData.name ){
							spriteData.atlas = _UIAtlasData;
							break;
						}
					}
				}
			}
		}

		if(callback != null)
			callback();

	}

	/// <summary>
	/// The enum name is the prefab name under Resources "UI/", except for MyPageSub, so renaming a
	/// member changes which prefab loads; Max is a count, not a scene.
	/// </summary>
	public enum ViewScene
	{
		None,               // 0
		Splash,             // 1 スプラッシュ
		Title,              // 2 タイトル
		MyPage,             // 3 ホーム
		MyPageSub,          // 4 ホーム背景
		Battle,             // 5 バトル
		Room,               // 6
		RankMatch,          // 7
        ClassSelectionPage, // 8 クラス選択
		AreaSelect,         // 9
		SubStory,           // 10
		Scenario,           // 11 シナリオ
		Prologue,           // 12
		Ending,             // 13 エンディング
		DeckList,           // 14 デッキ一覧
		DeckCardEdit,       // 15 デッキカード編集
		CardAllList,        // 16
		TwoPick,            // 17
		Gacha,              // 18
		CardSleeve,         // 19 カード一覧
        CardSleevePurchasePage, // 20 スリーブ購入ページ
        Profile,            // 21 プロフィール
		Ranking,            // 22 ランキング
		Mission,            // 23
		Mail,               // 24
		Tutorial1,          // 25
		Tutorial2,          // 26
		Tutorial3,          // 27
		StoryTutorialElf,   // 28 導入ストーリー (出力用)
		StoryTutorialRoyal, // 29
		StoryTutorialWitch, // 30
		StoryTutorialDragon,// 31
		StoryTutorialNecromancer, // 32
		StoryTutorialVampire,     // 33
		StoryTutorialBishop,      // 34
		Friend,		        // 35
		Password,
		Max
	}
	
	private enum LayerType
	{
		Debug,
		Fade,
		System,
		Talk,
		Front,
		BackGround,
		GachaUI,
		Max
	}
    
    /// <summary>
    /// FACEBOOK has no URL in CreateOpenURLWindow; it goes to DataTransferByFaceBook instead.
    /// </summary>
    public enum UrlType {
        POLICY,
        FACEBOOK,
        RECOMMENDED_DEVICE,
        GAME_GUIDE,
        NICONICO,
		NICONICO_PUBLISH
    }
    
    /// <summary>
    /// NONE has no case in OpenWebView, which leaves its path null.
    /// </summary>
    public enum WebViewType
    {
        NONE,
        INFO,
        HELP,
        COPYRIGHT,
        TOS,
        PRIVACY_POLICY,
		GACHARATE,
        LEGALTEXT,
		FUND_SETTLEMENT,
		POINT_INFO,
    }
}
