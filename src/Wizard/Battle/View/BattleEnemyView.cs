/*
 * Enemy side of the battle player view. It names the enemy scene objects, creates the enemy's
 * hand, in-play and play-queue views, and hands target selection and turn resumption to the enemy
 * AI instead of showing selection UI. Recovery runs the base recovery and, alongside it, a
 * load-then-attach sequence for each hand card. RecoveryTurnStart runs the base turn-start effect,
 * then hides the local player's turn-end button and starts the AI. NullEnemyBattleView is built
 * with no player and swaps in null views and no-op effects.
 */
using UnityEngine;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.View
{
    public class BattleEnemyView : BattlePlayerViewBase
    {
        public BattleEnemyView(BattleEnemy battlePlayer) : base(battlePlayer)
        {
        }

        protected override string HandDeckObjectName
        {
            get { return "EHandDeck"; }
        }

        protected override string InPlayCardObjectName
        {
            get { return "EFieldCard"; }
        }

        protected override string CemetaryObjectName
        {
            get { return "EnemySemetary"; }
        }

        protected override string BanishObjectName
        {
            get { return "EnemyBanish"; }
        }

        public override GameObject PpIcon
        {
            get
            {
                // Looked up again under PPPanel in the 3D container each time it is read.
                return m_battle3DContainer.transform.FindChild("PPPanel").FindChild("PPIcon").gameObject;
            }
        }

        public override GameObject PpMaxIcon
        {
            get
            {
                return m_battle3DContainer.transform.FindChild("PPPanel").FindChild("PPMaxLabel").gameObject;
            }
        }


        public override void Setup(GameObject statusPanel, GameObject uiContainer, GameObject btlContainer,
                                   GameObject battle3DContainer)
        {
            base.Setup(statusPanel, uiContainer, btlContainer, battle3DContainer);
            // Runs after base setup, then moves the common panel to a fixed enemy position.
            CommonPanel.transform.localPosition = new Vector3(-140, 170, 0);
        }

        public override VfxBase StartShowSelect(bool isOnField, BattleCardBase actCard, SkillBase skill,
            System.Collections.Generic.IEnumerable<BattleCardBase> selectableCards, bool isEvol)
        {
            // When an AI is present it picks the target, and a no-op effect returns at once; with
            // no AI, nothing is selected here.
            if (BattleMgr.m_EnemyAI != null)
            {
                BattleMgr.m_EnemyAI.SelectSkillTarget(actCard, skill, selectableCards);
            }

            return NullVfx.GetInstance();
        }

        public override VfxBase Recovery(bool doseFirst)
        {
            var preProcess = base.Recovery(doseFirst);

            // The base recovery effect and every card's sequence go into one parallel player.
            var par = new ParallelVfxPlayer();
            par.Register(preProcess);
            foreach (
                var handCard in m_battlePlayer.HandCardList)
            {
                var card = handCard.BattleCardView;
                card.GameObject.SetActive(true);
                // The card's resource loads first, and only then is it layered, added to the hand
                // view and attached to hand control.
                var seq = SequentialVfxPlayer.Create();
                seq.Register(handCard.LoadResource());
                seq.Register(InstantVfx.Create(
                    () =>
                        {
                            MotionUtils.SetLayerAll(card.GameObject, 10);
                            HandView.AddCardToView(card, 0.01f);
                            m_battlePlayer.HandControl.AttachCardView(card);
                        }));

                par.Register(seq);
            }
            return par;
        }
        public override VfxBase RecoveryTurnStart()
        {
            VfxBase preProcess = base.RecoveryTurnStart();

            // Runs the enemy AI with false once the base turn-start effect is done, because the
            // two are combined sequentially below.
            var inst = InstantVfx.Create(() =>
                {
                    this.BattleMgr.BattlePlayer.PlayerBattleView.TurnEndButtonUI.HideBtn();
                    BattleMgr.m_EnemyAI.ExecuteEnemyAI(false);
                });

            return SequentialVfxPlayer.Create(preProcess, inst);
        }

        public override void ShowCommonPanel()
        {
            CommonPanel.SetActive(true);
        }

        protected override HandViewBase CreateHandView(GameObject gameObject, BattleCamera battleCamera)
        {
            return new EnemyHandView(gameObject, battleCamera);
        }

        protected override PlayQueueViewBase CreatePlayQueueView()
        {
            return new EnemyPlayQueueView(m_battlePlayer.m_BattleCamera);
        }

        protected override InPlayViewBase CreateInPlayView(GameObject gameObject)
        {
            return new EnemyInplayView(gameObject);
        }
    }

    public class NullEnemyBattleView : BattleEnemyView
    {
        /// <summary>
        /// Passes a null player, then fills the views from the null factories below. CreateHandView
        /// ignores its null arguments.
        /// </summary>
        public NullEnemyBattleView() : base(null)
        {
            HandView = CreateHandView(null, null);
            InPlayView = new NullInPlayView();
            PlayQueueView = CreatePlayQueueView();

        }
        /// <summary>
        /// Selection and attack preparation do nothing for the null view.
        /// </summary>
        public override VfxBase StartShowSelect(bool isOnField, BattleCardBase actCard, SkillBase skill, System.Collections.Generic.IEnumerable<BattleCardBase> selectableCards, bool isEvol)
        {
            return NullVfx.GetInstance();
        }

        public override VfxBase PrepareCardsForAttackSequenceVfx(BattleCardView attackInitiator, BattleCardView attackTarget)
        {
            return NullVfx.GetInstance();
        }

        protected override HandViewBase CreateHandView(GameObject gameObject, BattleCamera battleCamera)
        {
            return 
                new NullHandView();
        }
        protected override InPlayViewBase CreateInPlayView(GameObject gameObject)
        {
            return new NullInPlayView();
        }
        protected override PlayQueueViewBase CreatePlayQueueView()
        {
            // The play-queue view gets no camera.
            return new NullPlayQueueView(null);
        }
    }
}
