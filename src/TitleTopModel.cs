using UnityEngine;
using NorveRio;

/// <summary>
/// TitlePage用ModelClass
/// </summary>
public class TitleTopModel : NHGameObject
{
	//アプリバージョンの表記用ラベル
	public UILabel appVersionLabel;


	// Use this for initialization
	void Start ()
	{
		SetAppVersionLabel();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	//AppVersionのセット
	private void SetAppVersionLabel()
	{
		// For example, a VIEW_APP_VER of 1.0.0 shows as "Ver.1.0.0".
		string appVersion = "Ver." + Define.VIEW_APP_VER;
		appVersionLabel.text = appVersion;
	}

}
