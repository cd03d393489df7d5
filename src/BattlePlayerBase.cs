// One side of a battle: its card zones (deck, hand, leader and field, graveyard, banished), play points, evolution
// points, turn counters and the events other parts hook; the leader card (Class) carries the side's life.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.Player.Emotion;
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

public abstract class BattlePlayerBase : IBattlePlayerReadOnlyInfo
{
	public const int PP_MAX = 10;
	public const int HAND_MAX = 9;
	public const int IN_PLAY_MAX = 5;
	public const int EVOLVE_POINT_FIRST = 2;
	public const int EVOLVE_POINT_SECOND = 3;
	public const int EVOLVE_WAIT_TURN_FIRST = 5;
	public const int EVOLVE_WAIT_TURN_SECOND = 4;

	public BattleMgrBase _battleMgr;
	protected BattlePlayerBase m_opponent;
	protected bool m_isVirtual;
	private bool m_shortageSent;
	private int m_nextCardIndex;
	private readonly List<IBattlePlayerSkill> m_playerSkills = new List<IBattlePlayerSkill>();
	private readonly HashSet<BattleCardBase> m_banishOnDestroyCards = new HashSet<BattleCardBase>();
	private List<BattleCardBase> m_skillDiscards = new List<BattleCardBase>();
	private List<BattleCardBase> m_skillDestroyCards = new List<BattleCardBase>();

	public List<BattleCardBase> DeckCardList = new List<BattleCardBase>();
	public List<BattleCardBase> HandCardList = new List<BattleCardBase>();
	public List<BattleCardBase> ClassAndInPlayCardList = new List<BattleCardBase>();
	public List<BattleCardBase> CemetaryList = new List<BattleCardBase>();
	public List<BattleCardBase> BanishList = new List<BattleCardBase>();
	// Cards that came back to the hand, cards put into the hand and the last skill targets during the current skill chain.
	public List<BattleCardBase> ReturnList = new List<BattleCardBase>();
	public List<BattleCardBase> InHandCards = new List<BattleCardBase>();
	public List<BattleCardBase> LastTarget = new List<BattleCardBase>();
	// Cards healed, cards put into play by a skill and graveyard cards spent by necromancy during the current skill chain.
	public List<BattleCardBase> HealingCards = new List<BattleCardBase>();
	public List<BattleCardBase> SkillSummonedCards = new List<BattleCardBase>();
	public List<BattleCardBase> NecromanceZoneCards = new List<BattleCardBase>();

	public int Pp { get; private set; }
	public int PpTotal { get; private set; }
	public int EvolCount { get; set; }
	public int EvolveWaitTurnCount { get; set; }
	// True while this turn's evolution right is still unused.
	public bool NowTurnEvol { get; set; }
	public int _cumulativeEvolutionCount;
	// Evolutions paid with evolution points (A) and evolutions made by skills (B).
	public int _cumulativeEvolutionCountA;
	public int _cumulativeEvolutionCountB;
	public bool IsSelfTurn { get; set; }
	public bool IsFirst { get; private set; }
	public bool IsExtraTurn { get; set; }
	public int Turn { get; private set; }
	public int TurnPlayCardCount { get; set; }
	// Runs this side's evolutions (OperateMgr.Evolution); the battle manager joins its events (SetupActionProcessorEvent).
	public ActionProcessor ActionProcessor { get; } = new ActionProcessor();
	// Extra damage added to this side's damage skills (Skill_add_damage).
	public int AddDamage;

	public BattleCardBase Class { get; protected set; }
	public IEmotion Emotion { get; protected set; }
	public abstract bool IsPlayer { get; }
	public abstract BattlePlayerViewBase BattleView { get; }
	// The local user's view; only the user's side has one.
	public virtual BattlePlayerView PlayerBattleView { get { return null; } }

