/*
 * Keeps the first instance as a static singleton, which survives scene loads when makePersistent
 * is set, and passes purchases, restores and ownership checks on to BillingPluginAndroid.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	private static IAPManager instance;
	public bool makePersistent = true;

	public static IAPManager Instance {
		get { return instance; }
	}

	void Awake()
	{
		if (!instance)
		{
			instance = this;
			if (makePersistent)
				DontDestroyOnLoad(instance.gameObject);
		}
	}

	// Whether the store can take payments on this device
	public bool IsIAPEnabled {
		get { return BillingPluginAndroid.IsBillingSupported(); }
	}

	public void PurchaseProduct(string productId)
	{
		if (BillingPluginAndroid.Purchase(productId) && ApplicationManager.Instance != null)
			ApplicationManager.Instance.showToast(Strings.getLocalizedString(Strings.Id.GOLDEN_BALL_AVAIL_MSG), AndroidToolsPlugin.ToastLength.LONG);
	}

	public void RestoreTransactions()
	{
		BillingPluginAndroid.RestoreTransactions();
	}

	// Whether the player owns the product
	public bool Gmtp(string productId)
	{
		// Gives false whenever billing is unsupported, without asking about ownership.
		return IsIAPEnabled && BillingPluginAndroid.IsOwned(productId);
	}
}
