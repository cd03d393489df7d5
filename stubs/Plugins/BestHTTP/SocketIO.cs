// Stand-in for BestHTTP's Socket.IO client (SocketManager, Socket, Packet, SocketOptions, SocketIOEventTypes and the
// callback delegates), a working client over System.Net.WebSockets.ClientWebSocket with this plain text protocol:
//   URL: the manager's URI passed through UnityEngine.StandIn.HostMap, http -> ws and https -> wss, path kept
//        (e.g. ws://127.0.0.1:PORT/socket.io/).
//   Frames: one UTF-8 text frame per message, a JSON object, the same both ways:
//     event: {"type":"event","name":"msg","args":[...],"id":7}  ("id" only when the sender wants an ack)
//     ack:   {"type":"ack","id":7,"args":[...]}                  (answers the event that carried id 7)
//   A byte[] argument (at any depth) travels as {"_bin":"<base64>"}; the receiver gets it back as byte[] in args and,
//   in order of appearance, in Packet.Attachments. Numbers arrive as long or double, objects as
//   Dictionary<string, object>, arrays as List<object>.
//   Locally raised events: "connect" when the socket opens, "disconnect" when an open socket closes, "error" (args[0]
//   the message) when connecting or the socket fails. With Reconnection on, a lost link is retried after
//   ReconnectionDelay, up to ReconnectionAttempts times. Emits made while not open wait and go out on (re)connect.
// Received messages and events are queued by the socket's thread and delivered on the main thread, from the Update of
// a hidden pump object (BestHTTP.SocketIO.Pump, made on the first Open), which keeps the frames at the real clock's pace
// while a link is open.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using UnityEngine;

namespace BestHTTP.SocketIO.Events
{
	public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
	public delegate void SocketIOAckCallback(Socket socket, Packet originalPacket, params object[] args);
}

namespace BestHTTP.SocketIO
{
	public enum SocketIOEventTypes { Unknown = -1, Connect = 0, Disconnect = 1, Event = 2, Ack = 3, Error = 4, BinaryEvent = 5, BinaryAck = 6 }

	public sealed class SocketOptions
	{
		public bool AutoConnect = true;
		public bool Reconnection = true;
		public int ReconnectionAttempts = int.MaxValue;
		public TimeSpan ReconnectionDelay = TimeSpan.FromMilliseconds(1000);
		public TimeSpan Timeout = TimeSpan.FromMilliseconds(20000);
	}

	public sealed class Packet
	{
		internal string EventName;
		internal int Id;
		public List<byte[]> Attachments { get; private set; }

		internal Packet(string eventName, int id) { EventName = eventName; Id = id; Attachments = new List<byte[]>(); }
	}

	public sealed class Socket
	{
		readonly Dictionary<string, List<SocketIOCallback>> handlers = new Dictionary<string, List<SocketIOCallback>>();
		readonly Dictionary<int, KeyValuePair<Packet, SocketIOAckCallback>> acks = new Dictionary<int, KeyValuePair<Packet, SocketIOAckCallback>>();
		int nextId;

		readonly SocketManager Manager;

		internal Socket(SocketManager manager) { Manager = manager; }

		public void On(string eventName, SocketIOCallback callback)
		{
			List<SocketIOCallback> list;
			if (!handlers.TryGetValue(eventName, out list)) handlers[eventName] = list = new List<SocketIOCallback>();
			list.Add(callback);
		}

		public void On(SocketIOEventTypes type, SocketIOCallback callback) { On(EventName(type), callback); }

		public Socket Emit(string eventName, params object[] args) { return Emit(eventName, null, args); }

		public Socket Emit(string eventName, SocketIOAckCallback callback, params object[] args)
		{
			Dictionary<string, object> frame = new Dictionary<string, object>();
			frame["type"] = "event";
			frame["name"] = eventName;
			frame["args"] = Encode(args ?? new object[0]);
			if (callback != null)
			{
				int id = ++nextId;
				frame["id"] = id;
				acks[id] = new KeyValuePair<Packet, SocketIOAckCallback>(new Packet(eventName, id), callback);
			}
			Manager.Send(MiniJSON.Json.Serialize(frame));
			return this;
		}

		internal static string EventName(SocketIOEventTypes type)
		{
			switch (type)
			{
				case SocketIOEventTypes.Connect: return "connect";
				case SocketIOEventTypes.Disconnect: return "disconnect";
				case SocketIOEventTypes.Error: return "error";
			}
			return type.ToString().ToLowerInvariant();
		}

