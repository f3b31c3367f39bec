/*
 * Runs the banner shown at the start of a rush wave. Init stores the wave number, enemy count,
 * bonus value and whether this is the final wave, hides and shrinks the parts, then starts
 * ExecAnimation. The coroutine fades in the bonus indicator if there is one, pops the rush or
 * final banner, and scales in the enemy icon. It then counts the enemy number up with a sound per
 * step, shakes the enemy group, fades everything out and finally calls listener.
 */
using System.Collections;
using NorveRio;
using UnityEngine;

public class RushStartDirection : NHGameObject
{
	public delegate void MotionEndListener();

	public GameObject rush;

	public GameObject rushFinal;

	public UISprite rushSprite;

	public UISprite rushFinalSprite;

	public UILabel rushLabel;

	public GameObject enemy;

	public UISprite enemySprite;

	public UILabel enemyLabel;

	private int enemy_num;

	private bool isFinal;

	public RushStartDirection.MotionEndListener listener;

	private int bonus_sp;

	public UISprite bonusSPSprite;

	public UILabel bonusSPLabel;

	public void Init(int rush_no, int enemy_num, int bonus_sp, bool isFinal)
	{
		this.rushLabel.text = rush_no.ToString();
		this.enemyLabel.text = "x" + this.enemy_num;
		this.enemyLabel.enabled = false;
		this.SetScale(this.enemySprite.gameObject, 2f, 2f, 1f);
		this.enemySprite.enabled = false;
		this.enemy_num = enemy_num;
		// Both banners start at zero scale, so only the one chosen by isFinal becomes visible when
		// tweened.
		this.SetScale(this.rush, 0f, 0f, 0f);
		this.SetScale(this.rushFinal, 0f, 0f, 0f);
		this.bonus_sp = bonus_sp;
		this.bonusSPLabel.text = bonus_sp.ToString();
		// The bonus sprite and label start fully transparent and stay that way unless bonus_sp is
		// positive.
		this.bonusSPSprite.color = new Color(1f, 1f, 1f, 0f);
		this.bonusSPLabel.color = new Color(1f, 1f, 1f, 0f);
		this.isFinal = isFinal;
		base.StartCoroutine(this.ExecAnimation());
	}

	private IEnumerator ExecAnimation()
	{
		float time = 0.2f;
		Vector3 from = Vector3.zero;
		Vector3 to = Vector3.zero;
		if (this.bonus_sp > 0)
		{
			time = 0.2f;
			this.AddMoveTo(this.bonusSPSprite.transform.parent.gameObject, 0f, 50f, time, iTween.EaseType.linear);
			time = 0.2f;
			this.SetAlphaTween(this.bonusSPSprite, 0f, 1f, time, UITweener.Style.Once);
			this.SetAlphaTween(this.bonusSPLabel, 0f, 1f, time, UITweener.Style.Once);
			this.bonusSPSprite.GetComponent<UISpriteAnimation>().enabled = true;
		}
		time = 0.2f;
		// The banner pops from (0.7, 0, 1) past full size to 1.2 over 0.2 s, then settles to 1
		// over 0.1 s.
		from = new Vector3(0.7f, 0f, 1f);
		to = new Vector3(1.2f, 1.2f, 1f);
		if (this.isFinal)
		{
			this.SetScaleTween(this.rushFinal, from, to, time, UITweener.Style.Once);
		}
		else
		{
			this.SetScaleTween(this.rush, from, to, time, UITweener.Style.Once);
		}
		yield return new WaitForSeconds(time);
		time = 0.1f;
		from = new Vector3(1.2f, 1.2f, 1f);
		to = new Vector3(1f, 1f, 1f);
		if (this.isFinal)
		{
			this.SetScaleTween(this.rushFinal, from, to, time, UITweener.Style.Once);
		}
		else
		{
			this.SetScaleTween(this.rush, from, to, time, UITweener.Style.Once);
		}
		yield return new WaitForSeconds(time);
		time = 0.1f;
		// The enemy icon appears at the double scale set in Init and shrinks to 1 over the next
		// 0.1 s.
		this.enemySprite.enabled = true;
		yield return new WaitForSeconds(time);
		time = 0.1f;
		from = new Vector3(2f, 2f, 1f);
		to = new Vector3(1f, 1f, 1f);
		this.SetScaleTween(this.enemySprite, from, to, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);
		this.enemyLabel.enabled = true;
		int tmp_enemy_num = 0;
		// Counting takes 0.05 s per enemy, so 10 enemies add 0.5 s before the shake; with zero
		// enemies the loop is skipped.
		float count_time = 0.05f;
		for (int i = 0; i < this.enemy_num; i++)
		{
			tmp_enemy_num++;
			this.enemyLabel.text = "x" + tmp_enemy_num;
			SoundManager.Instance.PlaySE(SoundDefine.SE_RUSH_ENEMY_COUNT);
			yield return new WaitForSeconds(count_time);
		}
		time = 0.1f;
		// Two 0.1 s moves on the enemy group, with y values of -10 and then 10, make a short
		// shake.
		this.AddMoveTo(this.enemy, 0f, -10f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);
		time = 0.1f;
		this.AddMoveTo(this.enemy, 0f, 10f, time, iTween.EaseType.linear);
		yield return new WaitForSeconds(time);
		time = 0.1f;
		this.SetAlphaTween(this.rushLabel, 1f, 0f, time, UITweener.Style.Once);
		this.SetAlphaTween(this.rushSprite, 1f, 0f, time, UITweener.Style.Once);
		this.SetAlphaTween(this.rushFinalSprite, 1f, 0f, time, UITweener.Style.Once);
		this.SetAlphaTween(this.enemyLabel, 1f, 0f, time, UITweener.Style.Once);
		this.SetAlphaTween(this.enemySprite, 1f, 0f, time, UITweener.Style.Once);
		yield return new WaitForSeconds(time);
		// The listener fires about 0.8 s plus 0.05 s per enemy after Init; for 10 enemies that is
		// about 1.3 s.
		if (this.listener != null)
		{
			this.listener();
		}
		yield break;
	}
}
