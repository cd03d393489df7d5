// A card in battle: master parameters, live attack/life/cost with modifiers, zone, keywords, attacks, damage and death.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Wizard;
using Wizard.Battle;
using Wizard.Battle.Resource;
using Wizard.Battle.View;
using Wizard.Battle.View.Vfx;

/// <summary>
/// A card in battle, built from a BuildInfo: the constructor looks up the master parameters by card
/// id, seeds PlayerData with printed attack and life, and picks a view, a vfx creator and skill
/// collections by card type, with null views and a shared null vfx creator when the owner is
/// virtual or absent. Keyword counters, cost modifiers, reflection counts and the turns of play and
/// attack form the live state. Most actions change that state at once and return a VfxBase for the
/// caller to queue. Play and Evolution register their timing's skills, or hold them until
/// SelectSkillTarget when a user-select skill has something to choose.
/// </summary>
public class BattleCardBase : IReadOnlyBattleCardInfo, IBattleCardUniqueID
{
	// What a card is built from; the card creators fill it.
	public class BuildInfo
	{
		/// <summary>
		/// Master id; the constructor looks the parameters up with it, and an unknown id leaves
		/// BaseParameter null, which most getters read as 0, NONE or an empty string.
		/// </summary>
		public int cardId;
		/// <summary>
		/// With isPlayer this identifies the card; EquelsID compares just these two.
		/// </summary>
		public int index;
		public bool isPlayer;
		public BattlePlayerBase selfBattlePlayer;
		public BattlePlayerBase opponentBattlePlayer;
		public IBattleResourceMgr resourceMgr;
		/// <summary>
		/// May be null; the constructor then uses the shared virtual dummy object.
		/// </summary>
		public GameObject gameObject;
		public BattleCamera battleCamera;
		public BackGroundBase backGround;

		public BuildInfo(int cardId, int index, bool isPlayer, BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer,
			IBattleResourceMgr resourceMgr, GameObject gameObject, BattleCamera battleCamera, BackGroundBase backGround)
		{
			this.cardId = cardId;
			this.index = index;
			this.isPlayer = isPlayer;
			this.selfBattlePlayer = selfBattlePlayer;
			this.opponentBattlePlayer = opponentBattlePlayer;
			this.resourceMgr = resourceMgr;
			this.gameObject = gameObject;
			this.battleCamera = battleCamera;
			this.backGround = backGround;
		}
	}

	// How a card died, for the destroy effect.
	public class DeathTypes
	{
		/// <summary>
		/// In the shown code Banish sets banishDestroy, Attack and FlagCardAsDestroyedByKiller set
		/// destroyedByKiller, and FlagCardAsDestroyedBySkill sets destroyedBySkill; SetUpInplay
		/// replaces the whole object with a cleared one.
		/// </summary>
		public bool banishDestroy;
		public bool whenDestroy;
		public bool destroyedByKiller;
		public bool chantDestroy;
		public bool mysteriesDestroy;
		public bool destroyedBySkill;

		/// <summary>
		/// Shallow copy of the six flags, taken by DestroyInPlay and DestroyInHand so the destroy
		/// effect keeps the flags seen at that moment even if the card's deathTypes is later
		/// replaced.
		/// </summary>
		public DeathTypes Clone()
		{
			return (DeathTypes)MemberwiseClone();
		}
	}

	// Attack and life values shown after a change.
	public class ParameterChangeInfo
	{
		public int currentAtk;
		public int maxAtk;
		public int baseAtk;
		public int currentHealth;
		public int maxHealth;
		public int baseHealth;

		/// <summary>
		/// A snapshot taken when constructed; later changes to the card do not update it.
		/// </summary>
		public ParameterChangeInfo(BattleCardBase card)
		{
			currentAtk = card.Atk;
			maxAtk = card.MaxAtk;
			baseAtk = card.BaseAtk;
			currentHealth = card.Life;
			maxHealth = card.MaxLife;
			baseHealth = card.BaseMaxLife;
		}
	}

	/// <summary>
	/// As built by ApplyHealing, only healVfx carries an effect; the pre and post fields are the
	/// null vfx.
	/// </summary>
	public class HealResult
	{
		public int healAmount;
		public VfxBase prehealVfxVfx;
		public VfxBase healVfx;
		public VfxBase posthealVfxVfx;
	}

	/// <summary>
	/// damage is the amount after shield and damage cut, not the requested amount: 5 requested
	/// against a cut of 2 gives 3.
	/// </summary>
	public class DamageResult
	{
		public int damage;
		public VfxBase preDamageVfx;
		public VfxBase vfx;
		public VfxBase postDamageVfx;
	}

	/// <summary>
	/// Kept for its resource manager, which the vfx creators and EvolveVfx are given later.
	/// </summary>
	protected readonly BuildInfo m_buildInfo;
	protected ICardVfxCreator m_vfxCreator;
	private readonly int m_index;
	private readonly bool m_isPlayer;

	/// <summary>
	/// AddBuffInfo skips null entries; ReturnToHand clears the list through ResetToPrinted.
	/// </summary>
	public readonly List<BuffInfo> m_buffInfoList = new List<BuffInfo>();
	/// <summary>
	/// Cost applies these in insertion order, each receiving the previous one's result; the same
	/// modifier can appear more than once.
	/// </summary>
	public readonly List<ICardCostModifier> m_costModifierList = new List<ICardCostModifier>();
	public DeathTypes deathTypes = new DeathTypes();
	/// <summary>
	/// Subtracted from every damage in ApplyDamage; ResetToPrinted sets it back to 0.
	/// </summary>
	public int damageCutAmount;
	public int SkillBanishToDestroyCount;

	private bool m_isDestroyed;
	private bool m_isOnDraw;
	private bool m_isOnMove;
	/// <summary>
	/// The owner's turn number when the card entered play, -1 before that; IsFirstTurn compares it
	/// with the owner's current turn.
	/// </summary>
	private int m_inPlayTurn = -1;
	/// <summary>
	/// The turn m_attackedCount belongs to: AttackedCount reads 0 in any other turn, so the count
	/// needs no reset at turn start.
	/// </summary>
	private int m_attackTurn = -1;
	private int m_attackedCount;
	/// <summary>
	/// Added to the base of one attack per turn in MaxAttackTimes; may go negative.
	/// </summary>
	private int m_attackCountAdd;
	/// <summary>
	/// Each counts the active grants of one keyword, which is on while the count is above 0: two
	/// grants and one removal leave it on. Down keeps the counts from going below 0.
	/// </summary>
	private int m_guard, m_rush, m_quick, m_killer, m_drain, m_ignoreGuard, m_notBeAttacked, m_untouchable, m_sneak, m_cantPlay, m_attackByLife;
	/// <summary>
	/// Grant count per reflection kind; a kind never granted is simply absent.
	/// </summary>
	private readonly Dictionary<string, int> m_reflections = new Dictionary<string, int>();