	public event Action OnTurnStart;
	public event Action OnPlayerActive;
	public event Action OnSendTurnEnd;
	public event Action OnChangePP;
	public event Func<SkillProcessor, VfxBase> OnTurnStartBeforeDraw;
	public event Func<SkillProcessor, VfxBase> OnTurnEnd;
	public event Func<VfxBase> OnTurnEndFinish;
	// Called once after the next turn start, then cleared (tutorial popups subscribe step by step).
	public event Func<VfxBase> OnAfterPlayerTurnStart;
	public event Func<VfxBase> OnShortageDeck;
	public event Action<BattleCardBase> OnAddHandCardEvent;
	public event Action<BattleCardBase> OnAddCemeteryEvent;
	public event Action<BattleCardBase> OnSpellPlayEvent;
	public event Action<BattleCardBase> OnAddPlayCardEvent;
	public event Action<BattleCardBase> OnAddDeckEvent;
	public event Action<BattleCardBase> OnAddBanishEvent;
	public event Action OnAddHandCardAfterEvent;
	public event Action OnAddCemeteryAfterEvent;
	public event Action OnAddPlayCardAfterEvent;
	public event Action<BattleCardBase, SkillProcessor> OnNecromance;
	public event Action<IList<BattleCardBase>, IList<int>> OnMulliganEnd;

	protected BattlePlayerBase(BattleMgrBase battleMgr, bool isVirtual)
	{
		_battleMgr = battleMgr;
		m_isVirtual = isVirtual;
	}

	public IEnumerable<BattleCardBase> InPlayCards
	{
		get { return ClassAndInPlayCardList.Where(c => !c.IsClass); }
	}

	public IEnumerable<BattleCardBase> AllCards
	{
		get { return HandCardList.Concat(ClassAndInPlayCardList).Concat(DeckCardList).Concat(CemetaryList).Concat(BanishList); }
	}

	public List<BattleCardBase> SkillDiscards
	{
		get { return m_skillDiscards; }
		set { m_skillDiscards = value == null ? new List<BattleCardBase>() : new List<BattleCardBase>(value); }
	}

	public List<BattleCardBase> SkillDestroyCards
	{
		get { return m_skillDestroyCards; }
		set { m_skillDestroyCards = value == null ? new List<BattleCardBase>() : new List<BattleCardBase>(value); }
	}

	public bool IsEvolve
	{
		get { return NowTurnEvol && EvolveWaitTurnCount <= 0; }
	}

	public bool IsVirtual { get { return m_isVirtual; } }
	public BattlePlayerBase Opponent { get { return m_opponent; } }
	public IStatusPanelControl StatusPanelControl
	{
		get { return (m_isVirtual || BattleView == null || BattleView.StatusParentPanel == null) ? null : BattleView.StatusParentPanel.GetComponent<IStatusPanelControl>(); }
	}
	public HandControl HandControl { get { return BattleView.HandControl; } }
	public BattleCamera m_BattleCamera { get { return _battleMgr.m_BattleCamera; } }
	public BackGroundBase m_BackGround { get { return _battleMgr.m_BackGround; } }
	protected IBattleResourceMgr ResourceMgr { get { return _battleMgr.BattleResourceMgr; } }

	//---------------------------------------------------------------- setup

	public void Setup(BattlePlayerBase opponent)
	{
		m_opponent = opponent;
	}

	// Puts the leader, the deck and the side's turn order in place at the start of a battle.
	public void SetupBattle(BattleCardBase classCard, IEnumerable<BattleCardBase> deck, bool isFirst)
	{
		Class = classCard;
		ClassAndInPlayCardList.Clear();
		ClassAndInPlayCardList.Add(classCard);
		DeckCardList = new List<BattleCardBase>(deck);
		IsFirst = isFirst;
		EvolCount = isFirst ? EVOLVE_POINT_FIRST : EVOLVE_POINT_SECOND;
		EvolveWaitTurnCount = isFirst ? EVOLVE_WAIT_TURN_FIRST : EVOLVE_WAIT_TURN_SECOND;
		NowTurnEvol = true;
		m_nextCardIndex = AllCards.Any() ? AllCards.Max(c => c.Index) + 1 : 1;
	}

	public void SetEmotion(IEmotion emotion)
	{
		Emotion = emotion;
	}

	// Shuffles the deck with the battle's shared random so both sides of a network battle agree.
	public void ShuffleDeck(System.Random random)
	{
		for (int i = DeckCardList.Count - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			var tmp = DeckCardList[i];
			DeckCardList[i] = DeckCardList[j];
			DeckCardList[j] = tmp;
		}
	}

	public abstract BattlePlayerBase CreateVirtualPlayer();

