/// <summary>
/// 報酬の種類(1〜7 は Define.REWARD_KIND_* と同じ値)
/// </summary>
public enum RewardKind { CHARA = 1, PET, DIA, ITEM, ACCESSORY, MONEY, RARECOIN, POINT, FRIENDPOINT, MEDAL }
