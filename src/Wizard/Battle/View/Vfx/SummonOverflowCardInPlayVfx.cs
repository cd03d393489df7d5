/*
 * Summons a card into the overflow area instead of a field slot. It reuses the base phases for the
 * summon effect and the appearance, without voice, and then registers DestroyOverflowCard.
 * Landing, the evolve-point effect and the draw-flag step are left out. Placement uses the
 * overflow list position for the given index and side.
 */
using UnityEngine;
using Wizard.Battle.Resource;
using Wizard.Battle.View;

namespace Wizard.Battle.View.Vfx
{
    public class SummonOverflowCardInPlayVfx : SummonCardInPlayVfx
    {
        /// <summary>
        /// The base's empty constructor runs first, so only the steps registered here are played.
        /// </summary>
        public SummonOverflowCardInPlayVfx(BattleCardBase pickCard, int overflowIndex, IBattleResourceMgr resourceMgr)
        {
            Register(PrepareOverflowCardForSummonVfx(pickCard, overflowIndex));
            Register(LoadAndPlaySummonEffectVfx(pickCard, resourceMgr));
            Register(CardAppearanceVfx(pickCard, false));
            Register(new DestroyOverflowCard(pickCard.BattleCardView, pickCard.SelfBattlePlayer, resourceMgr));
        }

        private VfxBase PrepareOverflowCardForSummonVfx(BattleCardBase pickCard, int overflowIndex)
        {
            return ParallelVfxPlayer.Create(
                InstantVfx.Create(
                    () =>
                    {
                        var playerView = pickCard.SelfBattlePlayer.BattleView;
                        var pos = playerView.InPlayView.GetPositionInOverflowList(overflowIndex, pickCard.IsPlayer);
                        pickCard.BattleCardView.GameObject.transform.localPosition = pos;
                    }
                ),
                new ChangeInPlayViewVfx(pickCard.BattleCardView)
            );
        }
    }
}
