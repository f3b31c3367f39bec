namespace Common
{
	/// <summary>
	/// Values shared by the popups and results: rarity (m_rare_id), quest difficulty (as
	/// Define.MAP_DIFFTYPE_*), online result (as Define.ONLINE_BATTLE_RESULT_*) and the next login event.
	/// </summary>
	public static class Enum
	{
		public enum Rare { R1 = 1, R2, R3, R4 }
		public enum DiffType { Easy = Define.MAP_DIFFTYPE_EASY, Normal = Define.MAP_DIFFTYPE_NORMAL, Hard = Define.MAP_DIFFTYPE_HARD }
		public enum OnlineReslut { Win = Define.ONLINE_BATTLE_RESULT_WIN, Lose = Define.ONLINE_BATTLE_RESULT_LOSE, Draw = Define.ONLINE_BATTLE_RESULT_DROW }
		// DataManager.login_result(1:ログインボーナスあり)
		public static class NextEvent { public const int None = 0; }
	}
}
