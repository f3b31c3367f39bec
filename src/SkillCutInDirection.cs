/*
 * Plays a skill cut-in. Init loads the character's 512 by 225 cut-in sprite onto the icon's
 * SpriteRenderer. Show runs a sequence timed through WaitForSecondsIgnoreTimeScale and moved
 * through AddMoveToIgnoreTimeScale. It makes two 0.2 s moves with pauses between them and calls
 * listener after about 1.7 s in total (0.3 + 0.2 + 0.6 + 0.2 + 0.4).
 */
using System.Collections;
using NorveRio;
using UnityEngine;

public class SkillCutIndirection : NHGameObject
{
	public delegate void EndListener();

	public GameObject cutinObj;

	public GameObject fieldcamera;

	public GameObject cutinIcon;

	public SkillCutIndirection.EndListener listener;

	public void Init(int m_chara_id)
	{
		string assetName = "chara_" + m_chara_id.ToString("D4");
		string path = "cutin";
		int tex_width = 512;
		int tex_height = 225;
		Sprite sprite = ResourcesLoader.Load2DSprite(assetName, path, tex_width, tex_height);
		this.cutinIcon.GetComponent<SpriteRenderer>().sprite = sprite;
	}

	public void Show()
	{
		base.StartCoroutine(this.ExecAnimation());
	}

	private IEnumerator ExecAnimation()
	{
		float time = 0f;
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		time = 0.3f;
		yield return base.StartCoroutine(this.WaitForSecondsIgnoreTimeScale(time));
		time = 0.2f;
		// Both moves target x 1136 and y 0 over 0.2 s, with a 0.6 s hold between them.
		this.AddMoveToIgnoreTimeScale(this.cutinObj, 1136f, 0f, time, iTween.EaseType.linear);
		yield return base.StartCoroutine(this.WaitForSecondsIgnoreTimeScale(time));
		time = 0.6f;
		yield return base.StartCoroutine(this.WaitForSecondsIgnoreTimeScale(time));
		time = 0.2f;
		this.AddMoveToIgnoreTimeScale(this.cutinObj, 1136f, 0f, time, iTween.EaseType.linear);
		yield return base.StartCoroutine(this.WaitForSecondsIgnoreTimeScale(time));
		time = 0.4f;
		yield return base.StartCoroutine(this.WaitForSecondsIgnoreTimeScale(time));
		if (this.listener != null)
		{
			this.listener();
		}
		yield break;
	}
}
