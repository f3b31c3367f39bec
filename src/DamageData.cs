/// <summary>
/// One hit from attacker to target. It is worked out from the attacker (or its skill) and sent as
/// is to the other player in an online battle.
/// </summary>
public class DamageData
{
	public int damage;
	public bool is_skill;
	public int stan;				// ひるみ
	public int kb_interval;			// ノックバック間隔

	public DamageData() {}

	/// <summary>
	/// The attack gains the type rate (%) picked by the target's attr and loses the target's def,
	/// with at least 1 damage.
	/// </summary>
	public DamageData(PBaseChara attacker, PBaseChara target, bool isSkill)
	{
		PSkill s = attacker.pSkill;
		int[] rate = isSkill
			? new int[] { 0, s.atk_attr1, s.atk_attr2, s.atk_attr3, s.atk_attr4, s.atk_attr5 }
			: new int[] { 0, attacker.atk_attr1, attacker.atk_attr2, attacker.atk_attr3, attacker.atk_attr4, attacker.atk_attr5 };
		int atk = isSkill ? s.atk : attacker.atk;

		damage = System.Math.Max(atk * (100 + rate[target.attr]) / 100 - target.def, 1);
		is_skill = isSkill;
		stan = isSkill ? s.stan : attacker.stan;
		kb_interval = isSkill ? s.kb_interval : attacker.kb_interval;
	}
}
