// Base of every card skill: timing hooks, filters that choose targets, conditions, preprocesses, the skill effect.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.Resource;
using Wizard.Battle.View.Vfx;

public abstract class SkillBase
{
	public delegate VfxBase StartMethod(CallParameter parameter);

	// What a started skill acts on, handed to Start.
	public class CallParameter
	{
		public CallParameter(IEnumerable<BattleCardBase> targetCards, SkillProcessor skillProcessor, bool isPlayer)
		{
			this.targetCards = targetCards == null ? new BattleCardBase[0] : targetCards.ToArray();
			this.skillProcessor = skillProcessor;
			this.isPlayer = isPlayer;
			calledSkillResultInfo = new CalledSkillResultInfo();
		}

		public IEnumerable<BattleCardBase> targetCards;
		public SkillProcessor skillProcessor;
		public bool isPlayer;
		// Set by a skill once it has added buff text, so repeated starts add it once.
		public bool isOneSkill;
		public CalledSkillResultInfo calledSkillResultInfo;
	}

	// Results a skill reports back to its caller (the cards it drew).
	public class CalledSkillResultInfo
	{
		public BattleCardBase[] drawCards = new BattleCardBase[0];
	}

	// Loads one battle effect and hands the created instance to the callback.
	public class WaitEffectLoadVfx : SequentialVfxPlayer
	{
		public WaitEffectLoadVfx(string effectPath, EffectMgr.EngineType engineType, string sePath, IBattleResourceMgr resourceMgr, Action<EffectBattle> onLoaded)
		{
			if (string.IsNullOrEmpty(effectPath) || resourceMgr == null)
			{
				return;
			}
			Register(resourceMgr.LoadAndCreateEffectBattleInstance(effectPath, engineType, sePath, onLoaded));
		}
	}

	public SkillParameter SkillPrm { get; private set; }
	public SkillOptionValue OptionValue { get; private set; }

	// Timing hooks: SkillCreator sets the one named by the skill's timing to Start; the rest stay null.
	public StartMethod OnWhenPlayStart;
	public StartMethod OnResidentStart;
	public StartMethod OnHandResidentStart;
	public StartMethod OnInHandStart;
	public StartMethod OnWhenDestroyStart;
	public StartMethod OnWhenDestroyOtherStart;
	public StartMethod OnWhenNecromance;
	public StartMethod OnBeforeAttackStart;
	public StartMethod OnSelfTurnStartStart;
	public StartMethod OnSelfTurnEndStart;
	public StartMethod OnOpponentTurnStartStart;
	public StartMethod OnOpponentTurnEndStart;
	public StartMethod OnDisCardStart;
	public StartMethod OnWhenEvolveStart;
	public StartMethod OnWhenPlayOtherStart;
	public StartMethod OnWhenSummonOtherStart;
	public StartMethod OnWhenSpellChargeStart;
	public StartMethod OnSelfInPlayChangeStart;
	public StartMethod OnOpponentInPlayChangeStart;

	public ISkillBattlePlayerFilter ApplyBattlePlayerFilter { get; set; }
	public ISkillTargetFilter ApplyingTargetFilter { get; set; }
	public List<ISkillCardFilter> ApplyCardFilterList { get; private set; }
	public List<ISkillExclutionFilter> ApplyExclutionFilterList { get; private set; }
	public ISkillSelectFilter ApplySelectFilter { get; set; }
	public ConditionCollection ConditionFilterCollection { get; private set; }
	public List<SkillPreprocessBase> PreprocessList { get; private set; }
	// Every checker the skill must pass: its conditions, then its preprocesses (costs).
	public IEnumerable<ISkillConditionChecker> ConditionCheckerList { get { return ConditionFilterCollection.ConditionCheckerFilterList; } }

	public class ConditionCollection
	{
		public readonly List<ISkillConditionChecker> ConditionCheckerFilterList = new List<ISkillConditionChecker>();
	}

	// Used by SkillCreator: preprocesses are conditions too (they must be payable).
	public void AddCondition(ISkillConditionChecker checker)
	{
		ConditionFilterCollection.ConditionCheckerFilterList.Add(checker);
	}

