using UnityEngine;

/// <summary>
/// Info popup: opens the news page for the current language; the close button removes it.
/// </summary>
public class MypageInfoAction : RootAction
{
	public UIButton closeButton;

	public void Init()
	{
		closeButton.onClickListener += OnClickCloseButton;

		// Same split as OptionLanguageButton: anything but Japanese or English is Korean.
		if (Localization.language == "Japanese")
		{
			Application.OpenURL(Define.URL_INFO_JP);
		}
		else if (Localization.language == "English")
		{
			Application.OpenURL(Define.URL_INFO_EN);
		}
		else
		{
			Application.OpenURL(Define.URL_INFO_KO);
		}
	}

	void OnClickCloseButton(GameObject obj)
	{
		DataManager.Instance.isTopWnd = false;
		SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);
		Destroy(gameObject);
	}
}
