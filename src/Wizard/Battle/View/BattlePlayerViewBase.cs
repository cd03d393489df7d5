/*
 * Holds the shared view state for one side of a battle, player or enemy. Setup finds the status
 * panel, EP panel, grids, graveyard and banish roots under the given containers. It then asks the
 * subclass factories for the hand, play-queue and in-play views. Subclasses supply the child
 * object names used in those lookups and the PP icons. Several properties search the hierarchy
 * each time they are read, so they work only after Setup has stored AnchorL, EpPanel and the 3D
 * container. Recovery rebuilds the on-field visuals and battle UI of a resumed battle in one
 * parallel effect.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard;
using Wizard.Battle.View.Vfx;
//using Card;
using Wizard.Battle.Sound;
using Wizard.Battle.Player;
using Wizard.Battle.View;

namespace Wizard.Battle.View
{
    public abstract class BattlePlayerViewBase : IBattlePlayerView
    {
        /// <summary>
        /// プレイヤーとエネミー共に使用
        /// </summary>
        #region Common properties

        public GameObject StatusParentPanel { get; private set; }
        public GameObject AnchorL { get; private set; }
        public GameObject CommonPanel { get; protected set; }
        /// <summary>
        /// Walks AnchorL/StatusPanel on every read, so it throws a NullReferenceException until
        /// Setup has assigned AnchorL; DeckIcon and EpIcon follow the same rule.
        /// </summary>
        public GameObject GraveIcon { get { return AnchorL.transform.FindChild("StatusPanel").FindChild("GraveIcon").gameObject; } }
        public GameObject DeckIcon { get { return AnchorL.transform.FindChild("StatusPanel").FindChild("DeckIcon").gameObject; } }
        /// <summary>
        /// Uses a slash path under the 3D container, so it needs m_battle3DContainer, which only
        /// Setup assigns.
        /// </summary>
        public GameObject PpIconLabel { get { return m_battle3DContainer.transform.Find("PPPanel/PPIcon/PPLabel").gameObject; } }
        public GameObject EpPanel { get; private set; }
        public GameObject EpIcon { get { return EpPanel.transform.FindChild("EpIcon").gameObject; } }

        public UIGrid HandDeck { get; private set; }
        public UIGrid SetDeck { get; private set; }

        public HandViewBase HandView { get; protected set; }
        /// <summary>
        /// Resolved through HandView on every read, so it always follows whichever hand view is
        /// currently assigned.
        /// </summary>
        public HandControl HandControl { get { return HandView.GetHandControl(); } }

        public PlayQueueViewBase PlayQueueView { get; protected set; }

        public InPlayViewBase InPlayView { get; protected set; }

        public AttackSelectControl AttackSelectControl { get; private set; }

        public GameObject CemetaryParent { get; private set; }
        public GameObject BanishParent { get; private set; }

        public CharPanelControl CharPanelControl { get; set; }

        #endregion

        #region Abstract properties

        protected abstract string HandDeckObjectName { get; }
        protected abstract string InPlayCardObjectName { get; }

        protected abstract string CemetaryObjectName { get; }
        protected abstract string BanishObjectName { get; }

        public abstract GameObject PpIcon { get; }
        public abstract GameObject PpMaxIcon { get; }

        #endregion

        #region Common methods

        /// <summary>
        /// The order of steps matters: the 3D container is stored first, AnchorL comes before
        /// CommonPanel and the icon lookups, and HandDeck and SetDeck must exist before the
        /// factories receive their GameObjects.
        /// </summary>
        public virtual void Setup(GameObject statusPanel, GameObject uiContainer, GameObject btlContainer, GameObject battle3DContainer)
        {
            m_battle3DContainer = battle3DContainer;

            StatusParentPanel = statusPanel;
            StatusParentPanel.transform.parent = uiContainer.transform;
            AnchorL = StatusParentPanel.transform.FindChild("AnchorL").gameObject;
            CommonPanel = AnchorL.transform.FindChild("StatusPanel").gameObject;

            // FirstOrDefault returns null when no loaded atlas is named Battle, and the sprite is
            // then left without an atlas.
            CommonPanel.GetComponent<UISprite>().atlas = UIManager.GetInstance().GetAtlasList().FirstOrDefault(s => s.name == "Battle");
            // The panel starts hidden, and the base ShowCommonPanel never shows it, so only a
            // subclass override can make it visible.
            CommonPanel.SetActive(false);

            EpPanel = StatusParentPanel.transform.FindChild("AnchorB").FindChild("EpPanel").gameObject;
            // Moves the EP panel out of the status panel's AnchorB and under the 3D container, so
            // it is drawn with the 3D objects.
            EpPanel.transform.parent = battle3DContainer.transform;

            HandDeck = btlContainer.transform.FindChild(HandDeckObjectName).GetComponent<UIGrid>();
            SetDeck = btlContainer.transform.FindChild(InPlayCardObjectName).GetComponent<UIGrid>();
            // Reads m_battlePlayer.m_BattleCamera, so the player passed to the constructor must
            // not be null when Setup runs.
            HandView = CreateHandView(HandDeck.gameObject, m_battlePlayer.m_BattleCamera);
            PlayQueueView = CreatePlayQueueView();
            InPlayView = CreateInPlayView(SetDeck.gameObject);

            CemetaryParent = uiContainer.transform.FindChild(CemetaryObjectName).gameObject;
            BanishParent = uiContainer.transform.FindChild(BanishObjectName).gameObject;

            GraveIcon.GetComponent<UISprite>().atlas = UIManager.GetInstance().GetAtlasList().FirstOrDefault(s => s.name == "Battle");
            DeckIcon.GetComponent<UISprite>().atlas = UIManager.GetInstance().GetAtlasList().FirstOrDefault(s => s.name == "Battle");
        }

        public abstract VfxBase StartShowSelect(bool isOnField, BattleCardBase actCard, SkillBase skill, IEnumerable<BattleCardBase> cards, bool isEvol);

        public IList<BattleCardBase> GetSelectCardList()
        {
            // Returns the list object itself rather than a copy, so any change a caller makes
            // shows up in SelectCardList.
            return SelectCardList;
        }

        /// <summary>
        /// ボタンなどが押下可能な状態かどうか
        /// </summary>
        /// <returns></returns>
        public virtual bool IsTouchable()
        {
            return false;
        }
        /// <summary>
        /// RecoveryInPlayからRecoveryTurnStart相当までの復元処理
        /// </summary>
        /// <param name="doseFirst"></param>
        /// <returns></returns>
        public virtual VfxBase Recovery(bool doseFirst)
        {
            // The leader's recovery is registered with index 0, and each in-play card gets its
            // position in InPlayCards. With three cards, they get 0, 1 and 2, so the first card
            // shares index 0 with the leader.
            var inPlayVfxs = ParallelVfxPlayer.Create();
            inPlayVfxs.Register(m_battlePlayer.Class.RecoveryInPlay(0));
            int i = 0;
            foreach (var card in m_battlePlayer.InPlayCards)
            {
                inPlayVfxs.Register(card.RecoveryInPlay(i)); // 順番が変わると再現度が下がる
                i++;
            }
            // The four parts are combined in a parallel player, so no order is imposed between
            // rebuilding the field, showing the battle UI, the UsePp call and hiding the common
            // panel.
            return ParallelVfxPlayer.Create(
                inPlayVfxs,
                OpeningVfx.ShowBattleUIImmediatelyVfx(m_battlePlayer, doseFirst),
                m_battlePlayer.UsePp(0),
                InstantVfx.Create(HideCommonPanel)
                );
        }
        /// <summary>
        /// リカバリーマリガン処理
        /// </summary>
        /// <returns></returns>
        public virtual VfxBase RecoveryMulligan()
        {
            return NullVfx.GetInstance();
        }
        /// <summary>
        /// ターン開始時の復元処理
        /// </summary>
        public virtual VfxBase RecoveryTurnStart()
        {
            return NullVfx.GetInstance();
        }

        public virtual void ShowCommonPanel()
        {
            // do nothing
        }

        public virtual void HideCommonPanel()
        {
            CommonPanel.SetActive(false);
        }

        public virtual VfxBase PrepareCardsForAttackSequenceVfx(BattleCardView attackInitiator, BattleCardView attackTarget)
        {
            // In forecast mode no tween is stopped and no attack pair is removed.
            if (BattleMgrBase.IsForecast)
            {
                return NullVfx.GetInstance();
            }
            // iTween.Stop halts every tween on both cards' wrap objects; this step runs only after
            // the attack pair has been removed.
            var setIdVfx = InstantVfx.Create(() =>
            {
                iTween.Stop(attackInitiator.CardWrapObject);
                iTween.Stop(attackTarget.CardWrapObject);
            });
            return SequentialVfxPlayer.Create(
                AttackSelectControl.RemoveAttackPairVfx(attackInitiator, attackTarget),
                setIdVfx
            );
        }
        #endregion

        #region Abstract methods

        protected abstract HandViewBase CreateHandView(GameObject gameObject, BattleCamera battleCamera);
        protected abstract PlayQueueViewBase CreatePlayQueueView();
        protected abstract InPlayViewBase CreateInPlayView(GameObject gameObject);
        #endregion

        /// <summary>
        /// This is null for the do-nothing views in this document, which override Setup and
        /// Recovery, the members that read it.
        /// </summary>
        protected readonly BattlePlayerBase m_battlePlayer;
        protected GameObject m_battle3DContainer; //<Camera表示物用のオブジェクトを格納するためのgameObject

        /// <summary>
        /// Starts empty, and nothing in this class adds to it; GetSelectCardList hands out this
        /// same instance.
        /// </summary>
        protected IList<BattleCardBase> SelectCardList = new List<BattleCardBase>();

        protected BattlePlayerViewBase(BattlePlayerBase battlePlayer)
        {
            m_battlePlayer = battlePlayer;
            AttackSelectControl = new AttackSelectControl();
        }

        /// <summary>
        /// Fetched from the singleton on every access instead of being cached.
        /// </summary>
        protected BattleMgrBase BattleMgr { get { return BattleMgrBase.GetIns(); } }

    }
}
