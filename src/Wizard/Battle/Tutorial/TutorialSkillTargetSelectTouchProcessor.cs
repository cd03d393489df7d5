// Skill target selection in a tutorial: only while the tutorial asks for a selection, and the focus effects play on the tutorial's prediction effect manager.
using System.Collections.Generic;
using Wizard.Battle.Touch;
using Wizard.Battle.View.Vfx;

namespace Wizard.Battle.Tutorial
{
	public class TutorialSkillTargetSelectTouchProcessor : SkillTargetSelectTouchProcessor
	{
		private readonly TutorialBattleMgrBase _tutorialBattleMgr;

		/// <summary>
		/// predictionVfxMgr may be null; then focusing and unfocusing a target show nothing. The
		/// base class is given battleMgr only, so the tutorial manager is kept here for CanSelect.
		/// </summary>
		public TutorialSkillTargetSelectTouchProcessor(BattleMgrBase battleMgr, OperateMgr operateMgr, BattleCardBase actingCard, IEnumerable<BattleCardBase> targetCards, InputMgr inputMgr, VfxMgr predictionVfxMgr, TutorialBattleMgrBase tutorialBattleMgr)
			: base(battleMgr, operateMgr, actingCard, targetCards, inputMgr)
		{
			_tutorialBattleMgr = tutorialBattleMgr;
			// The lock-on effect is registered as an immediate Vfx on the prediction manager
			// rather than returned; the handler always returns the shared NullVfx.
			OnFocusTarget += (acting, target) =>
			{
				if (predictionVfxMgr != null)
				{
					predictionVfxMgr.RegisterImmediateVfx(InstantVfx.Create(() => battleMgr.BattlePlayer.PlayerBattleView.LockOnEffectOn(target)));
				}
				return NullVfx.GetInstance();
			};
			OnUnfocusTarget += () =>
			{
				if (predictionVfxMgr != null)
				{
					predictionVfxMgr.RegisterImmediateVfx(InstantVfx.Create(() => battleMgr.BattlePlayer.PlayerBattleView.LockOnEffectOff()));
				}
				return NullVfx.GetInstance();
			};
		}

		protected override bool CanSelect(BattleCardBase target)
		{
			// Outside a SELECT_SELF or SELECT_ENEMY step no target is selectable; during one, the
			// base rules still decide.
			bool isSelectStep = _tutorialBattleMgr.IsActionTypeExecutable(TutorialAction.ActionType.SELECT_SELF)
				|| _tutorialBattleMgr.IsActionTypeExecutable(TutorialAction.ActionType.SELECT_ENEMY);
			return isSelectStep && base.CanSelect(target);
		}
	}
}
