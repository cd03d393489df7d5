// Stand-in for the desktop store platform's purchase overlay (the PC build's store SDK): the store never takes money
// here, so every purchase it is asked for ends unpaid. The answer is given at once, inside the call.
using System;
using UnityEngine;

public static class PCStore
{
	/// <summary>Asks the store to charge the product at the price; onResult gets whether it was paid.</summary>
	public static void Purchase(string productId, string price, Action<bool> onResult)
	{
		Debug.Log("PCStore: purchase of " + productId + " (" + price + ") not paid (no store in this build)");
		onResult(false);
	}
}
