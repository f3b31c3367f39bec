using System.Collections.Generic;

/// <summary>
/// One reward from a quest, gacha, trade, evolution or online battle. kind uses the
/// Define.REWARD_KIND_* numbers and add_status the Define.GET_REWARD_STATUS_* ones.
/// </summary>
public class GetReward
{
    public int kind;          // 報酬の種類
    public int item_id;       // 種類ごとのマスタID
    public int num;           // 個数
    public int add_status;    // 1:新規 2:覚醒 3:覚醒MAX 4:プレゼント

    public GetReward()
    {
    }

    public GetReward(Dictionary<string, object> jsonDic)
    {
        kind = JSONParser.GetDictValInt(jsonDic, "kind");
        item_id = JSONParser.GetDictValInt(jsonDic, "item_id");
        num = JSONParser.GetDictValInt(jsonDic, "num");
        add_status = JSONParser.GetDictValInt(jsonDic, "add_status");
    }
}
