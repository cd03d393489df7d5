/*
 * Fills a scroll view with one row per friend, reusing the template row for the first entry and
 * cloning it for the rest. Each row's button invites that viewer and closes the parent dialog.
 */
using UnityEngine;

public class FriendBase : MonoBehaviour
{
    [SerializeField] NguiObjs ListItemObjs; //フレンド一覧リストだよ
    [SerializeField] UIScrollView FriendScrollView;
    DialogBase ParentDialog;

    public void CreateFriendList(DialogBase parent)
    {
        ParentDialog = parent;
        for (int i = 0; i < Wizard.Data.FriendInfo.data.friendList.Count; i++)
        {
            NguiObjs tmp = null;
            if (i == 0)
            {
                tmp = ListItemObjs.GetComponent<NguiObjs>();
            }
            else 
            {
                tmp = NGUITools.AddChild(FriendScrollView.gameObject, ListItemObjs.gameObject).GetComponent<NguiObjs>();
            }
            // Declared inside the loop so each lambda captures its own viewer id.
            int ViewerId =  Wizard.Data.FriendInfo.data.friendList[i].viewerId;
            tmp.labels[0].text = ViewerId.ToString();
            // Clearing first keeps exactly one invite callback on the row, including on the reused
            // template.
            tmp.buttons[0].onClick.Clear();
            tmp.buttons[0].onClick.Add(new EventDelegate(() =>
            {
                InviteFriend(ViewerId);
            }));
        }
        Invoke("ResetPositionDelay", 0.2f);
    }
    private void ResetPositionDelay()
    {
        FriendScrollView.ResetPosition();
    }
    private void InviteFriend(int viewer_id)
    {
        Cute.Toolbox.DebugManager.Log(viewer_id + "と対戦する！");
        ParentDialog.CloseWithoutSelect();
    }
}