	public void AddPreprocess(SkillPreprocessBase preprocess)
	{
		PreprocessList.Add(preprocess);
		ConditionFilterCollection.ConditionCheckerFilterList.Add(preprocess);
	}

	// Handlers called after a skill ran; both handler shapes used by callers can be added and removed.
	public class SkillEndEvent
	{
		private readonly List<Action<int, SkillBase, IEnumerable<BattleCardBase>>> m_handlers = new List<Action<int, SkillBase, IEnumerable<BattleCardBase>>>();
		private readonly Dictionary<Action<SkillBase, IEnumerable<BattleCardBase>>, Action<int, SkillBase, IEnumerable<BattleCardBase>>> m_wrapped = new Dictionary<Action<SkillBase, IEnumerable<BattleCardBase>>, Action<int, SkillBase, IEnumerable<BattleCardBase>>>();

		public static SkillEndEvent operator +(SkillEndEvent e, Action<int, SkillBase, IEnumerable<BattleCardBase>> handler)
		{
			e.m_handlers.Add(handler);
			return e;
		}

		public static SkillEndEvent operator -(SkillEndEvent e, Action<int, SkillBase, IEnumerable<BattleCardBase>> handler)
		{
			e.m_handlers.Remove(handler);
			return e;
		}

		public static SkillEndEvent operator +(SkillEndEvent e, Action<SkillBase, IEnumerable<BattleCardBase>> handler)
		{
			Action<int, SkillBase, IEnumerable<BattleCardBase>> wrapped = (i, s, c) => handler(s, c);
			e.m_wrapped[handler] = wrapped;
			e.m_handlers.Add(wrapped);
			return e;
		}

		public static SkillEndEvent operator -(SkillEndEvent e, Action<SkillBase, IEnumerable<BattleCardBase>> handler)
		{
			Action<int, SkillBase, IEnumerable<BattleCardBase>> wrapped;
			if (e.m_wrapped.TryGetValue(handler, out wrapped))
			{
				e.m_wrapped.Remove(handler);
				e.m_handlers.Remove(wrapped);
			}
			return e;
		}

		// Handlers may remove themselves while being called, so a copy is walked.
		public void Invoke(int index, SkillBase skill, IEnumerable<BattleCardBase> cards)
		{
			foreach (var handler in m_handlers.ToArray())
			{
				handler(index, skill, cards);
			}
		}
	}

	private SkillEndEvent m_onSkillEnd = new SkillEndEvent();
	// Raised after a skill ran with the skill's place in its card's list, the skill and the cards it acted on.
	public SkillEndEvent OnSkillEnd { get { return m_onSkillEnd; } set { m_onSkillEnd = value ?? new SkillEndEvent(); } }
	// Raised once the targets are known, before the skill acts on them.
	public event Action<IEnumerable<BattleCardBase>> OnCalcApplyTargets;
	// Raised before targeting so a network battle can swap unknown opponent cards for the received ones.
	public event Action OnUnknownReplaceCard;
	// A skill whose targets the opponent's client cannot know; they arrive from the network.
	public bool isUnapprovedSkill;
	public bool IsTrigger { get; set; }
	private List<BattleCardBase> m_replaceCards;

	protected SkillBase(SkillParameter skillPrm, string option)
	{
		SkillPrm = skillPrm;
		OptionValue = new SkillOptionValue(option ?? string.Empty);
		ApplyBattlePlayerFilter = new SelfBattlePlayerFilter();
		ApplyingTargetFilter = new SkillTargetSelfFilter(skillPrm == null ? null : skillPrm.ownerCard);
		ApplyCardFilterList = new List<ISkillCardFilter>();
		ApplyExclutionFilterList = new List<ISkillExclutionFilter>();
		ApplySelectFilter = new SkillSelectAllFilter();
		ConditionFilterCollection = new ConditionCollection();
		PreprocessList = new List<SkillPreprocessBase>();
	}

