/*
 * Provides a do-nothing version of BattlePlayerViewBase with no player behind it. Setup is
 * overridden to do nothing, so the scene-backed properties stay null, and its sub-views are empty
 * hand, in-play and play-queue views built in the constructor. Every method that would touch the
 * scene or the player either does nothing or returns the shared NullVfx.
 */
using System.Collections.Generic;
using UnityEngine;
using Wizard;
using Wizard.Battle.View.Vfx;
using Wizard.Battle.Player;

namespace Wizard.Battle.View
{
    public class NullBattleView : BattlePlayerViewBase
    {
        /// <summary>
        /// The base constructor only stores the null player and creates an AttackSelectControl, so
        /// the sub-views must be built here because Setup is skipped.
        /// </summary>
        public NullBattleView()
            : base(null)
        {
            HandView = CreateHandView(null, null);
            InPlayView = new NullInPlayView();
            PlayQueueView = CreatePlayQueueView();
        }

        #region Public methods

        /// <summary>
        /// Both PP icons are null, so a caller must check for null before using them on this view.
        /// </summary>
        public override GameObject PpIcon
        {
            get { return null; }
        }

        public override GameObject PpMaxIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Skipping Setup leaves AnchorL, EpPanel and the 3D container unset, so GraveIcon,
        /// DeckIcon, PpIconLabel and EpIcon must not be read on this view.
        /// </summary>
        public override void Setup(GameObject statusPanel, GameObject uiContainer, GameObject btlContainer, GameObject battle3DContainer)
        {
            // Do nothing.
        }

        public override VfxBase StartShowSelect(bool isOnField, BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> cards, bool isEvol)
        {
            return NullVfx.GetInstance();
        }

        /// <summary>
        /// Overridden because the base version reads m_battlePlayer.Class and InPlayCards, and
        /// m_battlePlayer is null here.
        /// </summary>
        public override VfxBase Recovery(bool doseFirst)
        {
            return NullVfx.GetInstance();
        }
        /// <summary>
        /// リカバリーマリガン処理
        /// </summary>
        /// <returns></returns>
        public override VfxBase RecoveryMulligan()
        {
            return NullVfx.GetInstance();
        }
        public override VfxBase RecoveryTurnStart()
        {
            return NullVfx.GetInstance();
        }
        public override void ShowCommonPanel()
        {
            // Do nothing.
        }

        /// <summary>
        /// Overridden because the base version would call SetActive on CommonPanel, which stays
        /// null without Setup.
        /// </summary>
        public override void HideCommonPanel()
        {
            // Do nothing.
        }

        /// <summary>
        /// Returns at once even outside forecast mode, so AttackSelectControl and iTween are never
        /// touched.
        /// </summary>
        public override VfxBase PrepareCardsForAttackSequenceVfx(BattleCardView attackInitiator, BattleCardView attackTarget)
        {
            return NullVfx.GetInstance();
        }

        #endregion


        #region Protected methods

        /// <summary>
        /// The object names are read only by the base Setup, which this class replaces, so null is
        /// never used in a lookup.
        /// </summary>
        protected override string HandDeckObjectName { get { return null; } }
        protected override string InPlayCardObjectName { get { return null; } }
        protected override string CemetaryObjectName { get { return null; } }
        protected override string BanishObjectName { get { return null; } }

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
