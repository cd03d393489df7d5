// Stand-in for UnityEngine.WWW: real HTTP GET/POST with HttpClient (URLs pass through StandIn.HostMap), file:// reads.
// The request runs on a worker; it is seen as done at the start of the next frame (the frame waits for it up to 10 s once),
// so a run is repeatable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		const int WaitMilliseconds = 10000;
		static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
		static readonly List<WWW> s_Pending = new List<WWW>();

		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		readonly Task m_Task;
		readonly int m_StartFrame;
		bool m_Done, m_Waited;
		int m_PollFrame = -1, m_Polls;
		byte[] m_Bytes = new byte[0];
		string m_Error;
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_StartFrame = Time.frameCount;
			string target = HostMap.Map(url);
			CancellationToken token = m_Cancel.Token;
			m_Task = Task.Run(() => Fetch(target, postData, headers, token));
			lock (s_Pending) s_Pending.Add(this);
		}

		/// <summary>
		/// Ignores version and crc and keeps no cache, so every call downloads again; Unity's
		/// version caches the bundle.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		public string url { get; private set; }

		public bool isDone
		{
			get {
				if (!m_Done && m_Task.IsCompleted && Time.frameCount > m_StartFrame) m_Done = true;
				// Polled again within one frame: the caller blocks on the load (a busy loop), which then finishes under it.
				if (!m_Done && Time.frameCount == m_PollFrame && ++m_Polls > 1) m_Done = m_Task.Wait(WaitMilliseconds);
				if (Time.frameCount != m_PollFrame) { m_PollFrame = Time.frameCount; m_Polls = 1; }
				return m_Done;
			}
		}

		/// <summary>
		/// Jumps straight from 0 to 1, whereas Unity's progress reports fractions while the
		/// download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_Headers : new Dictionary<string, string>(); } }

		public string text
		{
			get {
				byte[] b = bytes;
				int bom = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, bom, b.Length - bom);
			}
		}

		public void Dispose()
		{
			try { m_Cancel.Cancel(); } catch (ObjectDisposedException) { }
		}

		async Task Fetch(string target, byte[] postData, Dictionary<string, string> headers, CancellationToken token)
		{
			try {
				string file = FilePath(target);
				if (file != null) {
					if (File.Exists(file)) m_Bytes = File.ReadAllBytes(file);
					else m_Error = "Couldn't open file " + file;
					return;
				}
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (postData != null) {
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null) {
					foreach (KeyValuePair<string, string> h in headers) {
						if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase)) {
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						} else {
							req.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					}
				}
				using (HttpResponseMessage resp = await s_Client.SendAsync(req, token)) {
					m_Bytes = await resp.Content.ReadAsByteArrayAsync(token);
					m_Headers["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers.Concat(resp.Content.Headers)) m_Headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			} catch (OperationCanceledException) {
				m_Error = "Request aborted";
			} catch (Exception e) {
				m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		static string FilePath(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
			return url.Contains("://") ? null : url;
		}

		/// <summary>At a frame's start: requests begun in an earlier frame are done once they finished (waited for once).</summary>
		internal static void CompletePending()
		{
			WWW[] list;
			lock (s_Pending) list = s_Pending.ToArray();
			foreach (WWW w in list) {
				if (w.m_StartFrame >= Time.frameCount) continue;
				if (!w.m_Task.IsCompleted && !w.m_Waited) { w.m_Waited = true; w.m_Task.Wait(WaitMilliseconds); }
				if (!w.m_Task.IsCompleted) continue;
				w.m_Done = true;
				lock (s_Pending) s_Pending.Remove(w);
			}
		}

		internal static void ClearPending()
		{
			lock (s_Pending) {
				foreach (WWW w in s_Pending) w.Dispose();
				s_Pending.Clear();
			}
		}
	}
}
