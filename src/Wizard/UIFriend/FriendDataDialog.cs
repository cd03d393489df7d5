/*
 * Profile content for a dialog: it runs the base icon and name setup, then fills an explanatory
 * label with system text looked up by id and wrapped to that label.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wizard.UIFriend
{
    public class FriendDataDialog : FriendDataBase
    {
        [SerializeField]
        protected UILabel ExplanatoryText;

        public void SetPlayerData(List<string> in_LoadList, Friend.PlayerData in_PlayerData, string in_StrExplantory)
        {
            base.SetPlayerData(in_PlayerData, in_LoadList);
            FriendName.text = in_PlayerData.Name;
            ExplanatoryText.text = Global.GetConvertWrapText(ExplanatoryText, Data.SystemText.Get(in_StrExplantory));
        }
    }
}
