// Stands for the common phase factory: loading, opening, mulligan, main and result phases of a battle manager.
using Wizard.Battle.UI;

namespace Wizard.Battle.Phase
{
	/// <summary>
	/// Each Create method builds a new phase for the same battle manager. Subclasses override
	/// single steps, such as the mulligan or the first phase, and inherit the rest.
	/// </summary>
	public abstract class PhaseCreatorBase : IPhaseCreator
	{
		protected readonly BattleMgrBase _battleMgr;

		protected PhaseCreatorBase(BattleMgrBase battleMgr)
		{
			_battleMgr = battleMgr;
		}

		protected BattleLogManager CreateBattleLogManager()
		{
			// The main phase receives whatever BattleLogManager.GetInstance returns rather than a
			// newly made log manager.
			return BattleLogManager.GetInstance();
		}

		public virtual IPhase CreateFirstPhase()
		{
			return new LoadingPhase(_battleMgr);
		}

		public virtual IPhase CreateOpeningPhase()
		{
			return new OpeningPhase(_battleMgr);
		}

		public virtual IPhase CreateMulliganPhase()
		{
			return new MulliganPhase(_battleMgr);
		}

		public virtual IPhase CreateMainPhase()
		{
			return new MainPhase(_battleMgr, CreateBattleLogManager());
		}

		public virtual IResultPhase CreateResultPhase(bool winnerIsPlayer)
		{
			// winnerIsPlayer is passed straight through; ResultPhase uses it to start the result
			// screen.
			return new ResultPhase(_battleMgr, winnerIsPlayer);
		}
	}
}
