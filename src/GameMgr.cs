/*
 * Holds the single game-wide manager instance. CreateIns builds it and publishes it to
 * ToolboxGame.GameManager, then CreateMgrIns builds the subsystem managers and network tasks that
 * the rest of the game reaches through static or instance getters. The replay, watch and network
 * flags are set first and then read by CreateBattleMgr to pick which battle manager to build.
 * DestroyBattleManagements clears that manager so another can be created. Update drives input and
 * effects each frame, and ScreenAspect feeds the field-of-view choice.
 */
#define USE_DBGSYS

using UnityEngine;
using System;
using Wizard;
using static Cute.Toolbox;

public class GameMgr
{

	private SoundMgr m_SoundMgrIns;
	private DataMgr m_DataMgrIns;
	private GameObjMgr m_GameObjMgrIns;
	private PrefabMgr m_PrefabMgrIns;
	private InputMgr m_InputMgrIns;
	private EffectMgr m_EffectMgrIns;
	private JsonMgr m_JsonMgrIns;

	//通信タスク
	private Wizard.MyPageTask	m_MyPageTask;
	private Wizard.MailTopTask  m_MailTopTask;
	private Wizard.PackInfoTask m_PackInfoTask;
	private Wizard.DeckUpdateTask m_DeckUpdateTask;
	private Wizard.QuestInfoTask m_QuestInfoTask;
	private Wizard.PackOpenTask m_PackOpenTask;
	private Wizard.CardDestructTask m_CardDestructTask;
	private Wizard.CardCreateTask m_CardCreateTask;
	private Wizard.DeckInfoTask m_DeckInfoTask;
	private Wizard.MissionInfoTask _missionInfoTask;

	//Viewer_Id
	private int m_Viewer_Id = 0;	//端末に依存するViewer_Id

	//gameobject
	public GameObject m_GameManagerObj;

	// ネットワークバトル or デバッグバトル
	public bool m_isNetworkBattle = false;
	// Watch / replay / admin-watcher state, set by the watch and replay entry points
	public bool IsWatchBattle { get; set; }
	public bool IsReplayBattle { get; set; }
	public bool IsAdmin { get; set; }
	// the running replay (ReplayDialogContent starts it, NetworkReplayBattleMgr disposes it)
	public Wizard.Replay.ReplayController _ReplayControl;
	/// <summary>
	/// Clears the controller and the replay flag together, so CreateBattleMgr stops choosing the
	/// replay manager afterward.
	/// </summary>
	public void DisposeReplayControl() { _ReplayControl = null; IsReplayBattle = false; }
	// the user info of a watched or replayed battle (both players' info dictionaries, decks, turn order)
	private readonly NetworkUserInfoData _networkUserInfoData = new NetworkUserInfoData();
	public NetworkUserInfoData GetNetworkUserInfoData() { return _networkUserInfoData; }
	/// <summary>
	/// A null dictionary is replaced by an empty one, so SelfInfo never becomes null through this
	/// setter; SettingOpponentInfo does the same for OppoInfo.
	/// </summary>
	public void SettingSelfInfo(System.Collections.Generic.Dictionary<string, object> info) { _networkUserInfoData.SelfInfo = info ?? new System.Collections.Generic.Dictionary<string, object>(); }
	public void SettingOpponentInfo(System.Collections.Generic.Dictionary<string, object> info) { _networkUserInfoData.OppoInfo = info ?? new System.Collections.Generic.Dictionary<string, object>(); }

	//運営からのお知らせ受信時刻
	public System.DateTime AnnounceTime;

	//バトルシステム
	private BattleMgrBase m_BattleMgrIns;
	public BattleControl	m_BattleCtrlIns  = null;

	private GameMgr() 
	{
		DebugManager.Log ("CreateGameMgr");
	}

	/// <summary>
	/// Set only by CreateIns and cleared by Destroy. Every static accessor below dereferences it,
	/// so those accessors throw NullReferenceException before CreateIns or after Destroy.
	/// </summary>
	static GameMgr m_Ins = null;

	public int m_CrystalCount { get; set; }
	public int m_RedEtherCount { get; set; }

	~GameMgr()
	{
		DebugManager.Log("DestroyGameMgr");
	}

	public static void CreateIns() 
	{
		GameMgr.m_Ins = new GameMgr();

		ToolboxGame.GameManager = m_Ins;
	}
	
	public static void Destroy() 
	{
		// Clears only the static reference; the ToolboxGame.GameManager assignment made in
		// CreateIns is left as it was.
		m_Ins = null;
	}
	
