/*
 * Supplies the room-scene specifics that TwoPickClassSelectBase asks for. The UI root and asset
 * list come from the base's own ParentObject and LoadAssetList, and no candidate class data is
 * given. The back button leads to the MyPage room menu, and the chosen class is sent through the
 * room's own player controller.
 */
using System.Collections.Generic;
using Cute;
using UnityEngine;
using Wizard.Scripts.Network.Data;

/// <summary>
/// Roomシーンで使用されるTwoPickクラス選択
/// </summary>
public class RoomClassSelect : TwoPickClassSelectBase
{
    private const int ROOM_MENU_INDEX = 2;

    protected override GameObject GetUIBaseGameObject()
    {
        return ParentObject;
    }

    protected override List<string> GetLoadAssetList()
    {
        return LoadAssetList;
    }

    protected override Wizard.Scripts.Network.Data.TableData.Arena.TwoPick.CandidateClass GetClassInfo()
    {
        // Returns null, so no candidate class data is supplied here.
        return null;
    }

    protected override void SetBackButton()
    {
        var param = new UIManager.ChangeViewSceneParam();
        param.MyPageMenuIndex = ROOM_MENU_INDEX;
        param.IsCutCardMotion = true;
        // After MyPage opens on menu index 2, this opens room matching.
        param.OnFinishChangeView = () =>
        {
            MyPageUINew myPageUI = MyPageUINew.GetInstance();
            myPageUI.GoToRoomMatch();
        };
        UIManager.GetInstance().SetBackButtonEvent(GetUIBaseGameObject(), UIManager.ViewScene.MyPage, null);
        UIManager.GetInstance().SetBackButtonParameter(param);
    }

    protected override void ConnectTask(GameObject sendObj, string msg, int classId)
    {
        if (Wizard.RoomMatch.RoomUI.Room != null)
        {
            var player = Wizard.RoomMatch.RoomUI.Room.OwnCtrl;
            player.SetSelectClass(classId, () =>
            {
                sendObj.SendMessage(msg);
            });
        }
        else
        {
            // With no room, loading is closed and msg is never sent to sendObj.
            UIManager.GetInstance().closeInSceneLoading(true);
        }
    }
}