	/// <summary>
	/// Every handler must return true for the matching AreCan... property to hold; with no handler
	/// the answer is true.
	/// </summary>
	public event Func<bool> OnCheckCanPlay;
	public event Func<bool> OnCheckCanAttack;
	public event Func<bool> OnCheckCanBeAttacked;
	public event Func<bool> OnCheckCanBeSelected;
	public event Func<bool> OnCheckCanEvolve;
	public event Func<bool> OnCheckCanShowDetail;
	/// <summary>
	/// OnAddCostState is raised only when AddCostModifier is told to notify; OnRemoveCostState is
	/// raised while the modifier is still in the list.
	/// </summary>
	public event Action<ICardCostModifier> OnAddCostState;
	public event Action<ICardCostModifier> OnRemoveCostState;
	public event Action<int> OnAddSpellBoost;
	public event Action OnPlay;
	public event Action OnDamageDestroy;
	/// <summary>
	/// Called by DestroyInPlay with the card and the skill processor, after the destroy effect has
	/// been queued.
	/// </summary>
	public event Func<BattleCardBase, SkillProcessor, VfxBase> OnDestroy;
	public event Func<BattleCardBase, SkillProcessor, VfxBase> OnReturnCard;
	// Raised once when the card leaves play (destroyed, banished, returned, replaced); the handlers are dropped afterwards.
	public event Func<VfxBase> OnRemoveFromInPlayOneTime;
	/// <summary>
	/// Like the one-time event above but raised after the card has changed zone; it is also emptied
	/// once raised.
	/// </summary>
	public event Func<VfxBase> OnRemoveFromInPlayAfterOneTime;
	public event Func<VfxBase> OnBeforeEvolve;
	public event Func<SkillProcessor, VfxBase> OnEvolve;

	/// <summary>
	/// The order matters: owner, players and BaseParameter must be set before CreateView and
	/// CreateVfxCreator, which choose their types from IsViewless, IsSpell, IsUnit and IsField.
	/// </summary>
	public BattleCardBase(BuildInfo buildInfo)
	{
		m_buildInfo = buildInfo;
		m_index = buildInfo.index;
		m_isPlayer = buildInfo.isPlayer;
		SelfBattlePlayer = buildInfo.selfBattlePlayer;
		OpponentBattlePlayer = buildInfo.opponentBattlePlayer;
		BaseParameter = CardMaster.GetInstance().GetCardParameterFromId(buildInfo.cardId);
		PlayerData = new CardBaseData();
		if (BaseParameter != null)
		{
			PlayerData.SetBaseAtk(BaseParameter.Atk);
			PlayerData.SetBaseLife(BaseParameter.Life);
		}
		var gameObject = buildInfo.gameObject != null ? buildInfo.gameObject : VirtualCardDummyGameObject.GetInstance();
		// The view gets callbacks it reads later: whether to show the can-act glow (only the
		// player's cards: play conditions in hand, attack conditions elsewhere), whether the card
		// can act now (playable from hand, or attackable in its own turn), whether it is being
		// moved, and whether playing it would set off an extra effect.
		BattleCardView = CreateView(new BattleCardView.BuildInfo(this, gameObject, buildInfo.battleCamera, buildInfo.backGround, buildInfo.resourceMgr,
			() => IsPlayer && (IsInHand ? AreCanPlayConditionsFulfilled : AreCanAttackConditionsFulfilled),
			() => IsInHand ? Movable(false) : IsSelfTurn && Attackable, () => IsOnMove, () => IsAdditionalEffectConditionFulfilled));
		m_vfxCreator = CreateVfxCreator(buildInfo.isPlayer, BattleCardView);
		// Class cards get no skill collections at all; other cards build both the normal and the
		// evolved skills from the master skill columns.
		if (!IsClass && SelfBattlePlayer != null)
		{
			var creator = CreateSkillCreator(SelfBattlePlayer, OpponentBattlePlayer, buildInfo.resourceMgr);
			var p = BaseParameter;
			Skills = p == null ? new SkillCollectionBase(this) : creator.CreateSkills(new SkillCollectionBase(this), p.Skill, p.SkillTiming, p.SkillCondition,
				p.SkillTarget, p.SkillOption, p.SkillPreprocess, p.SummonTokenId, p.SkillEffectPath, p.SkillSe);
			EvolutionSkills = p == null ? new SkillCollectionBase(this) : creator.CreateSkills(new SkillCollectionBase(this), p.EvoSkill, p.EvoSkillTiming, p.EvoSkillCondition,
				p.EvoSkillTarget, p.EvoSkillOption, p.EvoSkillPreprocess, p.EvoSummonTokenId, p.EvoSkillEffectPath, p.EvoSkillSe);
		}
		// Reached for a non-class card without an owner, so after construction every non-class
		// card has both collections, empty and completed in this case.
		if (!IsClass && Skills == null)
		{
			Skills = new SkillCollectionBase(this);
			EvolutionSkills = new SkillCollectionBase(this);
			Skills.Complete();
			EvolutionSkills.Complete();
		}
		// Icons are only set up on cards that have a visible view.
		if (!IsClass && !IsViewless)
		{
			BattleCardView.SetupIconAnimations(this, Skills);
		}
		// A card printed as an evolved character starts out evolved.
		IsEvolution = CharType == CardBasePrm.CharaType.EVOLUTION;
		if (SelfBattlePlayer != null)
		{
			// The card watches its own owner's add-play event and resets its in-play state when
			// that player adds this card; the subscription stays for the card's lifetime.
			SelfBattlePlayer.OnAddPlayCardEvent += c => { if (c == this) SetUpInplay(); };
		}
	}

	//---------------------------------------------------------------- construction hooks

	// Cards of simulated players and dummy cards have no visible view.
	bool IsViewless { get { return SelfBattlePlayer == null || SelfBattlePlayer.IsVirtual; } }

	/// <summary>
	/// Viewless cards get null views (field or not); otherwise spell, field, then unit view, so a
	/// class card gets the unit view.
	/// </summary>
	protected virtual BattleCardView CreateView(BattleCardView.BuildInfo buildInfo)
	{
		if (IsViewless)
		{
			return IsField ? new NullFieldBattleCardView(buildInfo) : (BattleCardView)new NullBattleCardView(buildInfo);
		}
		if (IsSpell)
		{
			return new SpellBattleCardView(buildInfo);
		}
		if (IsField)
		{
			return new FieldBattleCardView(buildInfo);
		}
		return new UnitBattleCardView(buildInfo);
	}

	/// <summary>
	/// Units get the unit creator and spells their own, passing a turn callback; class and field
	/// cards fall through to the base creator.
	/// </summary>
	protected virtual ICardVfxCreator CreateVfxCreator(bool isPlayer, BattleCardView battleCardView)
	{
		if (IsViewless)
		{
			return NullCardVfxCreator.GetInstance();
		}
		if (IsSpell)
		{
			return new SpellCardVfxCreator(isPlayer, battleCardView, m_buildInfo.resourceMgr, () => IsSelfTurn);
		}
		if (IsUnit)
		{
			return new UnitCardVfxCreator(isPlayer, battleCardView, m_buildInfo.resourceMgr);
		}
		return new CardVfxCreatorBase(isPlayer, battleCardView, m_buildInfo.resourceMgr);
	}

	protected virtual SkillCreator CreateSkillCreator(BattlePlayerBase selfBattlPlayer, BattlePlayerBase opponentBattlePlayer, IBattleResourceMgr resourceMgr)
	{
		return new SkillCreator(this, selfBattlPlayer, opponentBattlePlayer, resourceMgr);
	}

