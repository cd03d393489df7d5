/*
 * Keeps one singleton battle log: SetUp builds the log window and its toggle button, and ShowLog
 * and HideLog open and close it. Entries are gathered in windows. A SaveBefore... call opens
 * _reactiveLogList, CreateSkill... methods append one header per affected card while it is open,
 * and the matching Create... call hands the list to ObjectOblate. That call stacks the entries
 * above an underline in one numbered GameObject added to the log table, then the list is nulled.
 * War logs reserve two placeholders at save time, replaced by attacker and defender headers on
 * creation so they come before any skill entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Wizard.Battle.View.Vfx;
using Cute;
using Wizard;

namespace Wizard.Battle.UI
{
	/// <summary>
	/// ログを管理するクラス。バトルの進行に合わせたログの生成、削除、開閉処理を行う。
	/// </summary>
	public class BattleLogManager {

		private GameObject _battleLog;
		private UIPanel _mainPanel;
		private Transform _parent;
		private BattleMgrBase _battleMgr;
		private OperateMgr _operateMgr;
		private BattlePlayer _battlePlayer;
		private UITable _logTable;
		private UIScrollView _scrollView;
		private UIButton _closeButton;
		//このヘッダーリストはBattleLogManagerのセットアップで一回だけ呼ばれるべき
		private List<BattleLogHeaderBase> _HeaderList;
		//生成したオブジェクトを管理するリスト
		private List<GameObject> _Oblatelist;
		/// <summary>
		/// The open entry list; null means no log window is open, and the CreateSkill... methods
		/// then do nothing.
		/// </summary>
		private List<GameObject> _reactiveLogList;
		/// <summary>
		/// Placeholder objects made by SaveBeforeWarActionLog, destroyed oldest first as
		/// CreateWarActionLog replaces them.
		/// </summary>
		private List<GameObject> _DammyList;
		private UnityEngine.Object _underLine;
		/// <summary>
		/// Prefabs loaded once in SetUp and instantiated for each new oblate or buff entry.
		/// </summary>
		private UnityEngine.Object _buffTemplate;
		private UIButton _backGround;
		/// <summary>
		/// Cards captured by SaveBeforeWarActionLog; CreateWarActionLog builds its headers from
		/// these saved cards and passes its own arguments to SettingWarLog.
		/// </summary>
		private WarPair _warPair;
		public GameObject _battleLogButton { get; private set; }
		private static BattleLogManager _instance;
		/// <summary>
		/// Resting position of the main panel, taken in SetUp and restored by ShowLog before each
		/// slide-in.
		/// </summary>
		private Vector3 _mainPanelPos;
		/// <summary>
		/// Invisible dialog opened alongside the log; closing it by any route runs HideLog.
		/// </summary>
		private DialogBase _dummyDialog;
		private BattleLogManager()
		{
		}
		/// <summary>
		/// Created lazily on first call; the constructor is private, so this is the only way to
		/// obtain the manager.
		/// </summary>
		public static BattleLogManager GetInstance()
		{
			if(_instance == null) {
				_instance = new BattleLogManager();
			}
			return _instance;
		}
		/// <summary>
		/// 最初(バトルの開始直後)に一回だけ呼ばれる
		/// </summary>
		public void SetUp(Transform parent, BattleMgrBase battleMgr, OperateMgr operateMgr, BattlePlayer battlePlayer)
		{
			//ここは<>でテンプレートを指定する。
			List<GameObject> list = new List<GameObject>();
			//ここでいろんな情報を初期化
			this._parent = parent;
			// Every other method reads fields set here, so SetUp has to run before any of them.
			this._battleMgr = battleMgr;
			this._operateMgr = operateMgr;
			this._battlePlayer = battlePlayer;
			_HeaderList = new List<BattleLogHeaderBase>();
			_Oblatelist = new List<GameObject>();
			_DammyList = new List<GameObject>();
			//ここでコンスト的に修飾を行うオブジェクトを初期化。
			_underLine = Resources.Load("Prefab/UI/Log/UnderLine");
			_buffTemplate = Resources.Load("Prefab/UI/Log/BuffTemplate");
			//各種オブジェクトの初期化
			_battleLog = (GameObject) GameObject.Instantiate(Resources.Load("Prefab/UI/Log/BattleLog"));
			_battleLog.transform.parent = _parent;
			_battleLog.transform.localScale = new Vector3(1, 1, 1);
			this._mainPanel = _battleLog.transform.FindChild("MainPanel").gameObject.GetComponent<UIPanel>();
			this._scrollView = _mainPanel.transform.FindChild("Scroll View").gameObject.GetComponent<UIScrollView>();
			this._logTable = _scrollView.gameObject.transform.FindChild("Table").gameObject.GetComponent<UITable>();
			// The sort delegate parses compared objects' names with int.Parse, so children of the
			// table need numeric names; ObjectOblate names each oblate after the count of oblates
			// already made (0, 1, 2 ...).
			this._logTable.onCustomSort = delegate (Transform a, Transform b) {
			//sort the oblates depend on the name
			return a.GetSiblingIndex().CompareTo(int.Parse(b.gameObject.name));
			};
			this._closeButton = _mainPanel.transform.FindChild("CloseButton").gameObject.GetComponent<UIButton>();
			this._backGround = _battleLog.transform.FindChild("BG").gameObject.GetComponent<UIButton>();
			// Title text comes from SystemText key "Battle_0442".
			_mainPanel.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = Wizard.Data.SystemText.Get("Battle_0442");
			//起動時はオフにしておく
			_battleLog.SetActive(false);
			// The toggle button is instantiated beside the log and also starts inactive;
			// ToggleButton or HideLog makes it visible.
			this._battleLogButton = (GameObject) GameObject.Instantiate(Resources.Load("Prefab/UI/Log/BattleLogBtn"));
			_battleLogButton.SetActive(false);
			this._battleLogButton.transform.parent = this._parent;
			this._battleLogButton.transform.localScale = new Vector3(1, 1, 1);
			_mainPanelPos = _mainPanel.transform.localPosition;
			//attach the object to the atlas
			list.Add(_battleLog);
			list.Add(_battleLogButton);
			// Both roots are passed together so UIManager attaches atlases to the log and the
			// button in one call.
			UIManager.GetInstance().AttachAtlas(list, null);
			//add the onclick callback
			_battleLogButton.transform.FindChild("Btn").gameObject.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
				ShowLog();
			}));
			_closeButton.onClick.Add(new EventDelegate(delegate ()
			{
				HideLog();
			}));
			_backGround.onClick.Add(new EventDelegate(delegate ()
			{
				HideLog();
			}));
		}
		//ログボタンの存在の可否を設定する
		public void ToggleButton(bool isShown) {
			//ここに、ログボタンを消す処理を記述する
			_battleLogButton.gameObject.SetActive(isShown);
		}
		private void ShowLog()
		{
			// Created on first show and again after each HideLog, which destroys it; it stays
			// inactive with no back view or close sound.
			if (_dummyDialog == null)
			{
				_dummyDialog = UIManager.GetInstance().CreateDialogClose(false);
				_dummyDialog.gameObject.SetActive(false);
				_dummyDialog.InactiveBackView();
				_dummyDialog.CloseSe = Se.TYPE.NONE;
				_dummyDialog.OnCloseStart += delegate ()
				{
					this.HideLog();
				};
			}
			// Steps in order: detail panel hidden, log button hidden, decide sound played, board
			// touch disabled, then the log activated.
			_battlePlayer.PlayerBattleView.HideDetailPanel();
			this._battleLogButton.gameObject.SetActive(false);
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
				_battlePlayer.PlayerBattleView.SetTouchable(false);
				this._battleLog.SetActive(true);
				// Reposition and ResetPosition run after activation so the table lays out entries
				// added while the log was closed and the scroll position is reset.
				_logTable.Reposition();
				_scrollView.ResetPosition();
				//リフレッシュすると見栄えがよくなるはず
				_mainPanel.alpha = 0;
				TweenAlpha.Begin(_mainPanel.gameObject, 0.3f, 1);
				// The position is reset before MoveFrom so the slide always ends at the resting
				// position, even if an earlier tween was stopped partway; the panel rises 5 units
				// over 0.3 s while fading in.
				_mainPanel.transform.localPosition = _mainPanelPos;
				iTween.MoveFrom(_mainPanel.gameObject, iTween.Hash("y", _mainPanelPos.y - 5, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));

		}
		public void HideLog() {
			if (_dummyDialog != null)
			{
				// The field is cleared before CloseWithoutSelect. If closing raises OnCloseStart
				// and re-enters HideLog, the nested call then skips this branch instead of closing
				// and destroying the dialog a second time.
				DialogBase dummyDialog = _dummyDialog;
				_dummyDialog = null;
				dummyDialog.CloseWithoutSelect();
				GameObject.Destroy(dummyDialog.gameObject);
			}
			// Stops any running slide so it cannot move the panel after it is hidden.
			iTween.Stop(_mainPanel.gameObject);
				_battlePlayer.PlayerBattleView.SetTouchable(true);
				_battlePlayer.PlayerBattleView.HideDetailPanel();
				// The cancel sound plays only if the log is still active, so repeat calls on a
				// hidden log stay silent.
				if (this._battleLog.activeSelf)
				{
					GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_CANCEL);
				}
				this._battleLog.SetActive(false);
				// Hiding the log always re-shows the log button, even if ToggleButton had hidden
				// it.
				this._battleLogButton.gameObject.SetActive(true);
		}

		//----各Actionに対応してヘッダーとフッター生成を行う。
		/// <summary>
		/// カード着地前・行動可能状態に移行した弱
		/// </summary>
		/// <param name="card">Card.</param>
		public void SaveBeforePlayActionLog(BattleCardBase card, bool IsEvolution = false) {
			// Opens a new window, replacing any list still open; the played card's header becomes
			// its first entry, so skill entries added afterwards stack below it.
			_reactiveLogList = new List<GameObject>();
			BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, card, _battleMgr, _operateMgr, _battlePlayer);
			header.SettingPlayLog(IsEvolution);
			_HeaderList.Add(header);
			_reactiveLogList.Add(header._logEntryTemplate.gameObject);
		}
		public VfxBase CreatePlayActionlog() {
			//オブジェクトを生成して管理リストに追加、テーブルの再配置とオブジェクトリストの初期化
			GameObject oblate = ObjectOblate(_reactiveLogList);
			if (oblate == null) {
				_reactiveLogList = null;
				return NullVfx.GetInstance();
			}
			oblate.transform.parent = _logTable.gameObject.transform;
			oblate.transform.localScale = new Vector3(1, 1, 1);
			_Oblatelist.Add(oblate);
			_logTable.Reposition();
			_reactiveLogList = null;
			return NullVfx.GetInstance();
		}
		/// <summary>
		/// 着地前・バトル発火前
		/// </summary>
		/// <returns>The war action log.</returns>
		/// <param name="attackCard">Attack card.</param>
		/// <param name="attackedCard">Attacked card.</param>
		public VfxBase SaveBeforeWarActionLog(BattleCardBase attackCard, BattleCardBase attackedCard) {
			// A war log always starts a fresh window; entries still in an open list are no longer
			// referenced by it.
			_reactiveLogList = null;
			_reactiveLogList = new List<GameObject>();
			_warPair = new WarPair(attackCard, attackedCard);
			// Two placeholders hold the first two slots; they are named "dummy1" and "dummy2"
			// because CreateWarActionLog finds them by name.
			GameObject dummy1 = new GameObject("dummy1");
			GameObject dummy2 = new GameObject("dummy2");
			_reactiveLogList.Add(dummy1);
			_reactiveLogList.Add(dummy2);
			_DammyList.Add(dummy1);
			_DammyList.Add(dummy2);
			return NullVfx.GetInstance();
		}

		public VfxBase CreateWarActionLog(BattleCardBase attackCard, BattleCardBase attackedCard) {
			// Without a prior SaveBeforeWarActionLog, _warPair is null, so only the table is
			// repositioned and the window closed.
			if (_warPair != null) {
				BattleLogHeaderBase attackLog = new BattleLogHeaderBase(_logTable, _warPair._attackCard, _battleMgr, _operateMgr, _battlePlayer);
				BattleLogHeaderBase attackedLog = new BattleLogHeaderBase(_logTable, _warPair._attackedCard, _battleMgr, _operateMgr, _battlePlayer);
				// Only the attacker's header gets the war icon.
				attackLog.ShowWarIcon();
				attackLog.SettingWarLog(attackCard);
				attackedLog.SettingWarLog(attackedCard);
				//それぞれのHeaderを管理リストに格納する
				_HeaderList.Add(attackLog);
				_HeaderList.Add(attackedLog);
				//参照を下にたどるのが効率的
				for (int index = 0; index < _reactiveLogList.Count; index++) {
					// When the first entry is "dummy1", it and the next slot are overwritten with
					// the attacker and defender headers, and the two oldest placeholders in
					// _DammyList are destroyed.
					if (this._reactiveLogList[index].gameObject.name == "dummy1") {
						_reactiveLogList[index] = attackLog._logEntryTemplate.gameObject;
						GameObject.Destroy(_DammyList[0]);
						_DammyList.RemoveAt(0);
						_reactiveLogList[index + 1] = attackedLog._logEntryTemplate.gameObject;
						GameObject.Destroy(_DammyList[0]);
						_DammyList.RemoveAt(0);
					}
					break;
				}
				//オブジェクトを生成して管理リストに追加、テーブルの再配置とオブジェクトリストの初期化
				GameObject oblate = ObjectOblate(_reactiveLogList);
				if (oblate == null) {
					_reactiveLogList = null;
					return NullVfx.GetInstance();
				}
				oblate.transform.parent = _logTable.gameObject.transform;
				oblate.transform.localScale = new Vector3(1, 1, 1);
				_Oblatelist.Add(oblate);
			}
			_logTable.Reposition();
			_reactiveLogList = null;
			return NullVfx.GetInstance ();
		}

		/// <summary>
		/// Opens a window only if none is open, so entries already gathered after a play or war
		/// save stay in it.
		/// </summary>
		public VfxBase SaveBeforeGamePhaseReactive() {
			if (_reactiveLogList == null) {
				_reactiveLogList = new List<GameObject>();
			}
			return NullVfx.GetInstance();
		}

		public VfxBase CreateGamePhaseReactive () {
			//オブジェクトを生成して管理リストに追加、テーブルの再配置とオブジェクトリストの初期化
			GameObject oblate = ObjectOblate(_reactiveLogList);
			if (oblate == null) {
				_reactiveLogList = null;
				return NullVfx.GetInstance();
			}
			oblate.transform.parent = _logTable.gameObject.transform;
			oblate.transform.localScale = new Vector3(1, 1, 1);
			_Oblatelist.Add(oblate);
			_logTable.Reposition();
			_reactiveLogList = null;
			return NullVfx.GetInstance ();
		}

		/// <summary>
		/// Like each CreateSkill... method, a no-op unless a window is open; otherwise it adds one
		/// header per card, in list order, to the table and the window.
		/// </summary>
		public void CreateSkillOpenInHand(List<BattleCardBase> drawCards) {
			if (_reactiveLogList == null) {
				return;
			}
			for (int index = 0; index < drawCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, drawCards[index], _battleMgr, _operateMgr, _battlePlayer);
				header.SettingDrawLog();
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
		}

		public void CreateSkillSummon(List<BattleCardBase> summonCards) {
			if (_reactiveLogList == null) {
				return;
			}
			for (int index = 0; index < summonCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, summonCards[index], _battleMgr, _operateMgr, _battlePlayer);
				header.SettingSummonLog();
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
		}

		public void CreateSkillBuff(List<BattleCardBase> buffCards, string atkText, string lifeText) {
			if (_reactiveLogList == null) {
				return;
			}
			for (int index = 0; index < buffCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, buffCards[index], _battleMgr, _operateMgr, _battlePlayer);
				header.SettingBuffLog();
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
			//それぞれのヘッダー生成後に、ボトム部分(Container)を生成する必要がある。
			NguiObjs buffContainer = ((GameObject) GameObject.Instantiate(this._buffTemplate)).GetComponent<NguiObjs>();
			buffContainer.transform.localScale = new Vector3(1, 1, 1);
			buffContainer.transform.localPosition = new Vector3(0, 0, 0);
			buffContainer.labels[0].text = atkText;
			buffContainer.labels[1].text = lifeText;
			_reactiveLogList.Add(buffContainer.gameObject);
		}

		public void CreateSkillHeal(List<BattleCardBase> beforeHealCards, List<BattleCardBase> afterHealCards) {
			if (_reactiveLogList == null) {
				return;
			}
			// afterHealCards is read at the same index as beforeHealCards, so it needs at least as
			// many items; each header gets its matching after-state.
			for (int index = 0; index < beforeHealCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, beforeHealCards[index], _battleMgr, _operateMgr, _battlePlayer);
				header.SettingHealLog(afterHealCards[index]);
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
		}

		public void CreateSkillHeal(BattleCardBase beforeHealCard, BattleCardBase afterHealCard) {
			if (_reactiveLogList == null) {
				return;
			}
			BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, beforeHealCard, _battleMgr, _operateMgr, _battlePlayer);
			header.SettingHealLog(afterHealCard);
			_HeaderList.Add(header);
			_reactiveLogList.Add(header._logEntryTemplate.gameObject);
		}

		public void CreateSkillDamage(List<BattleCardBase> beforeDamagedCards, List<BattleCardBase> afterDamagedCards) {
			if (_reactiveLogList == null) {
				return;
			}
			// Same pairing rule: afterDamagedCards must have at least as many items as
			// beforeDamagedCards.
			for (int index = 0; index < beforeDamagedCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, beforeDamagedCards[index], _battleMgr, _operateMgr, _battlePlayer);
				header.SettingDamageLog(afterDamagedCards[index]);
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
		}
		public void CreateSkillDestroy(List<BattleCardBase> deathCards) {
			if (_reactiveLogList == null) {
				return;
			}
			for (int index = 0; index < deathCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, deathCards[index], _battleMgr, _operateMgr, _battlePlayer);
				// The same card is passed both as the header's source and to SettingDestroyLog.
				header.SettingDestroyLog(deathCards[index]);
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
		}

		// The card a skill selected, listed indented under the log of the card whose skill it is.
		public void CreateSkillSelect(BattleCardBase selectCard, BattleCardBase ownerCard) {
			if (_reactiveLogList == null) {
				return;
			}
			BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, selectCard, _battleMgr, _operateMgr, _battlePlayer);
			header.SettingIndentOffset();
			_HeaderList.Add(header);
			_reactiveLogList.Add(header._logEntryTemplate.gameObject);
		}

		public void CreateSkillBanish(List<BattleCardBase> banishCards) {
			if (_reactiveLogList == null) {
				return;
			}
			for (int index = 0; index < banishCards.Count(); index++) {
				BattleLogHeaderBase header = new BattleLogHeaderBase(_logTable, banishCards[index], _battleMgr, _operateMgr, _battlePlayer);
				header.SettingBanishLog(banishCards[index]);
				_HeaderList.Add(header);
				_reactiveLogList.Add(header._logEntryTemplate.gameObject);
			}
		}

		//ここにオブジェクトをすべて集めて、必要な長さのアンダーラインまで加えて、一つのオブジェクトとして返すメソッド
		private GameObject ObjectOblate(List<GameObject> objList) {
			// Returns null for a null or empty list; otherwise the caller's list gains the
			// underline as its last entry.
			GameObject Oblate = null;
			if (objList != null && objList.Count > 0) {
				//アンダーラインをログリストに追加し、整列した後、アンダーラインの位置を修正......
				GameObject underLine = (GameObject) Object.Instantiate(_underLine);
				underLine.transform.localScale = new Vector3(1, 1, 1);
				objList.Add(underLine);
				//オブジェクト自体の大きさを設定
				Oblate = new GameObject(_Oblatelist.Count.ToString());
				for (int index = 0; index < objList.Count; index++) {
					objList[index].transform.parent = Oblate.gameObject.transform;
					if (index > 0) {
						// Each entry after the first sits 25 right of the first entry and below
						// the previous one by half of each height plus a 13 gap. E.g. previous at
						// y 0 with heights 40 and 30: y = 0 - (20 + 15) - 13 = -48. Heights are
						// ints, so 41 / 2 counts as 20, and every entry needs a UIWidget.
						objList[index].transform.localPosition = new Vector3(objList[0].transform.localPosition.x + 25, objList[index - 1].transform.localPosition.y - (objList[index - 1].GetComponent<UIWidget>().height / 2 + objList[index].GetComponent<UIWidget>().height / 2) - 13);
					}
				}
				// The underline keeps its stacked y but goes back to x 0 instead of the 25 indent.
				underLine.transform.localPosition = new Vector3(0, underLine.transform.localPosition.y, underLine.transform.localPosition.z);
			}
			return Oblate;
		}
	}
}
