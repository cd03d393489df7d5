// Stands for the battle's operation entry point: playing, attacking, evolving, choosing skill targets and ending turns, for either side.
using System;
using System.Linq;
using Wizard;
using Wizard.Battle.View.Vfx;

public class OperateMgr
{
	private readonly BattleMgrBase _battleMgr;
	private OldTouchControl _touchControl;

	public event Action OnTurnEnd;
	public event Action<BattleCardBase> OnBeforeSetCard;
	public event Action<BattleCardBase> OnSetCard;
	public event Action<BattleCardBase> OnSetCardSuccess;
	public event Action<BattleCardBase> OnBeforeEvolve;
	public event Action<BattleCardBase> OnEvolveSuccess;
	public event Action<BattleCardBase> OnSelectedCard;
	public event Action<BattleCardBase, bool> OnBattleCardSelect;
	public event Action<BattleCardBase, BattleCardBase> OnAttack;
	public event Func<VfxBase> OnPlayerSetCard;
	public event Func<VfxBase> OnPlayerEvolve;
	public event Func<VfxBase> OnPlayerBattleCardSelect;
	public event Func<BattleCardBase, BattleCardBase, VfxBase> OnPlayerAttack;

	public OperateMgr(BattleMgrBase battleMgr)
	{
		_battleMgr = battleMgr;
	}

	public void SetTouchControl(OldTouchControl touchControl)
	{
		_touchControl = touchControl;
	}

	private bool CanOperate(bool isPlayer)
	{
		return !_battleMgr.IsBattleEnd && _battleMgr.GetBattlePlayer(isPlayer).IsSelfTurn;
	}

