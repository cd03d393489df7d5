/*
 * Boots the client. It persists across scenes, waits for the framework network and UI objects,
 * sets the server and folder preferences, and creates the game manager. When InitGameSetting is
 * called, the home BGM loads. Its callback initializes the game manager and reads the owned cards
 * and default decks from the loaded data. It then hands them to the data manager and picks the
 * starting deck. Global.IS_LOAD_ALLDONE is set only when this whole chain has finished.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Linq;
using LitJson;
using Cute;

namespace Wizard{
	/// <summary>
	/// LoadSceneから暫定的に実装した機能を置いてあります
	/// </summary>
	public class SetUp : MonoBehaviour {
		#region 変数

		/// <summary>
		/// Maps card id to the owned count. m_OwnCardList holds the same ids in the order they were
		/// first seen.
		/// </summary>
		private IDictionary<int, int> m_UserOwnCardDataList = new Dictionary<int, int>();
		private IDictionary<int, ClassCharaPrm> m_ClassCharaPrmDict = null;
		/// <summary>
		/// Maps class chara id to the card ids of that class's default deck. Only the first deck
		/// read for a class is kept.
		/// </summary>
		private IDictionary<int, IList<int>> m_DefaultChachedDeckList = null;
		/// <summary>
		/// Rebuilt for each default deck, so after BuildFirstScene it holds the cards of the last
		/// default deck read, or null if that deck was empty.
		/// </summary>
		private IList<int> m_DefaultDeckList = null;
		private List<string> data = new List<string>();
		private IList<string> m_DefaultDeckNameList = null;
		private IList<int> m_DefaultClassList = null;
		private IList<int> m_OwnCardList = null;

		private int LoadCnt = 0;
		private int AssetLoadCount = 0;
		private LitJson.JsonReader defaultReader;
		private NetworkManager networkManager;

		private bool isFirstInstalled = false;
		
		#endregion

		#region パブリックメソッド
		
		[DllImport("CyCrypt")]
		public static extern string EncodePost(string input,string opt);
		[DllImport("CyCrypt")]
		public static extern string DecodePost(string input, string opt);
		[DllImport("CyCrypt")]
		public static extern void DestoryEncodeText();
		[DllImport("CyCrypt")]
		public static extern void DestoryDecodeText();

		#endregion 
	    
		void Awake() {
		}

		~SetUp() {
			Cute.Toolbox.DebugManager.Log("DestroySetup");
		}

		// Use this for initialization
		IEnumerator Start () {
			// Keeps this object alive across scene loads. It is then registered on ToolboxGame so
			// other code can reach it.
			DontDestroyOnLoad(this);
			ToolboxGame.SetUp = this;

			//フレームワーク側への設定
			while(Cute.Toolbox.BootNetwork == null) {
				// Framework preferences are applied only after the boot network object exists. The
				// loop checks once per frame.
				yield return null;
			}

			//フレームワーク
			InitFrameWorkSettings();

			Data.Initialize ();
			Data.SystemText.Initialize ();;
			Wizard.ErrorDialog.Dialog.Initialize ();

			// The game manager is created only once the UI manager exists.
			while(ToolboxGame.UIManager == null) {
				yield return 0;
			}

			UnityEngine.Debug.Log("Wizard.ToolboxGame.UIManager: [isRedy OK]\n");
			
			//ゲームマネージャー生成
			this.InitGameManger();
			
			UnityEngine.Debug.Log("_System: [ALL OK]\n");
			
			yield break;	
		}

		/// <summary>
		/// Inits the frame work settings.
		/// </summary>
		public void InitFrameWorkSettings() {
			// Scheme, signature, URLs, folders and language are all set before createResourcePath,
			// so the resource path is built from these values.
			CustomPreference.SetScemeMode(CustomPreference.eSchemeType.Http);
			CustomPreference.SetSignature("Shadowverse");
			CustomPreference.SetVersionFolderName("10000000");
			CustomPreference.SetApplicationServerURL(SystemDefine._applicationServerUrl);
			CustomPreference.SetResourceServerURL(SystemDefine._resourceServerUrl);
			CustomPreference.SetNodeServerURL(SystemDefine._nodeServerUrl);
			CustomPreference.SetDeckBuilderServerURL(SystemDefine._deckBuilderUrl);
			CustomPreference.SetAssetBundleFolderName(SystemDefine._assetBundleFolder);
			CustomPreference.SetSoundFolderName(SystemDefine._soundFolder);
			CustomPreference.SetMovieFolderName(SystemDefine._movieFolder);
			CustomPreference.SetLanguage(SystemDefine._localizePref);
			CustomPreference.createResourcePath();

			Cute.Toolbox.AssetManager.AddUnloadAssetGroupName("card_shader_common");
			Cute.Toolbox.AssetManager.AddUnloadAssetGroupName("card_foil");
			Cute.Toolbox.AssetManager.AddUnloadAssetGroupName("effect_md_eff");

			// The category list is set before the save and package paths are created.
			string[] category = {"master"};
			Cute.Toolbox.AssetManager.SetCategoryList(category);
			//保存用パスを生成
			Cute.Toolbox.AssetManager.createSavePath();
			Cute.Toolbox.AssetManager.createPackagePath();


			Cute.Toolbox.NetworkManager.NetworkUI = Wizard.NetworkUI.GetInstance();
			// The sign-in services the account link and transfer use (one object kept across resets).
			Cute.SocialServiceUtility.CreateInstance();

			SoftwareReset.setAction();
			// Preferences are marked complete before certification starts, so certification runs
			// with everything above already in place.
			CustomPreference.isPreferenceComplete = true;
			Cute.Toolbox.NetworkManager.Certification();
		}

		/// <summary>
		/// The public entry to the load chain: SetNetworkManager, then StartDownLoad, then the BGM
		/// callback, then LoadAssetBundles, then BuildFirstScene, then LoadComplete.
		/// </summary>
		public void InitGameSetting() {
			SetNetworkManager();
			this.WaitSetUp();
		}
		
		/// <summary>
		/// ゲームマネージャー作成
		/// </summary>
		private void InitGameManger() {
			// CreateIns has to run before any GetIns call. The sound manager is then prepared in
			// order: cue info first, then sound effects, then the BGM list.
			GameMgr.CreateIns();
			GameMgr.GetIns().CreateMgrIns(this.gameObject);
			GameMgr.GetIns().GetSoundMgrIns().SetCueInfo();
			GameMgr.GetIns().GetSoundMgrIns().AssignSe();
			GameMgr.GetIns().GetSoundMgrIns().CreateBGMList();

		}

		private void WaitSetUp() {				
			this.StartDownLoad();
		}
		
		private void StartDownLoad() {
			// Loading continues only when the home BGM load calls back.
			GameMgr.GetIns().GetSoundMgrIns().LoadBGM(Bgm.BGM_TYPE.HOME, () => {
				this.LoadAssetBundles(); //ダウンロード
			});	
		}

        /// <summary>
        /// Closes any open dialog without a selection and opens a single-button dialog. Its button
        /// sends CommonResetGame to the UI manager.
        /// </summary>
        private void errorCallBack()
        {
			UIManager.GetInstance().isErrorProc = false;
			var title = Data.SystemText.Get("System_0020");

			if( UIManager.GetInstance().NowOpenDialog != null )
				UIManager.GetInstance().NowOpenDialog.CloseWithoutSelect();

			var dialog = UIManager.GetInstance().CreateDialogClose(true);
			dialog.SetFadeButtonEnabled(false);
	        dialog.SetTitleLabel( title );
	        dialog.SetText( Data.SystemText.Get("System_0021"));
	        dialog.SetReturnMsg(UIManager.GetInstance().gameObject, "CommonResetGame", "", "", "");
	        dialog.SetButtonLayout( DialogBase.ButtonLayout.GrayBtn );
	        dialog.SetButtonText(Data.SystemText.Get("System_0006"));

			UIManager.GetInstance().isRetryProc = false;
             
            // ボタン押下待ち
			while( !UIManager.GetInstance().isErrorProc ) { return; }
            // リトライがOKエラーポップアップが開かれている場合は、
			if ( !UIManager.GetInstance().isRetryProc ){
				// リセットする。
				SoftwareReset.exec( null );
			}
        }

		/// <summary>
		/// Sets the network manager.
		/// </summary>
		private void SetNetworkManager() {
			//ネットワーク接続用マネージャーをキャッシュ
			if (this.networkManager == null) {
				// Cached on the first call; later calls keep the first reference.
				this.networkManager = Cute.Toolbox.NetworkManager;
			}
		}


		/// <summary>
		/// Every call makes fresh collections, so a repeated call replaces earlier results instead
		/// of adding to them.
		/// </summary>
		public void BuildFirstScene() {
			//デフォルトカードID（デッキ生成）
			m_DefaultChachedDeckList = new Dictionary<int, IList<int>>();
			
			m_DefaultClassList = new List<int>();
			m_DefaultDeckNameList = new List<string>();

			m_OwnCardList = new List<int>();
			m_UserOwnCardDataList = new Dictionary<int, int>();


			//エンブレム画像ロード
			PlayerStaticData.LoadUserEmblemTexture();
			//称号画像ロード
			PlayerStaticData.LoadUserDegreeTexture();
			//ランク画像ロード
			PlayerStaticData.LoadUserRankTexture();
			//国旗画像ロード
			PlayerStaticData.LoadUserCountryTexture();

			//カード所持リスト取得
			foreach (UserCard card in Data.Load.data.user_card_list) {
				// The first entry for each card id wins. For example, if card 100 is listed with
				// counts 2 and then 3, the owned count stays 2.
				if(!m_UserOwnCardDataList.ContainsKey(card.card_id)) {
					m_OwnCardList.Add(card.card_id);
					m_UserOwnCardDataList.Add(card.card_id, card.number);
				}
			}
			GameMgr.GetIns().GetDataMgrIns().SetUserOwnCardData(m_UserOwnCardDataList);
			GameMgr.GetIns().GetDataMgrIns().SetUserOwnCardIdList(m_OwnCardList);    

			//デフォルトデッキを先に用意してしまう

			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			dataMgr.m_DefaultDeckDataDict = new Dictionary<int, DeckData>();

			foreach (DefaultDeck defDeck in Data.Load.data.default_deck_list) {
				int defChara = defDeck.class_chara_id;
				m_DefaultClassList.Add(defChara);

				DeckData deckData = new DeckData();
				// The class chara id is used as both the deck id and the class id. An
				// is_available_deck value of 0 gives false, and any other value gives true.
				deckData.SetDeckID(defDeck.class_chara_id);
				deckData.SetDeckSleeveID(1);
				deckData.SetDeckName(Data.SystemText.Get("Card_0002"));
				deckData.SetDeckIsComplete(true);
				deckData.SetDeckIsAvailable(defDeck.is_available_deck == 0 ? false : true);
				deckData.SetDeckClassID(defDeck.class_chara_id);

				// Add throws if two default decks share a class chara id.
				dataMgr.m_DefaultDeckDataDict.Add(defDeck.class_chara_id, deckData);
				m_DefaultDeckList = new List<int>();

				if (defDeck.card_id_array.Length > 0)
				{
					for (int j = 0; j < defDeck.card_id_array.Length; j++)
					{
						m_DefaultDeckList.Add(defDeck.card_id_array[j]);
					}
				}
				else
				{
					// A default deck with no cards is stored in the cache as null, while ToList
					// below gives its DeckData an empty list.
					m_DefaultDeckList = null;
				}
				if (!m_DefaultChachedDeckList.ContainsKey(defChara)){
					m_DefaultChachedDeckList.Add(defChara, m_DefaultDeckList);
				}
				deckData.SetCardIdList(defDeck.card_id_array.ToList<int>());
			}


			// User decks go to the data manager before LoadComplete, which scans them.
			GameMgr.GetIns().GetDataMgrIns().SetCustomDeck(Data.Load.data.user_deck_list, true);

			this.LoadComplete();
		}

		/// <summary>
		/// Uses the first custom deck that has cards. The class id comes from that deck, and the
		/// skin id comes from the class parameters for that class. For example, if deck 0 is empty
		/// and deck 1 has class 3, then class 3 and class 3's skin are chosen.
		/// </summary>
		private void LoadComplete() {
			GameMgr.GetIns().GetDataMgrIns().SetDefaultCachedDeckList(m_DefaultChachedDeckList);
			GameMgr.GetIns().GetDataMgrIns().m_DefaultDeckIdList = m_DefaultClassList;

			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();

			bool cachechFind = false;
			for (int i = 0; i < dataMgr.GetCustomDeckNum(); i++) {
				var deck = dataMgr.GetCustomDeck_UsingOffset(i);
				if (deck.IsNoCard())
					continue;
				dataMgr.SetClassId(deck.GetDeckClassID());
				int classId = (dataMgr.GetClassCharaPrm()[deck.GetDeckClassID()].GetSkinId());
				
				dataMgr.SetSkinId(classId);
				dataMgr.SetCurrentDeckData(deck.GetCardIdList());
				cachechFind = true;

				break;
			}
			if (!cachechFind){
				// The fallback takes its class and skin from the default deck under key 1, which
				// throws if there is none. The card list comes from m_DefaultDeckList, the last
				// default deck read.
				dataMgr.SetClassId(dataMgr.m_DefaultDeckDataDict[1].GetDeckClassID());
				dataMgr.SetSkinId(dataMgr.m_DefaultDeckDataDict[1].GetDeckClassID());                
				dataMgr.SetCurrentDeckData(m_DefaultDeckList);
			}
			dataMgr.InitAllCard();
			dataMgr.InitAllSleeves();
			dataMgr.SetUserClanCardDict(m_OwnCardList);
			GameMgr.GetIns().BuildDeckData();

			// Set only after every step above has finished.
			Global.IS_LOAD_ALLDONE = true;
		}

		private void LoadAssetBundles() {
			GameMgr.GetIns().Init();
			// UnloadUnusedAssets runs asynchronously, and BuildFirstScene does not wait for it.
			Resources.UnloadUnusedAssets();
			BuildFirstScene();
		}

		//デッキ追加・更新リクエスト
		private void OnUpdateDeckRequestFinished(NetworkTask.ResultCode error) {
			// Runs LoadComplete again whatever the result code is.
			LoadComplete();
		}

		// Update is called once per frame
		private void Update () {
			// Forwards per-frame updates only once the game manager exists.
			if (GameMgr.GetIns() == null)
				return;
			GameMgr.GetIns ().Update();
		}
	}
}
