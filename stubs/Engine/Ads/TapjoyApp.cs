// Stand-in for the Tapjoy SDK wrapper on the ZENNEMEXMgr object: accepts the call, shows no offer wall.
using UnityEngine;

public class TapjoyApp : MonoBehaviour
{
	public void OnShowOffers() { }
}