	public virtual bool IsTargetIndicate { get { return true; } }
	public virtual bool IsEffectiveSkill { get { return true; } }
	public bool IsUserSelectType { get { return ApplySelectFilter is SkillUserSelectFilter; } }
	public bool HasWhenPlaySkill { get { return OnWhenPlayStart != null; } }

	// Skills set off by other cards' events or turn changes; they only act while the owner is in play.
	public bool HasInductionSkill
	{
		get
		{
			return OnWhenDestroyOtherStart != null || OnWhenPlayOtherStart != null || OnWhenSummonOtherStart != null
				|| OnBeforeAttackStart != null || OnSelfTurnStartStart != null || OnSelfTurnEndStart != null
				|| OnOpponentTurnStartStart != null || OnOpponentTurnEndStart != null
				|| OnSelfInPlayChangeStart != null || OnOpponentInPlayChangeStart != null;
		}
	}

	// Clears the can-play highlight of the owner and the targets at once (callers ignore the returned effect); leaders have none.
	public virtual VfxBase Start(CallParameter parameter)
	{
		if (!BattleMgrBase.IsForecast)
		{
			foreach (var card in parameter.targetCards.Concat(new[] { SkillPrm.ownerCard }))
			{
				if (card != null && !card.IsClass && card.BattleCardView != null)
				{
					card.BattleCardView.HideCanPlayEffect();
				}
			}
		}
		return NullVfx.GetInstance();
	}

	// Ends a lasting effect; skills with one override it, others have nothing to undo.
	public virtual VfxBase Stop()
	{
		return NullVfx.GetInstance();
	}

	// AI estimate of the skill on a virtual card; skills that change no numbers leave it as it is.
	public virtual void Apply(AIVirtualCard card)
	{
	}

	public virtual bool CheckCondition(BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, SkillConditionCheckerOption option, bool isPrePlay = false)
	{
		option = option ?? new SkillConditionCheckerOption();
		SkillCollectionBase.SetupOptionValue(OptionValue, playerInfoPair, pastPlayerInfoPair, SkillPrm.ownerCard);
		foreach (var checker in ConditionFilterCollection.ConditionCheckerFilterList)
		{
			if (!(isPrePlay ? checker.IsRightPrePlay(playerInfoPair, option) : checker.IsRight(playerInfoPair, option)))
			{
				return false;
			}
		}
		return true;
	}

	// As above; with checkSelectable a user-select skill also needs at least one selectable card.
	public bool CheckCondition(BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, SkillConditionCheckerOption option, bool isPrePlay, bool checkSelectable)
	{
		if (!CheckCondition(playerInfoPair, pastPlayerInfoPair, option, isPrePlay))
		{
			return false;
		}
		return !checkSelectable || !IsUserSelectType || GetSelectableCards(playerInfoPair, option).Any();
	}

	// Candidates before the select filter: player filter, target filter, card filters, exclusions.
	public IEnumerable<IReadOnlyBattleCardInfo> GetCandidateInfos(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		option = option ?? new SkillConditionCheckerOption();
		var players = ApplyBattlePlayerFilter.Filtering(playerInfoPair).ToList();
		var infos = ApplyingTargetFilter.Filtering(players, option);
		foreach (var filter in ApplyCardFilterList)
		{
			infos = filter.Filtering(infos, OptionValue);
		}
		foreach (var filter in ApplyExclutionFilterList)
		{
			infos = filter.Filtering(infos, players, option, OptionValue);
		}
		return infos.ToList();
	}

	// Cards the user (or AI) may pick: not dead, not an opponent's card that skills cannot focus, and for the user's own
	// choice selectable (a tutorial step names the card the user picks; its scripted enemy names its own).
	public IEnumerable<BattleCardBase> GetSelectableCards(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		bool ownerIsPlayer = SkillPrm.ownerCard.IsPlayer;
		return ToBattleCards(GetCandidateInfos(playerInfoPair, option).Where(c => !(c.CantBeFocusedSkill && c.IsPlayer != ownerIsPlayer)))
			.Where(c => !c.IsDead && (!ownerIsPlayer || c.AreCanBeSelectedConditionsFulfilled))
			.ToList();
	}

