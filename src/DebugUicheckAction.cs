/*
 * Debug screen that previews a character's or an enemy's images at several icon sizes. Typing c:N
 * picks character N and p:N picks enemy N. The OK button loads that entry, while Prev and Next
 * step N within a range and write the new value back into the input before loading. Every load
 * goes through changeImages, which builds a zero-padded file name and fills each sprite slot
 * through ResourcesLoader.
 */
using UnityEngine;
using NorveRio;

public class DebugUicheckAction : NHGameObject {
	
	private DebugModel mModel;
	
	// Inspector
	public UI2DSprite chara_skelton;
	/// <summary>
	/// Only one of chara_skelton and pet_skelton is active at a time: changeImages turns on the one
	/// for the current type and turns off the other.
	/// </summary>
	public UI2DSprite pet_skelton;
	public UI2DSprite help_1;
	public UI2DSprite help_2;
	public UI2DSprite help_3;
	public UI2DSprite unit_1;
	public UI2DSprite unit_2;
	public UI2DSprite unit_3;
	public UI2DSprite battle_1;
	public UI2DSprite battle_2;
	public UI2DSprite battle_3;

	public UIInput	    inputBox;
	public UIButton	    button;
	public UIButton 	prevButton;
	public UIButton		nextButton;
	
	void Start () {
		Init ();
	}

	/// <summary>
	/// Each call adds another set of click handlers; Start calls it once, and it ends by showing
	/// character 1.
	/// </summary>
	public void Init()
	{
		// Component-AddComponent周りは先にModel初期化を実行させておく必要がある
		mModel = base.GetComponent<DebugModel>();
		mModel.Init();
		
		// ボタンイベント登録
		button.onClickListener += (GameObject obj) =>
		{
			OnClickOkButton(obj);
		};
		prevButton.onClickListener += (GameObject obj) =>
		{
			OnClickPrevButton(obj);
		};
		nextButton.onClickListener += (GameObject obj) =>
		{
			OnClickNextButton(obj);
		};

		//初期画像表示
		changeImages(1,1);
	}
	
	// ボタンクリック
	void OnClickOkButton(GameObject obj)
	{
		Debug.Log (obj.name + "Click!");

		// inputBoxの値取り出し
		// 文字列フォーマット変換・・・
		if (inputBox.label.text.StartsWith ("c:")) {
			// Only the text after the first colon is parsed: c:12 and c:12:3 both load character
			// 12. Non-numeric text such as c:x makes int.Parse throw, so nothing loads, and text
			// with neither prefix is ignored.
			string[] splitted = inputBox.label.text.Split(':');
			changeImages (1, int.Parse (splitted[1]));

		} else if (inputBox.label.text.StartsWith ("p:")) {
			string[] splitted = inputBox.label.text.Split(':');
			changeImages (2, int.Parse (splitted[1]));
		}
	}

	// Prevボタンクリック
	void OnClickPrevButton(GameObject obj)
	{
		Debug.Log (obj.name + "Click!");
		
		if (inputBox.label.text.StartsWith ("c:")) {
			string[] splitted = inputBox.label.text.Split(':');
			int id = int.Parse (splitted[1]);
			// Stops at 1: from c:1 nothing changes, while from c:5 the text becomes c:4 and
			// character 4 is loaded.
			if (id > 1) {
				id--;
				inputBox.label.text = "c:"+id;
				changeImages (1, id);
			}
		} else if (inputBox.label.text.StartsWith ("p:")) {
			string[] splitted = inputBox.label.text.Split(':');
			int id = int.Parse (splitted[1]);
			if (id > 1) {
				id--;
				inputBox.label.text = "p:"+id;
				changeImages (2, id);
			}
		}
	}

	// Nextボタンクリック
	void OnClickNextButton(GameObject obj)
	{
		Debug.Log (obj.name + "Click!");
		
		if (inputBox.label.text.StartsWith ("c:")) {
			string[] splitted = inputBox.label.text.Split(':');
			int id = int.Parse (splitted[1]);
			// Upper limits are 109 for characters and 39 for enemies; at the limit a tap does
			// nothing.
			if (id < 109) {
				id++;
				inputBox.label.text = "c:"+id;
				changeImages (1, id);
			}
		} else if (inputBox.label.text.StartsWith ("p:")) {
			string[] splitted = inputBox.label.text.Split(':');
			int id = int.Parse (splitted[1]);
			if (id < 39) {
				id++;
				inputBox.label.text = "p:"+id;
				changeImages (2, id);
			}
		}
	}

	//ローダーから画像取得しImageにセット
	void changeImages(int type,int id){
		string file_name = string.Empty;

		// Type 1 uses the chara_ prefix and the unit_icon folder, and any other type uses enemy_
		// and pet_icon. D4 pads the id to four digits, so id 7 gives chara_0007.
		if (type == 1){
			file_name = "chara_" + id.ToString("D4");
			chara_skelton.gameObject.SetActive(true);
			// Each sprite is loaded at the width and height of the widget it goes into.
			chara_skelton.sprite2D = ResourcesLoader.Load2DSprite( file_name, "mini_chara",chara_skelton.width,chara_skelton.height );
			pet_skelton.gameObject.SetActive(false);
			help_1.sprite2D = ResourcesLoader.Load2DSprite( file_name, "help_icon",help_1.width,help_1.height );
			help_2.sprite2D = ResourcesLoader.Load2DSprite( file_name, "help_icon",help_2.width,help_2.height );
			help_3.sprite2D = ResourcesLoader.Load2DSprite( file_name, "help_icon",help_3.width,help_3.height );
			unit_1.sprite2D = ResourcesLoader.Load2DSprite( file_name, "unit_icon",unit_1.width,unit_1.height );	
			unit_2.sprite2D = ResourcesLoader.Load2DSprite( file_name, "unit_icon",unit_2.width,unit_2.height );	
			unit_3.sprite2D = ResourcesLoader.Load2DSprite( file_name, "unit_icon",unit_3.width,unit_3.height );	
		}else{
			file_name = "enemy_" + id.ToString("D4");
			pet_skelton.gameObject.SetActive(true);
			pet_skelton.sprite2D = ResourcesLoader.Load2DSprite( file_name, "mini_chara",pet_skelton.width,pet_skelton.height );
			chara_skelton.gameObject.SetActive(false);
			help_1.sprite2D = ResourcesLoader.Load2DSprite( file_name, "help_icon",help_1.width,help_1.height );
			help_2.sprite2D = ResourcesLoader.Load2DSprite( file_name, "help_icon",help_2.width,help_2.height );
			help_3.sprite2D = ResourcesLoader.Load2DSprite( file_name, "help_icon",help_3.width,help_3.height );
			unit_1.sprite2D = ResourcesLoader.Load2DSprite( file_name, "pet_icon",unit_1.width,unit_1.height );	
			unit_2.sprite2D = ResourcesLoader.Load2DSprite( file_name, "pet_icon",unit_2.width,unit_2.height );	
			unit_3.sprite2D = ResourcesLoader.Load2DSprite( file_name, "pet_icon",unit_3.width,unit_3.height );	
		}
		// Battle icons load from the same file name for both types.
		battle_1.sprite2D = ResourcesLoader.Load2DSprite( file_name, "battle_icon",battle_1.width,battle_1.height );	
		battle_2.sprite2D = ResourcesLoader.Load2DSprite( file_name, "battle_icon",battle_2.width,battle_2.height );	
		battle_3.sprite2D = ResourcesLoader.Load2DSprite( file_name, "battle_icon",battle_3.width,battle_3.height );	
	}
	

	void Update () {
	
	}
}
