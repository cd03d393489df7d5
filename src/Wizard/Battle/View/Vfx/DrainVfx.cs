/*
 * Paired start and stop steps that each hold a card reference and finish the moment they are
 * played; their Play sets IsEnd and does nothing else.
 */
using UnityEngine;

using EffectType = EffectMgr.EffectType;

namespace Wizard.Battle.View.Vfx
{
    /// <summary>
    /// 吸血のアクティブ粒子エフェクトを出す(開始) ※バエフェクト
    /// </summary>
    public class DrainStartVfx : VfxBase
    {
        private readonly BattleCardBase card;

        public DrainStartVfx(BattleCardBase card)
        {
            this.card = card;
        }

        public override void Play()
        {
            IsEnd = true;
        }
    }

    /// <summary>
    /// 吸血のアクティブ粒子エフェクトを止める(終了) ※バエフェクト
    /// </summary>
    public class DrainStopVfx : VfxBase
    {
        private readonly BattleCardBase card;

        public DrainStopVfx(BattleCardBase card)
        {
            this.card = card;
        }

        public override void Play()
        {
            IsEnd = true;
        }
    }
}
