/*
 * Previews a character level-up. SetData stores the money, the character and the status table, and
 * starts the target at one level above current. SetLevelUp and SetLevelDown move the target within
 * limits. UpdateLabel builds stats at the target level to show the gains and the summed cost. The
 * Check methods tell the caller whether a step or the final upgrade is allowed, using the costs
 * from the last UpdateLabel. SetData must come first, since every other method reads pChara and
 * the status list.
 */
using UnityEngine;
using NorveRio;
using System.Collections.Generic;

public class StrongDetailEntity : NHGameObject
{
    public UILabel lvLabel;
    public UILabel awakeLabel;
    public UILabel lifeLabel;
    public UILabel atkLabel;
    public UILabel skillLevelLabel;
    public UILabel haveJennyLabel;
    public UILabel reqJennyLabel;
    public UILabel levelUpLabel;
    public UILabel cautionLabel;
    public PChara pChara;

    List<MCharaStatus> mCharaStatusList;

    ulong haveJenny = 0;
    ulong reqJenny = 0;
    ulong reqJennyNext = 0;
    int level = 0;

    public void SetData(TUser tUser, PChara pChara, List<MCharaStatus> mCharaStatusList)
    {
        this.haveJenny = tUser.money;
        // The target starts at current level plus one, the smallest possible upgrade.
        this.level = pChara.level + 1;
        this.pChara = pChara;
        this.mCharaStatusList = mCharaStatusList;

        UpdateLabel();
    }

    public void SetLevelUp()
    {
        this.level++;
        // This clamps to max_level. UpdateLabel also caps the target at 100.
        if (this.level > this.pChara.max_level)
        {
            this.level = this.pChara.max_level;
        }
        UpdateLabel();
    }

    public void SetLevelDown()
    {
        this.level--;
        // The floor here is pChara.level itself. CheckLevelDown is what reports whether a step
        // down keeps the target above current plus one.
        if (this.level <= this.pChara.level)
        {
            this.level = this.pChara.level;
        }
        UpdateLabel();
    }

    public bool CheckLevelUp()
    {
        // reqJennyNext is the total cost up to level plus one, so this checks that the next step
        // is both within max_level and affordable.
        return (this.level < this.pChara.max_level && this.haveJenny >= this.reqJennyNext);
    }

    public bool CheckLevelDown()
    {
        return (this.level > this.pChara.level + 1);
    }

    public bool CheckStrong()
    {
        // The upgrade is allowed only when the money covers the cost to the target and the target
        // is above the current level.
        if (this.haveJenny < this.reqJenny)
        {
            return false;
        }
        if (pChara.level >= this.level)
        {
            return false;
        }

        return true;
    }

    public int Level
    {
        get { return this.level; }
    }

    void UpdateLabel()
    {
        // The target is capped at 100 whatever max_level is.
        if (this.level >= 100)
        {
            this.level = 100;
        }
        // Find returns null when the table has no row for this rarity and level. The row is read
        // only for the skill level text.
        MCharaStatus mCharaStatus = GetMCharaStatus(this.pChara.m_rare_id, this.level);
        // Target stats come from a new PChara built on a TChara whose level is set to the target.
        // Gains are its differences from the real pChara.
        TChara tChara = NHSingletonMonoBehaviour<DataManager>.Instance.GetTCharaClone(this.pChara.id);
        tChara.level = this.level;
        PChara tmpPChara = new PChara(tChara);

        this.reqJenny = GetReqJenny(this.pChara.m_rare_id, this.pChara.level, this.level);
        this.reqJennyNext = GetReqJenny(this.pChara.m_rare_id, this.pChara.level, this.level + 1);

        // A gain is shown only when it is at least 1. Example: atk 120 now and 150 at the target
        // gives (+30). No gain gives an empty string.
        int addLv = tmpPChara.level - this.pChara.level;
        int addAtk = tmpPChara.atk - this.pChara.atk;
        int addLife = tmpPChara.life - this.pChara.life;
        int addSLv = tmpPChara.pSkill.level - this.pChara.pSkill.level;

        // These strings hold the target's values. The current stats appear only through the
        // differences.
        string beforeLv = ":" + tmpPChara.level + "/" + tmpPChara.max_level;
        string beforeAtk = ":" + tmpPChara.atk;
        string beforeLife = ":" + tmpPChara.maxLife;
        string beforeAwake = ":" + tmpPChara.awake + "/" + tmpPChara.max_awake;
        string beforeSLv = ":" + Define.STR_STATUS_LV + mCharaStatus.skill_lv;

        string afterLv = (addLv >= 1) ? "(+" + addLv + ")" : string.Empty;
        string afterAtk = (addAtk >= 1) ? "(+" + addAtk + ")" : string.Empty;
        string afterLife = (addLife >= 1) ? "(+" + addLife + ")" : string.Empty;
        string afterSLv = (addSLv >= 1) ? "(+" + addSLv + ")" : string.Empty;

        // Bracketed hex codes are NGUI colour tags and [-] closes one, so the base value and the
        // gain get separate colours.
        this.lvLabel.text = "[6d4200]" + beforeLv + "[-][4751ff]" + afterLv + "[-]";
        this.awakeLabel.text = "[6d4200]" + beforeAwake + "[-]";
        this.atkLabel.text = "[6d4200]" + beforeAtk + "[-][4751ff]" + afterAtk + "[-]";
        this.lifeLabel.text = "[6d4200]" + beforeLife + "[-][4751ff]" + afterLife + "[-]";
        this.skillLevelLabel.text = "[6d4200]" + beforeSLv + "[-][4751ff]" + afterSLv + "[-]";
        this.haveJennyLabel.text = this.haveJenny.ToString();
        this.reqJennyLabel.text = this.reqJenny.ToString();
        this.levelUpLabel.text = "Lv" + this.level.ToString();

        // The caution shows whenever the money is below the cost to the target.
        this.cautionLabel.gameObject.SetActive(this.haveJenny < this.reqJenny);
    }

    MCharaStatus GetMCharaStatus(int mRareId, int level)
    {
        List<MCharaStatus> list = new List<MCharaStatus>();
        for (int i = 0; i < this.mCharaStatusList.Count; i++)
        {
            if (this.mCharaStatusList[i].m_rare_id == mRareId)
            {
                list.Add(this.mCharaStatusList[i]);
            }
        }

        return list.Find(x => x.level == level);
    }

    /// <summary>
    /// Sums req_money over rows of the given rarity whose level is above startLv and at most endLv,
    /// one row per level gained. Example: startLv 10, endLv 12 adds the rows for 11 and 12. If
    /// endLv is not above startLv, the result is 0.
    /// </summary>
    ulong GetReqJenny(int rare, int startLv, int endLv)
    {
        List<MCharaStatus> list = new List<MCharaStatus>();
        for (int i = 0; i < this.mCharaStatusList.Count; i++)
        {
            if (this.mCharaStatusList[i].level <= startLv || this.mCharaStatusList[i].level > endLv)
            {
                continue;
            }
            if (this.mCharaStatusList[i].m_rare_id != rare)
            {
                continue;
            }
            list.Add(this.mCharaStatusList[i]);
        }

        ulong result = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].level == startLv)
            {
                continue;
            }
            result += (ulong)list[i].req_money;
        }

        return result;
    }
}
