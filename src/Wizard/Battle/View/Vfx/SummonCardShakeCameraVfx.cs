/*
 * Starts the field set effect at the card's in-play position and shakes the battle camera with a
 * strength based on cost. It then waits 0.3 seconds before completing the shake.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class SummonCardShakeCameraVfx : SequentialVfxPlayer
    {
        public SummonCardShakeCameraVfx(BattleCardBase pickCard)
        {
            Register(InstantVfx.Create(() =>
            {
                BattlePlayerBase selfPlayer = pickCard.SelfBattlePlayer;
                Vector3 fieldPos = selfPlayer.BattleView.InPlayView.GetPositionInView(pickCard.BattleCardView, true);
                pickCard.BattleCardView.m_BackGround.StartFieldSetEffect(fieldPos);
            }));
            // Strength is cost times 0.03 on each axis: a cost 5 card shakes by (0.15, 0.15, 0.15)
            // for 0.3 seconds.
            Register(pickCard.BattleCardView.m_BattleCamera.ShakeCamera(Vector3.one * (pickCard.Cost * 0.03f), 0.3f, 0f));
            Register(SequentialVfxPlayer.Create(WaitVfx.Create(0.3f), pickCard.BattleCardView.m_BattleCamera.ShakeComplete()));
        }
    }
}
