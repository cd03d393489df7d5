// Recovery of a network battle from its record file: the battle's set-up as recorded (classes, skins, decks) goes back into
// the data manager, and the battle rejoins its match on the node server.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace Wizard.Battle.Recovery
{
	public class NetworkBattleRecoveryManager : RecoveryManagerBase
	{
		public NetworkBattleRecoveryManager(string recoveryFilePath) : base(recoveryFilePath)
		{
			GameMgr.GetIns().m_isNetworkBattle = true;
			RestoreSetup().LoadEnemyClassData();
		}

		// The network agent made again at once (the battle view that opens next reads the opponent from it), the battle's network
		// state restored from the record (battle id, sequence numbers, turn state, opponent), then connected: once open, the
		// battle is announced again and the relay sends what was missed.
		public IEnumerator Rejoin(NetworkBattleMgr battleMgr)
		{
			NGUITools.AddChild(UnityEngine.GameObject.Find("_Game"), GameMgr.PrefabMgrIns().Get("TurnBase/_TurnBaseManager"));
			RealTimeNetworkBattleAgent agent = ToolboxGame.RealTimeNetworkBattle;
			agent.SetNetworkBattleMgr(battleMgr);
			battleMgr.SetupRecovery(RandomSeed, new SetupConditionInfo.NetworkConditionInfo(_record["network_info"]));
			agent.Connect(Cute.CustomPreference.GetNodeServerURL(), PlayerStaticData.UserViewerID, () => { });
			while (!agent.isOpen())
			{
				yield return null;
			}
			agent.EmitMsgPack(RealTimeNetworkBattleAgent.NetworkDataURI.InitBattle);
		}
	}
}
