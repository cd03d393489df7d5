/*
 * Shows the room's invitable friends as a recycled scrolling list and walks an invite through
 * confirm, request and success dialogs. RoomInviteFriend calls Init with its friend list, its
 * shared list of loaded asset paths, the room UI and itself. Each row's button passes that row's
 * list index to InviteFriendDialog. Confirming sends the invite for that index with the room's
 * rule and id, and the success dialog records the invited friend on RoomInviteFriend. Each dialog
 * opened here joins RoomInviteFriend's DialogList, whose size sets panel depth and which closing
 * the success dialog empties.
 */
using UnityEngine;
using Wizard.UIFriend;
using Wizard;
using System.Collections.Generic;

namespace Wizard.RoomMatch
{
	using PlayerData = Wizard.UIFriend.Friend.PlayerData;
	/// <summary>
	/// RoomInviteDialog
	/// </summary>
	public class RoomInviteDialog : MonoBehaviour {

		#region Member

		//////////////////////////////
		// 定数
		public const int SERVER_ROOM_RULE_NORMAL = 1; // ルール　通常
		/// <summary>
		/// These are the rule codes sent to the server by InviteConnect; RoomInviteFriend declares
		/// the same values.
		/// </summary>
		public const int SERVER_ROOM_RULE_TWOPICK = 2; // ルール　2pick

		[SerializeField]
		protected UIWrapContent WrapContents;

		/// <summary>
		/// スクロールバーのサイズ設定を行うスクリプト
		/// </summary>
		[SerializeField]
		protected WrapContentsScrollBarSize WrapScrollbarSize;

		/// <summary>
		/// 親スクロールビューオブジェクト
		/// </summary>
		[SerializeField]
		protected GameObject ScrollViewObject;

		/// <summary>
		/// スクロールバーのサイズ調整用
		/// </summary>
		[SerializeField]
		protected GameObject ScrollBarObject;

		/// <summary>
		/// スクロールバーのサイズ調整用
		/// </summary>
		[SerializeField]
		protected GameObject ScrollAreaObject;

		/// <summary>
		/// 削除確認ダイアログプレハブ
		/// </summary>
		[SerializeField]
		protected GameObject _inviteCheckDialogPrefab;

		/// <summary>
		/// フレンドデータリスト
		/// </summary>
		protected List<PlayerData> _playerList;

		/// <summary>
		/// 読み込み済みパスリスト
		/// </summary>
		protected List<string> _loadedList;

		/// <summary>
		/// フレンド招待クラス
		/// </summary>
		protected RoomInviteFriend _roomInviteClass;

		/// <summary>
		/// RoomUI参照
		/// </summary>
		protected RoomUI _roomUI;

		/// <summary>
		/// 選択した招待プレイヤーのリストインデックス
		/// </summary>
		protected int _choicePlayerIndex;

		#endregion // !Member

		#region Function

