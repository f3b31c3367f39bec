/*
 * Reads a response that carries only the user record. SetCommonResult handles the shared result
 * fields, and then tUser is built from the nested RESULT_KEY_T_USER dictionary with no errorCode
 * check.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserMoneyMaxDto : CommonResultDto
{
    //--------------------------------------------------
    // 変数宣言
    //--------------------------------------------------
    public TUser tUser;

    //--------------------------------------------------
    // 初期化処理
    //--------------------------------------------------
    public UserMoneyMaxDto(string json)
    {
        Dictionary<string, object> dataDic = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

        tUser = new TUser(JSONParser.GetDictValDic(dataDic, Define.RESULT_KEY_T_USER));
    }
}
