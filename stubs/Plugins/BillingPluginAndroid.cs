// Stand-in for the Google Play billing plugin: no payment goes through; a product is owned only when a test marks it so.
using System.Collections.Generic;
using UnityEngine;

public static class BillingPluginAndroid
{
	// false: billing is unavailable on this device
	public static bool Available = true;

	static readonly HashSet<string> owned = new HashSet<string>();

	// For tests only: the player owns the product
	public static void MarkOwned(string productId) { owned.Add(productId); }
	public static void Reset() { Available = true; owned.Clear(); }

	public static bool IsBillingSupported() { return Available; }
	public static bool IsOwned(string productId) { return Available && owned.Contains(productId); }

	// true when the product is (now) owned; unpaid otherwise
	public static bool Purchase(string productId)
	{
		Engine.Record("BillingPluginAndroid.Purchase " + productId);
		return IsOwned(productId);
	}

	public static void RestoreTransactions() { Engine.Record("BillingPluginAndroid.RestoreTransactions"); }
}
