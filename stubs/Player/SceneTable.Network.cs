// The scene table, part: network battles: the matching view (UI/RankMatch), the real-time agent (TurnBase/_TurnBaseManager),
// the 2Pick view (UI/TwoPick), the room view (UI/Room) and the replay list dialog.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
	public static partial class SceneTable
	{
		static void RegisterNetwork()
		{
			Runtime.RegisterPrefab("UI/RankMatch", O("RankMatch", "RankMatchUI"));
			Runtime.RegisterPrefab("TurnBase/_TurnBaseManager", O("_TurnBaseManager", "RealTimeNetworkBattleAgent"));
		}
	}
}