	// Copies the source side into this virtual one; zones flagged in cloneFlags get card clones, the others share the cards.
	public void SetupClone(BattlePlayerBase source, BattlePlayerBase clonedOpponent, CloneActualFlags cloneFlags)
	{
		m_opponent = clonedOpponent;
		_battleMgr = source._battleMgr;
		Emotion = source.Emotion;
		Pp = source.Pp;
		PpTotal = source.PpTotal;
		EvolCount = source.EvolCount;
		EvolveWaitTurnCount = source.EvolveWaitTurnCount;
		NowTurnEvol = source.NowTurnEvol;
		_cumulativeEvolutionCount = source._cumulativeEvolutionCount;
		_cumulativeEvolutionCountA = source._cumulativeEvolutionCountA;
		_cumulativeEvolutionCountB = source._cumulativeEvolutionCountB;
		IsSelfTurn = source.IsSelfTurn;
		IsFirst = source.IsFirst;
		IsExtraTurn = source.IsExtraTurn;
		Turn = source.Turn;
		TurnPlayCardCount = source.TurnPlayCardCount;
		AddDamage = source.AddDamage;
		m_nextCardIndex = source.m_nextCardIndex;
		m_shortageSent = source.m_shortageSent;
		m_playerSkills.AddRange(source.m_playerSkills);

		Class = source.Class == null ? null : source.Class.VirtualClone(this, clonedOpponent);
		ClassAndInPlayCardList = new List<BattleCardBase>();
		if (Class != null)
		{
			ClassAndInPlayCardList.Add(Class);
		}
		ClassAndInPlayCardList.AddRange(CloneZone(source.InPlayCards, cloneFlags.InPlay, clonedOpponent));
		HandCardList = CloneZone(source.HandCardList, cloneFlags.Hand, clonedOpponent);
		DeckCardList = CloneZone(source.DeckCardList, cloneFlags.Deck, clonedOpponent);
		CemetaryList = CloneZone(source.CemetaryList, cloneFlags.Cemetery, clonedOpponent);
		BanishList = CloneZone(source.BanishList, cloneFlags.Banish, clonedOpponent);
		var all = AllCards.ToList();
		ReturnList = MapToClones(source.ReturnList, all);
		InHandCards = MapToClones(source.InHandCards, all);
		LastTarget = MapToClones(source.LastTarget, all);
		HealingCards = MapToClones(source.HealingCards, all);
		SkillSummonedCards = MapToClones(source.SkillSummonedCards, all);
		NecromanceZoneCards = CloneZone(source.NecromanceZoneCards, cloneFlags.Cemetery, clonedOpponent);
		m_skillDiscards = MapToClones(source.m_skillDiscards, all);
		m_skillDestroyCards = MapToClones(source.m_skillDestroyCards, all);
		foreach (var card in MapToClones(source.m_banishOnDestroyCards, all))
		{
			m_banishOnDestroyCards.Add(card);
		}
	}

	List<BattleCardBase> CloneZone(IEnumerable<BattleCardBase> cards, bool cloneCards, BattlePlayerBase clonedOpponent)
	{
		return cloneCards ? cards.Select(c => c.VirtualClone(this, clonedOpponent)).ToList() : new List<BattleCardBase>(cards);
	}

	static List<BattleCardBase> MapToClones(IEnumerable<BattleCardBase> sourceCards, List<BattleCardBase> clones)
	{
		var result = new List<BattleCardBase>();
		foreach (var card in sourceCards)
		{
			var clone = clones.FirstOrDefault(c => c.EquelsID(card));
			result.Add(clone ?? card);
		}
		return result;
	}

	// Loads the models and effects of the side's cards before the battle starts.
	public virtual VfxBase LoadResources(IBattleResourceMgr resourceMgr)
	{
		var vfx = ParallelVfxPlayer.Create();
		foreach (var card in DeckCardList.Concat(HandCardList))
		{
			vfx.Register(card.LoadResource());
		}
		return vfx;
	}

	//---------------------------------------------------------------- play points

