/*
 * Builds a drop-down list. Init sets the title and wires the open button and three closing
 * buttons. AddList adds one title button per entry under the grid and sizes the background, and
 * UseList lays out the grid, resets the scroll and hides the list. Picking an entry copies its
 * text to the title, stores its index in currentNum and notifies onSelectListener.
 */
using UnityEngine;
using System.Collections.Generic;

using NorveRio;

public class PulldownEntity : NHGameObject {
	public UIButton button;

	public UIButton closeButton;
	public UIButton dummyTopButton;
	public UIButton dummyUnderButton;

	public UILabel titleLabel;

	public UISprite backgroundSprite;

	public GameObject comicTitleButton;

	public GameObject pulldownList;
	public GameObject scrollView;
	public UIGrid grid;

	/////////
	private int listNum;

	public int currentNum; 
	
	public int maxLine; 

	public delegate void OnSelectListener(int num);
	public OnSelectListener onSelectListener;

	public List<ComicTitleButton> p_PullDownBtn = new List<ComicTitleButton>();
	////////////////////////////////////////////
	public void Init(string defaultTitle, int maxLine = 10) {
		listNum = 0;
		currentNum = 0;
		this.maxLine = maxLine;

		titleLabel.text = defaultTitle;

		// Handlers are added with +=, so calling Init again on the same object attaches them a
		// second time.
		button.onClickListener += delegate(GameObject obj) {
			pulldownList.SetActive(true);
			SetCloseButton(true);
		};
		closeButton.onClickListener += delegate(GameObject obj) {
			pulldownList.SetActive(false);
			SetCloseButton(false);
		};
		dummyTopButton.onClickListener += delegate(GameObject obj) {
			pulldownList.SetActive(false);
			SetCloseButton(false);
		};
		dummyUnderButton.onClickListener += delegate(GameObject obj) {
			pulldownList.SetActive(false);
			SetCloseButton(false);
		};

		SetCloseButton(false);
	}

	private void SetCloseButton(bool isActive) {
		closeButton.gameObject.SetActive(isActive);
		dummyTopButton.gameObject.SetActive(isActive);
		dummyUnderButton.gameObject.SetActive(isActive);
	}

	public void AddList(int index, string labelText) {
		GameObject obj = CreateGameObject(comicTitleButton, grid.gameObject);
		obj.AddComponent("UIDragScrollView");
		bool isColor = false;
		// Colour is only checked for positive indices, so index 0 is never coloured.
		if(index > 0 && ComicUtil.GetComicStatus(index) == 1) {
			isColor = true;
		}
		ComicTitleButton entity = obj.GetComponent<ComicTitleButton>();
		// The entry is given listNum, the count of entries added so far, not the index argument;
		// the index argument only decides the colour.
		entity.SetTitle(listNum, labelText, isColor);
		entity.button.onClickListener += delegate(GameObject obj2) {
			titleLabel.text = entity.titleLabel.text;

			currentNum = entity.index;

			if(onSelectListener != null) {
				onSelectListener(entity.index);
			}

			pulldownList.SetActive(false);
			SetCloseButton(false);
		};

		listNum ++;
		p_PullDownBtn.Add(entity);

		// The background covers at most maxLine rows plus 10. With cellHeight 40 and maxLine 10,
		// the 3rd entry gives 3*40+10 = 130 and the 12th gives 10*40+10 = 410.
		if(listNum < maxLine) {
			backgroundSprite.height = listNum * (int)grid.cellHeight + 10;
		}
		else {
			backgroundSprite.height = maxLine * (int)grid.cellHeight + 10;
		}

	}

	public void UseList() {
		grid.Reposition();
		scrollView.GetComponent<UIScrollView>().ResetPosition();
		pulldownList.SetActive(false);
	}
}
