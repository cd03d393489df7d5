/*
 * The screen shown while waiting for a match. onOpen picks a Matching object from the current
 * battle type, fills in the player's emblem, title, name, class level and experience, and starts
 * an asynchronous load of the class character textures. StartMatching runs only after that load
 * finishes and the view scene reports ready; it passes the class, deck and default-deck flag to
 * the Matching object. Each frame, onMove polls that object. While data is not ready the cancel
 * button can show; once it is ready, the match label appears and a battle loading screen is
 * created. Rank battles also show either a promotion chart or a rank gauge.
 */
using UnityEngine;
using System.Collections.Generic;
using CutePackage = Cute;
using Wizard;

public class RankMatchUI : UIBase
{
	[SerializeField]
	private UIButton CancelButton;	// キャンセルボタン

	[SerializeField]
	private UILabel MatchLabel;	// マッチテキスト

	[SerializeField]
	private UITexture EmblemterTex;		// エンブレムテクスチャ
	[SerializeField]
	private UITexture DegreeTex;		// 称号テクスチャ

	[SerializeField]
	private UITexture CharacterTex;	// キャラクターテクスチャ
	[SerializeField]
	private UITexture CharacterShadowTex;	// キャラクター影テクスチャ
	[SerializeField]
	private UITexture CharacterNameTex;	// キャラクター名テクスチャ
	[SerializeField]
	private UITexture RankIconTex;		// ランクアイコンテクスチャ
	
	[SerializeField]
	private UILabel PlayerNameLabel;// プレイヤー名

	[SerializeField]
	private UILabel LevelLabel;		// プレイヤーレベル
	[SerializeField]
	private UILabel NextExpLabel;	// 次の経験値
	[SerializeField]
    private UIProgressBar ExpGage;		// 経験値ゲージ
    
    [SerializeField]
    private UILabel TitleLabel; // タイトルラベル

	//==============================================.
    //	マッチング処理.
	private Matching m_Matching;

	[SerializeField]
	private GameObject PlayerStatusObj;			// プレイヤーステータス親オブジェクト
	[SerializeField]
	private RankMatchUI_RankGage rankGageObj;	// ランクゲージオブジェクト
	[SerializeField]
	private RankMatchUI_RankUp rankUpObj;		// ランク昇格オブジェクト
	[SerializeField]
	private UILabel rankUpInfo;					// ランク昇格時の情報

	/// <summary>
	/// Filled by index in onFirstStart, so each label's position in this array decides which system
	/// text it shows.
	/// </summary>
	[SerializeField]	//ラベル.
	private UILabel[] Labels;

	//画面表示用.
	private LoadingInScene	m_loading;

	//ロード用リスト.
	private List<string> m_LoadList = new List<string>();

	public override void onFirstStart()
	{
		base.onFirstStart();
		//ラベル表示テキスト取得.
		SystemText systemText = Data.SystemText;
		string[] keys = new string[]
		{
			"Common_0005",	// マッチ中
			"Battle_0205",	// もう一体のキャラを選んで戦おう！
		};
		// Stops at the shorter of the two arrays. Labels beyond the key count keep their text, and
		// keys beyond the label count are ignored.
		for (int i = 0; i < Mathf.Min(Labels.Length, keys.Length); i++)
		{
			Labels[i].text = systemText.Get(keys[i]);
		}
	}

	public override void onMove()
	{
		base.onMove();

	//==============================================.
		//マッチング中の処理.

		if (m_Matching != null)
		{
			//マッチングデータ取得準備が出来ているか.
			bool isDataReady = m_Matching.getMatchingDataReady();
			// The cancel button is switched only when the mode allows it. Otherwise the state set
			// in onOpen is left alone.
			if (m_Matching.isCancelButtonDisp)
			{
				CancelButton.gameObject.SetActive(!isDataReady);	//キャンセル.
			}
			MatchLabel.gameObject.SetActive(isDataReady);		//マッチング.

			//プログレスバーを動かすか.
			if (isDataReady)
			{
				//ローディング画面が無ければ作成.
				if (!m_loading)
				{
					m_loading = UIManager.GetInstance().createInSceneLoadingBattle(false);
				}
				if (m_loading.ProgressObj)
				{
					//プログレスが100パーセントになったか.
					if (m_loading.ProgressObj.CurrentProgress >= 1f)
					{
						m_loading.ProgressObj.setLoadingComment(Data.SystemText.Get("Battle_0408"));
						m_loading.ProgressObj.setParLabelActive(false);
					}
					else
					{
						m_loading.ProgressObj.setLoadingComment(Data.SystemText.Get("System_0001"));
						m_loading.ProgressObj.setParLabelActive(true);
					}
				}
			}
		}
	}