	// Changes the maximum play points (0..10); with addCurrent the usable points change by the same amount.
	public VfxBase AddPpTotal(int add, bool addCurrent)
	{
		int oldTotal = PpTotal;
		PpTotal = Mathf.Clamp(PpTotal + add, 0, PP_MAX);
		Pp = Mathf.Clamp(addCurrent ? Pp + add : Pp, 0, PpTotal);
		return ChangePpVfx(oldTotal);
	}

	public VfxBase SetPpTotal(int total, bool fill)
	{
		int oldTotal = PpTotal;
		PpTotal = Mathf.Clamp(total, 0, PP_MAX);
		Pp = fill ? PpTotal : Mathf.Min(Pp, PpTotal);
		return ChangePpVfx(oldTotal);
	}

	public VfxBase UsePp(int cost)
	{
		Pp = Mathf.Clamp(Pp - cost, 0, PpTotal);
		return ChangePpVfx(PpTotal);
	}

	public bool CanPayCost(BattleCardBase card)
	{
		return card.Cost <= Pp;
	}

	VfxBase ChangePpVfx(int oldTotal)
	{
		if (OnChangePP != null)
		{
			OnChangePP();
		}
		if (m_isVirtual)
		{
			return NullVfx.GetInstance();
		}
		int pp = Pp;
		int total = PpTotal;
		return InstantVfx.Create(() =>
		{
			var panel = StatusPanelControl;
			if (panel == null)
			{
				return;
			}
			if (total > oldTotal)
			{
				panel.PlayIncreaseMaxPpAnimation(oldTotal, total);
			}
			panel.SetPp(pp, total);
		});
	}

	//---------------------------------------------------------------- evolution

	public bool CanEvolution(BattleCardBase card, bool isSkill)
	{
		if (card == null || !card.IsUnit || card.IsEvolution || !card.IsOnField || card.IsDead)
		{
			return false;
		}
		if (isSkill)
		{
			return true;
		}
		return IsSelfTurn && IsEvolve && EvolCount >= card.ConsumEp;
	}

	// Counts an evolution; one paid with points uses this turn's right and the card's evolution cost.
	public VfxBase RecordEvolution(BattleCardBase card, bool isSkill)
	{
		_cumulativeEvolutionCount++;
		if (isSkill)
		{
			_cumulativeEvolutionCountB++;
			return NullVfx.GetInstance();
		}
		_cumulativeEvolutionCountA++;
		EvolCount = Mathf.Max(0, EvolCount - card.ConsumEp);
		NowTurnEvol = false;
		return UpdateEpVfx();
	}

	public VfxBase UpdateEpVfx()
	{
		if (m_isVirtual || BattleView == null)
		{
			return NullVfx.GetInstance();
		}
		return new UpdateEpVfx(BattleView, EvolCount, EvolveWaitTurnCount);
	}

	//---------------------------------------------------------------- turns

	// Start of this side's turn: play points grow by one (up to 10) and refill, the evolution wait counts down, then the draw.
	public VfxBase TurnStart(SkillProcessor skillProcessor)
	{
		var seq = SequentialVfxPlayer.Create();
		IsSelfTurn = true;
		IsExtraTurn = false;
		Turn++;
		TurnPlayCardCount = 0;
		NowTurnEvol = true;
		if (EvolveWaitTurnCount > 0)
		{
			EvolveWaitTurnCount--;
		}
		if (m_opponent != null)
		{
			m_opponent.IsSelfTurn = false;
		}
		if (OnTurnStart != null)
		{
			OnTurnStart();
		}
		seq.Register(SetPpTotal(PpTotal + 1, true));
		seq.Register(UpdateEpVfx());
		seq.Register(OnTurnStartBeforeDraw.GetAllFuncVfxResults(skillProcessor));
		seq.Register(TurnStartDraw(skillProcessor));
		var after = OnAfterPlayerTurnStart;
		OnAfterPlayerTurnStart = null;
		seq.Register(after.GetAllFuncVfxResults());
		seq.Register(InstantVfx.Create(() =>
		{
			if (OnPlayerActive != null)
			{
				OnPlayerActive();
			}
		}));
		return seq;
	}

	public VfxBase TurnStartDraw(SkillProcessor skillProcessor)
	{
		var result = DrawDeckToHand(1, skillProcessor);
		var seq = SequentialVfxPlayer.Create();
		seq.Register(CreateDrawVfx(result.Value.ToList()));
		seq.Register(result.Vfx);
		seq.Register(InstantVfx.Create(() => UpdateHandCardsPlayability(false)));
		return seq;
	}