		#region PublicFunction
		/// <summary>
		/// フレンド表示初期化処理
		/// </summary>
		/// <param name="inPlayerList"></param>
		/// <param name="inLoadedList"></param>
		/// <param name="inRoomUIClass"></param>
		/// <param name="inRoomInviteClass"></param>
		public void Init(List<PlayerData> inPlayerList ,List<string> inLoadedList ,RoomUI inRoomUIClass ,RoomInviteFriend inRoomInviteClass)
		{
			// The lists are kept by reference, so paths that RoomInviteFriend's load queue adds to
			// its loaded list later are seen by rows built afterwards.
			_playerList = inPlayerList;
			_loadedList = inLoadedList;
			_roomUI = inRoomUIClass;
			_roomInviteClass = inRoomInviteClass;
			
			// ラップコンテンツ設定更新
			WrapContents.onInitializeItem = _OnInitializeItem;
			WrapContents.maxIndex = 0;
			// スライドバーにラップコンテンツを登録
			UIScrollBarWrapContent ScrollBar = ScrollBarObject.GetComponent<UIScrollBarWrapContent>();
			ScrollBar.m_WrapContents = WrapContents;

			// Indexes run from 0 down to -(count-1), and _OnInitializeItem negates realIndex. With
			// 5 friends, realIndex 0 to -4 becomes list rows 0 to 4.
			WrapContents.minIndex = -(_playerList.Count - 1);
			
			// スクロールバーのサイズ調整
			WrapScrollbarSize.ContentUpdate();
			WrapContents.SortBasedOnScrollMovement();

			// パネルの大きさを比較してスクロールバーを表示するかどうか判断
			UIPanel panel = ScrollViewObject.GetComponent<UIPanel>();
			// With 5 rows of itemSize 100 the list is 500 tall. A panel taller than that shows
			// every row, so the bar and its area are hidden and the view is reset to its start.
			if (panel.height > (_playerList.Count * WrapContents.itemSize))
			{
				ScrollBarObject.SetActive(false);
				ScrollAreaObject.SetActive(false);
				ScrollViewObject.GetComponent<UIScrollView>().ResetPosition();
			}
			else
			{
				ScrollBarObject.SetActive(true);
				ScrollAreaObject.SetActive(true);
			}
			// In both cases the bar is put back to its start.
			ScrollBarObject.GetComponent<UIScrollBar>().value = 0;
		}

		#endregion // !PublicFunction