	// オープン
	protected override void onOpen()
	{
		// ランク情報を取得
		RankInfo nextRankInfo = Data.Load.data.rank_info_list[PlayerStaticData.UserRank - 1];
		
		// ランク情報表示
		this.rankUpInfo.text = Data.SystemText.Get("Battle_0415",
			new string[] { nextRankInfo.match_count.ToString(), nextRankInfo.necessary_win.ToString() });

		this.CancelButton.gameObject.SetActive(true);
		this.MatchLabel.gameObject.SetActive(false);
	//==============================================.
		
		//プレイヤーキャラクター情報を取得.
		int nowClassChara	= GameMgr.GetIns().GetDataMgrIns().GetClassId();
		// These three values are captured now and used later by the load callback when matching
		// starts.
		int seldeckId		= GameMgr.GetIns().GetDataMgrIns().GetSelectDeckId();
		bool defDeck		= GameMgr.GetIns().GetDataMgrIns().GetSelectDefDeck();
		
		// Chooses the matching strategy before base.onOpen runs. PRACTICE, and any type not
		// listed, leaves m_Matching unset.
		switch(GameMgr.GetIns().GetDataMgrIns().m_BattleType)
		{
			case DataMgr.BattleType.FREEBATTLE:
				m_Matching = new Matching_Free(this);
				break;
			case DataMgr.BattleType.RANKBATTLE:
				m_Matching = new Matching_RankMatch(this);
				break;
			case DataMgr.BattleType.PRACTICE:
				break;
			case DataMgr.BattleType.TWO_PICK:
				m_Matching = new Matching_TwoPick(this);
				break;
			case DataMgr.BattleType.ROOMBATTLE:
				m_Matching = new Matching_Room(this);
				break;
		}

		base.onOpen();

		// エンブレムテクスチャを取り付ける
		PlayerStaticData.AttachUserEmblemTexture(EmblemterTex, PlayerStaticData.EmblemTexSize._256_256);

		// 称号テクスチャを取り付ける
		PlayerStaticData.AttachUserDegreeTexture(DegreeTex, PlayerStaticData.DegreeTexSize._512_128);

		// プレイヤー名
		PlayerNameLabel.text = PlayerStaticData.UserName;
		
		// キャラクターのテクスチャを読み込んで設定する
		CutePackage.ResourcesManager res = Cute.Toolbox.ResourcesManager;
		
		int skinId = GameMgr.GetIns().GetDataMgrIns().GetSkinId();
		// ToString("00") pads the skin id to two digits, so 7 becomes "07". Paths built here with
		// false are the ones downloaded as a group. The callback rebuilds each path with true
		// before calling LoadObject.
		m_LoadList.Add(res.GetAssetTypePath(skinId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, false));
		m_LoadList.Add(res.GetAssetTypePath(skinId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaShadowResult, false));
		m_LoadList.Add(res.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, false));
		m_LoadList.Add(res.GetAssetTypePath(skinId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, false));

		//共通影素材.
		m_LoadList.Add(res.GetAssetTypePath("class_shadow_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, false));

		// Everything that needs the loaded textures runs inside this callback, including the start
		// of matching. Matching therefore waits for the character art.
		StartCoroutine(res.LoadAssetGroupAsync(m_LoadList, () =>
		{
			//影素材取得.
			CharacterShadowTex.material = res.LoadObject(res.GetAssetTypePath("class_shadow_common", Cute.ResourcesManager.AssetLoadPathType.ClassCharaMaterialMain, true), true) as Material;

			Texture2D charaBase = res.LoadObject(res.GetAssetTypePath(skinId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaBase, true), true) as Texture2D;
			Texture2D charaShadow = res.LoadObject(res.GetAssetTypePath(skinId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaShadowResult, true), true) as Texture2D;
			CharacterTex.mainTexture = charaBase;
			CharacterTex.material = null;
			// Uses the shared shadow material assigned at the top of this callback. The shadow
			// texture goes onto that material, not into mainTexture, so the material must be
			// assigned first.
			CharacterShadowTex.material.SetTexture("_MainTex", charaShadow);
			CharacterNameTex.mainTexture = res.LoadObject(res.GetAssetTypePath(DataMgr.GetNameTextureName(skinId), Cute.ResourcesManager.AssetLoadPathType.ClassCharaName, true), true) as Texture2D;
			RankIconTex.mainTexture = res.LoadObject(res.GetAssetTypePath(skinId.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.ClassCharaIconLevel, true), true) as Texture2D;

			// Switching each widget off and on again re-runs its OnDisable and OnEnable after its
			// texture and material were swapped.
			CharacterTex.gameObject.SetActive(false);
			CharacterTex.gameObject.SetActive(true);
			CharacterShadowTex.gameObject.SetActive(false);
			CharacterShadowTex.gameObject.SetActive(true);

			// StartMatching is deferred until the view scene signals ready.
			UIManager.GetInstance().OnReadyViewScene(true, () => { this.StartMatching(nowClassChara, seldeckId, defDeck); });
		}, true));
		
		// キャンセルボタンイベント登録
		this.CancelButton.onClick.Clear();
		this.CancelButton.onClick.Add(new EventDelegate(() =>	//キャンセル.
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL_TRANS);
			// Cancelling is handed to the matching object.
			m_Matching.QuitMatching();
		}));
		// Replaces the earlier SetActive(true) with the setting of the current mode.
		this.CancelButton.gameObject.SetActive(m_Matching.isCancelButtonDisp);