	// End of this side's turn: end-of-turn skills run, the turn passes to the opponent, then OnTurnEndFinish.
	public VfxBase TurnEnd(SkillProcessor skillProcessor)
	{
		var seq = SequentialVfxPlayer.Create();
		seq.Register(OnTurnEnd.GetAllFuncVfxResults(skillProcessor));
		seq.Register(InstantVfx.Create(() =>
		{
			if (OnSendTurnEnd != null)
			{
				OnSendTurnEnd();
			}
		}));
		IsSelfTurn = false;
		return seq;
	}

	// Hands the turn over (OnTurnEndFinish starts the other side); with an extra turn won this side plays again.
	public VfxBase TurnEndFinish()
	{
		if (IsExtraTurn && !m_isVirtual && _battleMgr != null)
		{
			return IsPlayer ? _battleMgr.ControlTurnStart() : _battleMgr.ControlTurnStartOpponent();
		}
		return OnTurnEndFinish.GetAllFuncVfxResults();
	}

	//---------------------------------------------------------------- drawing

	public bool CheckShortageDeck(int count)
	{
		return DeckCardList.Count < count;
	}

	// Drawing from an empty deck loses the battle; the handlers decide the finish, and they run once.
	public VfxBase SendShortageDeck()
	{
		if (m_shortageSent)
		{
			return NullVfx.GetInstance();
		}
		m_shortageSent = true;
		return OnShortageDeck.GetAllFuncVfxResults();
	}

	public VfxWith<IEnumerable<BattleCardBase>> DrawDeckToHand(int count, SkillProcessor skillProcessor)
	{
		var cards = DeckCardList.Take(count).ToList();
		var result = DrawCards(cards, skillProcessor);
		if (cards.Count < count)
		{
			var seq = SequentialVfxPlayer.Create(result.Vfx, SendShortageDeck());
			return new VfxWith<IEnumerable<BattleCardBase>>(seq, result.Value);
		}
		return result;
	}

	// Moves the given deck cards into the hand; a card past the hand limit is destroyed into the graveyard.
	public VfxWith<IEnumerable<BattleCardBase>> DrawCards(IEnumerable<BattleCardBase> cards, SkillProcessor skillProcessor)
	{
		var vfx = ParallelVfxPlayer.Create();
		var drawn = new List<BattleCardBase>();
		foreach (var card in cards.ToList())
		{
			if (!DeckCardList.Contains(card))
			{
				continue;
			}
			vfx.Register(AddCardToHand(card, DeckCardList));
			drawn.Add(card);
		}
		if (drawn.Count > 0 && !m_isVirtual)
		{
			vfx.Register(new Wizard.Battle.View.Vfx.DeckChangeVfx(this));
		}
		return new VfxWith<IEnumerable<BattleCardBase>>(vfx, drawn);
	}

	// A token created by a skill goes to the hand (or to the graveyard when the hand is full).
	public VfxBase DrawTokenCard(BattleCardBase card, SkillProcessor skillProcessor)
	{
		return AddCardToHand(card, null);
	}

	// A card returned from the field (or elsewhere) to the hand.
	public VfxBase ReturnCardToHand(BattleCardBase card)
	{
		var from = FindZone(card);
		ReturnList.Add(card);
		return AddCardToHand(card, from);
	}

	VfxBase AddCardToHand(BattleCardBase card, List<BattleCardBase> from)
	{
		if (HandCardList.Count >= HAND_MAX)
		{
			if (OnAddCemeteryEvent != null)
			{
				OnAddCemeteryEvent(card);
			}
			if (from != null)
			{
				from.Remove(card);
			}
			CemetaryList.Add(card);
			if (OnAddCemeteryAfterEvent != null)
			{
				OnAddCemeteryAfterEvent();
			}
			if (m_isVirtual)
			{
				return NullVfx.GetInstance();
			}
			return SequentialVfxPlayer.Create(new DestroyOverflowCard(card.BattleCardView, this, ResourceMgr), new Wizard.Battle.View.Vfx.CemetaryChangeVfx(this));
		}
		if (OnAddHandCardEvent != null)
		{
			OnAddHandCardEvent(card);
		}
		if (from != null)
		{
			from.Remove(card);
		}
		HandCardList.Add(card);
		InHandCards.Add(card);
		var vfx = ParallelVfxPlayer.Create();
		foreach (var skill in m_playerSkills.ToList())
		{
			vfx.Register(skill.StartBattleHandCard(card));
		}
		if (OnAddHandCardAfterEvent != null)
		{
			OnAddHandCardAfterEvent();
		}
		return vfx;
	}

