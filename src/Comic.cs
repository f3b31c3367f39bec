/// <summary>
/// コミックステータス(ComicUtil.SetComicStatus に渡す値)
/// </summary>
public static class Comic
{
	// 解放済み・未読(ポップアップ表示済み)
	public static class comic_status_id { public const int OPEN = Define.COMIC_STATUS_UNREAD; }
}