	//---------------------------------------------------------------- identity and parameters

	public CardMaster.CardParameter BaseParameter { get; protected set; }
	public CardBaseData PlayerData { get; protected set; }
	public SkillCollectionBase Skills { get; protected set; }
	public SkillCollectionBase EvolutionSkills { get; protected set; }
	public BattleCardView BattleCardView { get; protected set; }
	public BattlePlayerBase SelfBattlePlayer { get; private set; }
	public BattlePlayerBase OpponentBattlePlayer { get; private set; }
	// Older code reached the card through a wrapper field; the card is its own.
	public BattleCardBase _card { get { return this; } }
	public virtual int Index { get { return m_index; } }
	public bool IsPlayer { get { return m_isPlayer; } }
	/// <summary>
	/// 0 when the id had no master entry.
	/// </summary>
	public int CardId { get { return BaseParameter == null ? 0 : BaseParameter.CardId; } }
	public CardBasePrm.TribeType Tribe { get { return BaseParameter == null ? CardBasePrm.TribeType.NONE : BaseParameter.Tribe; } }
	public GameObject GameObject { get { return BattleCardView == null ? null : BattleCardView.GameObject; } }
	public Transform transform { get { return GameObject == null ? null : GameObject.transform; } }

	public T GetComponent<T>() where T : Component
	{
		return GameObject == null ? null : GameObject.GetComponent<T>();
	}

	private CardBasePrm.CharaType CharType { get { return BaseParameter == null ? CardBasePrm.CharaType.NONE : BaseParameter.CharType; } }
	public bool IsUnit { get { return CharType == CardBasePrm.CharaType.NORMAL || CharType == CardBasePrm.CharaType.EVOLUTION; } }
	public bool IsSpell { get { return CharType == CardBasePrm.CharaType.SPELL; } }
	public bool IsField { get { return CharType == CardBasePrm.CharaType.FIELD || CharType == CardBasePrm.CharaType.CHANT_FIELD; } }
	public bool IsChantField { get { return CharType == CardBasePrm.CharaType.CHANT_FIELD; } }
	public virtual bool IsClass { get { return CharType == CardBasePrm.CharaType.CLASS; } }
	/// <summary>
	/// Changed by the constructor, Evolution, ResetToPrinted and CopyStateTo.
	/// </summary>
	public bool IsEvolution { get; protected set; }

	public int Atk { get { return PlayerData.GetAtk(); } }
	public int BaseAtk { get { return PlayerData.GetBaseAtk(); } }
	// Attack before debuffs: the larger of the current and the printed attack.
	public int MaxAtk { get { return Math.Max(Atk, BaseAtk); } }
	public int Life { get { return PlayerData.GetLife(); } }
	public int MaxLife { get { return PlayerData.GetMaxLife(); } }
	public int BaseMaxLife { get { return PlayerData.GetBaseLife(); } }
	// Attack damage dealt: the card's life while "attack by life" is on.
	public int DamageCalculationAtk { get { return m_attackByLife > 0 ? Life : Atk; } }
	public int ConsumEp { get { return PlayerData.GetEp(); } }

	public int Cost
	{
		get
		{
			// Clamped to 0 only after all modifiers: printed 5 lowered by 2 then by 4 passes 3 and
			// -1 along and ends at 0.
			int cost = BaseParameter == null ? 0 : BaseParameter.Cost;
			foreach (var modifier in m_costModifierList)
			{
				cost = modifier.CalcCost(cost);
			}
			return Math.Max(0, cost);
		}
	}

	// Countdown of a countdown amulet; set by its skills.
	public int ChantCount { get; set; }
	public int SpellChargeCount { get; private set; }
	/// <summary>
	/// True when any skill in the normal or evolved collection has a spell-charge start method.
	/// </summary>
	public bool HasSpellCharge { get { return AnySkill(s => s.OnWhenSpellChargeStart != null); } }
	// White Ritual cards carry the skills that destroy a card of their tribe as a preprocess.
	public bool HasSkillDestroyWhiteRitual { get { return AnySkill(s => s.PreprocessList.Any(p => p is SkillPreprocessDestroyTribe)); } }

	/// <summary>
	/// Checks the normal collection first, then the evolved one; a null collection counts as having
	/// no skills.
	/// </summary>
	bool AnySkill(Func<SkillBase, bool> predicate)
	{
		return (Skills != null && Skills.Any(predicate)) || (EvolutionSkills != null && EvolutionSkills.Any(predicate));
	}

	public string GetName()
	{
		return BaseParameter == null ? string.Empty : BaseParameter.CardName;
	}

	/// <summary>
	/// The card id is not compared: two cards match when index and side match.
	/// </summary>
	public bool EquelsID(IBattleCardUniqueID other)
	{
		return other != null && other.Index == Index && other.IsPlayer == IsPlayer;
	}

	//---------------------------------------------------------------- texts

	public string SkillDisc { get { return ConvertSkillDiscText(BaseParameter == null ? string.Empty : BaseParameter.SkillDisc, this); } }
	public string EvoSkillDisc { get { return ConvertSkillDiscText(BaseParameter == null ? string.Empty : BaseParameter.EvoSkillDisc, this); } }

	/// <summary>
	/// Evolved cards show the evolved text.
	/// </summary>
	public string GetCardSkillDesc()
	{
		return IsEvolution ? EvoSkillDisc : SkillDisc;
	}

	// Master skill texts mark line breaks as "\n" or <br>; the card, when given, is unused by the plain text.
	public static string ConvertSkillDiscText(string text, BattleCardBase card = null)
	{
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		return text.Replace("\\n", "\n").Replace("<br>", "\n");
	}

	// Buff label this card puts on the cards its skills strengthen.
	public string GetBuffText()
	{
		// Missing master data or an empty buff array gives an empty string.
		if (BaseParameter == null || BaseParameter.BuffText.Length == 0)
		{
			return string.Empty;
		}
		// Empty entries are dropped before joining: {"A", "", "B"} gives "A\nB".
		return string.Join("\n", BaseParameter.BuffText.Where(t => !string.IsNullOrEmpty(t)).ToArray());
	}

	public void AddBuffInfo(BuffInfo buffInfo)
	{
		if (buffInfo != null)
		{
			m_buffInfoList.Add(buffInfo);
		}
	}

	public void RemoveBuffInfo(BuffInfo buffInfo)
	{
		if (buffInfo != null)
		{
			m_buffInfoList.Remove(buffInfo);
		}
	}

	//---------------------------------------------------------------- zone and turn

	public bool IsInHand { get { return SelfBattlePlayer != null && SelfBattlePlayer.HandCardList.Contains(this); } }
	public bool IsOnField { get { return SelfBattlePlayer != null && SelfBattlePlayer.ClassAndInPlayCardList.Contains(this); } }
	public bool IsInCemetary { get { return SelfBattlePlayer != null && SelfBattlePlayer.CemetaryList.Contains(this); } }
	public bool IsSelfTurn { get { return SelfBattlePlayer != null && SelfBattlePlayer.IsSelfTurn; } }
	/// <summary>
	/// Dead when flagged destroyed (killer, skill or DestroyInPlay), or when a unit or class in
	/// play has life 0 or less; a unit with 0 life outside play is not dead.
	/// </summary>
	public bool IsDead { get { return m_isDestroyed || ((IsUnit || IsClass) && IsOnField && Life <= 0); } }
	public bool IsOnDraw { get { return m_isOnDraw; } }
	public bool IsOnMove { get { return m_isOnMove; } }
	// Put into play during the owner's current turn (summoning sickness).
	public bool IsFirstTurn { get { return IsOnField && !IsClass && SelfBattlePlayer != null && m_inPlayTurn == SelfBattlePlayer.Turn; } }