		// ユーザーの経験値データを取得する
		UIManager.CharaExps exps = UIManager.GetInstance().GetClassCharaExps(nowClassChara);

		// 経験値とレベルを更新
		this.NextExpLabel.text = exps.ExpRequiredInLvUp.ToString();
		this.LevelLabel.text = exps.ClassLv.ToString();
		// ExpRatioInCurrentLv drives the progress bar, which is read as a fraction of the current
		// level.
		this.ExpGage.value = exps.ExpRatioInCurrentLv;

		// ランクゲージ、ランクアップ、非表示
		this.rankGageObj.gameObject.SetActive(false);
		// Both panels start hidden. Only the rank battle branch below turns one of them back on.
		this.rankUpObj.gameObject.SetActive(false);
		
		// モード応じてUIを調整
		SystemText systemText = Data.SystemText;
		// Sets the title and layout per mode. Free and room battles put the status block at y 0,
		// rank and two-pick battles at y 145, and PRACTICE changes neither.
		switch (GameMgr.GetIns().GetDataMgrIns().m_BattleType)
		{
			// フリーバトル
			case DataMgr.BattleType.FREEBATTLE:
				this.TitleLabel.text = systemText.Get("Battle_0001");
				this.PlayerStatusObj.transform.localPosition = new Vector3(13f, 0f, 0f);
				break;
			// ランクマッチ
			case DataMgr.BattleType.RANKBATTLE:
				//タイトルテキスト.
				this.TitleLabel.text = systemText.Get("Battle_0002");
				// プレイヤー情報とゲージとランクの場所を調整
				this.PlayerStatusObj.transform.localPosition = new Vector3(13f, 145f, 0f);

				// The promotion flag decides between the promotion chart and the ordinary rank
				// gauge. Each panel loads its own icon in a coroutine.
				if (PlayerStaticData.UserPromotionFlag)
				{
					// ランク昇格をするので、ランク昇格演出を表示する
					this.rankUpObj.gameObject.SetActive(true);
					base.StartCoroutine(this.rankUpObj.UpdateStatusWithLoad());
				}
				else
				{
					// 通常ランクアップなので、ランクゲージを表示する
					this.rankGageObj.gameObject.SetActive(true);
					base.StartCoroutine(this.rankGageObj.UpdateStatusWithLoad());
				}
				break;
			case DataMgr.BattleType.TWO_PICK:
				//タイトルテキスト.
				this.TitleLabel.text = systemText.Get("Battle_0004");
				// プレイヤー情報とゲージとランクの場所を調整
				this.PlayerStatusObj.transform.localPosition = new Vector3(13f, 145f, 0f);
				break;
			// ルームバトル
			case DataMgr.BattleType.ROOMBATTLE:
				this.TitleLabel.text = systemText.Get("Battle_0003");
				this.PlayerStatusObj.transform.localPosition = new Vector3(13f, 0f, 0f);
				break;
		}
	}

	//マッチング開始.
	private void StartMatching(int nowClassChara, int seldeckId, bool defDeck)
	{
		// Shows the matching loading screen and closes the in-scene loading before FirstSetting
		// begins the actual matching.
		UIManager.GetInstance().createInSceneLoadingMatching(true, true);
		UIManager.GetInstance().closeInSceneLoading(true);

		//終わったので、マッチング開始.
		m_Matching.FirstSetting(nowClassChara, seldeckId, defDeck);
	}
}
