using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// QuestBattleModel for the tutorial: a fixed quest and party (there is no user yet), and the
/// script that asks for the guide's messages through tutorialListener as the battle reaches them.
/// </summary>
public class TutorialBattleModel : QuestBattleModel {
    // チュートリアルのクエストとパーティ(スロット1で必殺技を見せる)
    const int TUTORIAL_QUEST_ID = 1;
    static readonly int[] TUTORIAL_CHARA_IDS = { 1, 19 };

    public int now_tutorial_no = 0;
    public TutorialLilyEntity tutorialLilyEntity;
    /// <summary>
    /// The first rush's enemies hold out until isWeakEnemy (message 12); a weak enemy falls at the
    /// next hit, the boss only after the skill of message 14. isStrongEnemy stays set until the HP
    /// bar message (9) has been shown.
    /// </summary>
    public bool isWeakEnemy = false;
    public bool isStrongEnemy = true;
    public MQuest mQuest;

    public delegate void TutorialListener(int index);
    public event TutorialListener tutorialListener;

    /// <summary>
    /// Called once the party and the first rush's enemies are made.
    /// </summary>
    public Action OnCompleteCreate;

    private int attackCount = 0;

    public new void Init() {
        mQuest = DataManager.Instance.GetMQuest(TUTORIAL_QUEST_ID);
        pQuest = new PQuest(mQuest);
        DataManager.Instance.SetTQuestDrop(new TQuestDrop());
        before_level = 1;
        before_need_exp = DataManager.Instance.GetMUserStatus(before_level).exp;
        bgEntity.Init(pQuest.m_stage_id, pQuest.diff_type);

        foreach (int id in TUTORIAL_CHARA_IDS) {
            PChara pChara = new PChara(new TChara(id));
            pChara.atk = StatusChangeUtil.GetBattleAtk(pChara.atk);
            pChara.pSkill.atk = StatusChangeUtil.GetBattleAtk(pChara.pSkill.atk);
            pCharaList.Add(pChara);
            bonus_sp += pChara.bonus_sp;
        }
        SetBattleIconButton();
        foreach (PChara tmp in pCharaList) {
            CreateChara(pCharaList.IndexOf(tmp), tmp);
            // 攻撃回数を数える
            charaEntityList[charaEntityList.Count - 1].GetComponent<CharaSpineEntity>().hitListener += (GameObject hitChara, bool isSkill) => {
                attackCount++;
            };
        }
        petIconButton.SetNoChara();

        mPRush = new PRush(DataManager.Instance.GetMRushList(pQuest.m_quest_id));
        mPSp = new PSp(bonus_sp);
        SetBoostSPLabel();
        m_DirectionPanel = GameObject.Find("DirectionPanel");
        StartCoroutine(CreateTutorialRush());
    }

    private IEnumerator CreateTutorialRush() {
        yield return StartCoroutine(CreateRushEnemyAsync());
        OnCompleteCreate();
    }

    /// <summary>
    /// The script runs while the battle does, not under a message.
    /// </summary>
    void Update() {
        if (mPRush == null || Time.timeScale == 0 || tutorialLilyEntity.gameObject.activeSelf) {
            return;
        }
        foreach (GameObject tmp in enemyEntityList) {
            PBaseChara pEnemy = tmp.GetComponent<AbsSpineEntity>().pData;
            if (isWeakEnemy && (mPRush.IsFiestRush() || now_tutorial_no > 14)) {
                pEnemy.life = Math.Min(pEnemy.life, 1);
            } else if (mPRush.IsFiestRush()) {
                pEnemy.HealAll();
            }
        }
        switch (now_tutorial_no) {
            case 6:
                // SPがまた溜まった
                if (mPSp.CheckLevelUp()) {
                    SendTutorial(6);
                }
                break;
            case 9:
                // 味方がダメージを受けた
                if (isStrongEnemy && pCharaList.Exists(x => x.life < x.maxLife)) {
                    SendTutorial(9);
                }
                break;
            case 10:
                // 必殺技が使える
                if (IsSkill(1) && CheckReachSkill(1)) {
                    SendTutorial(10);
                }
                break;
            case 12:
                // 必殺技を使った
                if (!pCharaList[1].isSkill) {
                    SendTutorial(12);
                }
                break;
        }
    }

    /// <summary>
    /// Asks for message tutorialNo once the party has hit count times since ResetAttackCount.
    /// </summary>
    public void CheckAttackOnce(int tutorialNo, int count) {
        if (attackCount >= count) {
            attackCount = 0;
            SendTutorial(tutorialNo);
        }
    }

    public void ResetAttackCount() {
        attackCount = 0;
    }

    /// <summary>
    /// A win once the last rush is cleared.
    /// </summary>
    public Result GetQuestResult() {
        return GetQuestResult(mPRush.IsLastRush() && IsAllDefeat());
    }

    private void SendTutorial(int tutorialNo) {
        if (tutorialListener != null) {
            tutorialListener(tutorialNo);
        }
    }
}
