using UnityEngine;

/// <summary>
/// The start: registers the scenes, makes what scene 0 (logo) holds and runs the player.
/// SceneManager comes last, since its Awake already finds the others and loads the logo scene.
/// </summary>
public static class Program
{
	static void Main ()
	{
		SceneTable.Register ();
		Player.Blank ("DataManager", typeof(PrimeAndroidManager), typeof(DataManager));
		Player.Blank ("SoundManager", typeof(SoundManager));
		Player.Blank ("ZENNEMEXMgr", typeof(cZENNEMEXMgr), typeof(TapjoyApp), typeof(GAnalysis), typeof(ChartBoostScript));
		Player.Blank ("SocialUtil", typeof(SocialUtil));
		Player.Blank ("SceneManager", typeof(SceneManager));
		Player.Run ();
	}
}