	// The final targets: candidates (selectable ones for a user choice) through the select filter.
	public IEnumerable<BattleCardBase> GetApplyTargets(BattlePlayerReadOnlyInfoPair playerInfoPair, SkillConditionCheckerOption option)
	{
		var candidates = IsUserSelectType ? GetSelectableCards(playerInfoPair, option).ToList() : ToBattleCards(GetCandidateInfos(playerInfoPair, option)).ToList();
		return ApplySelectFilter.Filtering(candidates, OptionValue).ToList();
	}

	// Network battle: the cards that stand in for the unknown targets of the next run (none given: the targets stay, e.g. a token summoned from the hand).
	public void SetReplaceCards(IEnumerable<BattleCardBase> cards)
	{
		m_replaceCards = cards == null ? null : cards.ToList();
	}

	// Wraps a timing hook into a queue entry: check conditions, pay preprocesses, find targets, run, report.
	public SkillProcessor.ProcessInfo CreateProcessInfo(StartMethod startMethod, BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair playerInfoPair, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, SkillConditionCheckerOption option, bool isPrePlay)
	{
		if (startMethod == null)
		{
			return null;
		}
		option = option ?? new SkillConditionCheckerOption();
		return new SkillProcessor.ProcessInfo(pair => Run(startMethod, target, isPlayer, skillProcessor, pastPlayerInfoPair, option, isPrePlay), SkillPrm.ownerCard);
	}

	private VfxBase Run(StartMethod startMethod, BattleCardBase target, bool isPlayer, SkillProcessor skillProcessor, BattlePlayerReadOnlyInfoPair pastPlayerInfoPair, SkillConditionCheckerOption option, bool isPrePlay)
	{
		if (!IsTimingHook(startMethod))
		{
			// Not one of this skill's timing hooks (e.g. a reactive stop): run it as it is.
			return startMethod(new CallParameter(target == null ? null : new[] { target }, skillProcessor, isPlayer));
		}
		var ownerPair = new BattlePlayerPair(SkillPrm.selfBattlePlayer, SkillPrm.opponentBattlePlayer);
		if (!CheckCondition(ownerPair, pastPlayerInfoPair, option, isPrePlay))
		{
			return NullVfx.GetInstance();
		}
		var vfx = SequentialVfxPlayer.Create();
		foreach (var preprocess in PreprocessList)
		{
			vfx.Register(preprocess.Start(ownerPair, this, skillProcessor, OptionValue));
		}

		List<BattleCardBase> targets;
		if (target != null && IsUserSelectType)
		{
			targets = new List<BattleCardBase> { target };
		}
		else
		{
			targets = GetApplyTargets(ownerPair, option).ToList();
		}
		if (OnUnknownReplaceCard != null)
		{
			m_replaceCards = null;
			OnUnknownReplaceCard();
			if (m_replaceCards != null && m_replaceCards.Count > 0)
			{
				targets = m_replaceCards;
			}
		}
		if (OnCalcApplyTargets != null)
		{
			OnCalcApplyTargets(targets);
		}
		if (!(ApplyingTargetFilter is SkillTargetLastTargetFilter) && targets.Count > 0)
		{
			SkillPrm.selfBattlePlayer.LastTarget = targets.ToList();
		}

		vfx.Register(startMethod(new CallParameter(targets, skillProcessor, isPlayer)));
		int index = SkillPrm.ownerCard.Skills == null ? -1 : SkillPrm.ownerCard.Skills.ToList().IndexOf(this);
		OnSkillEnd.Invoke(index, this, targets);
		return vfx;
	}

	private bool IsTimingHook(StartMethod method)
	{
		return method == OnWhenPlayStart || method == OnResidentStart || method == OnHandResidentStart || method == OnInHandStart
			|| method == OnWhenDestroyStart || method == OnWhenDestroyOtherStart || method == OnWhenNecromance || method == OnBeforeAttackStart
			|| method == OnSelfTurnStartStart || method == OnSelfTurnEndStart || method == OnOpponentTurnStartStart || method == OnOpponentTurnEndStart
			|| method == OnDisCardStart || method == OnWhenEvolveStart || method == OnWhenPlayOtherStart || method == OnWhenSummonOtherStart
			|| method == OnWhenSpellChargeStart || method == OnSelfInPlayChangeStart || method == OnOpponentInPlayChangeStart;
	}