	public void CallRecordingMulligan(IList<BattleCardBase> abandonCards, IList<int> afterCardIndexList)
	{
		if (OnMulliganEnd != null)
		{
			OnMulliganEnd(abandonCards, afterCardIndexList);
		}
	}

	//---------------------------------------------------------------- playing cards

	public bool IsInPlayFull
	{
		get { return InPlayCards.Count() >= IN_PLAY_MAX; }
	}

	// Plays a hand card: pays its cost, counts it, and moves it to the field (unit, field) or the graveyard (spell), its view with it.
	public VfxBase PlayCard(BattleCardBase card)
	{
		var seq = SequentialVfxPlayer.Create();
		seq.Register(UsePp(card.Cost));
		TurnPlayCardCount++;
		foreach (var skill in m_playerSkills.ToList())
		{
			seq.Register(skill.StopBattleHandCard(card));
		}
		if (card.IsSpell)
		{
			if (OnSpellPlayEvent != null)
			{
				OnSpellPlayEvent(card);
			}
			HandCardList.Remove(card);
			CemetaryList.Add(card);
			if (OnAddCemeteryAfterEvent != null)
			{
				OnAddCemeteryAfterEvent();
			}
		}
		else
		{
			seq.Register(PutInPlay(card));
		}
		if (!m_isVirtual && (card.IsSpell || ClassAndInPlayCardList.Contains(card)))
		{
			// The card leaves the hand view for the play queue, then its pick view takes it to the field (or the graveyard).
			BattleView.HandView.RemoveCardFromView(card.BattleCardView, 0.3f);
			seq.Register(BattleView.PlayQueueView.AddCardToViewVfx(card.BattleCardView, false));
			seq.Register(card.Pick());
			if (card.IsSpell) seq.Register(new Wizard.Battle.View.Vfx.CemetaryChangeVfx(this));
		}
		if (OnAddPlayCardAfterEvent != null)
		{
			OnAddPlayCardAfterEvent();
		}
		return seq;
	}

	// Puts a card on the field from wherever it is (hand, deck, summon); with the field full it goes to the graveyard.
	public VfxBase PutInPlay(BattleCardBase card)
	{
		var from = FindZone(card);
		if (IsInPlayFull)
		{
			return CardToCemetery(card);
		}
		if (OnAddPlayCardEvent != null)
		{
			OnAddPlayCardEvent(card);
		}
		if (from != null)
		{
			from.Remove(card);
		}
		ClassAndInPlayCardList.Add(card);
		SetupCardRemoveEvent(card);
		return m_isVirtual || from != DeckCardList ? NullVfx.GetInstance() : (VfxBase)new Wizard.Battle.View.Vfx.DeckChangeVfx(this);
	}

	public void ReplaceInHand(BattleCardBase original, BattleCardBase replacement)
	{
		ReplaceIn(HandCardList, original, replacement);
	}

	public void ReplaceInPlay(BattleCardBase original, BattleCardBase replacement)
	{
		ReplaceIn(ClassAndInPlayCardList, original, replacement);
		SetupCardRemoveEvent(replacement);
	}

	static void ReplaceIn(List<BattleCardBase> list, BattleCardBase original, BattleCardBase replacement)
	{
		int index = list.IndexOf(original);
		if (index < 0)
		{
			list.Add(replacement);
		}
		else
		{
			list[index] = replacement;
		}
	}

	//---------------------------------------------------------------- leaving play

	// Records whether the card, once destroyed, goes to the banished zone instead of the graveyard.
	public void SetupCardRemoveEvent(BattleCardBase card)
	{
		if (card.SkillBanishToDestroyCount > 0)
		{
			m_banishOnDestroyCards.Add(card);
		}
		else
		{
			m_banishOnDestroyCards.Remove(card);
		}
	}

