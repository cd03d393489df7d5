/*
 * Spawns an orb effect at the card's current position and moves it along a curved path to the
 * card's in-play slot over 0.4 seconds. It waits the same 0.4 seconds, so the next step starts
 * after the orb arrives.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public class SummonCardTransformToOrbVfx : SequentialVfxPlayer
    {
        public SummonCardTransformToOrbVfx(BattleCardBase pickCard)
        {
            Register(InstantVfx.Create(() =>
            {
                Vector3 firstPos = pickCard.BattleCardView.Transform.position;
                GameObject orb = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_SET_3, firstPos, null).GetGameObjIns();
                Vector3[] movePath = OrbMovePath(firstPos, pickCard, orb);
                GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_SUMMON_FALL);
                iTween.MoveTo(orb, iTween.Hash("path", movePath, "time", 0.4f, "easetype", iTween.EaseType.easeInQuad));
            }));
            Register(WaitVfx.Create(0.4f));
        }

        private Vector3[] OrbMovePath(Vector3 firstPos, BattleCardBase pickCard, GameObject orb) {
            Vector3 targetPos = pickCard.SelfBattlePlayer.BattleView.InPlayView.GetPositionInView(pickCard.BattleCardView, true);
            // The middle control point is one unit from the start in a random direction in the x-y
            // plane. At 90 degrees it is one unit straight up, (0, 1, 0) from the start.
            float rot = UnityEngine.Random.value * 360f;
            Vector3 additionalPathPoint = firstPos + new Vector3(Mathf.Cos(rot / 180f * Mathf.PI), Mathf.Sin(rot / 180f * Mathf.PI), 0f);
            return MotionUtils.GetBezierQuad(orb.transform.position, additionalPathPoint, targetPos, 10);
        }
    }
}
