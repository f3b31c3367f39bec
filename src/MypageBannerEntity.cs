/*
 * Rotates a carousel of banners, with one in front and its neighbours shrunk to each side. Init
 * binds each banner to its data, hooks the arrow buttons and runs MoveBanner once to lay out the
 * starting positions. ScrollBanner shifts now_index with wraparound and runs MoveBanner again,
 * while isChenge blocks further scrolls until the 0.2 second tween ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using NorveRio;
using NHMagic;
using NetworkDefine;

public class MypageBannerEntity : NHGameObject
{
    public List<BannerEntity> bannerEntityList = new List<BannerEntity>();
    public UIButton leftButton;
    public UIButton rightButton;

	/// <summary>
	/// Index of the front banner; isChenge stays true while a move is animating.
	/// </summary>
	int now_index;
	bool isChenge;
	

	public void Init(List<MBanner> mBannerList)
	{	
		// mBannerList needs at least as many entries as bannerEntityList, and the fixed indices
		// below need at least three banners.
		for (int i=0; i < bannerEntityList.Count; i++)
		{
			bannerEntityList[i].Init(mBannerList[i]);
			bannerEntityList[i].button.UpdateColor(true);
		}

		bannerEntityList[0].button.isEnabled = true;
		bannerEntityList[0].button.UpdateColor(true);
		bannerEntityList[1].button.isEnabled = false;
		bannerEntityList[1].button.UpdateColor(true);
		bannerEntityList[2].button.isEnabled = false;
		bannerEntityList[2].button.UpdateColor(true);

		
		leftButton.onClickListener += delegate(GameObject obj)
		{
			ScrollBanner(-1);
		};
		rightButton.onClickListener += delegate(GameObject obj)
		{
			ScrollBanner(1);
		};

		StartCoroutine(MoveBanner());
	}

	public void ScrollBanner(int add)
	{
		if(isChenge)return;
		SoundManager.Instance.PlaySE( SoundDefine.SE_ENTER );

		isChenge = true;
		
		now_index += add;
		
		// Wraps around, e.g. with three banners 0 - 1 becomes 2 and 2 + 1 becomes 0.
		if(now_index < 0 )
		{
			now_index = bannerEntityList.Count - 1;
		}
		else if(now_index == bannerEntityList.Count)
		{
			now_index = 0;
		}

		StartCoroutine(MoveBanner());
	}
	
		
	private IEnumerator MoveBanner()
	{
		float moveX = 96;
		float moveY = -9;
		float back_scale = 0.8f;
		
		
		// The next index goes to the left slot and the previous one to the right; with exactly
		// three banners every banner gets a slot.
		int left_index =now_index + 1;
		if(left_index == bannerEntityList.Count)
		{
			left_index = 0;
		}
		
		int right_index =now_index - 1;
		if(right_index < 0)
		{
			right_index = bannerEntityList.Count - 1;
		}
		
		
		float time = 0.2f;
		
		SetMoveTo (bannerEntityList[now_index].gameObject,0, 0, time, iTween.EaseType.easeInExpo);
		SetScaleTo (bannerEntityList[now_index].gameObject, 1, 1, 1, time, iTween.EaseType.easeInExpo);
		bannerEntityList[now_index].banerImg2DSprite.depth = 5;
		bannerEntityList[now_index].button.isEnabled = true;
		
		SetMoveTo (bannerEntityList[left_index].gameObject,-moveX, moveY, time, iTween.EaseType.easeInExpo);
		SetScaleTo (bannerEntityList[left_index].gameObject, back_scale, back_scale, 1, time, iTween.EaseType.easeInExpo);
		bannerEntityList[left_index].banerImg2DSprite.depth = 3;
		bannerEntityList[left_index].button.isEnabled = false;
		
		SetMoveTo (bannerEntityList[right_index].gameObject,moveX, moveY, time, iTween.EaseType.easeInExpo);
		SetScaleTo (bannerEntityList[right_index].gameObject, back_scale, back_scale, 1, time, iTween.EaseType.easeInExpo);
		bannerEntityList[right_index].banerImg2DSprite.depth = 3;
		bannerEntityList[right_index].button.isEnabled = false;
		
		yield return new WaitForSeconds(time);
		
		isChenge = false;
	}
	
}
