/*
 * Connects the game to Google Play Games through Unity's Social API for sign-in, leaderboards and
 * achievements. One instance survives scene loads, and a static flag makes any later instance
 * remove its own component. SignIn fills the achievement list before authenticating.
 * ReportachievementScore depends on that list: a quest id's position in the quest id list picks
 * the achievement at the same position. Score and achievement reports are sent only while the
 * local user is authenticated; otherwise the methods return without sending.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;

public class SocialUtil : NHSingletonMonoBehaviour<SocialUtil>
{
    /// <summary>
    /// Leaderboards that ReportScore can target; each value maps to one leaderboard id string in
    /// its switch.
    /// </summary>
    public enum eRBreportID
    {
        RB_ScoreRank,   //ランキングスコア送信用
    }

    private class Achievement
    {
        public string achievement_id;
        public int score;

        public Achievement(string achievement_id, int score)
        {
            this.achievement_id = achievement_id;
            this.score = score;
        }
    }

    /// <summary>
    /// Filled once by InitAchievement. Its order has to match m_quest_id_list entry for entry,
    /// because both lists are read with the same index.
    /// </summary>
    private List<Achievement> achivementList = new List<Achievement>();

    //  クエスト達成リスト
    private List<int> m_quest_id_list = new List<int>()
    {
        16, 32, 48, 64, 80, 96, 112, 128, 144, 160, 176, 192, 208, 224, 240
    };

    /// <summary>
    /// Static, so the flag outlives a destroyed duplicate; the first instance to wake sets it.
    /// </summary>
    public static bool IsCreateObj = false;

    public void Awake()
    {
        if (IsCreateObj)
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
            return;
        }
        IsCreateObj = true;

        // Keeps the first instance's GameObject alive across scene loads.
        GameObject.DontDestroyOnLoad(this.gameObject);
    }

    #region Function
    // サインイン
    public void SignIn()
    {
        Debug.Log("サインイン");
        // Builds the achievement list before authentication, so reports made after a successful
        // sign-in can find their entries.
        InitAchievement();
        // リクエスト
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
        // Activate makes Play Games the platform behind Unity's Social calls, so it has to run
        // before Authenticate below.
        GooglePlayGames.PlayGamesPlatform.Activate();
        Debug.Log("認証開始");
        // Authentication finishes asynchronously. ProcessAuthentication only logs the result, and
        // IsSignIn reads the state later.
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("succes!!");
        }
        else
        {
            Debug.Log("Failed...");
        }
    }

    /// <summary>
    /// 実績が読み込まれた時
    /// </summary>
    private void ProcessLoadedAchievements(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
    }

    public bool IsSignIn()
    {
        return (Social.localUser.authenticated);
    }

    // 実績表示
    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }

    // ランキング表示
    public void ShowLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// ランキングスコアを送信
    /// </summary>
    /// <param name="score"></param>
    public void ReportScore(long score, eRBreportID leaderboardID)
    {
        long get_score = score;
        // Negative scores are clamped to 0 before sending, e.g. -50 is reported as 0.
        if (get_score < 0)
        {
            get_score = 0;
        }

        // スコア送信
        if (Social.localUser.authenticated)
        {
            // Stays empty for any enum value the switch does not cover.
            string leaderboardIDStr = string.Empty;

            switch (leaderboardID)
            {
                case eRBreportID.RB_ScoreRank:
                    leaderboardIDStr = "LEADERBOARD_ID_PLACEHOLDER";    //ｱｳﾄﾛﾗﾝﾞｯｼｭﾗﾝｸﾞ
                    break;
            }

            Debug.Log("スコア " + get_score + " を次の Leaderboard に報告します。" + leaderboardIDStr);
            // Sending is asynchronous, and the callback only logs success or failure.
            Social.ReportScore(get_score, leaderboardIDStr, (bool success) =>
            {
                // 報告完了
                Debug.Log(
                    success ?
                    "スコア報告は成功しました" :
                    "スコア報告は失敗しました"
                    );
            });
        }
    }

    /// <summary>
    /// 実績を送信
    /// </summary>
    public void ReportachievementScore(int m_quest_id)
    {
        if (!IsSignIn())
        {
            return;
        }
        // Only quest ids 16, 32 and so on up to 240, the multiples of 16, have achievements; any
        // other id returns without sending.
        if (!this.m_quest_id_list.Contains(m_quest_id))
        {
            // 対象なし
            Debug.Log("実績登録なし");
            return;
        }

        // If the list is empty because SignIn never ran InitAchievement, nothing is sent.
        if (this.achivementList.Count > 0)
        {
            // 対象の読み取り
            int get_num = this.m_quest_id_list.IndexOf(m_quest_id);
            // Example: quest id 48 is at index 2, so the third achievement entry is sent.
            SocialUtil.Achievement achievement = this.achivementList[get_num];
            Debug.Log("アチーブメント" + achievement.achievement_id + " を送信します。");

            // A progress of 100.0 reports the achievement as fully unlocked.
            Social.ReportProgress(achievement.achievement_id, 100.0, (bool success) =>
            {
                // 報告完了
                Debug.Log(
                    success ?
                    "アチーブメント報告は成功しました" :
                   "アチーブメント報告は失敗しました"
                    );
            });
        }

    }

    /// <summary>
    /// アチーブメント用リスト作成
    /// </summary>
    void InitAchievement()
    {
        // Repeated SignIn calls return here, so the list keeps exactly 15 entries to match the 15
        // quest ids.
        if (this.achivementList.Count > 0)
        {
            return;
        }
        // 1
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_01", 5));
        // 2
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_02", 5));
        // 3
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_03", 5));
        // 4
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_04", 5));
        // 5
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_05", 10));
        // 6
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_06", 10));
        // 7
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_07", 10));
        // 8
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_08", 10));
        // 9
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_09", 10));
        // 10
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_10", 15));
        // 11
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_11", 15));
        // 12
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_12", 15));
        // 13
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_13", 15));
        // 14
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_14", 15));
        // 15
        this.achivementList.Add(new SocialUtil.Achievement("ACHIEVEMENT_ID_PLACEHOLDER_15", 20));
    }
    #endregion
}
