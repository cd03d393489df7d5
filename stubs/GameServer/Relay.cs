// Stand-in for the node server: a socket.io-like relay over WebSocket (the frame protocol of the
// BestHTTP Socket.IO stand-in). Clients emit "msg" with one binary argument (msgpack of the node-
// encrypted JSON message) and get an ack with its pubSeq; the relay answers with "synchronize"
// events in the same form. It tells matched players about each other ("Matched"), fans out
// "Loaded", passes "Alive", runs the private-room lobby (entry, ready, BattleStart...) and relays
// every battle message to the opponent, numbered per receiver ("playSeq"), resending what a
// receiver reports missing (PingStat "currentSeq") as "Resume". A mulligan's "Ready" is held until
// the other player's is in; a retire or a battle's finish goes to both players (a retire with
// "isWin" for each), and a player's reported win by the other's disconnection reaches the other
// as a retire it lost.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
	public class Relay
	{
		const int CatBattle = 1, CatMatching = 2, CatRoom = 3;

		class Conn
		{
			public WebSocket Ws;
			public int ViewerId;
			public bool Watching;
			public Task Chain = Task.CompletedTask;
		}

		class Sent { public int Seq; public string Json; public DateTime At; }

		/// <summary>Numbered messages already sent to one player of one battle.</summary>
		class Outbox { public int Seq; public readonly List<Sent> Items = new List<Sent>(); }

		static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly Server server;
		readonly Lobby lobby;
		readonly ConcurrentDictionary<int, Conn> byViewer = new ConcurrentDictionary<int, Conn>();
		readonly List<Conn> all = new List<Conn>();
		readonly Dictionary<(long, int), Outbox> outboxes = new Dictionary<(long, int), Outbox>();
		readonly HashSet<long> matchedAsked = new HashSet<long>();
		readonly Dictionary<(long, int), Dictionary<string, object>> mulligans = new Dictionary<(long, int), Dictionary<string, object>>();
		readonly Dictionary<int, Match> current = new Dictionary<int, Match>();
		/// <summary>Whose turn runs in each battle (the viewer whose TurnStart came last and no turn end after it), so a TurnEndOppo is allowed only in it.</summary>
		readonly Dictionary<long, int> turnOf = new Dictionary<long, int>();
		readonly MsgPack.BoxingPacker packer = new MsgPack.BoxingPacker();

		public Relay(Server s)
		{
			server = s;
			lobby = s.Api.Lobby;
			lobby.Ready = m => { if (matchedAsked.Contains(m.Id)) Announce(m); };
			lobby.Online = vid => byViewer.ContainsKey(vid);
			lobby.DisconnectionWin = (m, vid) => Numbered(m, m.Other(vid).ViewerId, new Dictionary<string, object> { { "uri", "Retire" }, { "isWin", 0 } });
		}

		object Sync => server.Db.Sync;

		public void CloseAll()
		{
			lock (all) foreach (var c in all) try { c.Ws.Abort(); } catch (Exception) { }
		}

		public async Task Serve(HttpListenerContext ctx)
		{
			var wsc = await ctx.AcceptWebSocketAsync(null);
			var conn = new Conn { Ws = wsc.WebSocket };
			lock (all) all.Add(conn);
			var buffer = new byte[64 * 1024];
			var message = new List<byte>();
			try {
				while (conn.Ws.State == WebSocketState.Open) {
					var r = await conn.Ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (r.MessageType == WebSocketMessageType.Close) break;
					message.AddRange(new ArraySegment<byte>(buffer, 0, r.Count));
					if (!r.EndOfMessage) continue;
					string text = Encoding.UTF8.GetString(message.ToArray());
					message.Clear();
					try { OnFrame(conn, text); }
					catch (Exception e) { Console.Error.WriteLine("GameServer relay: " + e.Message); }
				}
			}
			catch (Exception e) when (e is WebSocketException || e is OperationCanceledException) { }   // the link dropped, or the server stopped
			finally {
				lock (all) all.Remove(conn);
				Lost(conn);
				try { await conn.Ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); } catch (Exception) { }
			}
		}

		void OnFrame(Conn conn, string text)
		{
			var frame = J.FromJson(text) as Dictionary<string, object>;
			if (frame == null || !"event".Equals(frame.GetValueOrDefault("type")) || !"msg".Equals(frame.GetValueOrDefault("name"))) return;
			var args = frame.GetValueOrDefault("args") as List<object>;
			var bin = args?.FirstOrDefault() as Dictionary<string, object>;
			if (bin == null || !(bin.GetValueOrDefault("_bin") is string b64)) return;
			string enc = packer.Unpack(Convert.FromBase64String(b64)) as string;
			var msg = J.FromJson(Wire.NodeDecrypt(enc)) as Dictionary<string, object>;
			if (msg == null) return;
			object ackId = frame.GetValueOrDefault("id");
			if (ackId != null) Frame(conn, new Dictionary<string, object> { { "type", "ack" }, { "id", ackId }, { "args", new List<object> { msg.GetValueOrDefault("pubSeq")?.ToString() ?? "0" } } });
			lock (Sync) Handle(conn, msg);
		}

		static int Int(object o) { long v; return o != null && long.TryParse(o.ToString(), out v) ? (int)v : 0; }

		void Handle(Conn conn, Dictionary<string, object> msg)
		{
			int vid = Int(msg.GetValueOrDefault("viewerId"));
			if (vid != 0 && conn.ViewerId != vid) { conn.ViewerId = vid; byViewer[vid] = conn; }
			string uri = msg.GetValueOrDefault("uri")?.ToString() ?? "";
			int cat = Int(msg.GetValueOrDefault("cat"));
			Match m;
			lobby.ByViewer.TryGetValue(conn.ViewerId, out m);
			var room = lobby.RoomOf(conn.ViewerId);
			Match last;
			if (m == null && uri != "InitBattle" && uri != "Matched" && current.TryGetValue(conn.ViewerId, out last)) m = last;   // a finished report does not end the relay
			if (uri == "InitWatch" || uri == "ReqWatch" || uri == "Watch") { Watch(conn, msg); return; }
			if (cat == CatRoom || (room != null && m == null && uri != "InitBattle" && uri != "Matched")) { RoomMessage(conn, room, uri, msg); return; }
			switch (uri) {
				case "InitBattle":
					if (m != null && msg.ContainsKey("bid") && m.Id.ToString() == msg["bid"].ToString()) Resend(m, conn.ViewerId, 0);
					break;
				case "Matched":
					if (m == null) break;
					matchedAsked.Add(m.Id);
					Announce(m);
					break;
				case "Loaded":
					if (m == null || !m.Full) break;
					foreach (var s in new[] { m.A, m.B }) Send(s.ViewerId, new Dictionary<string, object> { { "uri", "Loaded" }, { "bid", m.Id.ToString() } });
					break;
				case "Alive":
					if (m?.Other(conn.ViewerId) is Side o) Send(o.ViewerId, new Dictionary<string, object> { { "uri", "Alive" } });
					break;
				case "PingStat":
					if (m != null) Resend(m, conn.ViewerId, Int(msg.GetValueOrDefault("currentSeq")), TimeSpan.FromSeconds(3));
					break;
				case "Ready":
					// the mulligans end together: each player's redraw is held until the other's is in, then both get the other's
					if (m == null || !m.Full) break;
					m.Log.Add(JsonSerializer.Serialize(new Dictionary<string, object>(Clean(msg)) { ["vid"] = conn.ViewerId }, JsonOut));
					mulligans[(m.Id, conn.ViewerId)] = Clean(msg);
					int oppo = m.Other(conn.ViewerId).ViewerId;
					if (!mulligans.TryGetValue((m.Id, oppo), out var theirs)) break;
					Numbered(m, conn.ViewerId, theirs);
					Numbered(m, oppo, mulligans[(m.Id, conn.ViewerId)]);
					foreach (var w in Watchers(m)) foreach (var s in new[] { m.A, m.B }) Send(w, new Dictionary<string, object>(mulligans[(m.Id, s.ViewerId)]) { ["isPlayer"] = s == m.A ? 1 : 0 });
					break;
				case "Retire": case "BattleFinish":
					// both players hear the end: a retire tells each whether it won, the winner's finish comes back to it too
					if (m == null || !m.Full) break;
					m.Log.Add(JsonSerializer.Serialize(new Dictionary<string, object>(Clean(msg)) { ["vid"] = conn.ViewerId }, JsonOut));
					foreach (var s in new[] { m.A, m.B }) {
						var end = Clean(msg);
						if (uri == "Retire") end["isWin"] = s.ViewerId == conn.ViewerId ? 0 : 1;
						Numbered(m, s.ViewerId, end);
					}
					foreach (var w in Watchers(m)) Send(w, new Dictionary<string, object>(Clean(msg)) { ["isPlayer"] = conn.ViewerId == m.A?.ViewerId ? 1 : 0 });
					break;
				default:
					if (m == null || !m.Full) break;
					var other = m.Other(conn.ViewerId);
					if (uri == "TurnStart") turnOf[m.Id] = conn.ViewerId;
					else if ((uri == "TurnEnd" || uri == "TurnEndActions") && turnOf.GetValueOrDefault(m.Id) == conn.ViewerId) turnOf[m.Id] = 0;
					else if (uri == "TurnEndOppo" && turnOf.GetValueOrDefault(m.Id) != other.ViewerId) break;   // the other's turn is over already: neither passed on nor allowed
					var clean = Clean(msg);
					clean["vid"] = conn.ViewerId;
					m.Log.Add(JsonSerializer.Serialize(clean, JsonOut));
					clean.Remove("vid");
					if (cat == CatBattle || cat == 0) Numbered(m, other.ViewerId, clean);
					else Send(other.ViewerId, clean);
					if (uri == "TurnEndOppo") Numbered(m, conn.ViewerId, new Dictionary<string, object> { { "uri", "AllowTurnEndOppo" } });
					foreach (var w in Watchers(m)) Send(w, new Dictionary<string, object>(clean) { ["uri"] = uri, ["isPlayer"] = conn.ViewerId == m.A?.ViewerId ? 1 : 0 });
					break;
			}
		}

		/// <summary>The message without the sender's transport fields.</summary>
		static Dictionary<string, object> Clean(Dictionary<string, object> msg)
		{
			var d = new Dictionary<string, object>(msg);
			foreach (var k in new[] { "pubSeq", "try", "viewerId", "uuid", "cat", "currentSeq" }) d.Remove(k);
			return d;
		}

		IEnumerable<int> Watchers(Match m)
		{
			if (m.RoomId == 0) yield break;
			foreach (var kv in byViewer) if (kv.Value.Watching && lobby.Rooms.TryGetValue(m.RoomId, out _) && WatchRoom.TryGetValue(kv.Key, out int r) && r == m.RoomId) yield return kv.Key;
		}

		readonly Dictionary<int, int> WatchRoom = new Dictionary<int, int>(), partner = new Dictionary<int, int>();

		/// <summary>Tells both players of a full match who they play, the battle id, the seed, the field and who goes first.</summary>
		void Announce(Match m)
		{
			if (m.Announced || !m.Full || !byViewer.ContainsKey(m.A.ViewerId) || !byViewer.ContainsKey(m.B.ViewerId)) return;
			m.Announced = true;
			current[m.A.ViewerId] = current[m.B.ViewerId] = m;
			foreach (var (me, other) in new[] { (m.A, m.B), (m.B, m.A) }) {
				var o = server.Db.Get(other.ViewerId) ?? new User();
				Send(me.ViewerId, new Dictionary<string, object> {
					{ "uri", "Matched" }, { "bid", m.Id.ToString() }, { "turnState", m.FirstViewer == me.ViewerId ? 0 : 1 },
					{ "selfInfo", new Dictionary<string, object> { { "fieldId", m.FieldId }, { "seed", m.Seed }, { "classId", me.ClassId }, { "sleeveId", me.SleeveId } } },
					{ "oppoInfo", new Dictionary<string, object> {
						{ "viewerId", o.ViewerId }, { "userName", o.Name }, { "battlePoint", o.BattlePoint }, { "masterPoint", o.MasterPoint }, { "classId", other.ClassId },
						{ "sleeveId", other.SleeveId }, { "emblemId", o.Emblem }, { "degreeId", o.Degree }, { "rank", o.Rank }, { "country_code", o.Country },
						{ "skinId", o.Class(other.ClassId).SkinId } } },
				});
			}
		}

		void Numbered(Match m, int to, Dictionary<string, object> msg)
		{
			Outbox box;
			if (!outboxes.TryGetValue((m.Id, to), out box)) outboxes[(m.Id, to)] = box = new Outbox();
			msg["playSeq"] = ++box.Seq;
			string json = JsonSerializer.Serialize(msg, JsonOut);
			box.Items.Add(new Sent { Seq = box.Seq, Json = json, At = DateTime.Now });
			Push(to, json);
		}

		/// <summary>Sends again, as one "Resume", the numbered messages after the receiver's last played one.</summary>
		void Resend(Match m, int to, int after, TimeSpan? olderThan = null)
		{
			Outbox box;
			if (!outboxes.TryGetValue((m.Id, to), out box)) return;
			var missing = box.Items.Where(s => s.Seq > after && (olderThan == null || DateTime.Now - s.At > olderThan.Value)).ToList();
			if (missing.Count == 0) return;
			foreach (var s in missing) s.At = DateTime.Now;
			Send(to, new Dictionary<string, object> { { "uri", "Resume" }, { "resume", missing.Select(s => J.FromJson(s.Json)).ToList() } });
		}

		/// <summary>A spectator joins the battle of a room (the room id it names) and from then on gets copies of its messages.</summary>
		void Watch(Conn conn, Dictionary<string, object> msg)
		{
			int rid = Int(msg.GetValueOrDefault("roomId") ?? msg.GetValueOrDefault("room_id"));
			if (rid == 0 || !lobby.Rooms.ContainsKey(rid)) return;
			conn.Watching = true;
			WatchRoom[conn.ViewerId] = rid;
		}

		/// <summary>The private-room lobby messages between owner and visitor.</summary>
		void RoomMessage(Conn conn, Room room, string uri, Dictionary<string, object> msg)
		{
			// The room calls (kick, leave, close) cut the link before their notice is sent, so the last partner is remembered.
			int me = conn.ViewerId, other = room == null ? 0 : room.Owner == me ? room.Visitor : room.Owner;
			if (other != 0) { partner[me] = other; partner[other] = me; }
			else if (!partner.TryGetValue(me, out other)) return;
			var u = server.Db.Get(me) ?? new User();
			var fwd = new Dictionary<string, object> { { "uri", uri } };
			switch (uri) {
				case "InitRoom": case "RoomCreate": return;
				case "RoomEntry":
					foreach (var kv in new Dictionary<string, object> { { "userName", u.Name }, { "emblemId", u.Emblem }, { "degreeId", u.Degree }, { "countryCode", u.Country },
						{ "rank", u.Rank }, { "isFriend", Int(msg.GetValueOrDefault("isFriend")) }, { "oppoId", u.ViewerId }, { "battlePoint", u.BattlePoint } }) fwd[kv.Key] = kv.Value;
					break;
				case "SetupComplete":
					room?.Readies.Add(me);
					break;
				case "SetupCancel":
					room?.Readies.Remove(me);
					break;
				case "Kick": case "Leave": room?.Readies.Clear(); break;
				case "ChatStamp":
					fwd["chatStamp"] = new Dictionary<string, object> { { "stamp", msg.GetValueOrDefault("stamp")?.ToString() ?? "0" } };
					break;
				case "Alive":
					if (lobby.ByViewer.TryGetValue(me, out Match m) && m.Other(me) is Side s) other = s.ViewerId;
					break;
			}
			if (other != 0) Send(other, fwd);
			if (uri == "Kick" || uri == "Leave" || uri == "Release") { partner.Remove(me); partner.Remove(other); }
			if (uri == "SetupComplete" && room != null && room.Visitor != 0 && room.Readies.Contains(room.Owner) && room.Readies.Contains(room.Visitor)) {
				room.Readies.Clear();
				foreach (int v in new[] { room.Owner, room.Visitor }) Send(v, new Dictionary<string, object> { { "uri", "BattleStart" }, { "roomId", room.Id } });
			}
		}

		/// <summary>A player's socket closed: the opponent of a started battle is told.</summary>
		void Lost(Conn conn)
		{
			lock (Sync) {
				if (conn.ViewerId == 0) return;
				Conn cur;
				if (byViewer.TryGetValue(conn.ViewerId, out cur) && cur == conn) { byViewer.TryRemove(conn.ViewerId, out _); lobby.Waiting.Remove(conn.ViewerId); }
				Match m;
				if (lobby.ByViewer.TryGetValue(conn.ViewerId, out m) && m.Full && m.A.Loaded && m.B.Loaded && m.Of(conn.ViewerId).Result < 0) {
					var other = m.Other(conn.ViewerId);
					Numbered(m, other.ViewerId, new Dictionary<string, object> { { "uri", "OppoDisconnect" }, { "bid", m.Id.ToString() } });
					Event(other.ViewerId, "opponent_lost");
				}
			}
		}

		void Send(int to, Dictionary<string, object> msg) => Push(to, JsonSerializer.Serialize(msg, JsonOut));

		/// <summary>One "synchronize" event: the JSON message node-encrypted, msgpack-packed, as the binary argument.</summary>
		void Push(int to, string json)
		{
			Conn c;
			if (!byViewer.TryGetValue(to, out c)) return;
			byte[] bin = packer.Pack(Wire.NodeEncrypt(json));
			Frame(c, new Dictionary<string, object> { { "type", "event" }, { "name", "synchronize" }, { "args", new List<object> { new Dictionary<string, object> { { "_bin", Convert.ToBase64String(bin) } } } } });
		}

		void Event(int to, string name)
		{
			Conn c;
			if (byViewer.TryGetValue(to, out c)) Frame(c, new Dictionary<string, object> { { "type", "event" }, { "name", name }, { "args", new List<object>() } });
		}

		static void Frame(Conn c, Dictionary<string, object> frame)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(frame, JsonOut));
			lock (c) c.Chain = c.Chain.ContinueWith(async _ => {
				try { if (c.Ws.State == WebSocketState.Open) await c.Ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None); }
				catch (Exception) { }
			}).Unwrap();
		}
	}
}