	// Plays a hand card of one side: the cost is paid, the card moves, then its play skills run.
	public VfxBase SetCard(BattleCardBase card, bool isPlayer)
	{
		BattlePlayerBase owner = _battleMgr.GetBattlePlayer(isPlayer);
		if (!CanOperate(isPlayer) || !owner.HandCardList.Contains(card) || !owner.CanPayCost(card))
		{
			return NullVfx.GetInstance();
		}
		if (OnBeforeSetCard != null)
		{
			OnBeforeSetCard(card);
		}
		// A card whose play waits for a chosen target is told first, so a network battle sends its play with the target.
		if (card.Skills.CheckWhenPlaySelectTargetSkillCondition && OnSelectedCard != null)
		{
			OnSelectedCard(card);
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(owner.PlayCard(card));
		if (OnSetCard != null)
		{
			OnSetCard(card);
		}
		// The player's play is told before the card's skills ask for targets (a tutorial's next step allows the choice); its effects follow the play's.
		VfxBase told = isPlayer && OnPlayerSetCard != null ? OnPlayerSetCard.GetAllFuncVfxResults() : NullVfx.GetInstance();
		seq.Register(card.Play(_battleMgr.SkillProcessor));
		seq.Register(ProcessSkillsAndJudge(isPlayer));
		seq.Register(InstantVfx.Create(() => owner.UpdateHandCardsPlayability(false)));
		if (OnSetCardSuccess != null)
		{
			OnSetCardSuccess(card);
		}
		seq.Register(told);
		return seq;
	}

	public VfxBase Attack(BattleCardBase attackCard, BattleCardBase targetCard, bool isPlayer)
	{
		if (!CanOperate(isPlayer) || attackCard == null || targetCard == null)
		{
			return NullVfx.GetInstance();
		}
		if (OnAttack != null)
		{
			OnAttack(attackCard, targetCard);
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(attackCard.Attack(targetCard, _battleMgr.SkillProcessor));
		seq.Register(ProcessSkillsAndJudge(isPlayer));
		if (isPlayer && OnPlayerAttack != null)
		{
			seq.Register(OnPlayerAttack.GetAllFuncVfxResults(attackCard, targetCard));
		}
		return seq;
	}

	// Evolves a unit with an evolution point; isTogglable marks a request from the detail panel that may be cancelled there.
	public VfxBase Evolution(BattleCardBase card, bool isPlayer, bool isTogglable)
	{
		BattlePlayerBase owner = _battleMgr.GetBattlePlayer(isPlayer);
		if (!CanOperate(isPlayer) || !owner.CanEvolution(card, false))
		{
			return NullVfx.GetInstance();
		}
		if (OnBeforeEvolve != null)
		{
			OnBeforeEvolve(card);
		}
		var seq = SequentialVfxPlayer.Create();
		seq.Register(owner.RecordEvolution(card, false));
		// As a play's, the player's evolve is told before the card's evolve skills ask for targets; its effects follow the evolve's.
		VfxBase told = isPlayer && OnPlayerEvolve != null ? OnPlayerEvolve.GetAllFuncVfxResults() : NullVfx.GetInstance();
		seq.Register(owner.ActionProcessor.ProcessEvolution(() =>
		{
			VfxBase evolution = card.Evolution(false, _battleMgr.SkillProcessor);
			// An evolve waiting for a chosen target is told first, as a play's, so a network battle sends it with the target.
			if (card.IsSelectPending && OnSelectedCard != null)
			{
				OnSelectedCard(card);
			}
			return evolution;
		}));
		seq.Register(ProcessSkillsAndJudge(isPlayer));
		if (OnEvolveSuccess != null)
		{
			OnEvolveSuccess(card);
		}
		seq.Register(told);
		return seq;
	}

	// A skill waiting for a chosen target gets it; the waiting skill of actCard then runs on selectCard.
	public VfxBase BattleCardSelect(BattleCardBase actCard, BattleCardBase selectCard, bool isPlayer)
	{
		if (_battleMgr.IsBattleEnd || selectCard == null)
		{
			return NullVfx.GetInstance();
		}
		if (OnSelectedCard != null)
		{
			OnSelectedCard(selectCard);
		}
		if (OnBattleCardSelect != null)
		{
			OnBattleCardSelect(selectCard, isPlayer);
		}
		BattlePlayerBase owner = _battleMgr.GetBattlePlayer(isPlayer);
		owner.LastTarget.Clear();
		owner.LastTarget.Add(selectCard);
		var seq = SequentialVfxPlayer.Create();
		seq.Register(actCard.SelectSkillTarget(selectCard, _battleMgr.SkillProcessor));
		seq.Register(ProcessSkillsAndJudge(isPlayer));
		if (isPlayer && OnPlayerBattleCardSelect != null)
		{
			seq.Register(OnPlayerBattleCardSelect.GetAllFuncVfxResults());
		}
		return seq;
	}

	// The local player ends the turn (button or timer); forced ends come from the time limit.
	public void PlayerTurnEnd(bool forced)
	{
		if (_touchControl != null)
		{
			_touchControl.ResetDetail();
		}
		TurnEndOperation(true);
	}

	public void TurnEndOperation(bool isPlayer)
	{
		if (!CanOperate(isPlayer))
		{
			return;
		}
		if (OnTurnEnd != null)
		{
			OnTurnEnd();
		}
		// A target choice still open when the player's turn ends closes with the turn (no target; a hand card shows in the hand again).
		var view = _battleMgr.BattlePlayer.PlayerBattleView;
		if (isPlayer && view.isSpellSelect())
		{
			view.StopShowSelect(_touchControl._ownerSelectCard, false, true);
			view.CancelSkillTargetSelect();
		}
		_battleMgr.VfxMgr.RegisterSequentialVfx(isPlayer ? _battleMgr.PlayerTurnEnd() : _battleMgr.EnemyTurnEnd());
	}

	private VfxBase ProcessSkillsAndJudge(bool isPlayer)
	{
		var seq = SequentialVfxPlayer.Create();
		seq.Register(_battleMgr.SkillProcessor.Process(_battleMgr.GetBattlePlayerPair(isPlayer)));
		seq.Register(_battleMgr.JudgeBattleResult());
		return seq;
	}
}
