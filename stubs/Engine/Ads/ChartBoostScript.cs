// Stand-in for the Chartboost SDK wrapper on the ZENNEMEXMgr object: accepts each call, shows no ad.
using UnityEngine;

public class ChartBoostScript : MonoBehaviour
{
	public float GetTimeOut { get { return 0f; } }

	public void ChartCreate() { }

	public void CacheInterstitialChartBoost() { }

	public void ShowChartBoostMainMenu() { }

	public bool ShowChartBoostMoreApp(MonoBehaviour p)
	{
		return false;
	}

	public void DisTitleTop() { }
}
