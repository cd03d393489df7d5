// Stand-in for the app server's replay store, part: a battle's moves as the relay passed them, served in the form a
// watcher reads (numbered; an opening hand names each card's owner beside its index).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class ReplayMoves
	{
		/// <summary>The stored move (its sender under "vid") as the seq-th entry of a replay's play list.</summary>
		public static Dictionary<string, object> Entry(string stored, int seq)
		{
			var e = (Dictionary<string, object>)J.FromJson(stored);
			e["seq"] = seq;
			if (e.TryGetValue("firstCard", out object cards) && cards is List<object> list)
				e["firstCard"] = list.Select(idx => (object)J.O("vid", e["vid"], "idx", idx)).ToList();
			return e;
		}
	}
}
