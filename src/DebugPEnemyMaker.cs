//デバッグ用エネミー
public static class DebugPEnemyMaker
{
	//エネミー生成
	public static PEnemy MakePEnemy(int id, int weapon_type)
	{
		PEnemy data = new PEnemy();

		data.id = (ulong)id;           //プレイヤのキャラクターID
		data.weapon_type= weapon_type;       //武器タイプ 1:近接タイプ/2:遠距離タイプ

		// Any type other than 1 gets the ranged values.
		if(weapon_type == 1)
		{
			data.life = 200;
			data.atk = 5;
			data.spd = 60;
			data.reach = 1;
		}else
		{
			data.life = 150;
			data.atk = 10;
			data.spd = 30;
			data.reach = 3;
		}

		// The enemy starts at full life.
		data.maxLife = data.life;

		return data;
	}
}
