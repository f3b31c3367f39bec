// Stand-in for the analytics SDK wrapper on the ZENNEMEXMgr object: logs each hit, sends nothing.
using UnityEngine;

public class GAnalysis : MonoBehaviour
{
	public void SendAnalysisAppView(string screen)
	{
		Debug.Log("analytics view " + screen);
	}

	public void SendAnalysisAppEvent(string category, string action, string label, long value = 0)
	{
		Debug.Log("analytics event " + category + " " + action + " " + label + " " + value);
	}
}
