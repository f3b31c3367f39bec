/*
 * Forwards screen views and events to the GAnalysis component on the object named ZENNEMEXMgr,
 * which is looked up by name again on every call.
 */
using UnityEngine;

namespace GetZENNEMEX
{
	/// <summary>
	/// ZENNEMEXMgr の GAnalysis を呼び出す(RootAction.GetZENNEMEX.GetGAna と同じ相手)
	/// </summary>
	public static class GetGAna
	{
		public static void SendAnalysisAppView(string screen)
		{
			GameObject.Find("ZENNEMEXMgr").GetComponent<cZENNEMEXMgr>().GetGAna.SendAnalysisAppView(screen);
		}

		public static void SendAnalysisAppEvent(string category, string action, string label, long value)
		{
			GameObject.Find("ZENNEMEXMgr").GetComponent<cZENNEMEXMgr>().GetGAna.SendAnalysisAppEvent(category, action, label, value);
		}
	}
}
