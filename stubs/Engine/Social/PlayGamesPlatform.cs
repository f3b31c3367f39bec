// Stand-in for the Google Play Games plugin (GooglePlayGames): nothing to activate here.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Activate()
		{
			return new PlayGamesPlatform();
		}
	}
}