	public void SetOnDraw(bool isOnDraw)
	{
		m_isOnDraw = isOnDraw;
	}

	public void SetOnMove(bool isOnMove)
	{
		m_isOnMove = isOnMove;
	}

	// Entering play: the card starts its first turn with no attacks made.
	public void SetUpInplay()
	{
		// Clears the destroyed flag and death types left from an earlier stay in play.
		m_isDestroyed = false;
		deathTypes = new DeathTypes();
		m_inPlayTurn = SelfBattlePlayer == null ? 0 : SelfBattlePlayer.Turn;
		// -1 matches no turn, so AttackedCount reads 0 until the first attack.
		m_attackTurn = -1;
		m_attackedCount = 0;
	}

	//---------------------------------------------------------------- keywords

	public bool IsGuard { get { return m_guard > 0; } }
	public bool IsRush { get { return m_rush > 0; } }
	public bool IsQuick { get { return m_quick > 0; } }
	public bool IsKiller { get { return m_killer > 0; } }
	public bool IsDrain { get { return m_drain > 0; } }
	public bool IsIgnoreGuard { get { return m_ignoreGuard > 0; } }
	public bool IsSneak { get { return m_sneak > 0; } }
	public bool IsUntouchable { get { return m_untouchable > 0; } }
	public bool IsCantPlay { get { return m_cantPlay > 0; } }
	/// <summary>
	/// While set, ApplyDamage turns every damage into 0.
	/// </summary>
	public bool IsShield { get; protected set; }
	/// <summary>
	/// Sneak blocks both being attacked and being targeted by skills.
	/// </summary>
	public bool CantBeFocusedAttack { get { return m_notBeAttacked > 0 || IsSneak; } }
	public bool CantBeFocusedSkill { get { return IsUntouchable || IsSneak; } }
	public bool HasReflection(string kind)
	{
		int count;
		return m_reflections.TryGetValue(kind, out count) && count > 0;
	}

	/// <summary>
	/// Asks the view to recompute the card's movability when the effect plays, so the glow follows
	/// the keyword change in sequence order.
	/// </summary>
	VfxBase Refresh()
	{
		return InstantVfx.Create(() => { if (BattleCardView != null) BattleCardView.UpdateMovability(); });
	}

	/// <summary>
	/// Clamps at 0: lowering 0 leaves 0, so extra removals leave no debt for a later grant.
	/// </summary>
	static int Down(ref int counter)
	{
		counter = Math.Max(0, counter - 1);
		return counter;
	}

	/// <summary>
	/// The start effect plays only on the step from 0 to 1, the stop effect only on the step down
	/// to 0; the Fource forms lower the count with no effect at all.
	/// </summary>
	public VfxBase GiveGuard() { return ++m_guard == 1 ? m_vfxCreator.CreateGuardStart() : NullVfx.GetInstance(); }
	public VfxBase DepriveGuard() { return m_guard > 0 && Down(ref m_guard) == 0 ? m_vfxCreator.CreateGuardStop() : NullVfx.GetInstance(); }
	public VfxBase FourceDepriveGuard() { Down(ref m_guard); return NullVfx.GetInstance(); }

	public VfxBase GiveKiller() { return ++m_killer == 1 ? m_vfxCreator.CreateKillerStart() : NullVfx.GetInstance(); }
	public VfxBase DepriveKiller() { return m_killer > 0 && Down(ref m_killer) == 0 ? m_vfxCreator.CreateKillerStop() : NullVfx.GetInstance(); }
	public VfxBase FourceDepriveKiller() { Down(ref m_killer); return NullVfx.GetInstance(); }

	public VfxBase GiveDrain() { return ++m_drain == 1 ? m_vfxCreator.CreateDrainStart(this) : NullVfx.GetInstance(); }
	public VfxBase DepriveDrain() { return m_drain > 0 && Down(ref m_drain) == 0 ? m_vfxCreator.CreateDrainStop(this) : NullVfx.GetInstance(); }
	public VfxBase FourceDepriveDrain() { Down(ref m_drain); return NullVfx.GetInstance(); }

	public VfxBase GiveNotBeAttacked() { return ++m_notBeAttacked == 1 ? m_vfxCreator.CreateNotBeAttackedStart() : NullVfx.GetInstance(); }
	public VfxBase DepriveNotBeAttacked() { return m_notBeAttacked > 0 && Down(ref m_notBeAttacked) == 0 ? m_vfxCreator.CreateNotBeAttackedStop() : NullVfx.GetInstance(); }
	public VfxBase FourceDepriveNotBeAttacked() { Down(ref m_notBeAttacked); return NullVfx.GetInstance(); }

	public VfxBase GiveUntouchable() { return ++m_untouchable == 1 ? m_vfxCreator.CreateUntouchableStart() : NullVfx.GetInstance(); }
	public VfxBase DepriveUntouchable() { return m_untouchable > 0 && Down(ref m_untouchable) == 0 ? m_vfxCreator.CreateUntouchableStop() : NullVfx.GetInstance(); }
	public VfxBase FourceDepriveUntouchable() { Down(ref m_untouchable); return NullVfx.GetInstance(); }

	public VfxBase GiveSneak() { return ++m_sneak == 1 ? m_vfxCreator.CreateSneakStart() : NullVfx.GetInstance(); }
	public VfxBase DepriveSneak() { return m_sneak > 0 && Down(ref m_sneak) == 0 ? m_vfxCreator.CreateSneakStop() : NullVfx.GetInstance(); }

	/// <summary>
	/// No threshold here: every grant plays the quick effect with the current Attackable, then
	/// refreshes movability.
	/// </summary>
	public VfxBase GiveRush() { m_rush++; return SequentialVfxPlayer.Create(m_vfxCreator.CreateQuick(Attackable), Refresh()); }
	public VfxBase DepriveRush() { Down(ref m_rush); return Refresh(); }
	public VfxBase ForceDepriveRush() { Down(ref m_rush); return NullVfx.GetInstance(); }

	public VfxBase GiveQuick() { m_quick++; return SequentialVfxPlayer.Create(m_vfxCreator.CreateQuick(Attackable), Refresh()); }
	public VfxBase DepriveQuick() { Down(ref m_quick); return Refresh(); }

	/// <summary>
	/// These keywords only change what can act, so they just refresh movability.
	/// </summary>
	public VfxBase GiveIgnoreGuard() { m_ignoreGuard++; return Refresh(); }
	public VfxBase DepriveIgnoreGuard() { Down(ref m_ignoreGuard); return Refresh(); }
	public VfxBase FourceDepriveIgnoreGuard() { Down(ref m_ignoreGuard); return NullVfx.GetInstance(); }

	public VfxBase GiveCantPlay() { m_cantPlay++; return Refresh(); }
	public VfxBase DepriveCantPlay() { Down(ref m_cantPlay); return Refresh(); }

