/*
 * Summons an overflow card. A non-token first turns into an orb, then shakes the camera in
 * parallel with the overflow in-play vfx. A token runs only the in-play vfx.
 */
using Wizard.Battle.Resource;

namespace Wizard.Battle.View.Vfx
{
    public class SummonUnitOverflowVfx : SequentialVfxPlayer
    {
        public SummonUnitOverflowVfx(BattleCardBase pickCard, int overflowIndex, bool isToken, IBattleResourceMgr resourceMgr)
        {
            var parallel = ParallelVfxPlayer.Create();

            if (!isToken)
            {
                Register(new SummonCardTransformToOrbVfx(pickCard));
                parallel.Register(new SummonCardShakeCameraVfx(pickCard));
            }
            parallel.Register(new SummonOverflowCardInPlayVfx(pickCard, overflowIndex, resourceMgr));
            Register(parallel);
        }
    }
}
