/*
 * Holds one owned accessory row: its own numbered id, owner, master id, level, limit-break count
 * and the character wearing it. The string constructor parses JSON into a dictionary and hands it
 * to SetParam, as the dictionary constructor does, while the empty constructor leaves every field
 * at its default.
 */
using UnityEngine;
using System.Collections.Generic;

public class TAccessories
{
    public ulong id;                  // ユーザーごとに採番
    public ulong t_user_id;           // t_userテーブルの主キー
    public int m_accessories_id;      // m_accessoriesテーブルの主キー
    public int level;                 // レベル
    public int awake;                 // 限界突破回数
    /// <summary>
    /// Same ulong type as TChara.id, so the two can be compared directly.
    /// </summary>
    public ulong equip_t_chara_id;    // 装着先キャラ

    public TAccessories()
    {
    }

    public TAccessories(string json)
    {
        Dictionary<string, object> entityDic = JSONParser.GetDictJSON(json);
        SetParam(entityDic);
    }

    public TAccessories(Dictionary<string, object> jsonDic)
    {
        SetParam(jsonDic);
    }

    /// <summary>
    /// 取得データをクラスにセットする
    /// </summary>
    /// <param name="jsonDic">Json Dictionary</param>
    private void SetParam(Dictionary<string, object> jsonDic)
    {
        id = JSONParser.GetDictValUlong(jsonDic, "id");
        t_user_id = JSONParser.GetDictValUlong(jsonDic, "t_user_id");
        m_accessories_id = JSONParser.GetDictValInt(jsonDic, "m_accessories_id");
        level = JSONParser.GetDictValInt(jsonDic, "level");
        awake = JSONParser.GetDictValInt(jsonDic, "awake");
        equip_t_chara_id = JSONParser.GetDictValUlong(jsonDic, "equip_t_chara_id");
    }
}