	/// <summary>
	/// Order matters here. m_GameManagerObj and the PrefabMgr must exist before CreateUIContainer,
	/// which reaches them through the static instance, so CreateIns must have registered this same
	/// object. EffectMgr must also exist before InitTouchEffect runs.
	/// </summary>
	public void CreateMgrIns(UnityEngine.GameObject gameobj) 
	{
		m_GameManagerObj 	= gameobj;
		m_GameObjMgrIns 	= new GameObjMgr(gameobj);
		m_PrefabMgrIns 		= new PrefabMgr();
		m_DataMgrIns 		= new DataMgr();
		m_JsonMgrIns 		= new JsonMgr();
		m_SoundMgrIns 		= new SoundMgr();
		m_InputMgrIns 		= new InputMgr();
		m_EffectMgrIns 		= new EffectMgr();
		
		// 通信タスクの生成
		m_MyPageTask = new Wizard.MyPageTask();
		m_MailTopTask = new Wizard.MailTopTask ();
		m_PackInfoTask = new Wizard.PackInfoTask ();
		m_DeckUpdateTask = new Wizard.DeckUpdateTask ();
		m_CardDestructTask = new Wizard.CardDestructTask ();
		m_CardCreateTask = new Wizard.CardCreateTask ();
		m_DeckInfoTask = new Wizard.DeckInfoTask ();
		m_QuestInfoTask = new Wizard.QuestInfoTask ();
		m_PackOpenTask = new Wizard.PackOpenTask ();
		_missionInfoTask = new Wizard.MissionInfoTask ();

		m_GameObjMgrIns.CreateUIContainer ();
		InitTouchEffect ();
	    // Stored as height over width, for example 1080/1920 = 0.5625. The field's default of 0.5
	    // holds until this runs.
	    ScreenAspect = (float)Screen.height/(float)Screen.width;
	}

	// 画面サイズに応じて、FieldOfViewを切り替える
	// 処理が複雑になるのを避けるため、GameMgrで判定し、Task、Panelに判定結果を分け与える設計
	public int GetFieldOfView()
	{
		// アスペクト比が1.4以上であれば、ワイド端末(1.77、1.6など)のFOV値で、1.33~1.39の端末は通常のFOV値を返す
		return (ScreenAspect < 0.7f)? Global.WideFieldOfView : Global.NormalFieldOfView;	
	}

	// A window's new aspect ratio (width / height) for the field of view choice above.
	public void ChangeAspectRatio(float aspectRatio)
	{
		// Takes width over height and stores the reciprocal, so GetFieldOfView keeps comparing
		// height over width. A ratio of 16/9 gives 0.5625, below 0.7, so the wide value is used;
		// 4/3 gives 0.75, so the normal value is used.
		ScreenAspect = 1f / aspectRatio;
	}

	/// <summary>
	/// Needs CreateMgrIns first, since m_DataMgrIns is null until then.
	/// </summary>
	public void BuildDeckData()
	{
		//デッキ構築
		m_DataMgrIns.Load();
	}

	public void DestroyBattleManagements()
	{
		// サブシステム
		m_BattleMgrIns = null;
	}
	
	public void InitTouchEffect()
	{	
		m_EffectMgrIns.InitTouchEffect();
	}
	
	public void Init()
	{
		m_EffectMgrIns.InitCommonEffect("Json/EffectData", false, false, false, null);
	}
	
	/// <summary>
	/// Input is updated before effects each frame.
	/// </summary>
	public void Update() 
	{
		m_InputMgrIns.Update();
		m_EffectMgrIns.Update();
	}

	// バトルシステム
	// シングル or ネットワーク選択で変わってくる
	public float ScreenAspect = 0.5f;
	/// <summary>
	/// Builds a manager only when none exists; otherwise it warns and keeps the current one, so
	/// DestroyBattleManagements must run between battles. Flags are checked in the order replay,
	/// watch, network, so a replay with IsWatchBattle also set still gets the replay manager. Only
	/// the network and single modes pass a recovery file name; replay and watch pass null.
	/// </summary>
	public void CreateBattleMgr()
	{
		if (m_BattleMgrIns != null)
		{
			DebugManager.LogWarning("BattleMgr is already created.");
			return;
		}

		if(IsReplayBattle)
		{
			m_BattleMgrIns = new NetworkReplayBattleMgr(new Wizard.BattleMgr.NetworkBattleMgrContentsCreator(null));
		}
		else if(IsWatchBattle)
		{
			m_BattleMgrIns = new NetworkWatchBattleMgr(new Wizard.BattleMgr.NetworkBattleMgrContentsCreator(null));
		}
		else if(m_isNetworkBattle)
		{
			m_BattleMgrIns = new NetworkBattleMgr(new Wizard.BattleMgr.NetworkBattleMgrContentsCreator(Wizard.Battle.Recovery.RecoveryRecoerdManager.DEFAULT_RECOVERY_NETWORK_FILE_NAME));
		}
		else
		{
			m_BattleMgrIns = new SingleBattleMgr(new Wizard.BattleMgr.StandardBattleMgrContentsCreator(Wizard.Battle.Recovery.RecoveryRecoerdManager.DEFAULT_RECOVERY_SINGLE_FILE_NAME));
		}
	}