		internal void Raise(string eventName, Packet packet, object[] args)
		{
			List<SocketIOCallback> list;
			if (!handlers.TryGetValue(eventName, out list)) return;
			foreach (SocketIOCallback cb in list.ToArray()) cb(this, packet, args);
		}

		// Runs on the main thread for each text frame received.
		internal void OnFrame(string text)
		{
			Dictionary<string, object> frame = MiniJSON.Json.Deserialize(text) as Dictionary<string, object>;
			if (frame == null) { Debug.LogWarning("SocketIO: bad frame " + text); return; }
			object type, id, name, rawArgs;
			frame.TryGetValue("type", out type);
			frame.TryGetValue("id", out id);
			frame.TryGetValue("args", out rawArgs);
			Packet packet = new Packet(null, id != null ? Convert.ToInt32(id) : -1);
			List<object> list = rawArgs as List<object>;
			object[] args = list == null ? new object[0] : (object[])Decode(list.ToArray(), packet);
			if ("ack".Equals(type))
			{
				KeyValuePair<Packet, SocketIOAckCallback> ack;
				if (acks.TryGetValue(packet.Id, out ack))
				{
					acks.Remove(packet.Id);
					ack.Value(this, ack.Key, args);
				}
			}
			else if (frame.TryGetValue("name", out name) && name != null)
			{
				packet.EventName = name.ToString();
				Raise(packet.EventName, packet, args);
			}
		}

		static object Encode(object o)
		{
			byte[] bin = o as byte[];
			if (bin != null) return new Dictionary<string, object> { { "_bin", Convert.ToBase64String(bin) } };
			if (o is string || o == null) return o;
			IDictionary map = o as IDictionary;
			if (map != null)
			{
				Dictionary<string, object> d = new Dictionary<string, object>();
				foreach (DictionaryEntry e in map) d[Convert.ToString(e.Key)] = Encode(e.Value);
				return d;
			}
			IEnumerable seq = o as IEnumerable;
			if (seq != null)
			{
				List<object> l = new List<object>();
				foreach (object i in seq) l.Add(Encode(i));
				return l;
			}
			return o;
		}

		static object Decode(object o, Packet packet)
		{
			Dictionary<string, object> d = o as Dictionary<string, object>;
			if (d != null)
			{
				object b;
				if (d.Count == 1 && d.TryGetValue("_bin", out b) && b is string)
				{
					byte[] bytes = Convert.FromBase64String((string)b);
					packet.Attachments.Add(bytes);
					return bytes;
				}
				foreach (string k in new List<string>(d.Keys)) d[k] = Decode(d[k], packet);
				return d;
			}
			object[] arr = o as object[];
			if (arr != null) { for (int i = 0; i < arr.Length; i++) arr[i] = Decode(arr[i], packet); return arr; }
			List<object> l = o as List<object>;
			if (l != null) for (int i = 0; i < l.Count; i++) l[i] = Decode(l[i], packet);
			return o;
		}
	}

	public sealed class SocketManager
	{
		public enum States { Initial, Opening, Open, Paused, Reconnecting, Closed }

		readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();
		readonly List<string> offline = new List<string>();
		readonly object sendLock = new object();
		Task sendChain = Task.CompletedTask;
		ClientWebSocket ws;
		CancellationTokenSource cts;
		int attempts;
		bool closedByUser;

		readonly Uri Uri;
		readonly SocketOptions Options;
		public States State { get; private set; }
		public Socket Socket { get; private set; }

		public SocketManager(Uri uri) : this(uri, new SocketOptions()) { }

		public SocketManager(Uri uri, SocketOptions options)
		{
			Uri = uri;
			Options = options ?? new SocketOptions();
			Socket = new Socket(this);
			State = States.Initial;
			if (Options.AutoConnect) Open();
		}

		public void Open()
		{
			if (State == States.Opening || State == States.Open) return;
			closedByUser = false;
			Pump.Register(this);
			Connect();
		}

		public void Close()
		{
			closedByUser = true;
			State = States.Closed;
			Pump.Unregister(this);
			CancellationTokenSource token = cts;
			ClientWebSocket s = ws;
			ws = null;
			Task sent;
			lock (sendLock) sent = sendChain;
			// what was emitted before the close goes out first
			sent.ContinueWith(async _ =>
			{
				if (token != null) token.Cancel();
				if (s == null) return;
				try { await s.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); } catch (Exception) { }
				s.Dispose();
			}).Unwrap();
		}