		#region PrivateFunction
		/// <summary>
		/// ラップ表示設定
		/// </summary>
		/// <param name="go"></param>
		/// <param name="wrapIndex"></param>
		/// <param name="realIndex"></param>
		protected void _OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
		{
			// Negating undoes the negative index range set in Init; the item's name is set to the
			// row's list index.
			int lin_index = realIndex * -1;

			// 名前、return値決定
			go.name = lin_index.ToString();

			Transform[] child_objs = go.GetComponentsInChildren<Transform>(true);

			// Wrap items scrolled outside 0..count-1 are hidden together with all their children,
			// the item itself included, instead of being filled.
			if (lin_index >= _playerList.Count || lin_index < 0)
			{
				foreach (Transform child_obj in child_objs)
				{
					child_obj.gameObject.SetActive(false);
				}
			}
			else
			{
				foreach (Transform child_obj in child_objs)
				{
					child_obj.gameObject.SetActive(true);
				}

				RoomInviteFriendColum colum = go.transform.GetComponent<RoomInviteFriendColum>();
				// プレイヤーデータ設定
				colum.SetPlayerData(_playerList[lin_index], _loadedList);
				// ボタンにコールバック設定
				EventDelegate eventDelegate = new EventDelegate(this, "InviteFriendDialog");
				// The delegate calls InviteFriendDialog by method name, and its first parameter is
				// fixed to this row's list index.
				EventDelegate.Parameter newParameter = eventDelegate.parameters[0];
				newParameter.value = lin_index;
				RoomInviteFriendColum buttonScript = go.GetComponent<RoomInviteFriendColum>();
				// Wrap items are reused, so the old delegates are cleared first; otherwise a
				// recycled row would also fire the invite for the rows it showed before.
				buttonScript.ButtonObject.onClick.Clear();
				buttonScript.ButtonObject.onClick.Add(eventDelegate);

				// 最終要素に下線を表示しないようにする
				if (lin_index + 1 == _playerList.Count)
				{
					// Only the last row hides its underline: with 5 friends, that is row 4.
					colum.UnderLineObject.SetActive(false);
				}
				else
				{
					colum.UnderLineObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// 招待確認ダイアログ表示
		/// </summary>
		/// <param name="inPlayerListIndex"></param>
		protected void InviteFriendDialog(int inPlayerListIndex)
		{
			SystemText lin_str = Wizard.Data.SystemText;
			var creatingObj = GameObject.Instantiate(_inviteCheckDialogPrefab);
			// The chosen index is kept in a field because InviteConnect and InviteSuccessDialog
			// read it later, when the button is pressed and when the request returns.
			_choicePlayerIndex = inPlayerListIndex;


			FriendDataDialog script = creatingObj.GetComponent<FriendDataDialog>();
			script.SetPlayerData(_loadedList, _playerList[inPlayerListIndex] ,"RoomBattle_0060");
			

			// 確認ダイアログ表示
			var dialog = UIManager.GetInstance().CreateDialogClose();
			dialog.SetTitleLabel(lin_str.Get("Common_0021"));
			dialog.SetObj(creatingObj);
			dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
			dialog.SetButtonText(lin_str.Get("RoomBattle_0058"),lin_str.Get("Common_0005"),null);
			// Depth is 100 per dialog already in the owner's list, so with only the friend list
			// open this confirm dialog gets 100 and stacks above it.
			dialog.SetPanelDepth(_roomInviteClass.DialogList.Count * 100);
			dialog.onPushButton1 = () =>
			{
				InviteConnect();
			};
			dialog.onPushButton2 = () =>
			{
				dialog.Close();
			};
			// Dialogs register themselves in the owner's DialogList and leave it in OnClose, so
			// its Count drives the depth of the next dialog.
			dialog.OnClose = () =>
			{
				_roomInviteClass.DialogList.Remove(dialog);
			};
			_roomInviteClass.DialogList.Add(dialog);
		}

		/// <summary>
		/// 招待接続処理
		/// </summary>
		protected void InviteConnect()
		{
			var task = new InviteFriendTask();
			int rule = SERVER_ROOM_RULE_NORMAL;
			// Any rule other than Normal is sent as the two-pick code.
			if (RoomUI.Room.Rule == RoomConnectController.eRule.Normal)
			{
				rule = SERVER_ROOM_RULE_NORMAL;
			}
			else
			{
				rule= SERVER_ROOM_RULE_TWOPICK;
			}
			// Sends the chosen friend's viewer id, the rule code and the current room id;
			// InviteSuccessDialog gets the result code when the request completes.
			task.SetParameter(_playerList[_choicePlayerIndex].ViewerId, rule, RoomUI.Room.RoomID);
			StartCoroutine(Cute.Toolbox.NetworkManager.Connect(task, InviteSuccessDialog));
		}

		/// <summary>
		/// 招待成功ダイアログ表示
		/// </summary>
		/// <param name="inResult"></param>
		protected void InviteSuccessDialog(Cute.NetworkTask.ResultCode inResult)
		{
			SystemText lin_str = Wizard.Data.SystemText;
			// ダイアログ処理
			DialogBase lin_dialog = UIManager.GetInstance().CreateDialogClose();
            lin_dialog.SetTitleLabel( lin_str.Get("Common_0021") );
            lin_dialog.SetText( lin_str.Get("RoomBattle_0061") );
            lin_dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
			lin_dialog.SetPanelDepth(_roomInviteClass.DialogList.Count * 100);
            lin_dialog.OnClose = () =>
			{
				// Closing the OK dialog records the invited friend on the owner and closes every
				// dialog in its list, including the confirm and friend list dialogs.
				_roomInviteClass.InviteFriend = _playerList[_choicePlayerIndex];
				_roomInviteClass.DialogAllClose();
			};

			// 相手が存在しない場合　部屋の情報に表示を変更
			if (_roomUI.IsExistOppo == false)
			{
				// When no opponent is in the room, the invited friend is shown grayed out in the
				// opponent slot at once, without waiting for the OK dialog to close.
				_roomInviteClass.InviteFriend = _playerList[_choicePlayerIndex];
				_roomInviteClass.SetGrayEnemyInfo(_playerList[_choicePlayerIndex], true);
			}

			_roomInviteClass.DialogList.Add(lin_dialog);
		}

		#endregion // !PrivateFunction

		#endregion // !Function
	}
}
