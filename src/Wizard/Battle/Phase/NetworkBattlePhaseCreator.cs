// Phase factory of a network battle: the opening-hand redraw is exchanged with the opponent before the battle starts.
namespace Wizard.Battle.Phase
{
	public class NetworkBattlePhaseCreator : PhaseCreatorBase
	{
		private readonly NetworkBattleMgr _networkBattleMgr;

		public NetworkBattlePhaseCreator(NetworkBattleMgr battleMgr) : base(battleMgr)
		{
			_networkBattleMgr = battleMgr;
		}

		public override IPhase CreateMulliganPhase()
		{
			return new NetworkMulliganPhase(_networkBattleMgr);
		}
	}
}
