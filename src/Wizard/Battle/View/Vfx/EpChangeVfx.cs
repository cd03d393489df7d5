/*
 * Sets the evolve-point display to the new amount immediately. When the amount did not decrease,
 * it then plays the increase animation from the old amount by the difference. A 0.1 s pause
 * follows.
 */
namespace Wizard.Battle.View.Vfx
{
    public class EpChangeVfx : SequentialVfxPlayer
    {
        public EpChangeVfx(BattlePlayerBase battlePlayer, int oldUsableEpAmount, int newUsableEpAmount, int maxEp)
        {
            // Wait turns are read at construction, so the panel shows the value from when the step
            // was queued.
            int evolveWaitTurn = battlePlayer.EvolveWaitTurnCount;
            int changeEP = newUsableEpAmount - oldUsableEpAmount;

            Register(InstantVfx.Create(() => battlePlayer.StatusPanelControl.SetEp(evolveWaitTurn, newUsableEpAmount)));

            if (changeEP >= 0)
            {
                Register(battlePlayer.StatusPanelControl.PlayIncreaseUsableEpAnimation(oldUsableEpAmount, changeEP, maxEp));
            }

            Register(WaitVfx.Create(0.1f));
        }
    }
}
