// Stand-in for the app server's replay store, part: a battle's moves of both sides as the relay passed them, served in the
// form a watcher reads (numbered; each card of a move names its owner beside its index; of the two opening hands the first
// is served as "FirstCard" and the second as the "Ready" that ends the mulligan).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public static class ReplayMoves
	{
		/// <summary>The stored moves (each with its sender under "vid") of a battle between viewers a and b, as a replay's play list.</summary>
		public static List<object> Playlist(List<string> stored, int a, int b)
		{
			var list = stored.Select((s, i) => (object)Entry(s, i + 1, a, b)).ToList();
			var first = list.Cast<Dictionary<string, object>>().FirstOrDefault(e => "Ready".Equals(e["uri"]));
			if (first != null && list.Cast<Dictionary<string, object>>().Count(e => "Ready".Equals(e["uri"])) == 2) first["uri"] = "FirstCard";
			return list;
		}

		/// <summary>The stored move as the seq-th entry: an opening hand's indices, and each card of a list that tells whether it
		/// is the sender's ("isSelf"), with the viewer it belongs to.</summary>
		static Dictionary<string, object> Entry(string stored, int seq, int a, int b)
		{
			var e = (Dictionary<string, object>)J.FromJson(stored);
			e["seq"] = seq;
			int sender = System.Convert.ToInt32(e["vid"]), other = sender == a ? b : a;
			if (e.TryGetValue("firstCard", out object cards) && cards is List<object> hand)
				e["firstCard"] = hand.Select(idx => (object)J.O("vid", sender, "idx", idx)).ToList();
			foreach (var list in e.Values.OfType<List<object>>())
				foreach (var card in list.OfType<Dictionary<string, object>>().Where(c => c.ContainsKey("isSelf")))
					card["vid"] = System.Convert.ToInt32(card["isSelf"]) == 1 ? sender : other;
			return e;
		}
	}
}
