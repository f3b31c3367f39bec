/// <summary>
/// Returns true while quest id 4 is absent or uncleared, and false once it has been cleared.
/// </summary>
public static class RestrictionUtil
{
    //ボス２で援助解放
    private const int LILY_LIMIT = 4; //restriction参照
    public static bool IsLilyHelp()
    {
        TQuest quest = DataManager.Instance.GetTQuest(LILY_LIMIT);
        if (quest == null || quest.clear_count == 0)
        {
            return true;
        }
        return false;
    }
}
