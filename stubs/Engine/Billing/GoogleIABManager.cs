// Stand-in for the Prime31 Google IAB plugin's event hub; GoogleIAB raises these.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	internal static Action supported;
	internal static Action<List<GooglePurchase>, List<GoogleSkuInfo>> inventory;
	internal static Action<string, string> awaiting;
	internal static Action<GooglePurchase> succeeded;
	internal static Action<string, int> failed;
	internal static Action<GooglePurchase> consumed;
	internal static Action<string> consumeFailed;

	public static event Action billingSupportedEvent { add { supported += value; } remove { supported -= value; } }
	/// <summary>
	/// Neither this nor queryInventoryFailedEvent is ever raised in the stub; the plugin raises
	/// them when billing is missing or an inventory query fails.
	/// </summary>
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent { add { inventory += value; } remove { inventory -= value; } }
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent { add { awaiting += value; } remove { awaiting -= value; } }
	public static event Action<GooglePurchase> purchaseSucceededEvent { add { succeeded += value; } remove { succeeded -= value; } }
	public static event Action<string, int> purchaseFailedEvent { add { failed += value; } remove { failed -= value; } }
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent { add { consumed += value; } remove { consumed -= value; } }
	public static event Action<string> consumePurchaseFailedEvent { add { consumeFailed += value; } remove { consumeFailed -= value; } }
}
