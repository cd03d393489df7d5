/*
 * Summons a unit. For a non-token it first shows the card's skill text in a side log for 3
 * seconds, turns the card into an orb, then shakes the camera while the in-play vfx runs. A token
 * runs only the in-play vfx.
 */
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
    public class SummonUnitVfx : SequentialVfxPlayer
    {
        public SummonUnitVfx(BattleCardBase pickCard, bool isToken, bool playVoice, IBattleResourceMgr resourceMgr)
        {
            if (!isToken)
            {
                // The skill text is read in the constructor, not when the log step plays.
                string skillDesc = pickCard.GetCardSkillDesc();
                Register(InstantVfx.Create(() =>
                {
                    ImmediateVfxMgr.GetInstance().Register(new ShowSideLogVfx(pickCard, skillDesc, 3f, false));
                }));
            }

            var parallel = ParallelVfxPlayer.Create();

            if (!isToken)
            {
                Register(new SummonCardTransformToOrbVfx(pickCard));
                parallel.Register(new SummonCardShakeCameraVfx(pickCard));
            }
            var summonCardInPlayVfx = new SummonCardInPlayVfx(pickCard, playVoice, resourceMgr);
            parallel.Register(summonCardInPlayVfx);
            Register(parallel);
        }
    }
}
