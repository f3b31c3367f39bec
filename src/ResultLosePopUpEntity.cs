/*
 * Drives a quest-lose pop-up whose two modes share one result window. ShowResult shows the back
 * button, the title and failure sprites, the earned money, experience and level percent, and one
 * treasure box per treasure count. ShowContinue hides those parts and opens the continue window
 * with money, experience and held diamonds. Start creates a curtain from its prefab and closes it.
 */
using UnityEngine;

public class ResultLosePopUpEntity : NorveRio.NHGameObject {
	public UIButton backButton;
	public UIButton continueYesButton;
	public UIButton continueNoButton;

	public UILabel questNameLabel;
	public UILabel getJennyVLabel;
	public UILabel getExpVLabel;
	public UILabel levelPerLabel;
	public UILabel cGetJennyVLabel;
	public UILabel cGetExpVLabel;
	public UILabel cDiaVLabel;

	public UISprite titleSprite;
	public UISprite pixySprite;
	public UISprite tresureFailedSprite;

	public UISprite levelBarSprite;

	public UISprite levelUpSprite;

	public UIGrid tresureGrid;

	public GameObject tresureBox;
	public GameObject resultWindow;
	public GameObject continueWindow;

	/////////////////////
	private ResultLosePopUpEntity.Result mResult;

	public GameObject curtinDirectionEntityPrefab;
	private CurtinDirection curtinDirectionEntity;
	//////////////////////////////////////////////

	// Use this for initialization
	private void Start () {
	curtinDirectionEntity = CreateGameObject(curtinDirectionEntityPrefab, this.gameObject).GetComponent<CurtinDirection>();
		curtinDirectionEntity.Close();
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	public void ShowResult(ResultLosePopUpEntity.Result result) {
		mResult = result;
		
		resultWindow.SetActive(true);
		continueWindow.SetActive(false);
	
		backButton.gameObject.SetActive(true);
		tresureFailedSprite.gameObject.SetActive(true);
		titleSprite.gameObject.SetActive(true);
		pixySprite.gameObject.SetActive(true);
		
		questNameLabel.text = mResult.questName;
		getJennyVLabel.text = mResult.jenny.ToString();
		getExpVLabel.text = mResult.exp.ToString();
		levelPerLabel.text = mResult.lvPer.ToString() + "%";

		// Boxes from earlier calls are not removed, so each call adds tresureCnt more boxes to the
		// grid; a count of zero or less adds none.
		for(int i=0; i<result.tresureCnt; i++) 
		{
			GameObject obj = CreateGameObject(tresureBox, tresureGrid.gameObject);
			
		}
		
		// Reposition lays the newly created boxes out in grid order.
		tresureGrid.Reposition();
	}

	public void ShowContinue(ResultLosePopUpEntity.Result result) {
		mResult = result;
		
		resultWindow.SetActive(true);
		continueWindow.SetActive(true);
	
		backButton.gameObject.SetActive(false);
		tresureFailedSprite.gameObject.SetActive(false);
		titleSprite.gameObject.SetActive(false);
		pixySprite.gameObject.SetActive(false);

		cGetJennyVLabel.text = mResult.jenny.ToString();
		cGetExpVLabel.text = mResult.exp.ToString();
		// The held-diamond count is joined directly with the diamond unit string.
		cDiaVLabel.text = mResult.haveDiaNum + Define.STR_UNIT_DIA;
	}

	/// <summary>
	/// Carries what the pop-up shows: lvPer is printed followed by "%", and tresureCnt sets how
	/// many boxes ShowResult creates.
	/// </summary>
	public class Result {
		public string questName;
		public int jenny;
		public int exp;
		public int lvPer;
		public int tresureCnt;
		public int haveDiaNum;
	}
}
