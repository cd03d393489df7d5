/*
 * Drives the invite feature of a room: it fetches the friend list, loads each friend's profile
 * images, opens the friend list dialog and shows an invited friend grayed out in the opponent slot
 * until the invite is canceled. Once the friend list request returns, each row is turned into
 * asset paths. The first six rows load as one group before the dialog opens, and the rest load
 * through a queue while it is open, each row adding its paths to a loaded list shared with the
 * dialog. Closing the list dialog clears the queue and unloads that list. DialogList holds the
 * open dialogs so new ones stack above them.
 */
using UnityEngine;
using Wizard;
using System.Collections;
using System.Collections.Generic;

namespace Wizard.RoomMatch
{
	using PlayerData = Wizard.UIFriend.Friend.PlayerData;
	/// <summary>
	/// フレンド招待処理
	/// </summary>
	public class RoomInviteFriend : MonoBehaviour {

		#region Member

		//////////////////////////////
		// 定数
		public const int SERVER_ROOM_RULE_NORMAL = 1; // ルール　通常
		public const int SERVER_ROOM_RULE_TWOPICK = 2; // ルール　2pick
		/// <summary>
		/// Each dialog already open raises the next dialog's panel depth by this much.
		/// </summary>
		public const int DIALOG_DEPTH_INTERVAL = 100; // ダイアログの深さの間隔
		/// <summary>
		/// Rows with an index below this are loaded before the dialog opens; later rows go through
		/// the load queue.
		/// </summary>
		private const int LOAD_MIN = 6;
		/// <summary>
		/// Scale for the red, green and blue of grayed widgets; alpha is kept. For example, a
		/// default of (0.9, 0.6, 0.3, 1) becomes (0.297, 0.198, 0.099, 1).
		/// </summary>
		private const float GLAY_SCALE = 0.33f;

		//////////////////////////////
		// インスペクタ設定値
		[SerializeField]
		private RoomUI _roomUI;

		/// <summary>
		/// フレンドダイアログプレハブ
		/// </summary>
		[SerializeField]
		private GameObject _FriendDialogPrefab;

		/// <summary>
		/// グレーアウトルートオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _GlayOutRootObject;
		
		/// <summary>
		/// 通常ボタンルートオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _NormalButtonRootObject;

		/// <summary>
		/// 招待キャンセルボタンルートオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _InviteCancelButtonRootObject;

		/// <summary>
		/// 招待ボタンオブジェクト
		/// </summary>
		[SerializeField]
		private GameObject _InviteButtonObject;


		//////////////////////////////
		// 内部設定値
		/// <summary>
		/// 相手側のグレー表示に使用するウィジェット配列
		/// </summary>
		protected UIWidget[] _enemyWidgetArray;

		/// <summary>
		/// 相手側のグレー表示に使用するウィジェットの初期カラー配列
		/// </summary>
		protected Color[]   _enemyWidgetDefaultColorArray;

		/// <summary>
		/// フレンドデータリスト
		/// </summary>
		protected List<PlayerData> _FrinedList = new List<PlayerData>();

		/// <summary>
		/// 各行のロード情報
		/// </summary>
		protected Dictionary<int, List<string>> _loadQueueDict = new Dictionary<int, List<string>>();

		/// <summary>
		/// 予約ロードリスト
		/// </summary>
		protected List<string> _loadBookingList = new List<string>();

		/// <summary>
		/// 読み込み済みパスリスト
		/// </summary>
		protected List<string> _loadedList = new List<string>();

		/// <summary>
		/// ロードキュークラス
		/// </summary>
		protected LoadQueue _loadQueue = new LoadQueue();

		/// <summary>
		/// ダイアログリスト
		/// </summary>
		public List<DialogBase> DialogList { get; set; }

		/// <summary>
		/// 招待するフレンド情報
		/// </summary>
		public PlayerData InviteFriend { get; set; }

		#endregion // !Member

		#region Function

