/*
 * Card setup for watching that turns off card validation and sets up every unapproved card
 * regardless of which card it is.
 */
using Wizard.Battle.View.Vfx;
using Wizard;

public class NetworkWatchBattleSetupCardEvent : NetworkBattleSetupCardEvent
{
	public NetworkWatchBattleSetupCardEvent(BattleMgrBase manager, NetworkBattleData data) : base(manager, data){ }

	protected override bool IsCheckValidateCard() { return false; }
	protected override bool IsSettingUnapprovedCard(BattleCardBase card)
	{
		return true;
	}
}