		void Connect()
		{
			State = State == States.Reconnecting ? States.Reconnecting : States.Opening;
			ClientWebSocket socket = new ClientWebSocket();
			CancellationTokenSource token = new CancellationTokenSource();
			ws = socket;
			cts = token;
			string url = UnityEngine.StandIn.HostMap.Map(Uri.OriginalString);
			if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase)) url = "ws" + url.Substring(4);
			Task.Run(async () =>
			{
				try
				{
					using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(token.Token))
					{
						timeout.CancelAfter(Options.Timeout);
						await socket.ConnectAsync(new Uri(url), timeout.Token);
					}
				}
				catch (Exception e)
				{
					inbox.Enqueue(() => Lost(socket, false, e.Message));
					return;
				}
				inbox.Enqueue(() => Opened(socket));
				string error = await ReceiveLoop(socket, token.Token);
				inbox.Enqueue(() => Lost(socket, true, error));
			});
		}

		async Task<string> ReceiveLoop(ClientWebSocket socket, CancellationToken token)
		{
			byte[] buffer = new byte[64 * 1024];
			List<byte> message = new List<byte>();
			try
			{
				while (socket.State == WebSocketState.Open)
				{
					WebSocketReceiveResult r = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), token);
					if (r.MessageType == WebSocketMessageType.Close) return null;
					for (int i = 0; i < r.Count; i++) message.Add(buffer[i]);
					if (!r.EndOfMessage) continue;
					string text = Encoding.UTF8.GetString(message.ToArray());
					message.Clear();
					inbox.Enqueue(() => { if (ws == socket) Socket.OnFrame(text); });
				}
				return null;
			}
			catch (Exception e) { return token.IsCancellationRequested ? null : e.Message; }
		}

		void Opened(ClientWebSocket socket)
		{
			if (socket != ws) return;
			State = States.Open;
			attempts = 0;
			List<string> pending = new List<string>(offline);
			offline.Clear();
			foreach (string text in pending) Send(text);
			Socket.Raise("connect", new Packet("connect", -1), new object[0]);
		}

		void Lost(ClientWebSocket socket, bool wasOpen, string error)
		{
			if (socket != ws || closedByUser) return;
			ws = null;
			socket.Dispose();
			if (error != null) Socket.Raise("error", new Packet("error", -1), new object[] { error });
			if (wasOpen) Socket.Raise("disconnect", new Packet("disconnect", -1), new object[0]);
			if (Options.Reconnection && attempts < Options.ReconnectionAttempts)
			{
				attempts++;
				State = States.Reconnecting;
				Task.Delay(Options.ReconnectionDelay).ContinueWith(_ => inbox.Enqueue(() => { if (!closedByUser && ws == null) Connect(); }));
			}
			else State = States.Closed;
		}

		internal void Send(string text)
		{
			ClientWebSocket socket = ws;
			if (State != States.Open || socket == null) { offline.Add(text); return; }
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			lock (sendLock)
			{
				sendChain = sendChain.ContinueWith(async _ =>
				{
					try { await socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None); }
					catch (Exception e) { inbox.Enqueue(() => Debug.LogWarning("SocketIO: send failed: " + e.Message)); }
				}).Unwrap();
			}
		}

		// Main thread: runs what the socket's thread queued.
		internal void Deliver()
		{
			Action a;
			while (inbox.TryDequeue(out a)) a();
		}
	}

	// Hidden object whose Update delivers every open manager's queued messages on the main thread.
	internal sealed class Pump : MonoBehaviour
	{
		static Pump s_instance;
		static readonly List<SocketManager> s_managers = new List<SocketManager>();

		internal static void Register(SocketManager m)
		{
			if (!s_managers.Contains(m)) s_managers.Add(m);
			if (s_instance != null) return;
			GameObject go = new GameObject("BestHTTP.SocketIO.Pump");
			go.hideFlags = HideFlags.HideAndDontSave;
			DontDestroyOnLoad(go);
			s_instance = go.AddComponent<Pump>();
		}

		internal static void Unregister(SocketManager m) { s_managers.Remove(m); }

		static readonly System.Diagnostics.Stopwatch s_clock = System.Diagnostics.Stopwatch.StartNew();
		static double s_last;

		// While a link is open the frames keep the real clock's pace, as the engine's player does, so that the other
		// side's messages arrive in the frames they would (a frame otherwise takes no real time).
		void Update()
		{
			if (s_managers.Count > 0)
			{
				double wait = s_last + Time.deltaTime * 1000.0 - s_clock.Elapsed.TotalMilliseconds;
				if (wait > 0) Thread.Sleep((int)Math.Ceiling(wait));
				s_last = s_clock.Elapsed.TotalMilliseconds;
			}
			foreach (SocketManager m in s_managers.ToArray()) m.Deliver();
		}

		void OnDestroy() { if (s_instance == this) s_instance = null; }
	}
}
