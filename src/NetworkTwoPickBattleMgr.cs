/*
 * Draft-mode network battle that behaves exactly like the standard network battle except that it
 * caps the deck at 30 cards.
 */
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.BattleMgr;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.ModeSelect;
using Wizard.Dialog;
using JsonDotNetHelper.Object;
using Wizard.Networking;
using Wizard.Shop;
using Wizard.RoomMatch;
using Wizard.CharacterDeckSelect;
//using Mode = Wizard.ModeSelect.Mode;
using JsonDotNetHelper.Model;
//using BestMatchTable = Wizard.CharacterDeckSelect.BestMatchTable;
using JsonDotNetHelper;
using Wizard.Battle.View.Skill;
using Wizard.MasterData;

/// <summary>
/// Network battle master class
/// </summary>
public class NetworkTwoPickBattleMgr : NetworkStandardBattleMgr {

	public NetworkTwoPickBattleMgr(IBattleMgrContentsCreator contentsCreator) :base(contentsCreator) {
    }

    /// <summary>
    /// Always 30, whatever room flags are set.
    /// </summary>
    public override int MaxDeckCount
    {
        get { return 30; }
    }
}
