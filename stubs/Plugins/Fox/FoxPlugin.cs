// Stand-in for the F.O.X ad-tracking SDK's FoxPlugin: events are not sent anywhere; each one is written to the log,
// with the parameters added since the last event.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class FoxPlugin
{
	static readonly Dictionary<string, string> s_params = new Dictionary<string, string>();

	public static void sendStartSession() { Debug.Log("FoxPlugin: start session"); }

	public static void sendLtv(int conversionId, string buid) { Log("ltv " + conversionId + " buid=" + buid); }

	public static void addParameter(string name, string value) { s_params[name] = value; }

	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency)
	{
		Log(string.Format("purchase {0} action={1} label={2} order={3} sku={4} item={5} price={6} x{7} {8}", eventName, action, label, orderId, sku, itemName, price, quantity, currency));
	}

	static void Log(string text)
	{
		StringBuilder sb = new StringBuilder("FoxPlugin: ").Append(text);
		foreach (KeyValuePair<string, string> p in s_params) sb.Append(' ').Append(p.Key).Append('=').Append(p.Value);
		s_params.Clear();
		Debug.Log(sb.ToString());
	}
}
