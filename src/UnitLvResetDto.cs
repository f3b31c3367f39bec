/*
 * Reads a level-reset response. After SetCommonResult, the character list is replaced with the
 * TChara entries under RESULT_KEY_T_CHARA, with no branch on errorCode.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitLvResetDto : CommonResultDto
{
    //--------------------------------------------------
    // 変数宣言
    //--------------------------------------------------
    public List<TChara> tCharaList = new List<TChara>();

    //--------------------------------------------------
    // 初期化処理
    //--------------------------------------------------
    public UnitLvResetDto(string json)
    {
        Dictionary<string, object> dataDic = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

        tCharaList = JSONParser.GetDictList<TChara>(dataDic, Define.RESULT_KEY_T_CHARA);        
    }
}
