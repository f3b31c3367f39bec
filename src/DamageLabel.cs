/*
 * Spawns a floating damage number. Init copies one of four label prefabs under this object, sizes
 * the text and raises the object by 100. It then tweens the object up another 100 over half a
 * second and destroys it when the tween ends.
 */
using UnityEngine;
using System.Collections;
using NorveRio;
public class DamageLabel : NHGameObject {
	private const int FONT_SIZE_L = 50;
	private const int FONT_SIZE_M = 40;
	private const int FONT_SIZE_S = 30;
	public GameObject labelR;
	public GameObject labelB;
	public GameObject labelG;
	public GameObject labelY;
	
	/// <summary>
	/// Init this instance.
	/// </summary>
	public void Init(int damage, int type) {
		GameObject robj = null;
		int fontSize = FONT_SIZE_S;
		string vstr = damage.ToString();
		// More than three digits, such as 1500, gets the medium size, and type 3 then overrides
		// the size with the large one.
		if (vstr.Length > 3) {
			fontSize = FONT_SIZE_M;
		}

		switch(type) {
		case 1:
			robj = CreateGameObject(labelB, gameObject);
			break;
		case 2:
			robj = CreateGameObject(labelR, gameObject);
			break; 
		case 3:
			robj = CreateGameObject(labelY, gameObject);
			fontSize = FONT_SIZE_L;
			break;
		case 4:
			robj = CreateGameObject(labelG, gameObject);
			break;
		}

		// 文字をセットする
		UILabel label 	= robj.GetComponent<UILabel>();
		label.text 		= vstr;

		// 座標を設定する
		AddPositionY(gameObject, 100.0f);
		
		// アニメーション設定
		float time 	= 0.5f;
		float move 	= 100.0f;
		label.fontSize  = fontSize;
		label.MakePixelPerfect();
		
		Hashtable tParams = new Hashtable();
		// The target is read after AddPositionY, so the end point lies 100 above the already
		// raised start.
		tParams.Add(iTweenKey.Y			, transform.localPosition.y + move);
		tParams.Add(iTweenKey.EASE_TYPE	, iTween.EaseType.linear);
		tParams.Add(iTweenKey.TIME		, time);
		tParams.Add(iTweenKey.IS_LOCAL	, true);

		iTween.MoveTo(gameObject, tParams);
		
		Destroy(gameObject, time);
	}	
}
