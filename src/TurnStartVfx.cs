/*
 * Plays the turn-start cue as two sequential steps: one instant step plays the your-turn sound and
 * starts the turn panel with the turn count, evolve count and side, then a 1.6-second wait.
 */
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.SkillStack.Vfx;

public class TurnStartVfx : SequentialVfxPlayer
{
    public TurnStartVfx(BattlePlayerBase battlePlayer, int turnCount, TurnPanelControl turnPanelControl)
    {
        Register(InstantVfx.Create(() =>
        {
            GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_YOURTURN);
            turnPanelControl.StartUI(turnCount, battlePlayer.EvolCount, battlePlayer.IsPlayer);
        }));
        Register(WaitVfx.Create(1.6f));
    }
}
