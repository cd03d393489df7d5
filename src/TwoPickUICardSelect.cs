/*
 * Binds the two-pick card selection base to the two-pick UI. The chosen class and skin come from
 * the TwoPickUI singleton, and the deck and candidate cards come from Wizard.Data.TwoPickInfo.
 * Finishing sets the UI step to SCENE_BATTLE_OK, and a pick is sent through the arena card choose
 * task with "returnPost" as the reply handler.
 */
using Wizard.Scripts.Network.Data.TableData.Arena.TwoPick;
using static Wizard.Data;

/// <summary>
/// 2PickUI用カード選択クラス
/// </summary>
/// 
public class TwoPickUICardSelect : TwoPickCardSelectBase
{
    protected override CardBasePrm.ClanType GetSelectedClassId()
    {
        return (CardBasePrm.ClanType)TwoPickUI.GetInstance().selectClassId;
    }

    protected override int GetSelectedSkinId()
    {
        return TwoPickUI.GetInstance().selectSkinId;
    }

    protected override Deck GetDeckInfo()
    {
        return Wizard.Data.TwoPickInfo.deckInfo;
    }

    protected override Wizard.Scripts.Network.Data.TaskData.Arena.TwoPick.CandidateCardInfo GetCardInfo()
    {
        return Wizard.Data.TwoPickInfo.candidateCardInfo;
    }

    protected override void CardSelectEndAction() {
        TwoPickUI.GetInstance().Step = TwoPickUI.STEP.SCENE_BATTLE_OK;
    }

    protected override void ConnectTask(int selectedCardId)
    {
        TaskManager.GetInstance().StartArenaCardChooseTaskData(gameObject, "returnPost", 1, selectedCardId );
    }
}