	/// <summary>
	/// Unlike CreateBattleMgr, this replaces any existing manager without a check and passes no
	/// recovery file name.
	/// </summary>
	public void CreateDebugBattleMgr()
	{
		m_BattleMgrIns = new SingleBattleMgr(new Wizard.BattleMgr.StandardBattleMgrContentsCreator(null));
	}

	/// <summary>
	/// Also skips the existing-manager check that CreateBattleMgr makes.
	/// </summary>
	public void SetBattleMgr(BattleMgrBase battleMgr)
	{
		m_BattleMgrIns = battleMgr;
	}
	
	public void SetViewerID(int viewerid)
	{
		m_Viewer_Id = viewerid;
	}
	
	public int GetViewerID()
	{
		return m_Viewer_Id;	
	}
	
	public Wizard.MailTopTask GetMailTopTask()
	{
		return m_MailTopTask;	
	}
	
	public Wizard.PackInfoTask GetPackInfoTask()
	{
		return m_PackInfoTask;	
	}
	
	public Wizard.MyPageTask GetMyPageTask()
	{
		return m_MyPageTask;	
	}
	
	public Wizard.DeckUpdateTask GetDeckUpdateTask()
	{
		return m_DeckUpdateTask;	
	}
	
	public Wizard.CardDestructTask GetCardDestructTask()
	{
		return m_CardDestructTask;	
	}
	
	public Wizard.CardCreateTask GetCardCreateTask()
	{
		return m_CardCreateTask;	
	}
	
	public Wizard.DeckInfoTask GetDeckInfoTask()
	{
		return m_DeckInfoTask;	
	}
	
	public Wizard.QuestInfoTask GetQuestInfoTask()
	{
		return m_QuestInfoTask;	
	}
	
	public Wizard.PackOpenTask GetPackOpenTask()
	{
		return m_PackOpenTask;	
	}
	
	public Wizard.MissionInfoTask GetMissionInfoTask()
	{
		return _missionInfoTask;
	}
	
	public static GameMgr GetIns() 
	{
		return GameMgr.m_Ins;
	}
	
	public 	DataMgr GetDataMgrIns()
	{
		return m_DataMgrIns;
	}

	public static SoundMgr SoundMgrIns() 
	{
		return GameMgr.m_Ins.m_SoundMgrIns;
	}

	public static GameObjMgr GameObjMgrIns() 
	{
		return GameMgr.m_Ins.m_GameObjMgrIns;
	}
	
	public static PrefabMgr PrefabMgrIns() 
	{
		return GameMgr.m_Ins.m_PrefabMgrIns;
	}
	public static InputMgr InputMgrIns() 
	{
		return GameMgr.m_Ins.m_InputMgrIns;
	}
	public static EffectMgr EffectMgrIns() 
	{
		return GameMgr.m_Ins.m_EffectMgrIns;
	}
	public static JsonMgr JsonMgrIns()
	{
		return GameMgr.m_Ins.m_JsonMgrIns;
	}

	public SoundMgr GetSoundMgrIns() 
	{
		return m_SoundMgrIns;
	}
	
	public static DataMgr DataMgrIns() 
	{
		return GameMgr.m_Ins.m_DataMgrIns;
	}
	
	public GameObjMgr GetGameObjMgrIns() 
	{
		return m_GameObjMgrIns;
	}
	
	public PrefabMgr GetPrefabMgrIns() 
	{
		return m_PrefabMgrIns;
	}
	
	public InputMgr GetInputMgrIns() 
	{
		return m_InputMgrIns;
	}
	
	public EffectMgr GetEffectMgrIns() 
	{
		return m_EffectMgrIns;
	}

	public BattleControl GetBattleCtrlIns()
	{
		return m_BattleCtrlIns;
	}
	
	[Obsolete]
	public OldTouchControl GetTouchCtrlIns()
	{
		// Reads the touch control through BattleMgrBase.GetIns(), not through the m_BattleMgrIns
		// field here.
		return BattleMgrBase.GetIns().TouchControl;
	}

	ShaderLevelMgr m_ShaderLevelMgr;

	public ShaderLevelMgr GetShaderLevelMgr()
	{
		// Searches the scene by name on every call instead of reusing the cached field. If no
		// object has that name, Find returns null and the GetComponent call throws.
		m_ShaderLevelMgr = GameObject.Find("_ShaderLevelMgr").GetComponent<ShaderLevelMgr>();
		return m_ShaderLevelMgr;
	}

	public JsonMgr GetJsonMgrIns()
	{
		return m_JsonMgrIns;
	}

}
