/*
 * Shared helpers for evolve sequences. One refreshes the attack and health displays together after
 * an evolve. Another flies a coloured trail from the owner's evolve-point icon to the evolved card
 * along a curved path, with a sound.
 */
using UnityEngine;

namespace Wizard.Battle.View.Vfx
{
    public abstract class EvolveVfxBase : SequentialVfxPlayer
    {
        public EvolveVfxBase()
        {
        }

        /// <summary>
        /// アタック、体力を、進化後のカードの状態にあわせて更新するVfxを返する
        /// </summary>
        protected VfxBase RefreshAttackAndHealthAfterEvolve(BattleCardBase evolvedCard)
        {
            // Stats are read when this method runs, not when the step plays, so it must be called
            // after the card already holds its evolved values.
            return ParallelVfxPlayer.Create(
                new RefreshAttackVfx(evolvedCard.BattleCardView, evolvedCard.Atk, evolvedCard.MaxAtk, evolvedCard.BaseAtk, true),
                new RefreshHealthVfx(evolvedCard.BattleCardView, evolvedCard.Life, evolvedCard.MaxLife, evolvedCard.BaseMaxLife, false, null)
            );
        }

        protected VfxBase CreateEvolveTrailEffect(BattleCardBase evolvedCard)
        {
            return SequentialVfxPlayer.Create(
                InstantVfx.Create(() =>
                {
                    // A card whose ConsumEp is zero or less gets the skill trail colour; any
                    // positive cost gets the normal colour.
                    Color evolveColor = evolvedCard.ConsumEp <= 0 ? Global.EVOLVE_TRAIL_COLOR_SKILL : Global.EVOLVE_TRAIL_COLOR_NORMAL;
                    Vector3 epPanelPosition = GetEpPanelPosition(evolvedCard);
                    // A random angle from 0 to 360 degrees places the curve's control point on the
                    // unit circle around the origin, so each trail bends differently.
                    var angle = Random.value * 360.0f;
                    //角度にそってトレイル表示
                    //始点
                    GameObject trailEffect = GameMgr.GetIns().GetEffectMgrIns().Start(EffectMgr.EffectType.CMN_CARD_SET_4, epPanelPosition, null).GetGameObjIns();

                    //色の設定
                    MotionUtils.ChangeParticleSystemColor(trailEffect, evolveColor);
                    // Degrees are converted to radians by dividing by 180 and multiplying by pi;
                    // an angle of 90 gives a control point at about (0, 1, 0).
                    var controlPoint = Vector3.zero + new Vector3(Mathf.Cos(angle / 180 * Mathf.PI), Mathf.Sin(angle / 180 * Mathf.PI), 0);
                    var targetPos = evolvedCard.BattleCardView.Transform.position;
                    // The path runs from the trail's spawn position, at the EP icon, via the
                    // control point to the card's position at play time.
                    Vector3[] moveVector3DArray = MotionUtils.GetBezierQuad(trailEffect.transform.position, controlPoint, targetPos, 10);

                    //SE
                    GameMgr.GetIns().GetSoundMgrIns().PlaySe(Se.TYPE.SYS_BATTLE_EVOLVE);
                    // The 0.4 s path tween ends within the 0.5 s wait that follows, so the next
                    // step starts after the trail arrives.
                    iTween.MoveTo(trailEffect, iTween.Hash("path", moveVector3DArray, "time", 0.4f, "easetype", iTween.EaseType.easeInQuad));
                }),
                WaitVfx.Create(0.5f));
        }

        /// <summary>
        /// EPのPanel位置を得る
        /// </summary>
        protected Vector3 GetEpPanelPosition(BattleCardBase evolvedCard)
        {
            // Finds the child named EpIcon under the owner's EP panel and returns its world-space
            // position.
            Vector3 epPanelPosition = evolvedCard.SelfBattlePlayer.BattleView.EpPanel.transform.FindChild("EpIcon").gameObject.transform.position;
            return epPanelPosition;
        }
    }
}