	// Maps read-only infos back to the live cards of both players (by reference, else by index).
	private IEnumerable<BattleCardBase> ToBattleCards(IEnumerable<IReadOnlyBattleCardInfo> infos)
	{
		List<BattleCardBase> all = null;
		foreach (var info in infos)
		{
			var card = info as BattleCardBase;
			if (card == null && info is IBattleCardUniqueID)
			{
				if (all == null)
				{
					all = AllCards().ToList();
				}
				int index = ((IBattleCardUniqueID)info).Index;
				card = all.FirstOrDefault(c => c.Index == index && c.IsPlayer == info.IsPlayer);
			}
			if (card != null)
			{
				yield return card;
			}
		}
	}

	private IEnumerable<BattleCardBase> AllCards()
	{
		foreach (var player in new[] { SkillPrm.selfBattlePlayer, SkillPrm.opponentBattlePlayer })
		{
			if (player == null)
			{
				continue;
			}
			foreach (var card in player.AllCards)
			{
				yield return card;
			}
			if (player.Class != null)
			{
				yield return player.Class;
			}
		}
	}

	// The skill's own effect (from SkillPrm.buildInfo) played on each target, or on the owner without targets.
	public VfxBase CreateSkillEffect(IBattleResourceMgr resourceMgr, IEnumerable<BattleCardBase> targets)
	{
		var info = SkillPrm.buildInfo;
		if (info == null || string.IsNullOrEmpty(info.effectPath) || BattleMgrBase.IsForecast)
		{
			return NullVfx.GetInstance();
		}
		var owner = SkillPrm.ownerCard;
		var cards = targets == null ? new List<BattleCardBase>() : targets.ToList();
		if (cards.Count == 0)
		{
			cards.Add(owner);
		}
		var parallel = ParallelVfxPlayer.Create();
		foreach (var card in cards)
		{
			var targetCard = card;
			parallel.Register(CreateSkillEffectFromPath(info.effectPath, info.sePath, resourceMgr, info.engineType, info.moveType,
				() => CardPosition(owner), () => CardPosition(targetCard), info.time));
		}
		return parallel;
	}

	// Loads an effect and plays it: placed at the end point, or sent from start to end for moving types.
	public VfxBase CreateSkillEffectFromPath(string effectPath, string sePath, IBattleResourceMgr resourceMgr, EffectMgr.EngineType engineType, EffectMgr.MoveType moveType, Func<Vector3> getStartPosition, Func<Vector3> getEndPosition, float time)
	{
		if (string.IsNullOrEmpty(effectPath) || BattleMgrBase.IsForecast)
		{
			return NullVfx.GetInstance();
		}
		EffectBattle effect = null;
		var seq = SequentialVfxPlayer.Create();
		seq.Register(new WaitEffectLoadVfx(effectPath, engineType, sePath, resourceMgr, eb => effect = eb));
		seq.Register(new DelaySetupVfx(() =>
		{
			if (effect == null)
			{
				return NullVfx.GetInstance();
			}
			return new EffectVfx(() =>
			{
				effect.moveType = moveType;
				bool moves = moveType != EffectMgr.MoveType.DIRECT && moveType != EffectMgr.MoveType.NONE;
				effect.transform.position = moves ? getStartPosition() : getEndPosition();
				effect.gameObject.SetActive(true);
				if (moves)
				{
					iTween.MoveTo(effect.gameObject, iTween.Hash("position", getEndPosition(), "time", Mathf.Max(time, 0.3f)));
				}
			}, effect, resourceMgr);
		}));
		if (time > 0f)
		{
			seq.Register(WaitVfx.Create(time));
		}
		return seq;
	}

	private static Vector3 CardPosition(BattleCardBase card)
	{
		if (card == null || card.BattleCardView == null || card.BattleCardView.Transform == null)
		{
			return Vector3.zero;
		}
		return card.BattleCardView.Transform.position;
	}
}