	public VfxBase GiveAttackByLife() { m_attackByLife++; return Refresh(); }
	public VfxBase DepriveAttackByLife() { Down(ref m_attackByLife); return Refresh(); }
	public VfxBase FourceDepriveAttackByLife() { Down(ref m_attackByLife); return NullVfx.GetInstance(); }

	// Attacks per turn become 1 + the added count; a negative amount takes attacks away.
	public VfxBase GiveAttackCount(int add) { m_attackCountAdd += add; return Refresh(); }
	/// <summary>
	/// Lowers by the given amount; ForceDepriveAttackCount drops all changes back to one attack.
	/// </summary>
	public VfxBase DepriveAttackCount(int add) { m_attackCountAdd -= add; return Refresh(); }
	public VfxBase ForceDepriveAttackCount() { m_attackCountAdd = 0; return NullVfx.GetInstance(); }

	public VfxBase GiveReflection(string kind)
	{
		int count;
		// A kind not yet granted leaves count at 0, so the first grant stores 1.
		m_reflections.TryGetValue(kind, out count);
		m_reflections[kind] = count + 1;
		return NullVfx.GetInstance();
	}

	public VfxBase DepriveReflection(string kind)
	{
		int count;
		// Removing a kind never granted adds nothing to the dictionary.
		if (m_reflections.TryGetValue(kind, out count))
		{
			m_reflections[kind] = Math.Max(0, count - 1);
		}
		return NullVfx.GetInstance();
	}

	/// <summary>
	/// Drops every kind at once.
	/// </summary>
	public VfxBase ForceDepriveReflection()
	{
		m_reflections.Clear();
		return NullVfx.GetInstance();
	}

	// The owner gets extra turns after this one.
	public VfxBase GiveExtraTurn(int addTurn)
	{
		// Only the flag is set; the amount is not stored, so 1 and 3 act alike here.
		if (addTurn > 0 && SelfBattlePlayer != null)
		{
			SelfBattlePlayer.IsExtraTurn = true;
		}
		return NullVfx.GetInstance();
	}

	//---------------------------------------------------------------- cost and evolution points

	public void AddCostModifier(ICardCostModifier modifier, bool isNotify)
	{
		// Added even if already present, so the same modifier can apply twice.
		m_costModifierList.Add(modifier);
		if (isNotify && OnAddCostState != null)
		{
			OnAddCostState(modifier);
		}
	}

	public void RemoveCostModifier(ICardCostModifier modifier)
	{
		// Unknown modifiers are ignored without raising the event; Remove takes out only the first
		// occurrence.
		if (!m_costModifierList.Contains(modifier))
		{
			return;
		}
		if (OnRemoveCostState != null)
		{
			OnRemoveCostState(modifier);
		}
		m_costModifierList.Remove(modifier);
	}

	public void AddEpModifier(ICardEpModifier modifier)
	{
		PlayerData.AddEpModifier(modifier);
	}

	public void RemoveEpModifier(ICardEpModifier modifier)
	{
		PlayerData.RemoveEpModifier(modifier);
	}

	/// <summary>
	/// The count is added as given and the same amount is passed to the spell-boost handlers.
	/// </summary>
	public void AddSpellCharge(int count)
	{
		SpellChargeCount += count;
		if (OnAddSpellBoost != null)
		{
			OnAddSpellBoost(count);
		}
	}

	//---------------------------------------------------------------- play / attack / evolve checks

	static bool AllTrue(Func<bool> checks)
	{
		// All stops at the first handler returning false, so later handlers are not called.
		return checks == null || checks.GetInvocationList().All(f => ((Func<bool>)f)());
	}

	public bool AreCanPlayConditionsFulfilled { get { return AllTrue(OnCheckCanPlay); } }
	public bool AreCanAttackConditionsFulfilled { get { return AllTrue(OnCheckCanAttack); } }
	public bool AreCanBeAttackedConditionsFulfilled { get { return AllTrue(OnCheckCanBeAttacked); } }
	public bool AreCanBeSelectedConditionsFulfilled { get { return AllTrue(OnCheckCanBeSelected); } }
	public bool AreCanEvolveConditionsFulfilled { get { return AllTrue(OnCheckCanEvolve); } }
	public bool AreCanShowDetailConditionsFulfilled { get { return AllTrue(OnCheckCanShowDetail); } }
	// A hand card whose play would set off an extra effect (a when-play skill whose conditions hold now).
	bool IsAdditionalEffectConditionFulfilled
	{
		// Only a card in the hand with an owner can show this.
		get { return IsInHand && Skills != null && SelfBattlePlayer != null && Skills.CheckWhenPlayCondition(PlayerPair); }
	}

	// A hand card can be played: own turn (unless ignored), enough PP, not forbidden, room on the field.
	public bool Movable(bool ignoreTurn)
	{
		if (SelfBattlePlayer == null || !IsInHand || IsCantPlay)
		{
			return false;
		}
		if (!ignoreTurn && !SelfBattlePlayer.IsSelfTurn)
		{
			return false;
		}
		// Spells need no free slot on the field.
		if (!IsSpell && SelfBattlePlayer.IsInPlayFull)
		{
			return false;
		}
		// Cost is the modified cost: a card costing 3 can be played with exactly 3 PP.
		return Cost <= SelfBattlePlayer.Pp;
	}

	/// <summary>
	/// One attack plus the added count, never below 0: an add of 1 gives 2, an add of -2 gives 0.
	/// </summary>
	public int MaxAttackTimes { get { return Math.Max(0, 1 + m_attackCountAdd); } }
	/// <summary>
	/// Attacks counted in another turn read as 0.
	/// </summary>
	int AttackedCount { get { return SelfBattlePlayer != null && m_attackTurn == SelfBattlePlayer.Turn ? m_attackedCount : 0; } }
	// Cannot hit the leader: in its first turn without storm (rush and evolved followers hit followers only).
	public bool IsCantAttackClass { get { return IsFirstTurn && !IsQuick; } }

	// A follower in play with attacks left this turn, past its first turn unless it has storm, rush or is evolved.
	public bool Attackable
	{
		get
		{
			if (!IsUnit || !IsOnField || IsDead || AttackedCount >= MaxAttackTimes)
			{
				return false;
			}
			// A rush follower played this turn is attackable here while IsCantAttackClass still
			// keeps it off the leader.
			return !IsFirstTurn || IsQuick || IsRush || IsEvolution;
		}
	}

	// Counts one attack made this turn.
	public void CountAttack()
	{
		// The first attack in a new turn restarts the count before it is raised.
		if (SelfBattlePlayer != null && m_attackTurn != SelfBattlePlayer.Turn)
		{
			m_attackTurn = SelfBattlePlayer.Turn;
			m_attackedCount = 0;
		}
		m_attackedCount++;
	}

