//デバッグ用キャラクター
public static class DebugPCharaMaker
{
	//パーティメンバー生成
	public static PChara MakePChara(ulong id, int weapon_type)
	{
		PChara data = new PChara();

		data.id = id;           //プレイヤのキャラクターID
		data.weapon_type = weapon_type;       //武器タイプ 1:近接タイプ/2:遠距離タイプ

		// Any type other than 1 gets the ranged stats, so type 0 or 3 also gets life 400, speed 60
		// and reach 3.
		if(weapon_type == 1)
		{
			data.life = 600;
			data.atk = 100;
			data.def= 10;
			data.spd = 120;
			data.reach = 1;
		}else
		{
			data.life = 400;
			data.atk = 100;
			data.def= 10;
			data.spd = 60;
			data.reach = 3;
		}

		// maxLife copies the starting life, so the character starts at full health.
		data.maxLife = data.life;
		data.revival_sp = 70;

		data.level = 25;        //キャラクタのレベル
		data.m_chara_id = 2;    //マスターデータのキャラクタテーブルのプライマリキー

		return data;
	}
}
