/*
 * Sets up and handles one player row on the friend screen. SetPlayerData picks the row's time text
 * and its one or two action buttons from the category the Friend component currently shows, and
 * for BATTLE_PLAYER rows also from the player's friend status. Each action follows the same chain:
 * a button callback plays a sound and opens Friend.PlayerDialog, its callback sends a network
 * task, and the success handler shows a result dialog, removes the entry from the displayed
 * PlayerList and the matching cached Data list, resets stale categories and refreshes the menu.
 * Error handlers turn the "already done" server codes into the success path or a refetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Cute;
using Toolbox = Cute.Toolbox;
using Wizard.ErrorDialog;

namespace Wizard.UIFriend
{
    public class FriendData : FriendDataBase
    {
        [SerializeField]
        protected UILabel TimeText = null;
        [SerializeField]
        protected Friend FriendClass = null;
        [SerializeField]
        protected GameObject isFriendObject = null;
        [SerializeField]
        protected GameObject isFriendApplyObject = null;
        [SerializeField]
        private UIButton RightButton = null;
        [SerializeField]
        private UIButton LeftButton = null;
        [SerializeField]
        private UILabel RightButtonLabel = null;
        [SerializeField]
        private UILabel LeftButtonLabel = null;
        protected Int32 EmblemId = 0;
        protected Int32 DegreeId = 0;
        protected Int32 RankId = 0;

        /// <summary>
        /// Text ids for battle names, indexed by the integer value of PlayerData.BattleType in
        /// SetPlayerData. That value must lie in 0 to 11, matching the twelve entries here.
        /// </summary>
        protected String[] BattleNameArray = new String[]
        {
           "Battle_0001" //BattleType.FREEBATTLE
          ,"Battle_0001"
          ,"Battle_0001"
          ,"Battle_0001"
          ,"Battle_0002"
          ,"Battle_0001"
          ,"Battle_0003"
          ,"Battle_0001"
          ,"Battle_0001"
          ,"Battle_0001"
          ,"Battle_0001"
          ,"Battle_0004"
        };



        /// <summary>
        /// Fills each StaticTextLabel entry's label from its text id; entries whose Label is null
        /// are skipped.
        /// </summary>
        void Start()
        {
            SystemText Sys = Data.SystemText;

            for (Int32 i = 0; i < StaticTextLabel.Length; i++)
            {
                if (StaticTextLabel[i].Label != null)
                {
                    StaticTextLabel[i].Label.text = Sys.Get(StaticTextLabel[i].TextId);
                }
            }
        }

        /// <summary>
        /// Runs the base setup first. It then chooses the time text, then the buttons, then applies
        /// the BATTLE_PLAYER overrides, and writes TimeText last.
        /// </summary>
        public override void SetPlayerData(Friend.PlayerData in_PlayerData, List<String> in_LoadList)
        {
            base.SetPlayerData(in_PlayerData, in_LoadList);

            SystemText Sys = Data.SystemText;
            // Stays empty for categories the switch does not list, such as SEARCH, so TimeText is
            // cleared for those rows.
            String TimeString = String.Empty;

            switch (FriendClass.ChoiceCategory)
            {
                // フレンドリスト
                case Friend.CATEGORY.FRIEND:
                    // Elapsed times in these cases are measured against PlayerData.TaskTime, not
                    // the device clock.
                    TimeString = Sys.Get("OtherFriend_0007") + " " + GetTimeText(PlayerData.LoginTime, PlayerData.TaskTime);
                    break;
                // フレンド申請を受けた
                case Friend.CATEGORY.APPLY_RECEIVED:
                    TimeString = Sys.Get("OtherFriend_0045", GetTimeText(PlayerData.ApplyReceivedTime, PlayerData.TaskTime));// 受けてからどれだけ時間が経ったか
                    break;
                // フレンド申請を送った
                case Friend.CATEGORY.APPLY_OUT:
                    TimeString = Sys.Get("OtherFriend_0043", GetTimeText(PlayerData.ApplyTime, PlayerData.TaskTime));// 申請を送ってからどれだけ時間が経ったか
                    break;
                // 協力依頼を受けるクエストに参加した
                case Friend.CATEGORY.BATTLE_PLAYER:
                    // Unlike the other cases, this shows the battle date and a battle name instead
                    // of elapsed time; e.g. a BattleType whose value is 4 looks up "Battle_0002".
                    TimeString = Sys.Get("OtherFriend_0044", ConvertTime.ToLocal(PlayerData.BattleTime,ConvertTime.FORMAT.DATE_SHORT), Sys.Get(BattleNameArray[(Int32)PlayerData.BattleType]));   // 〇月〇日、〇〇期に参加
                    break;
            }


            // Buttons are bound by method name through EventDelegate, so renaming any of the
            // ...ButtonCallBack methods breaks the binding. EventDelegate.Set replaces the list's
            // delegates, so setting a row up again leaves one handler per button.
            switch (FriendClass.ChoiceCategory)
            {
                // フレンドリスト
                case Friend.CATEGORY.FRIEND:
                    RightButton.gameObject.SetActive(true);
                    LeftButton.gameObject.SetActive(false);
                    RightButtonLabel.text = Sys.Get("OtherFriend_0035");
                    EventDelegate.Set(RightButton.onClick, new EventDelegate(this, "FriendRemoveButtonCallBack"));
                    break;

                // 受け取った申し込み
                case Friend.CATEGORY.APPLY_RECEIVED:
                    RightButton.gameObject.SetActive(true);
                    LeftButton.gameObject.SetActive(true);
                    RightButtonLabel.text = Sys.Get("OtherFriend_0037");
                    LeftButtonLabel.text = Sys.Get("OtherFriend_0036");
                    EventDelegate.Set(RightButton.onClick, new EventDelegate(this,"FriendAddButtonCallBack"));
                    EventDelegate.Set(LeftButton.onClick, new EventDelegate(this,"FriendAddCancelButtonCallBack"));
                    break;

                // 送った申し込み
                case Friend.CATEGORY.APPLY_OUT:
                    RightButton.gameObject.SetActive(true);
                    LeftButton.gameObject.SetActive(false);
                    RightButtonLabel.text = Sys.Get("OtherFriend_0038");
                    EventDelegate.Set(RightButton.onClick,new EventDelegate(this, "FriendApplyRemoveButtonCallBack"));
                    break;

                // 協力依頼を受けるクエストに参加した人
                case Friend.CATEGORY.BATTLE_PLAYER:
                    RightButton.gameObject.SetActive(true);
                    LeftButton.gameObject.SetActive(false);
                    RightButtonLabel.text = Sys.Get("OtherFriend_0031");
                    EventDelegate.Set(RightButton.onClick,new EventDelegate(this, "FriendApplyButtonCallBack"));
                    break;
            }
            
            // バトル協力者で上記の処理なら必ず引例このように登録ボタンを表示させる
            if (FriendClass.ChoiceCategory == Friend.CATEGORY.BATTLE_PLAYER)
            {
                // Battle partner rows are overridden by status, checked in this order: an
                // application received from them wins over being a friend, which wins over an
                // application already sent. If none of these hold, the apply button set by the
                // switch stays.
                if (PlayerData.isFriendApplyRecived)
                {
                    RightButton.gameObject.SetActive(true);
                    LeftButton.gameObject.SetActive(true);
                    RightButtonLabel.text = Sys.Get("OtherFriend_0037");
                    LeftButtonLabel.text = Sys.Get("OtherFriend_0036");
                    EventDelegate.Set(RightButton.onClick,new EventDelegate(this,"FriendAddButtonCallBack"));
                    EventDelegate.Set(LeftButton.onClick, new EventDelegate(this,"FriendAddCancelButtonCallBack"));
                    isFriendObject.SetActive(false);
                    isFriendApplyObject.SetActive(false);
                }
                else if (PlayerData.isFriend)
                {
                    // The left button was already hidden by the BATTLE_PLAYER case above, so only
                    // the right one is turned off here.
                    RightButton.gameObject.SetActive(false);
                    isFriendObject.SetActive(true);
                    isFriendApplyObject.SetActive(false);
                }
                else if(PlayerData.isFriendApply)
                {
                    RightButton.gameObject.SetActive(false);
                    isFriendObject.SetActive(false);
                    isFriendApplyObject.SetActive(true);
                }
                else
                {
                    isFriendObject.SetActive(false);
                    isFriendApplyObject.SetActive(false);
                }
            }
            else
            {
                // The friend and applied markers appear only on battle partner rows.
                isFriendObject.SetActive(false);
                isFriendApplyObject.SetActive(false);
            }
            // Written last, so every path above, including the empty default, ends with the row's
            // text updated.
            TimeText.text = TimeString;
        }


        /// <summary>
        /// ログアウトしてからどれだけ時間が経ったかをテキストで返す
        /// </summary>
        /// <returns></returns>
        public static String GetTimeText(DateTime Time, DateTime NowTime)
        {
            // Only the largest whole unit is shown, truncated: 1 day 23 hours gives Days 1, 3
            // hours 20 minutes gives Hours 3, and 45 minutes gives Minutes 45. A Time later than
            // NowTime gives a negative span and falls to the minutes branch.
            TimeSpan tSpan = NowTime - Time;

            SystemText Sys = Data.SystemText;

            if (tSpan >= TimeSpan.FromDays(1))
            {
                return Sys.Get("OtherFriend_0010",tSpan.Days.ToString());
            }
            else if (tSpan >= TimeSpan.FromHours(1))
            {
                // Hours is the hours component, 0 to 23, which equals the total hours here because
                // the span is under a day.
                return Sys.Get("OtherFriend_0009",tSpan.Hours.ToString());
            }
            else
            {
                return Sys.Get("OtherFriend_0008",tSpan.Minutes.ToString());
            }
        }

        /// <summary>
        /// Maps a battle type integer to its match text id; types not listed return an empty
        /// string.
        /// </summary>
        protected String GetMatchText(Int32 match_type)
        {
            SystemText Sys = Data.SystemText;
            switch ((DataMgr.BattleType)match_type)
            {
                case DataMgr.BattleType.FREEBATTLE:
                    // フリーマッチ
                    return Sys.Get("OtherFriend_0053");

                case DataMgr.BattleType.RANKBATTLE:
                    // ランクマッチ
                    return Sys.Get("OtherFriend_0046");

                case DataMgr.BattleType.TWO_PICK:
                    // 2PICKバトル
                    return Sys.Get("OtherFriend_0055");

                case DataMgr.BattleType.ROOMBATTLE:
                    // ルームマッチ
                    return Sys.Get("OtherFriend_0054");

                default:
                    return String.Empty;
            }
        }
        /// <summary>
        /// Opens the shared confirmation dialog with _FriendRemoveTask as its callback, so no
        /// request is sent from here.
        /// </summary>
        protected void FriendRemoveButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            FriendClass.PlayerDialog(PlayerData, null, _FriendRemoveTask, "OtherFriend_0035", "Common_0005", "OtherFriend_0012", "OtherFriend_0015");
        }

        /// <summary>
        /// フレンド解除&サーバ通信
        /// </summary>
        protected void _FriendRemoveTask()
        {
            FriendRejectTask Task = new FriendRejectTask();
            Task.SetParameter(PlayerData.ViewerId);
            // Default error popups are turned off so ErrorCodeDialogFriendRemove can handle the
            // codes itself, including treating 1557 as success.
            Task.SkipAllCuteResultCodeCheckErrorPopup();
            StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendRemoveSuccess,null,ErrorCodeDialogFriendRemove));
        }

        /// <summary>
        /// in_ResultCode is not read, which lets ErrorCodeDialogFriendRemove call this directly.
        /// Both copies of the friendship are dropped by ViewerId: the cached Data.FriendInfo list
        /// and the displayed PlayerList. BATTLE_PLAYER is reset because those rows show friend
        /// status, which has just changed.
        /// </summary>
        public void FriendRemoveSuccess(NetworkTask.ResultCode in_ResultCode)
        {
            DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();
            Dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_001_Title"));
            Dialog.SetText(Data.SystemText.Get("OtherFriend_0048"));
            Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

            Data.FriendInfo.data.friendList.RemoveAll(x => x.viewerId == PlayerData.ViewerId);
            FriendClass.PlayerList.RemoveAll(x => x.ViewerId == PlayerData.ViewerId);
            FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化
            FriendClass.CategoryMenuUpdate();
        }


        protected void FriendApplyButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            FriendClass.PlayerDialog(PlayerData, null, _FriendApplyTask, "OtherFriend_0031", "Common_0005", "OtherFriend_0032", "OtherFriend_0019");
        }

        /// <summary>
        /// フレンド申請&サーバ通信
        /// </summary>
        protected void _FriendApplyTask()
        {
            FriendApplySendTask Task = new FriendApplySendTask();
            Task.SetParameter(PlayerData.ViewerId);
            // With no error handler and no popup skip, failures here go to the network layer's
            // default handling.
            StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendApplySuccess));

        }

        /// <summary>
        /// Marks the player's row as applied instead of removing it, then refetches the battle
        /// partner list at once. That coroutine runs on FriendClass, so it does not depend on this
        /// row's lifetime.
        /// </summary>
        public void FriendApplySuccess(NetworkTask.ResultCode in_ResultCode)
        {
            DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();
            Dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_012_Title"));
            Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            Dialog.SetText(Data.SystemText.Get("OtherFriend_0049"));

            // 対象の人をリストから探す
            Friend.PlayerData Target = FriendClass.PlayerList.Find(x => x.ViewerId == PlayerData.ViewerId);
            Data.SendFriendApplyInfo.data.applyList.RemoveAll(x => x.viewerId == PlayerData.ViewerId);
            Target.isFriendApply = true;

            FriendClass.SetGetServerData(Friend.CATEGORY.APPLY_OUT); // 申請リストを変更する
            FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化

            PlayedTogetherInfoTask Task = new PlayedTogetherInfoTask();
            Task.SetParameter();
            FriendClass.StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendClass.SetBattlePlayerList));
        }


        protected void FriendApplyRemoveButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            FriendClass.PlayerDialog(PlayerData, null, _FriendApplyRemoveTask, "OtherFriend_0031", "Common_0005", "Dia_Friend_007_Button", "OtherFriend_0016");
        }
        /// <summary>
        /// フレンド申請取り消し&サーバ通信
        /// </summary>
        protected void _FriendApplyRemoveTask()
        {
            FriendApplyCancelTask Task = new FriendApplyCancelTask();
            Task.SetParameter(PlayerData.ApplyId);     // 1:申請したフレンドの申請ID
            Task.SkipAllCuteResultCodeCheckErrorPopup();
            // Cancellation is keyed by ApplyId, not ViewerId. Error codes are routed to
            // ErrorCodeDialogApplyRemove.
            StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendApplyRemoveSuccess,null,ErrorCodeDialogApplyRemove));
        }

        /// <summary>
        /// Removes the sent application by ApplyId from the displayed list and from
        /// Data.SendFriendApplyInfo, whose id is cast to Int64 for the comparison. Also reached
        /// from ApplyRemoveErrorExec when the other player did not become a friend.
        /// </summary>
        public void FriendApplyRemoveSuccess(NetworkTask.ResultCode in_ResultCode)
        {
            DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();
            Dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_008_Title"));
            Dialog.SetText(Data.SystemText.Get("OtherFriend_0050"));
            Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

            FriendClass.PlayerList.RemoveAll(x => x.ApplyId == PlayerData.ApplyId);
            Data.SendFriendApplyInfo.data.applyList.RemoveAll(x => (Int64)x.id == PlayerData.ApplyId);
            FriendClass.CategoryMenuUpdate();
            FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化
        }


        protected void FriendAddButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            // Friend cap check against the cached friend list. With FriendMax 50 and 50 cached
            // friends, 50 <= 50 shows a notice and sends no request; with 49 cached friends the
            // confirmation opens.
            if ( FriendClass.FriendMax <= Data.FriendInfo.data.friendList.Count )
            {
                DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();
                Dialog.SetTitleLabel(Data.SystemText.Get("OtherFriend_0005"));
                Dialog.SetText(Data.SystemText.Get("OtherFriend_0063"));
                Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            }
            else
            {
                FriendClass.PlayerDialog(PlayerData, null, _FriendAddTask, "OtherFriend_0005", "Common_0005", "OtherFriend_0014", "OtherFriend_0062");
            }
        }

        /// <summary>
        /// フレンド承認&サーバ通信
        /// </summary>
        protected void _FriendAddTask()
        {
            FriendApplyApproveTask Task = new FriendApplyApproveTask();
            Task.SetParameter(PlayerData.ApplyId);
            Task.SkipAllCuteResultCodeCheckErrorPopup();
            StartCoroutine(Toolbox.NetworkManager.Connect(Task, FriendAddOk, null, ErrorCodeDialogAddOk));
        }

        /// <summary>
        /// Removes the received application but adds no friend entry locally; the FRIEND category
        /// is reset instead.
        /// </summary>
        public void FriendAddOk(NetworkTask.ResultCode in_ResultCode)
        {
            DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();

            Dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_002_Title"));
            Dialog.SetText(Data.SystemText.Get("OtherFriend_0051"));
            Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

            FriendClass.PlayerList.RemoveAll(x => x.ApplyId == PlayerData.ApplyId);
            // Data.ReceiveFriendApplyInfo ids are cast to Int64 to compare with ApplyId.
            Data.ReceiveFriendApplyInfo.data.applyList.RemoveAll(x => (Int64)x.id == PlayerData.ApplyId);

            FriendClass.SetGetServerData(Friend.CATEGORY.FRIEND); // フレンドリストを変更する

            // フレンドになったありフレンドにステータスがかわるので
            if (FriendClass.ChoiceCategory == Friend.CATEGORY.BATTLE_PLAYER)
            {
                // If the battle partner tab is on screen, its statuses are refetched now;
                // otherwise the category is only reset.
                PlayedTogetherInfoTask Task = new PlayedTogetherInfoTask();
                Task.SetParameter();
                FriendClass.StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendClass.SetBattlePlayerList));
            }
            else
            {
                FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化
            }
            FriendClass.CategoryMenuUpdate();
        }

        /// <summary>
        /// Rejects a received application. Reachable from APPLY_RECEIVED rows and from battle
        /// partner rows that hold a pending application from that player.
        /// </summary>
        protected void FriendAddCancelButtonCallBack()
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BTN_DECIDE);
            FriendClass.PlayerDialog(PlayerData, null, _FriendAddCancelTask, "OtherFriend_0005", "Common_0005", "Dia_Friend_003_Button", "OtherFriend_0064");
        }

        /// <summary>
        /// フレンド非承認&サーバ通信
        /// </summary>
        protected void _FriendAddCancelTask()
        {
            FriendApplyRejectTask Task = new FriendApplyRejectTask();
            Task.SetParameter(PlayerData.ApplyId);
            Task.SkipAllCuteResultCodeCheckErrorPopup();
            StartCoroutine(Toolbox.NetworkManager.Connect(Task, FriendAddCancelSuccess, null, ErrorCodeDialogAddCancel));
        }

        /// <summary>
        /// Also called by ErrorCodeDialogAddCancel for 1559, so an application that is already gone
        /// is removed from the lists the same way as a successful rejection.
        /// </summary>
        public void FriendAddCancelSuccess(NetworkTask.ResultCode in_ResultCode)
        {
            DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();

            Dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_004_Title"));
            Dialog.SetText(Data.SystemText.Get("OtherFriend_0052"));
            Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            
            FriendClass.PlayerList.RemoveAll(x => x.ApplyId == PlayerData.ApplyId);
            Data.ReceiveFriendApplyInfo.data.applyList.RemoveAll(x => (Int64)x.id == PlayerData.ApplyId);

            FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化

            if (FriendClass.ChoiceCategory == Friend.CATEGORY.BATTLE_PLAYER)
            {
                PlayedTogetherInfoTask Task = new PlayedTogetherInfoTask();
                Task.SetParameter();
                FriendClass.StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendClass.SetBattlePlayerList));
            }
            
            FriendClass.CategoryMenuUpdate();
        }




        /// <summary>
        /// フレンド解除　エラー処理時サーバに既に解除されていた
        /// </summary>
        /// <param name="in_ErrorNo"></param>
        public void ErrorCodeDialogFriendRemove(Int32 in_ErrorNo)
        {
            // 1557 means the friendship is already gone on the server, so the local lists are
            // updated as on success.
            if( in_ErrorNo == 1557 )
            {
                FriendRemoveSuccess(Cute.NetworkTask.ResultCode.Success);
            }
            else
            {
                ErrorDialog.Dialog.Create(in_ErrorNo);
            }
        }

        /// <summary>
        /// 承認エラー処理
        /// 1559:申請がすでにない
        /// </summary>
        /// <param name="in_ErrorNo"></param>
        public void ErrorCodeDialogAddOk(Int32 in_ErrorNo)
        {
            // For 1559, the received applications are fetched again, and the error is shown only
            // after that fetch, in AddOkErrorExec, so the list redraws without the stale entry.
            if( in_ErrorNo == 1559 )
            {
                FriendClass.SetGetServerData(Friend.CATEGORY.FRIEND); // フレンドリストを変更する
                ReceiveFriendApplyInfoTask Task = new ReceiveFriendApplyInfoTask();
                Task.SetParameter();
                // This fetch runs on this row's coroutine, unlike the battle refetch below, which
                // runs on FriendClass.
                StartCoroutine( Toolbox.NetworkManager.Connect(Task, AddOkErrorExec) );
            }
            else
            {
                ErrorDialog.Dialog.Create(in_ErrorNo);
            }

            // Runs after either branch: the battle partner data is refetched if that tab is
            // showing, otherwise it is reset.
            if (FriendClass.ChoiceCategory == Friend.CATEGORY.BATTLE_PLAYER)
            {
                PlayedTogetherInfoTask Task = new PlayedTogetherInfoTask();
                Task.SetParameter();
                FriendClass.StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendClass.SetBattlePlayerList));
            }
            else
            {
                FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化
            }
        }
        /// <summary>
        /// 承認エラー時のサーバ通信後の動き
        /// </summary>
        /// <param name="in_ResultCode"></param>
        public void AddOkErrorExec(NetworkTask.ResultCode in_ResultCode)
        {
            // in_ResultCode is not read. The received list is redrawn as if the fetch succeeded,
            // then the 1559 dialog is created.
            FriendClass.SetApplyRecivedPlayerList(NetworkTask.ResultCode.Success);
            ErrorDialog.Dialog.Create(1559);
        }


        /// <summary>
        /// フレンド非承認　エラー処理
        /// 1559:申請がすでにない
        /// </summary>
        /// <param name="in_ErrorNo"></param>
        public void ErrorCodeDialogAddCancel(Int32 in_ErrorNo)
        {
            // 1559 is handled as a completed rejection by running the success path.
            if( in_ErrorNo == 1559 )
            {
                FriendAddCancelSuccess(NetworkTask.ResultCode.Success);
            }
            else
            {
                ErrorDialog.Dialog.Create(in_ErrorNo);
            }

            // As in ErrorCodeDialogAddOk, battle partner data is refreshed or reset whatever the
            // error code.
            if( FriendClass.ChoiceCategory == Friend.CATEGORY.BATTLE_PLAYER )
            {
                PlayedTogetherInfoTask Task = new PlayedTogetherInfoTask();
                Task.SetParameter();
                FriendClass.StartCoroutine(Toolbox.NetworkManager.Connect(Task,FriendClass.SetBattlePlayerList));
            }
            else
            {
                FriendClass.SetGetServerData(Friend.CATEGORY.BATTLE_PLAYER); // 協力サーバからの情報を初期化
            }
        }

        /// <summary>
        /// フレンド取消　エラー処理　すでに申請が取り消されていた時
        /// 1559:申請がすでにない
        /// </summary>
        /// <param name="in_ErrorNo"></param>
        public void ErrorCodeDialogApplyRemove(Int32 in_ErrorNo)
        {
            // For 1559, the friend list is fetched again so that ApplyRemoveErrorExec can tell
            // whether the application vanished because the other player accepted it.
            if( in_ErrorNo == 1559 )
            {
                FriendInfoTask Task = new FriendInfoTask();
                Task.SetParameter();
                StartCoroutine( Toolbox.NetworkManager.Connect(Task, ApplyRemoveErrorExec) );
            }
            else
            {
                ErrorDialog.Dialog.Create(in_ErrorNo);
            }
        }

        /// <summary>
        /// フレンドリスト更新後の動き
        /// </summary>
        /// <param name="in_ResultCode"></param>
        public void ApplyRemoveErrorExec(NetworkTask.ResultCode in_ResultCode)
        {
            // フレンドリストに相手がいるか
            UserFriend Reply = Data.FriendInfo.data.friendList.Find(x => x.viewerId == PlayerData.ViewerId);

            // Being in the friend list means the application was accepted before the cancel
            // arrived. In that case the row and the sent application are dropped and a different
            // notice is shown; otherwise the cancel is treated as having succeeded.
            if (Reply != null)
            {
                DialogBase Dialog = UIManager.GetInstance().CreateDialogClose();
                Dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_013_Title"));
                Dialog.SetText(Data.SystemText.Get("OtherFriend_0056"));
                Dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);

                FriendClass.PlayerList.RemoveAll(x => x.ApplyId == PlayerData.ApplyId);
                Data.SendFriendApplyInfo.data.applyList.RemoveAll(x => (Int64)x.id == PlayerData.ApplyId);

                FriendClass.CategoryMenuUpdate();
            }
            else
            {
                FriendApplyRemoveSuccess(NetworkTask.ResultCode.Success);
            }

        }

    }

}