	// One attack on the target: both deal their attack damage (the leader hits back with 0), killer and drain apply, the dead are destroyed.
	public VfxBase Attack(BattleCardBase target, SkillProcessor skillProcessor)
	{
		// Counted first, so Attackable already reflects this attack while the rest runs.
		CountAttack();
		var seq = SequentialVfxPlayer.Create();
		seq.Register(m_vfxCreator.CreateAttack(BattleCardView, target.BattleCardView));
		// Leaders and followers take the attacker's damage; any other target, such as an amulet,
		// takes 0.
		int dealt = target.IsClass || target.IsUnit ? DamageCalculationAtk : 0;
		var toTarget = target.ApplyDamage(dealt, true);
		// Only a follower strikes back; toSelf stays null against a leader.
		var toSelf = target.IsUnit ? ApplyDamage(target.DamageCalculationAtk, true) : null;
		// Killer needs damage actually dealt, so a shield or a damage cut that brings it to 0
		// prevents the kill.
		if (IsKiller && target.IsUnit && toTarget.damage > 0)
		{
			target.deathTypes.destroyedByKiller = true;
			target.m_isDestroyed = true;
		}
		if (target.IsKiller && target.IsUnit && toSelf != null && toSelf.damage > 0)
		{
			deathTypes.destroyedByKiller = true;
			m_isDestroyed = true;
		}
		// Both hits play together, after the attack motion.
		var hit = ParallelVfxPlayer.Create(toTarget.vfx, toSelf == null ? NullVfx.GetInstance() : toSelf.vfx);
		seq.Register(hit);
		// Drain heals the owner's leader by the damage dealt after cuts: 4 attack against a cut of
		// 1 heals 3.
		if (IsDrain && toTarget.damage > 0 && SelfBattlePlayer != null && SelfBattlePlayer.Class != null)
		{
			seq.Register(SelfBattlePlayer.Class.ApplyHealing(toTarget.damage).healVfx);
		}
		// Each side's DestroyInPlay returns the null vfx unless that card is dead, so survivors
		// stay in play.
		seq.Register(ParallelVfxPlayer.Create(target.DestroyInPlay(skillProcessor), DestroyInPlay(skillProcessor)));
		return seq;
	}

	//---------------------------------------------------------------- damage and healing

	public DamageResult ApplyDamage(int damage)
	{
		// Damage that is not from an attack.
		return ApplyDamage(damage, false);
	}

	// Damage after damage cut; a shield blocks it. Death is handled by DestroyInPlay.
	public virtual DamageResult ApplyDamage(int damage, bool isAttack)
	{
		// A cut larger than the damage gives 0: 3 damage with a cut of 5 deals nothing and plays
		// no damage effect.
		int amount = IsShield ? 0 : Math.Max(0, damage - damageCutAmount);
		var result = new DamageResult { damage = amount, preDamageVfx = NullVfx.GetInstance(), postDamageVfx = NullVfx.GetInstance() };
		int before = Life;
		if (amount > 0)
		{
			PlayerData.DamageLife(amount);
		}
		result.vfx = amount > 0 ? m_vfxCreator.CreateDamage(amount, Life, MaxLife, BaseMaxLife) : NullVfx.GetInstance();
		// OnDamageDestroy fires only when a leader goes from positive life to 0 or below, so
		// further damage to a dead leader does not raise it again.
		if (IsClass && before > 0 && Life <= 0 && OnDamageDestroy != null)
		{
			OnDamageDestroy();
		}
		return result;
	}

	public HealResult ApplyHealing(int healing)
	{
		int before = Life;
		if (healing > 0)
		{
			PlayerData.HealLife(healing);
		}
		// Measured from life before and after, so healed is what HealLife really added; zero or
		// negative healing changes nothing and gives 0.
		int healed = Life - before;
		if (healed > 0 && SelfBattlePlayer != null)
		{
			// Only cards that actually gained life are recorded in the owner's healing list.
			SelfBattlePlayer.HealingCards.Add(this);
		}
		return new HealResult
		{
			healAmount = healed,
			prehealVfxVfx = NullVfx.GetInstance(),
			healVfx = m_vfxCreator.CreateHealing(healed, Life, MaxLife, BaseMaxLife),
			posthealVfxVfx = NullVfx.GetInstance(),
		};
	}

	//---------------------------------------------------------------- leaving play

	public void FlagCardAsDestroyedBySkill()
	{
		// Marks the card dead without touching life; DestroyInPlay then removes it.
		deathTypes.destroyedBySkill = true;
		m_isDestroyed = true;
	}

	public void FlagCardAsDestroyedByKiller()
	{
		deathTypes.destroyedByKiller = true;
		m_isDestroyed = true;
	}

	void StopResidents(SkillProcessor skillProcessor)
	{
		// Without a processor, skills or owner no resident-stop is queued.
		if (skillProcessor == null || Skills == null || SelfBattlePlayer == null)
		{
			return;
		}
		var info = Skills.CreateResidentStopInfo(IsPlayer, skillProcessor, PlayerPair);
		if (info != null)
		{
			skillProcessor.Register(info, true);
		}
	}

	// Leave-play handlers run before the card changes zone; the "after" ones once it has moved.
	VfxBase CallRemoveFromInPlay()
	{
		// The handlers are taken and the event emptied before they run, so each handler is called
		// once per subscription.
		var handlers = OnRemoveFromInPlayOneTime;
		OnRemoveFromInPlayOneTime = null;
		return handlers.GetAllFuncVfxResults();
	}

	VfxBase CallRemoveFromInPlayAfter()
	{
		var after = OnRemoveFromInPlayAfterOneTime;
		OnRemoveFromInPlayAfterOneTime = null;
		return after.GetAllFuncVfxResults();
	}

	// Destroys a card in play that is dead (or any card in play when forced); otherwise does nothing.
	public virtual VfxBase DestroyInPlay(SkillProcessor skillProcessor, bool isForce = false)
	{
		// A card not in play is never destroyed here, even when forced.
		if (!IsOnField || (!isForce && !IsDead))
		{
			return NullVfx.GetInstance();
		}
		// Set before the leave-play handlers run, so IsDead holds while they do.
		m_isDestroyed = true;
		var seq = SequentialVfxPlayer.Create();
		seq.Register(CallRemoveFromInPlay());
		// Copied before the owner's DestroyCard, so the destroy effect keeps the flags as they
		// were.
		var dead = deathTypes.Clone();
		seq.Register(SelfBattlePlayer.DestroyCard(this));
		seq.Register(CallRemoveFromInPlayAfter());
		seq.Register(m_vfxCreator.CreateDestroy(dead, SelfBattlePlayer));
		seq.Register(OnDestroy.GetAllFuncVfxResults(this, skillProcessor));
		StopResidents(skillProcessor);
		// Destroy skills come from the evolved set when the card is evolved and that set has
		// skills; ignoreOwnerDead lets them run although the card is dead.
		RegisterSkills(IsEvolution && EvolutionSkills != null && EvolutionSkills.Any() ? EvolutionSkills : Skills, s => s.OnWhenDestroyStart, null, skillProcessor, true);
		return seq;
	}

