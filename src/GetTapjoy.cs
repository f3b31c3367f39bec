using UnityEngine;

namespace GetZENNEMEX
{
	/// <summary>
	/// ZENNEMEXMgr の TapjoyApp を呼び出す(RootAction.GetZENNEMEX.GetTapjoy と同じ相手)
	/// </summary>
	public static class GetTapjoy
	{
		public static void OnShowOffers()
		{
			GameObject.Find("ZENNEMEXMgr").GetComponent<cZENNEMEXMgr>().GetTapjoy.OnShowOffers();
		}
	}
}