		#region PublicFunction
		
		/// <summary>
		/// 初期化
		/// </summary>
		protected void Start()
		{
			// DialogList is first created here; each dialog opened later is registered in it, and
			// its Count sets panel depth.
			DialogList = new List<DialogBase>();
			
			// 敵情報をグレー表示するためのウィジェット取得
			_enemyWidgetArray = _GlayOutRootObject.transform.GetComponentsInChildren<UIWidget>(true);
			// Default colors are captured once, index for index with the widget array. Graying
			// always scales these originals, so graying twice still gives 0.33 of the default and
			// ungraying restores it exactly.
			_enemyWidgetDefaultColorArray = new Color[_enemyWidgetArray.Length];
			for (int i = 0; i < _enemyWidgetArray.Length; ++i)
			{
				_enemyWidgetDefaultColorArray[i] = _enemyWidgetArray[i].color;
			}

			// 初期状態
			SetGrayEnemyInfo(new PlayerData(), false);

			// 観戦状態の場合　invite無し
			if (RoomUI.Room.IsWatch == true)
			{
				// A spectator gets no invite button.
				_InviteButtonObject.SetActive(false);
			}
		}

		/// <summary>
		/// フレンド招待取得に関する通信
		/// </summary>
		public void OnInviteFriendButton()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
			var task = new InviteGetFriendListTask();
			task.SetParameter();
			StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, GetFriendList));
		}


		/// <summary>
		/// フレンドリスト取得処理
		/// </summary>
		/// <param name="in_ResultCode"></param>
		private void GetFriendList(Cute.NetworkTask.ResultCode in_ResultCode)
		{
			// ロード
			UIManager.GetInstance().createInSceneCenterLoading(false);
			
			// リスト初期化
			_FrinedList.Clear();
			
			// フレンド一覧リスト作成処理
			PlayerData lin_friend_info = new PlayerData();
			foreach ( UserFriend elem in Wizard.Data.FriendInfo.data.friendList )
			{
				lin_friend_info.ViewerId		= elem.viewerId;			// プレイヤーID
				lin_friend_info.Name			= elem.name;				// プレイヤー名
				lin_friend_info.EmblemId		= elem.emblemId;			// エンブレムID
				lin_friend_info.DegreeId		= elem.degreeId;			// 区分ID
				lin_friend_info.Rank			= elem.rank;				// ランク
				lin_friend_info.Country			= elem.countryCode;			// 国コード
				lin_friend_info.LoginTime		= elem.lastPlayTime;		// ログイン時間
				// Every entry gets the same task time, taken from the friend list response's
				// server time; the row's login time text is computed against it.
				lin_friend_info.TaskTime		= Wizard.UIFriend.Friend.UnixTimeToDateTime( Wizard.Data.FriendInfo.servertime );	// サーバー時間

				_FrinedList.Add( lin_friend_info );
			}

			// Loading and dialog creation go on in a coroutine because they wait across frames for
			// asset loads.
			StartCoroutine(InitCoroutine());
		}


		/// <summary>
		/// 表示設定コルーチン
		/// </summary>
		/// <returns></returns>
		private IEnumerator InitCoroutine()
		{
			// 読み込み済みリスト、予約ロードリスト、各行のロード情報リストを初期化
			_loadedList.Clear();
			// All load bookkeeping is reset, so each opening of the friend list starts from an
			// empty loaded list.
			_loadBookingList.Clear();
			_loadQueueDict.Clear();

			// 全体ロードリスト
			List<string> all_load_list = new List<string>();

			// フレンド情報を走査しリスト項目を作成
			for (int lin_cnt = 0; lin_cnt < _FrinedList.Count; lin_cnt++)
			{
				// 各リストのロードリスト作成
				string emblem_file_name = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_FrinedList[lin_cnt].EmblemId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_64_64, false);
				string degree_file_name = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_FrinedList[lin_cnt].DegreeId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Degree_256_64, false);
				// Each row needs up to four image paths. The rank is padded to two digits, so rank
				// 5 becomes "05".
				string rank_file_name = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_FrinedList[lin_cnt].Rank.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64, false);
				string country_file_name = null;
				// A friend without a country code gets no flag path and needs one asset fewer.
				if( !string.IsNullOrEmpty( _FrinedList[lin_cnt].Country ) )
				{
					country_file_name = Cute.Toolbox.ResourcesManager.GetAssetTypePath(_FrinedList[lin_cnt].Country, Cute.ResourcesManager.AssetLoadPathType.Country_32_16, false);
				}
				else
				{
					country_file_name = null;
				}


				// tmp_list holds only the paths this row is first to need. A path shared with an
				// earlier row is loaded once, by that row: if rows 0 and 7 share an emblem, row
				// 7's list leaves it out.
				List<string> tmp_list = new List<string>();
				// 既にロード中　or 追加中リストに存在する場合は追加しない
				if (_loadedList.Contains(emblem_file_name) == false &&
					all_load_list.Contains(emblem_file_name) == false)
				{
					all_load_list.Add(emblem_file_name);
					tmp_list.Add(emblem_file_name);
				}
				if (_loadedList.Contains(degree_file_name) == false &&
					all_load_list.Contains(degree_file_name) == false)
				{
					all_load_list.Add(degree_file_name);
					tmp_list.Add(degree_file_name);
				}
				if (_loadedList.Contains(rank_file_name) == false &&
					all_load_list.Contains(rank_file_name) == false)
				{
					all_load_list.Add(rank_file_name);
					tmp_list.Add(rank_file_name);
				}
				if (country_file_name != null && _loadedList.Contains(country_file_name) == false &&
					all_load_list.Contains(country_file_name) == false)
				{
					all_load_list.Add(country_file_name);
					tmp_list.Add(country_file_name);
				}

				// 最初のMIN個は最初に登録
				if (LOAD_MIN > lin_cnt)
				{
					// With LOAD_MIN at 6, rows 0 to 5 go into the single upfront group load; row 6
					// and later each get their own queue entry.
					_loadBookingList.AddRange(tmp_list);
				}
				else
				{
					// Each queued entry is named by its row index as a string. The end callback
					// parses the name back to find that row's paths and appends them to the shared
					// loaded list that the dialog rows read.
					LoadQueue.Callback OnEndLoad = null;
					// 各行の読み込み情報を保存
					_loadQueueDict.Add(lin_cnt, tmp_list);
					// ロード終了コールバック設定
					OnEndLoad = (id) =>
					{
						// 配置作成し情報を入れる
						_loadedList.AddRange(_loadQueueDict[int.Parse(id)]);
					};
					// キューに入れる
					_loadQueue.AddToLast(lin_cnt.ToString(), tmp_list, null, OnEndLoad);
				}
			}

			// The group load reports completion through this flag, which the loop below polls once
			// per frame.
			bool loadEndFlg = false;
			// 予約分ロード開始
			StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(_loadBookingList, delegate()
			{
				loadEndFlg = true;
			}
			, true));

			// Only after the upfront group finishes are its paths marked loaded and the per-row
			// queue started, so queued rows load after the first ones.
			while (loadEndFlg == false)
			{
				yield return null;
			}

			// ロード済みリストに追加
			_loadedList.AddRange(_loadBookingList);

			// ロードスタート
			_loadQueue.Start();
			
			var lin_str = Wizard.Data.SystemText;

			DialogBase lin_dialog;

			// フレンド一覧が0件場合　メッセージを出す
			if (_FrinedList.Count == 0)
			{
				// An empty friend list gets a plain message dialog instead of the list.
				lin_dialog = UIManager.GetInstance().CreateDialogClose();
				lin_dialog.SetTitleLabel(lin_str.Get("OtherFriend_0002"));
				lin_dialog.SetText(lin_str.Get("RoomBattle_0059"));
				lin_dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
				lin_dialog.SetButtonText(lin_str.Get("Common_0008"), null, null);
				lin_dialog.SetPanelDepth(DialogList.Count * DIALOG_DEPTH_INTERVAL);
				lin_dialog.OnClose = () =>
				{
					DialogList.Remove(lin_dialog);
				};
			}
			else
			{
				// The list content comes from the prefab and is placed in a size M dialog. Init
				// then receives the shared loaded list by reference.
				RoomInviteDialog tmp_script = GameObject.Instantiate(_FriendDialogPrefab).GetComponent<RoomInviteDialog>();

				// ダイアログ表示
				lin_dialog = UIManager.GetInstance().CreateDialogClose();

				lin_dialog.SetTitleLabel(lin_str.Get("OtherFriend_0002"));
				lin_dialog.SetObj(tmp_script.gameObject);
				lin_dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
				lin_dialog.SetButtonText(lin_str.Get("Common_0008"), null,null);
				// Depth is DialogList.Count times 100, so with no dialog open this one gets 0.
				lin_dialog.SetPanelDepth(DialogList.Count * DIALOG_DEPTH_INTERVAL);
				lin_dialog.SetSize(DialogBase.Size.M);

				tmp_script.Init(_FrinedList, _loadedList, _roomUI, this);

				lin_dialog.OnClose = () =>
				{
					// Closing the list dialog starts the unload of everything loaded for it.
					StartCoroutine(InviteDialogClose());
					DialogList.Remove(lin_dialog);
				};
			}

			// The dialog is registered whichever branch created it; RoomInviteDialog uses the list
			// for depth, and DialogAllClose closes it.
			DialogList.Add(lin_dialog);

			// アンロード
			UIManager.GetInstance().closeInSceneCenterLoading(true);
		}

		/// <summary>
		/// フレンド招待ダイアログ終了時コルーチン
		/// </summary>
		protected IEnumerator InviteDialogClose()
		{
			// A loading overlay covers the teardown. The queue is cleared, IsClearing is polled
			// each frame, and only then are the loaded paths removed as one group.
			UIManager.GetInstance().createInSceneCenterLoading(false);
			
			// ロード用のキューをクリア
			_loadQueue.Clear();
			
			// ロード中なら待つ
			while (_loadQueue.IsClearing())
			{
				yield return null;
			}
			
			// 全リソースをアンロード
			Cute.Toolbox.ResourcesManager.RemoveAssetGroup(_loadedList);
			
			// アンロード
			UIManager.GetInstance().closeInSceneCenterLoading(true);
		}

		/// <summary>
		/// 全ダイアログを閉じる
		/// </summary>
		public void DialogAllClose()
		{
			// Closes each registered dialog in order and then empties the list.
			for (int cnt = 0; cnt < DialogList.Count; cnt++)
			{
				DialogList[cnt].Close();
			}
			DialogList.Clear();
		}

		/// <summary>
		/// 相手情報のグレー表示設定
		/// </summary>
		/// <param name="inIsGray"></param>
		public void SetGrayEnemyInfo(PlayerData inFriendData, bool inIsGray)
		{
			// グレー表示設定
			if (inIsGray)
			{
				// Graying builds a room visitor from the friend's profile and loads it into the
				// opponent slot in a coroutine; the coloring below does not wait for it.
				RoomVisitor enemyData = new RoomVisitor();
				enemyData.Name = inFriendData.Name;
				enemyData.Emblem = inFriendData.EmblemId;
				enemyData.Degree = inFriendData.DegreeId;
				enemyData.Country = inFriendData.Country;
				enemyData.Rank = inFriendData.Rank;
				enemyData.IsFriend = true; // フレンドを表示しているため
				StartCoroutine(LoadAndSetEnemyInfo(enemyData));
			}
			else
			{
				// 通常ボタン配置
				_NormalButtonRootObject.SetActive(true);
				// Ungraying brings back the normal buttons and hides the cancel button. In
				// two-pick rooms it also turns the deck creation count back on, which
				// LoadAndSetEnemyInfo turns off.
				_InviteCancelButtonRootObject.SetActive(false);
				if(RoomUI.Room.Rule == RoomConnectController.eRule.TwoPick)
				{
					_roomUI.m_enemyInfo.SetDeckCreateNumberDisp(true);
				}
			}
			

			// カラー設定
			if (inIsGray)
			{
				for (int i = 0; i < _enemyWidgetArray.Length; ++i)
				{
					// Only the color channels of the stored defaults are scaled; alpha stays as it
					// was.
					_enemyWidgetArray[i].color = new Color(
						_enemyWidgetDefaultColorArray[i].r * GLAY_SCALE,
						_enemyWidgetDefaultColorArray[i].g * GLAY_SCALE,
						_enemyWidgetDefaultColorArray[i].b * GLAY_SCALE,
						_enemyWidgetDefaultColorArray[i].a);
				}

			}
			else
			{
				for (int i = 0; i < _enemyWidgetArray.Length; ++i)
				{
					_enemyWidgetArray[i].color = _enemyWidgetDefaultColorArray[i];
				}
			}
		}

		/// <summary>
		/// 相手情報の読み込みと表示設定
		/// </summary>
		protected IEnumerator LoadAndSetEnemyInfo(RoomVisitor playerData)
		{
			// 相手情報を部屋から選択した情報で登録
			yield return _roomUI.m_enemyInfo.AttachWithDownload(playerData, true);
			// After the friend's data is attached with download, the opponent panel replaces the
			// room messages and is reset to no comment, zero wins and the invited state text.
			_roomUI.m_enemyInfo.Parent.SetActive(true);
			_roomUI.m_messageObjs.gameObject.SetActive(false);
			_roomUI.m_enemyInfo.ResetComment();
			_roomUI.m_enemyInfo.UpdateWinNum(0);
			_roomUI.m_enemyInfo.UpdateState(Data.SystemText.Get("RoomBattle_0062"));
			_roomUI.m_enemyInfo.SetDeckCreateNumberDisp(false);
			_roomUI.UpdateFriendUI(true); // ボタン類　更新
			_roomUI.SetOpponentAliveCheckDisp(false); // 生存確認ボタンを消す


			// 通常ボタン配置
			_NormalButtonRootObject.SetActive(false);

			// 招待キャンセルボタン配置
			if (RoomUI.Room.IsWatch == true)
			{
				// A spectator ends up with neither the normal buttons, hidden above for everyone,
				// nor the cancel button.
				_InviteCancelButtonRootObject.SetActive(false);
			}
			else
			{
				_InviteCancelButtonRootObject.SetActive(true);
			}
		}

		/// <summary>
		/// 招待キャンセルボタン
		/// </summary>
		public void OnClickInviteCancel()
		{
			GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);

			var task = new InviteCancelTask();
			// The cancel request carries the invited friend's viewer id, which RoomInviteDialog
			// sets when an invite succeeds, together with the certification viewer id.
			task.SetParameter(InviteFriend.ViewerId, Cute.Certification.ViewerId);
			StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, InviteCancelSucess));
		}

		/// <summary>
		/// 招待キャンセル通信成功時処理
		/// </summary>
		/// <param name="in_ResultCode"></param>
		protected void InviteCancelSucess(Cute.NetworkTask.ResultCode in_ResultCode)
		{
			// 敵が入って来てない場合は非表示化
			if (_roomUI.IsExistOppo == false)
			{
				// If no opponent has joined, the opponent panel is hidden and the room messages
				// come back; in either case the slot is then ungrayed with an empty player.
				_roomUI.m_enemyInfo.Parent.SetActive(false);
				_roomUI.m_messageObjs.gameObject.SetActive(true);
			}
			SetGrayEnemyInfo(new PlayerData(), false);
		}
		#endregion // !PublicFunction

		#endregion // !Function

	}
}