	// A destroyed card leaves its zone for the graveyard, or the banished zone while a skill says so.
	public VfxBase DestroyCard(BattleCardBase card)
	{
		if (m_banishOnDestroyCards.Contains(card))
		{
			m_banishOnDestroyCards.Remove(card);
			return CardToBanishZone(card);
		}
		return CardToCemetery(card);
	}

	public VfxBase CardToCemetery(BattleCardBase card)
	{
		if (OnAddCemeteryEvent != null)
		{
			OnAddCemeteryEvent(card);
		}
		RemoveFromZones(card);
		if (!card.IsClass)
		{
			CemetaryList.Add(card);
		}
		if (OnAddCemeteryAfterEvent != null)
		{
			OnAddCemeteryAfterEvent();
		}
		return m_isVirtual ? NullVfx.GetInstance() : (VfxBase)new Wizard.Battle.View.Vfx.CemetaryChangeVfx(this);
	}

	public VfxBase CardToBanishZone(BattleCardBase card)
	{
		if (OnAddBanishEvent != null)
		{
			OnAddBanishEvent(card);
		}
		RemoveFromZones(card);
		if (!BanishList.Contains(card))
		{
			BanishList.Add(card);
		}
		return NullVfx.GetInstance();
	}

	// Banish by skill: the card moves to the banished zone; its view effect comes from the card's own Banish.
	public VfxBase BanishCard(BattleCardBase card, SkillProcessor skillProcessor)
	{
		bool wasInDeck = DeckCardList.Contains(card);
		var vfx = CardToBanishZone(card);
		return wasInDeck && !m_isVirtual ? SequentialVfxPlayer.Create(vfx, new Wizard.Battle.View.Vfx.DeckChangeVfx(this)) : vfx;
	}

	// A card put back into the deck (deck-out handling, skills that shuffle cards in).
	public VfxBase CardToDeck(BattleCardBase card)
	{
		if (OnAddDeckEvent != null)
		{
			OnAddDeckEvent(card);
		}
		RemoveFromZones(card);
		DeckCardList.Add(card);
		return m_isVirtual ? NullVfx.GetInstance() : (VfxBase)new Wizard.Battle.View.Vfx.DeckChangeVfx(this);
	}

	void RemoveFromZones(BattleCardBase card)
	{
		if (HandCardList.Contains(card))
		{
			foreach (var skill in m_playerSkills.ToList())
			{
				skill.StopBattleHandCard(card);
			}
		}
		HandCardList.Remove(card);
		DeckCardList.Remove(card);
		CemetaryList.Remove(card);
		BanishList.Remove(card);
		if (!card.IsClass)
		{
			ClassAndInPlayCardList.Remove(card);
		}
	}

	List<BattleCardBase> FindZone(BattleCardBase card)
	{
		if (HandCardList.Contains(card)) return HandCardList;
		if (DeckCardList.Contains(card)) return DeckCardList;
		if (ClassAndInPlayCardList.Contains(card)) return ClassAndInPlayCardList;
		if (CemetaryList.Contains(card)) return CemetaryList;
		if (BanishList.Contains(card)) return BanishList;
		return null;
	}

	// Necromancy: spends graveyard cards (oldest first) for the owner card's skill.
	public VfxBase SemetaryConsumption(int count, BattleCardBase ownerCard, SkillProcessor skillProcessor)
	{
		int used = Mathf.Min(count, CemetaryList.Count);
		NecromanceZoneCards.AddRange(CemetaryList.GetRange(0, used));
		CemetaryList.RemoveRange(0, used);
		if (OnNecromance != null)
		{
			OnNecromance(ownerCard, skillProcessor);
		}
		return m_isVirtual ? NullVfx.GetInstance() : (VfxBase)new Wizard.Battle.View.Vfx.CemetaryChangeVfx(this);
	}

	// Adds a placeholder card to the graveyard count (skills that fill the graveyard).
	public VfxBase DummyCardToSemetary(BattleCardBase dummyCard)
	{
		CemetaryList.Add(dummyCard);
		if (OnAddCemeteryAfterEvent != null)
		{
			OnAddCemeteryAfterEvent();
		}
		return m_isVirtual ? NullVfx.GetInstance() : (VfxBase)new Wizard.Battle.View.Vfx.CemetaryChangeVfx(this);
	}

