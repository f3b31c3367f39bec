/*
 * Reads a level-up response into the updated user record and character list, calling
 * SetCommonResult before parsing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitLevelUpDto : CommonResultDto
{
    //--------------------------------------------------
    // 変数宣言
    //--------------------------------------------------
    public TUser tUser;
    public List<TChara> tCharaList = new List<TChara>();

    //--------------------------------------------------
    // 初期化処理
    //--------------------------------------------------
    public UnitLevelUpDto(string json)
    {
        Dictionary<string, object> dataDic = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

        // tUser is built from the nested user dictionary, while the characters come as a list
        // under RESULT_KEY_T_CHARA.
        tUser = new TUser(JSONParser.GetDictValDic(dataDic, Define.RESULT_KEY_T_USER));
        tCharaList = JSONParser.GetDictList<TChara>(dataDic, Define.RESULT_KEY_T_CHARA);        
    }
}
