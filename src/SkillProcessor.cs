/*
 * Queued skill actions run one after another, and their visual effects are collected into one
 * sequence. Each queued entry pairs a play delegate with its owner card. Before an entry runs, its
 * owner's survival and location are checked. Around each entry, four reactive processors (own and
 * enemy, in hand and in play) compare skill conditions before and after it, and queue starts or
 * stops that run in the same loop. Once the queue is empty, one card that went from play to a
 * graveyard is chosen to speak its death line, and end-of-skill processing runs for both players.
 * The nested info classes freeze a player's and a card's state into read-only values for condition
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cute;
using Wizard;
using Wizard.Battle;
//using Wizard.Battle.Data;
using Wizard.Battle.View.Vfx;
using static Wizard.CardMaster;

/// <summary>
/// Register and Process share a single queue; any entry registered while Process is running is run
/// before Process returns.
/// </summary>
public class SkillProcessor
{
    /// <summary>
    /// False until the first Process call sets it true; it decides whether newly registered entries
    /// check that their owner is still alive.
    /// </summary>
    private bool m_needOwnerDeadCheck = false;
    /// <summary>
    /// Listeners that fire after the first skill that produces a visible effect, and are then
    /// cleared.
    /// </summary>
    public event Func<BattleCardBase, VfxBase> OnSkillStart;

    /// <summary>
    /// 登録されたスキルを順次キューに追加する
    /// </summary>
    public void Register(ProcessInfo info, bool ignoreOwnerDeadCheck = false)
    {
        if (info == null)
        {
            return;
        }

        // ignoreOwnerDeadCheck が指定された場合は、スキル登録時のowner生存チェックを行わない
        info.NeedOwnerDeadCheck = ignoreOwnerDeadCheck ? false : (info.NeedOwnerDeadCheck = m_needOwnerDeadCheck);
        _collectionQueue.Enqueue(info);
    }
    private readonly Queue<ProcessInfo> _collectionQueue = new Queue<ProcessInfo>();


    public VfxBase Process(BattlePlayerPair battlePlayerPair)
    {
        var sequenceVfx = SequentialVfxPlayer.Create();
        // Snapshot taken before any queued skill runs; PlayVoiceOnCharacterDeath compares it with
        // the final board.
        var pastPlayerPair = battlePlayerPair.VirtualClone(new CloneActualFlags(true, false, false, false, false));
        m_needOwnerDeadCheck = true;
        // The queue can grow while it drains: the reactive processors in ProcessOneSkill register
        // starts and stops here, and those run in this same loop in the order they arrive.
        while (_collectionQueue.Count > 0)
        {
            ProcessInfo info = _collectionQueue.Dequeue();
            VfxBase vfx = ProcessOneSkill(info, battlePlayerPair);
            sequenceVfx.Register(vfx);
        }

        // The voice choice and the end-of-skill processing happen once per Process call, after
        // every chained skill has resolved.
        PlayVoiceOnCharacterDeath(pastPlayerPair, battlePlayerPair);
        battlePlayerPair.Self.SkillsEndProcess();
        battlePlayerPair.Opponent.SkillsEndProcess();
        return sequenceVfx;
    }

    /// <summary>
    /// Runs one entry, then lets reactive conditions respond to it; condition states are saved
    /// before the play delegate runs, so only changes caused by this entry trigger anything.
    /// </summary>
    VfxBase ProcessOneSkill(ProcessInfo info, BattlePlayerPair battlePlayerPair)
    {
        var sequenceVfx = SequentialVfxPlayer.Create();
        var selfTrigger = new InPlayResidentReactiveConditionProcessor(battlePlayerPair.Self, battlePlayerPair.Opponent);
        var enemyTrigger = new InPlayResidentReactiveConditionProcessor(battlePlayerPair.Opponent, battlePlayerPair.Self);
        var selfTriggerInHand = new HandResidentReactiveConditionProcessor(battlePlayerPair.Self, battlePlayerPair.Opponent);
        var enemyTriggerInHand = new HandResidentReactiveConditionProcessor(battlePlayerPair.Opponent, battlePlayerPair.Self);

        selfTrigger.SaveBeforeSkill();
        enemyTrigger.SaveBeforeSkill();
        selfTriggerInHand.SaveBeforeSkill();
        enemyTriggerInHand.SaveBeforeSkill();

        // checkCardDead is true when the entry may run: it starts true and becomes false if the
        // owner must be alive and is dead.
        var checkCardDead = true;
        // 生存チェックが必要な場合は、ownerカードが破壊されていないことを確認する
        if (info.NeedOwnerDeadCheck)
        {
            checkCardDead = !info.OwnerCard.IsDead;
        }
        // カードの所持スキルに誘発スキルを持つものがあり、所有者が手札か墓地にある場合はスキルを実行しない
        if (checkCardDead)
        {
            // 所持スキルをすべてチェックする
            if (info.OwnerCard.Skills.Any(s => s.HasInductionSkill))
            {
                // An owner that has any induction skill is skipped while it is in the hand or the
                // graveyard, even if it is alive.
                if (info.OwnerCard.IsInHand || info.OwnerCard.IsInCemetary)
                {
                    checkCardDead = false;
                }
            }
        }
        if (checkCardDead)
        {
            var vfx = info.PlayMethod(battlePlayerPair);
            // Listeners fire only when the skill produced a visible effect and the owner's timing
            // is not spell charge; their effects are handed to ImmediateVfxMgr when the sequence
            // reaches this point, before the skill's own effect plays.
            if (vfx.IsVfxNonEmpty() && !info.OwnerCard.Skills.SkillTimingInfo.IsWhenSpellCharge)
            {
                var vfxCollection = OnSkillStart.GetAllFuncVfxResults(info.OwnerCard);
                // Clearing the event means each listener runs at most once.
                OnSkillStart = null;
                var checkTrigger = InstantVfx.Create(() => ImmediateVfxMgr.GetInstance().Register(vfxCollection));
                sequenceVfx.Register(checkTrigger);
            }
            sequenceVfx.Register(vfx);
        }
        // Hand reactions are checked before in-play reactions, and the acting side before the
        // opponent, which sets the order in which their entries join the queue; these checks run
        // even when the entry itself was skipped.
        selfTriggerInHand.Process(this);
        enemyTriggerInHand.Process(this);
        selfTrigger.Process(this);
        enemyTrigger.Process(this);

        return sequenceVfx;
    }

    /// <summary>
    /// スキル処理で破壊された場のカードから1枚を選び、破壊時のボイスを再生させる
    /// </summary>
    void PlayVoiceOnCharacterDeath(BattlePlayerPair virtualPair, BattlePlayerPair actualPair)
    {
        // A card counts as having died here if it was in play in the snapshot and a card with the
        // same ID is now in the actual graveyard.
        var selfCardActualCemetaryList = new List<BattleCardBase>();
        foreach (var currentSelfCard in virtualPair.Self.InPlayCards)
        {
            var selfCard = actualPair.Self.CemetaryList.FirstOrDefault(c => c.EquelsID(currentSelfCard));
            if (selfCard != null)
            {
                selfCardActualCemetaryList.Add(selfCard);
            }
        }

        var enemyCardActualCemetaryList = new List<BattleCardBase>();
        foreach (var currentEnemyCard in virtualPair.Opponent.InPlayCards)
        {
            var enemyCard = actualPair.Opponent.CemetaryList.FirstOrDefault(c => c.EquelsID(currentEnemyCard));
            if (enemyCard != null)
            {
                enemyCardActualCemetaryList.Add(enemyCard);
            }
        }


        // Fallen cards from both sides are pooled, so each has the same chance of being picked
        // regardless of side.
        var cardActualCemetaryList = new List<BattleCardBase>();
        if(selfCardActualCemetaryList.Any())
        {
            cardActualCemetaryList.AddRange(selfCardActualCemetaryList);
        }
        if(enemyCardActualCemetaryList.Any())
        {
            cardActualCemetaryList.AddRange(enemyCardActualCemetaryList);
        }

        if(cardActualCemetaryList.Any())
        {
            // Unity's integer Random.Range excludes the upper bound: if two own cards and one
            // enemy card died, the index is 0, 1 or 2.
            var selectIndex = UnityEngine.Random.Range(0, cardActualCemetaryList.Count);
            var selectCard = cardActualCemetaryList[selectIndex];
            // Only the chosen card's view is flagged; if no card died, no flag is set.
            selectCard.BattleCardView.playVoiceOnDeath = true;
        }
    }
    // 必要情報を取り出せるようにするため、クラス化
    public class ProcessInfo
    {
        /// <summary>
        /// NeedOwnerDeadCheck starts false and is overwritten by Register.
        /// </summary>
        public ProcessInfo(Func<BattlePlayerReadOnlyInfoPair, VfxBase> playMethod, BattleCardBase ownerCard)
        {
            PlayMethod = playMethod;
            OwnerCard = ownerCard;
        }

        public Func<BattlePlayerReadOnlyInfoPair, VfxBase> PlayMethod { get; private set; }
        public BattleCardBase OwnerCard { get; private set; }

        /// <summary>
        /// actionの実行の際にOwnerCardのIsDeadのチェックが必要かどうか
        /// </summary>
        public bool NeedOwnerDeadCheck { get; set; }
    }

    /// <summary>
    /// A read-only view of one player, built at construction: every card collection becomes a new
    /// list of card snapshots, and scalar values such as PpTotal and TurnPlayCardCount are copied,
    /// so later moves of cards between zones do not show up in it.
    /// </summary>
    class SkillProcessBattlePlayerInfo : IBattlePlayerReadOnlyInfo
    {
        public SkillProcessBattlePlayerInfo(BattlePlayerBase battlePlayer)
        {
            IsPlayer = battlePlayer.IsPlayer;
            IsSelfTurn = battlePlayer.IsSelfTurn;
            PpTotal = battlePlayer.PpTotal;
            SkillInfoDeckCards = ConvertToInfoCollection(battlePlayer.DeckCardList);
            SkillInfoHandCards = ConvertToInfoCollection(battlePlayer.HandCardList);
            SkillInfoClassAndInPlayCards = ConvertToInfoCollection(battlePlayer.ClassAndInPlayCardList);
            SkillInfoCemetarys = ConvertToInfoCollection(battlePlayer.CemetaryList);
            SkillInfoBanishCards = ConvertToInfoCollection(battlePlayer.BanishList);
            SkillInfoReturnCards = ConvertToInfoCollection(battlePlayer.ReturnList);
            SkillInfoSkillDestroyedCards = ConvertToInfoCollection(battlePlayer.SkillDestroyCards);
            SkillInfoLastTargets = ConvertToInfoCollection(battlePlayer.LastTarget);
            SkillInfoInHandCards = ConvertToInfoCollection(battlePlayer.InHandCards);
            SkillInfoDiscards = ConvertToInfoCollection(battlePlayer.SkillDiscards);
            SkillInfoHealingCards = battlePlayer.HealingCards.Cast<IReadOnlyBattleCardInfo>().ToList();
            SkillInfoSkillSummonedCards = ConvertToInfoCollection(battlePlayer.SkillSummonedCards);
            SkillInfoNecromanceZoneCards = ConvertToInfoCollection(battlePlayer.NecromanceZoneCards);
            TurnPlayCardCount = battlePlayer.TurnPlayCardCount;
            SkillInfoInPlayCards = ConvertToInfoCollection(battlePlayer.InPlayCards);
            SkillInfoClass = new SkillProcessCardInfo(battlePlayer.Class);
        }
        public bool IsPlayer { get; private set; }
        public bool IsSelfTurn { get; private set; }
        public int PpTotal { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDeckCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHandCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoClassAndInPlayCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoCemetarys { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoBanishCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoReturnCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillDestroyedCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoLastTargets { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInHandCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDiscards { get; private set; }
        // The healed cards stay the cards themselves: the healed-class condition compares them by reference.
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHealingCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillSummonedCards { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoNecromanceZoneCards { get; private set; }
        public int TurnPlayCardCount { get; private set; }
        public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInPlayCards { get; private set; }
        public IReadOnlyBattleCardInfo SkillInfoClass { get; private set; }

        /// <summary>
        /// SkillProcessで進化チェックはしないので、スキル中に進化の使用可否を判断する場合は常にfalseを返す
        /// </summary>
        public bool CanEvolution(BattleCardBase card, bool isSkill)
        {
            return false;
        }

        /// <summary>
        /// Builds the list right away, so the snapshot is fixed at construction rather than read
        /// from the cards later.
        /// </summary>
        IEnumerable<IReadOnlyBattleCardInfo> ConvertToInfoCollection(IEnumerable<BattleCardBase> cards)
        {
            var infoCards = new List<IReadOnlyBattleCardInfo>();
            foreach (var card in cards)
            {
                infoCards.Add(new SkillProcessCardInfo(card));
            }
            return infoCards;
        }
    }

    /// <summary>
    /// Snapshot of one card's index, tribe, cost, stats, counters and type flags, as they were at
    /// construction.
    /// </summary>
    public class SkillProcessCardInfo : IBattleCardUniqueID, IReadOnlyBattleCardInfo
    {
        public SkillProcessCardInfo(BattleCardBase card)
        {
            Index = card.Index;
            BaseParameter = card.BaseParameter;
            Tribe = card.Tribe;
            CardId = card.CardId;
            Cost = card.Cost;
            Atk = card.Atk;
            Life = card.Life;
            MaxLife = card.MaxLife;
            ChantCount = card.ChantCount;
            SpellChargeCount = card.SpellChargeCount;
            IsEvolution = card.IsEvolution;
            CantBeFocusedSkill = card.CantBeFocusedSkill;
            IsPlayer = card.IsPlayer;
            IsClass = card.IsClass;
            IsUnit = card.IsUnit;
            IsSpell = card.IsSpell;
            IsField = card.IsField;
            IsChantField = card.IsChantField;
            HasSpellCharge = card.HasSpellCharge;
            IsDead = card.IsDead;
            IsSneak = card.IsSneak;
            HasSkillDestroyWhiteRitual = card.HasSkillDestroyWhiteRitual;
            Name = card.GetName();
        }

        public bool IsDead { get; private set; }
        public bool IsSneak { get; private set; }
        public bool HasSkillDestroyWhiteRitual { get; private set; }
        public string Name { get; private set; }
        public string GetName() { return Name; }

        public int Index { get; private set; }
        public CardParameter BaseParameter { get; private set; }
        public CardBasePrm.TribeType Tribe { get; private set; }
        public int CardId { get; private set; }
        public int Cost { get; private set; }
        public int Atk { get; private set; }
        public int Life { get; private set; }
        public int MaxLife { get; private set; }
        public int ChantCount { get; private set; }
        public int SpellChargeCount { get; private set; }
        public bool IsEvolution { get; private set; }
        public bool CantBeFocusedSkill { get; private set; }
        public bool IsPlayer { get; private set; }
        public bool IsClass { get; private set; }
        public bool IsUnit { get; private set; }
        public bool IsSpell { get; private set; }
        public bool IsField { get; private set; }
        public bool IsChantField { get; private set; }
        public bool HasSpellCharge { get; private set; }
    }
}
