/*
 * Provides a do-nothing version of the player battle view, used when the opening presentation is
 * skipped. The constructor gives its base a null player and builds empty hand, in-play and
 * play-queue views, so callers still get usable sub-view objects. Every overridden visual step
 * either does nothing or returns the shared NullVfx, so a player of these effects finishes at once
 * with nothing shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Player;

namespace Wizard.Battle.View
{
    /// <summary>
    /// 開始演出スキップ用NullObject
    /// </summary>
    public class NullPlayerBattleView : BattlePlayerView
    {
        /// <summary>
        /// The sub-views are built here from null arguments because this view has no scene objects;
        /// CreateHandView ignores both arguments and returns a NullHandView.
        /// </summary>
        public NullPlayerBattleView()
            : base(null)
        {
            HandView = CreateHandView(null, null);
            InPlayView = new NullInPlayView();
            PlayQueueView = CreatePlayQueueView();
        }

        #region Public methods

        /// <summary>
        /// Returns the shared no-op effect, so a selection prompt ends immediately, with no cards
        /// offered and no choice recorded.
        /// </summary>
        public override VfxBase StartShowSelect(bool isOnField, BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> selectableCards, bool isEvol)
        {
            return NullVfx.GetInstance();
        }
        public override void ShowTurnEndPulseEffect()
        {
            // Do nothing.
        }

        public override VfxBase HideTurnEndPulseEffect()
        {
            // Do nothing.
            return NullVfx.GetInstance();
        }

        public override void HideTurnEndButton()
        {
            // Do nothing.
        }

        /// <summary>
        /// Returns the no-op effect, so no tweens are stopped and no attack pair is removed for
        /// these cards.
        /// </summary>
        public override VfxBase PrepareCardsForAttackSequenceVfx(BattleCardView attackInitiator, BattleCardView attackTarget)
        {
            return NullVfx.GetInstance();
        }

        #endregion


        #region Protected methods

        protected override HandViewBase CreateHandView(GameObject gameObject, BattleCamera battleCamera)
        {
            return new NullHandView();
        }

        protected override InPlayViewBase CreateInPlayView(GameObject gameObject)
        {
            return new NullInPlayView();
        }

        protected override PlayQueueViewBase CreatePlayQueueView()
        {
            return new NullPlayQueueView(null);
        }

        #endregion
    }
}
