// Stand-in server side of the client's wire format (described at the top of src/Cute/NetworkTask.cs),
// done with the client's own classes: a request body is the msgpack map of the task's Params
// (MsgPack.BoxingPacker) as Cute.CryptAES text keyed by the UDID header (plain Base64 when the call
// opts out of encryption); the answer goes back the same way. Relay messages use the node key.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

namespace GameServer
{
	public class Request
	{
		public IDictionary<string, object> Params = new Dictionary<string, object>();
		public string Udid = "", Sid = "";
		public int ViewerId;
		public bool Encrypted;
	}

	public static class Wire
	{
		static readonly MsgPack.BoxingPacker packer = new MsgPack.BoxingPacker();

		public static Request Decode(byte[] body, NameValueCollection headers)
		{
			var r = new Request { Udid = headers["UDID"] ?? "", Sid = headers["SID"] ?? "", Encrypted = headers["ENCRYPT"] != "0" };
			int.TryParse(headers["VIEWER_ID"], out r.ViewerId);
			string text = Encoding.UTF8.GetString(body).Trim();
			if (text.Length > 0) {
				byte[] packed = r.Encrypted ? Cute.CryptAES.decrypt(text, r.Udid) : Convert.FromBase64String(text);
				r.Params = packer.Unpack(packed) as IDictionary<string, object> ?? r.Params;
			}
			return r;
		}

		public static string Encode(object answer, Request r)
		{
			byte[] packed = packer.Pack(answer);
			return r.Encrypted ? Cute.CryptAES.encrypt(packed, r.Udid) : Convert.ToBase64String(packed);
		}

		public static string NodeEncrypt(string json) => Cute.CryptAES.encryptForNode(json);
		public static string NodeDecrypt(string data) => Cute.CryptAES.decryptForNode(data);
	}
}
