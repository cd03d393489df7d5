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
			DataMgr dataMgr = GameMgr.GetIns().GetDataMgrIns();
			dataMgr.Load();
			dataMgr.SetClassId(_record.ToIntOrDefault("player_class", 0));
			dataMgr.SetSkinId(_record.ToIntOrDefault("player_skin", 0));
			dataMgr.SetCurrentDeckData(Deck("player_deck"));
			dataMgr.SetEnemyClassId(_record.ToIntOrDefault("enemy_class", 0));
			dataMgr.SetEnemySkinId(_record.ToIntOrDefault("enemy_skin", 0));
			dataMgr.SetCurrentEnemyDeckData(Deck("enemy_deck"));
			dataMgr.LoadEnemyClassData();
		}

		// A recorded deck: each entry is the side mark and the card id ("p100011010").
		private List<int> Deck(string key)
		{
			var deck = new List<int>();
			if (_record.ContainsKey(key))
			{
				foreach (JsonData entry in _record[key])
				{
					deck.Add(int.Parse(entry.ToString().Substring(1)));
				}
			}
			return deck;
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