	//---------------------------------------------------------------- deck changes and new cards

	public void DeckClear()
	{
		DeckCardList.Clear();
	}

	public void AddTokenDeck(BattleCardBase card)
	{
		if (OnAddDeckEvent != null)
		{
			OnAddDeckEvent(card);
		}
		DeckCardList.Add(card);
	}

	public BattleCardBase CreateNextIndexCard(int cardId)
	{
		return CreateCard(cardId, m_nextCardIndex++);
	}

	// Creates a card of this side; a fresh index is taken when the given one is beyond the ones used so far.
	public BattleCardBase CreateCard(int cardId, int index)
	{
		if (index >= m_nextCardIndex)
		{
			m_nextCardIndex = index + 1;
		}
		return InstantiateCard(cardId, index);
	}

	// A virtual player (the AI's look-ahead) makes plain cards; the real one makes them through the battle manager.
	private BattleCardBase InstantiateCard(int cardId, int index)
	{
		if (IsVirtual)
		{
			return CardCreatorBase.CreateVirtualCard(cardId, index, IsPlayer, this, m_opponent, NullInnerOptionsBuilder.GetInstance());
		}
		return _battleMgr.DynamicCreateCard(cardId, IsPlayer, RealTimeNetworkBattleAgent.NetworkCardPlaceState.None, index).Value;
	}

	public BattleCardBase FindCardFromGameObject(GameObject obj)
	{
		if (obj == null)
		{
			return null;
		}
		return AllCards.FirstOrDefault(c => c.BattleCardView != null && c.BattleCardView.GameObject == obj);
	}

	//---------------------------------------------------------------- skills on the player

	public void RegisterSkill(IBattlePlayerSkill skill)
	{
		if (!m_playerSkills.Contains(skill))
		{
			m_playerSkills.Add(skill);
		}
	}

	public void UnregisterSkill(IBattlePlayerSkill skill)
	{
		m_playerSkills.Remove(skill);
	}

	// End of a skill chain: the lists kept for the chain's conditions (hand arrivals, returns, discards, destroys) are emptied.
	public void SkillsEndProcess()
	{
		InHandCards.Clear();
		ReturnList.Clear();
		m_skillDiscards.Clear();
		m_skillDestroyCards.Clear();
		HealingCards.Clear();
		SkillSummonedCards.Clear();
		NecromanceZoneCards.Clear();
	}

	// Shows or hides the "can play" glow of each hand card; forceHide hides all (a card is being dragged).
	public void UpdateHandCardsPlayability(bool forceHide = false)
	{
		if (m_isVirtual)
		{
			return;
		}
		foreach (var card in HandCardList)
		{
			if (card.BattleCardView == null)
			{
				continue;
			}
			if (forceHide)
			{
				card.BattleCardView.HideCanPlayEffect();
			}
			else
			{
				card.BattleCardView.UpdateMovability();
			}
		}
	}

	//---------------------------------------------------------------- IBattlePlayerReadOnlyInfo

	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDeckCards { get { return DeckCardList.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHandCards { get { return HandCardList.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoClassAndInPlayCards { get { return ClassAndInPlayCardList.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoCemetarys { get { return CemetaryList.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoBanishCards { get { return BanishList.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoReturnCards { get { return ReturnList.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillDestroyedCards { get { return m_skillDestroyCards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoLastTargets { get { return LastTarget.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInHandCards { get { return InHandCards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoDiscards { get { return m_skillDiscards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoHealingCards { get { return HealingCards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoSkillSummonedCards { get { return SkillSummonedCards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoNecromanceZoneCards { get { return NecromanceZoneCards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IEnumerable<IReadOnlyBattleCardInfo> SkillInfoInPlayCards { get { return InPlayCards.Cast<IReadOnlyBattleCardInfo>(); } }
	public IReadOnlyBattleCardInfo SkillInfoClass { get { return Class; } }

	//---------------------------------------------------------------- drawing visuals

	// The hand animation of a draw (player: face up into the hand, enemy: face down).
	protected abstract VfxBase CreateDrawVfx(List<BattleCardBase> drawCards);
}