	// Discarded from the hand into the graveyard.
	public VfxBase DestroyInHand(SkillProcessor skillProcessor = null)
	{
		// Nothing happens to a card that is not in the hand.
		if (!IsInHand)
		{
			return NullVfx.GetInstance();
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(SelfBattlePlayer.CardToCemetery(this));
		seq.Register(m_vfxCreator.CreateDestroyHand(deathTypes.Clone(), SelfBattlePlayer));
		return seq;
	}

	// Banished: leaves play (or hand or deck) without dying.
	public VfxBase Banish(SkillProcessor skillProcessor)
	{
		var seq = SequentialVfxPlayer.Create();
		// Leave-play handlers and resident stops run only for a card in play; the after handlers
		// run in every case.
		if (IsOnField)
		{
			seq.Register(CallRemoveFromInPlay());
			StopResidents(skillProcessor);
		}
		deathTypes.banishDestroy = true;
		seq.Register(SelfBattlePlayer.BanishCard(this, skillProcessor));
		seq.Register(CallRemoveFromInPlayAfter());
		seq.Register(m_vfxCreator.CreateBanish(SelfBattlePlayer));
		return seq;
	}

	// Returned from play to the hand: keywords, modifiers and buffs go, the card is as printed again.
	public VfxBase ReturnToHand(SkillProcessor skillProcessor)
	{
		var seq = SequentialVfxPlayer.Create();
		if (IsOnField)
		{
			seq.Register(CallRemoveFromInPlay());
			StopResidents(skillProcessor);
		}
		// Done before the owner moves the card, so it reaches the hand as printed.
		ResetToPrinted();
		seq.Register(SelfBattlePlayer.ReturnCardToHand(this));
		seq.Register(CallRemoveFromInPlayAfter());
		seq.Register(InstantVfx.Create(() => { if (BattleCardView != null) BattleCardView.ReturnCard(); }));
		seq.Register(OnReturnCard.GetAllFuncVfxResults(this, skillProcessor));
		return seq;
	}

	void ResetToPrinted()
	{
		IsEvolution = false;
		PlayerData.ClearParameterModifier();
		if (BaseParameter != null)
		{
			PlayerData.SetBaseAtk(BaseParameter.Atk);
			PlayerData.SetBaseLife(BaseParameter.Life);
		}
		m_buffInfoList.Clear();
		// Every keyword counter except m_cantPlay goes back to 0.
		m_guard = m_rush = m_quick = m_killer = m_drain = m_ignoreGuard = m_notBeAttacked = m_untouchable = m_sneak = m_attackByLife = 0;
		m_attackCountAdd = 0;
		m_reflections.Clear();
		damageCutAmount = 0;
	}

	// Leaves play without dying (metamorphose): the leave-play handlers run.
	public VfxBase RemoveFromInPlay()
	{
		// Both leave-play events run back to back with no zone change of this card in between.
		return SequentialVfxPlayer.Create(CallRemoveFromInPlay(), CallRemoveFromInPlayAfter());
	}

	public VfxBase AllSkillEffectStop()
	{
		var vfx = ParallelVfxPlayer.Create();
		// The list is copied before stopping; a skill whose Stop returns null contributes the null
		// vfx.
		foreach (var skill in (Skills ?? Enumerable.Empty<SkillBase>()).Concat(EvolutionSkills ?? Enumerable.Empty<SkillBase>()).ToList())
		{
			vfx.Register(skill.Stop() ?? NullVfx.GetInstance());
		}
		return vfx;
	}

	//---------------------------------------------------------------- playing and evolving

	// Raised when the card is played from the hand.
	public void CallOnPlay()
	{
		if (OnPlay != null)
		{
			OnPlay();
		}
	}

	// Evolves a follower in play: printed evolved attack/life replace the base values (damage and buffs stay).
	public VfxBase Evolution(bool isSkill, SkillProcessor skillProcessor)
	{
		// Only followers evolve, and only once.
		if (!IsUnit || IsEvolution)
		{
			return NullVfx.GetInstance();
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(OnBeforeEvolve.GetAllFuncVfxResults());
		IsEvolution = true;
		// The base shifts by the printed difference so earlier changes to the base stay: printed
		// 2/2 evolving to 4/4 with base attack raised to 3 gets base attack 5.
		PlayerData.SetBaseAtk(PlayerData.GetBaseAtk() + BaseParameter.EvoAtk - BaseParameter.Atk);
		PlayerData.SetBaseLife(PlayerData.GetBaseLife() + BaseParameter.EvoLife - BaseParameter.Life);
		if (isSkill)
		{
			// Evolutions by operation are recorded (and paid) by OperateMgr before this call.
			seq.Register(SelfBattlePlayer.RecordEvolution(this, true));
		}
		// Forecasts and virtual players get no evolve visuals.
		if (!BattleMgrBase.IsForecast && !SelfBattlePlayer.IsVirtual)
		{
			var recoveryVfxMgr = BattleMgrBase.GetIns().VfxMgr as RecoveryVfxMgr;
			if (recoveryVfxMgr != null && recoveryVfxMgr.IsRecovering)
			{
				// A replayed evolution only shows the card evolved: its effect waits for loads the recovery holds back until the replay's end.
				seq.Register(new EvolveUnitMaskCardInPlayVfx(BattleCardView, false));
				seq.Register(new RefreshAttackVfx(BattleCardView, Atk, MaxAtk, true));
				seq.Register(new RefreshHealthVfx(BattleCardView, Life, MaxLife, BaseMaxLife, false, null));
			}
			else
			{
				seq.Register(new EvolveVfx(this, isSkill, m_buildInfo.resourceMgr));
			}
		}
		seq.Register(OnEvolve.GetAllFuncVfxResults(skillProcessor));
		// Without a processor the evolve skills are not queued at all.
		if (skillProcessor != null)
		{
			// Evolved skills are used when there are any; otherwise the normal skills' evolve
			// timing runs.
			var skills = EvolutionSkills != null && EvolutionSkills.Any() ? EvolutionSkills : Skills;
			if (HasPendingSelect(skills, s => s.OnWhenEvolveStart))
			{
				m_pendingSelect = skills;
				m_pendingSelectMethod = s => s.OnWhenEvolveStart;
				seq.Register(ShowSelect(true));
			}
			else
			{
				// no choice opens: a play's choice the turn's end closed without a target waits no more
				m_pendingSelect = null;
				RegisterSkills(skills, s => s.OnWhenEvolveStart, null, skillProcessor);
			}
		}
		return seq;
	}

	/// <summary>
	/// The collection waiting for a target; null when nothing waits.
	/// </summary>
	SkillCollectionBase m_pendingSelect;
	// A play or evolve of this card waits for its skill's target to be chosen (SelectSkillTarget).
	public bool IsSelectPending { get { return m_pendingSelect != null; } }
	Func<SkillBase, SkillBase.StartMethod> m_pendingSelectMethod;

	/// <summary>
	/// A new pair on each read.
	/// </summary>
	BattlePlayerPair PlayerPair { get { return new BattlePlayerPair(SelfBattlePlayer, OpponentBattlePlayer); } }

	// A user-select skill of the given timing that has something to select waits for SelectSkillTarget (ShowSelect asks for it).
	bool HasPendingSelect(SkillCollectionBase skills, Func<SkillBase, SkillBase.StartMethod> method)
	{
		if (skills == null || SelfBattlePlayer == null)
		{
			return false;
		}
		var pair = PlayerPair;
		// Conditions are checked now, so a select skill with nothing selectable registers normally
		// instead of waiting.
		return skills.Any(s => method(s) != null && s.IsUserSelectType && s.CheckCondition(pair, null, new SkillConditionCheckerOption(), false, true));
	}

	void RegisterSkills(SkillCollectionBase skills, Func<SkillBase, SkillBase.StartMethod> method, BattleCardBase target, SkillProcessor skillProcessor, bool ignoreOwnerDead = false)
	{
		// No processor, no skills or no owner means nothing is queued.
		if (skills == null || skillProcessor == null || SelfBattlePlayer == null)
		{
			return;
		}
		var info = skills.CreateProcessInfo(method, target, IsPlayer, skillProcessor, PlayerPair, new SkillConditionCheckerOption());
		if (info != null)
		{
			// ignoreOwnerDead lets destroy skills run for a card already dead.
			skillProcessor.Register(info, ignoreOwnerDead);
		}
	}

	// Played from the hand (after the player moved it): when-play skills are queued (a target choice waits for
	// SelectSkillTarget) and a card staying in play starts its resident skills.
	public VfxBase Play(SkillProcessor skillProcessor)
	{
		// OnPlay handlers run before any skill is queued.
		CallOnPlay();
		VfxBase select = NullVfx.GetInstance();
		if (HasPendingSelect(Skills, s => s.OnWhenPlayStart))
		{
			m_pendingSelect = Skills;
			m_pendingSelectMethod = s => s.OnWhenPlayStart;
			select = ShowSelect(false);
		}
		else
		{
			RegisterSkills(Skills, s => s.OnWhenPlayStart, null, skillProcessor);
		}
		// Spells start no resident skills; others register them at once, even while a target
		// choice waits.
		if (!IsSpell && skillProcessor != null && Skills != null)
		{
			var resident = Skills.CreateResidentStartInfo(null, IsPlayer, skillProcessor, PlayerPair, null);
			if (resident != null)
			{
				skillProcessor.Register(resident);
			}
		}
		// Movability refreshes before the choice is shown.
		return SequentialVfxPlayer.Create(Refresh(), select);
	}

	// The owner's view asks for the waiting skill's target: the player's shows the choice, the enemy's asks its AI.
	VfxBase ShowSelect(bool isEvol)
	{
		// Forecasts and virtual players show nothing, but the pending select remains until
		// SelectSkillTarget.
		if (BattleMgrBase.IsForecast || SelfBattlePlayer.IsVirtual)
		{
			return NullVfx.GetInstance();
		}
		var pair = PlayerPair;
		// Uses the same test as HasPendingSelect, so called right after it a matching skill
		// exists.
		SkillBase skill = m_pendingSelect.First(s => m_pendingSelectMethod(s) != null && s.IsUserSelectType && s.CheckCondition(pair, null, new SkillConditionCheckerOption(), false, true));
		return SelfBattlePlayer.BattleView.StartShowSelect(IsOnField, this, skill, skill.GetSelectableCards(pair, new SkillConditionCheckerOption()).ToList(), isEvol);
	}

	// The target chosen for the waiting select skill; the skills of that timing run with it.
	public VfxBase SelectSkillTarget(BattleCardBase selectCard, SkillProcessor skillProcessor)
	{
		// With nothing waiting the target is ignored.
		if (m_pendingSelect == null)
		{
			return NullVfx.GetInstance();
		}
		var skills = m_pendingSelect;
		var method = m_pendingSelectMethod;
		// Cleared before registering, so a second call with another target does nothing.
		m_pendingSelect = null;
		m_pendingSelectMethod = null;
		RegisterSkills(skills, method, selectCard, skillProcessor);
		return NullVfx.GetInstance();
	}

	//---------------------------------------------------------------- view

	public VfxBase LoadResource()
	{
		// A card without a view has nothing to load.
		return BattleCardView == null ? NullVfx.GetInstance() : BattleCardView.LoadResource();
	}

	public VfxBase Draw(Vector3 pos)
	{
		// Legendary cards (rarity 4) get the rare draw effect.
		return m_vfxCreator.CreateDraw(pos, BaseParameter != null && BaseParameter.Rarity >= 4);
	}

	public VfxBase Pick()
	{
		return m_vfxCreator.CreatePick();
	}

	public VfxBase Moving(Vector3 pos)
	{
		return m_vfxCreator.CreateMoving(pos);
	}

	public VfxBase CreateMaskCardInPlayVfx()
	{
		return m_vfxCreator.CreateMaskCardInPlay();
	}

	public VfxBase ShowDeathIcon()
	{
		return new ShowDeathIconVfx(BattleCardView);
	}

	public VfxBase HideDeathIcon()
	{
		return new HideDeathIconVfx(BattleCardView);
	}

	public virtual VfxBase RecoveryInPlay(int index)
	{
		// Resets the in-play state before the view restores the card; the index is not used here.
		SetUpInplay();
		return BattleCardView.RecoveryInPlay();
	}

	public VfxBase RecoveryInHand()
	{
		return BattleCardView.RecoveryInHand();
	}

	public virtual void ForceHideAttackIcon()
	{
		if (BattleCardView != null)
		{
			BattleCardView.HideCanPlayEffect();
		}
	}

	//---------------------------------------------------------------- simulation

	// A copy without a view for simulations, bound to the given (cloned) players.
	public virtual BattleCardBase VirtualClone(BattlePlayerBase selfBattlePlayer, BattlePlayerBase opponentBattlePlayer)
	{
		// The clone is built from the same id, index and side, then takes this card's state; event
		// handlers and a waiting target choice are not carried over.
		var clone = CardCreatorBase.CreateVirtualCard(CardId, Index, IsPlayer, selfBattlePlayer, opponentBattlePlayer, NullInnerOptionsBuilder.GetInstance());
		CopyStateTo(clone);
		return clone;
	}

	protected void CopyStateTo(BattleCardBase clone)
	{
		// The clone gets its own CardBaseData object, which this card's data then fills.
		clone.PlayerData = new CardBaseData();
		PlayerData.CopyToBaseData(clone.PlayerData);
		clone.IsEvolution = IsEvolution;
		clone.IsShield = IsShield;
		clone.m_isDestroyed = m_isDestroyed;
		clone.m_inPlayTurn = m_inPlayTurn;
		clone.m_attackTurn = m_attackTurn;
		clone.m_attackedCount = m_attackedCount;
		clone.m_attackCountAdd = m_attackCountAdd;
		clone.m_guard = m_guard; clone.m_rush = m_rush; clone.m_quick = m_quick; clone.m_killer = m_killer; clone.m_drain = m_drain;
		clone.m_ignoreGuard = m_ignoreGuard; clone.m_notBeAttacked = m_notBeAttacked; clone.m_untouchable = m_untouchable;
		clone.m_sneak = m_sneak; clone.m_cantPlay = m_cantPlay; clone.m_attackByLife = m_attackByLife;
		foreach (var pair in m_reflections)
		{
			clone.m_reflections[pair.Key] = pair.Value;
		}
		// The lists are the clone's own, but the modifier and buff objects in them are shared with
		// this card.
		clone.m_costModifierList.AddRange(m_costModifierList);
		clone.m_buffInfoList.AddRange(m_buffInfoList);
		// Cloned so death flags set on one card do not reach the other.
		clone.deathTypes = deathTypes.Clone();
		clone.damageCutAmount = damageCutAmount;
		clone.SkillBanishToDestroyCount = SkillBanishToDestroyCount;
		clone.ChantCount = ChantCount;
		clone.SpellChargeCount = SpellChargeCount;
	}
}
