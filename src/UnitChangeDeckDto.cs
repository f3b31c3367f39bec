/*
 * Reads a deck-change response. SetCommonResult takes the shared result fields, and then the deck
 * list is rebuilt from the RESULT_KEY_T_DECK entry, with no errorCode check before parsing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitChangeDeckDto : CommonResultDto
{
    //--------------------------------------------------
    // 変数宣言
    //--------------------------------------------------
    public List<TDeck> tDeckList = new List<TDeck>();

    //--------------------------------------------------
    // 初期化処理
    //--------------------------------------------------
    public UnitChangeDeckDto(string json)
    {
        Dictionary<string, object> dataDic = JSONParser.GetDictJSON(json);
        SetCommonResult(json);

        tDeckList = JSONParser.GetDictList<TDeck>(dataDic, Define.RESULT_KEY_T_DECK);        
    }
}
