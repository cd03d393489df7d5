/*
 * Shows a player's profile in a two-button dialog and sends a friend request from it. Init stores
 * the player and a shared load list, then calls PlayerDialog, which builds the dialog and
 * instantiates the profile content. PlayerDialog also starts loading the icon assets, and their
 * paths are appended to the shared list once the group finishes. FriendDataDialog waits on that
 * same list. The right button sends the request; success replaces _dialog with a confirmation,
 * failure with an error dialog, and DialogDestroy closes whichever is current.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wizard.UIFriend
{
    public class FriendTask : MonoBehaviour
    {
        [SerializeField]
        private GameObject _dialogSetObject = null;

        private Friend.PlayerData _playerData;

        /// <summary>
        /// Shared with FriendDataDialog, which waits on it; completed asset paths are appended
        /// here.
        /// </summary>
        private List<string> _loadList;

        private DialogBase _dialog;


        public void Init(Friend.PlayerData in_PlayerData, List<string> in_LoadList)
        {
            _playerData = in_PlayerData;
            _loadList = in_LoadList;
            // The left button gets no callback; the right one sends the friend request.
            PlayerDialog(_playerData,null,_FriendApplyTask,"OtherFriend_0031", "Common_0005", "OtherFriend_0032","OtherFriend_0019");
        }


        void PlayerDialog(Friend.PlayerData PlayerData,System.Action LeftButtonCallBack, System.Action RightButtonCallBack, string TitleId, string LeftButtonId, string RightButtonId, string TextId)
        {
            // ダイアログ生成
            _dialog = UIManager.GetInstance().CreateDialogClose(false);
            // ダイアログの設定
            _dialog.SetTitleLabel(Data.SystemText.Get(TitleId));
            _dialog.SetButtonLayout(DialogBase.ButtonLayout.BlueBtn_GrayBtn);
            // Texts go right label first, then left, matching onPushButton1 for the right callback
            // and onPushButton2 for the left.
            _dialog.SetButtonText(Data.SystemText.Get(RightButtonId),Data.SystemText.Get(LeftButtonId),null);
            _dialog.onPushButton1 = RightButtonCallBack;
            _dialog.onPushButton2 = LeftButtonCallBack;

            // プレイヤーダイアログの設定
            GameObject _dialog_set_object = Instantiate(_dialogSetObject);
            _dialog.SetObj(_dialog_set_object);

            // These paths must be built exactly as FriendDataBase builds its wait keys, or the
            // display never stops waiting.
            List<string> LoadList = new List<string>();
            LoadList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(PlayerData.EmblemId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Emblem_64_64));
            LoadList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(PlayerData.DegreeId.ToString(), Cute.ResourcesManager.AssetLoadPathType.Degree_256_64));
            LoadList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(PlayerData.Rank.ToString("00"), Cute.ResourcesManager.AssetLoadPathType.RankIcon_64_64));

            if (!string.IsNullOrEmpty(PlayerData.Country))
            {
                LoadList.Add(Cute.Toolbox.ResourcesManager.GetAssetTypePath(PlayerData.Country, Cute.ResourcesManager.AssetLoadPathType.Country_32_16));
            }

            StartCoroutine(Cute.Toolbox.ResourcesManager.LoadAssetGroupAsync(LoadList, () =>
            {
                // Paths are added only after the whole group has loaded.
                _loadList.AddRange(LoadList);
            }, true));

            PlayerData.Name = VideoHostingUtil.GetUserNameHidden(PlayerData.Name);

            FriendDataDialog FriendDialog = _dialog_set_object.GetComponent<FriendDataDialog>();
            // The shared _loadList is passed, not the local LoadList, so the display sees the
            // paths the callback adds.
            FriendDialog.SetPlayerData(_loadList, PlayerData, TextId);

        }

        public void DialogDestroy()
        {
            if (_dialog != null)
            {
                // Nulled after closing so a second call does nothing.
                _dialog.Close();
                _dialog = null;
            }
        }

        //フレンド申請タスク送信
        void _FriendApplyTask()
        {
            FriendApplySendTask _task = new FriendApplySendTask();
            // Targets the viewer stored by Init.
            _task.SetParameter(_playerData.ViewerId);
            // Result-code popups are skipped here; failures reach _FriendApplyFailure, which shows
            // its own error dialog.
            _task.SkipAllCuteResultCodeCheckErrorPopup();
            StartCoroutine(Cute.Toolbox.NetworkManager.Connect(_task, _FriendApplySuccess, null, _FriendApplyFailure, true));
        }

        //フレンド申請成功
        void _FriendApplySuccess(Cute.NetworkTask.ResultCode in_ResultCode)
        {
            // ダイアログ生成
            _dialog = UIManager.GetInstance().CreateDialogClose(false);
            // ダイアログの設定
            _dialog.SetTitleLabel(Data.SystemText.Get("Dia_Friend_012_Title"));
            _dialog.SetButtonLayout(DialogBase.ButtonLayout.OkBtn);
            _dialog.SetText(Data.SystemText.Get("OtherFriend_0049"), false);
            _dialog.SetPanelDepth(1000);
        }

        //フレンド申請失敗
        void _FriendApplyFailure(int in_ErrorNo)
        {
            // Kept in _dialog so DialogDestroy can close the error dialog too.
            _dialog = ErrorDialog.Dialog.Create(in_ErrorNo);
        }

    }
}
