// Stand-in for the Tapjoy SDK wrapper on the ZENNEMEXMgr object: logs the offer wall call, shows no wall.
using UnityEngine;

public class TapjoyApp : MonoBehaviour
{
	public void OnShowOffers() { Debug.Log("Tapjoy offer wall"); }
}
