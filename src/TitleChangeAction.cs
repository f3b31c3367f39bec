/*
 * Shows a single OK button that plays the enter sound and returns to the previous scene through
 * SceneManager.PrevScene.
 */
using UnityEngine;

public class TitleChangeAction : RootAction {
    public UIButton okButton;

    // Use this for initialization
    private void Start () {
        okButton.onClickListener += (obj) => {OnClickOkButton();};
    }

    private void Update () {
    }

    //OkButton
    private void OnClickOkButton(){
        SoundManager.Instance.PlaySE (SoundDefine.SE_ENTER);
        NHSingletonMonoBehaviour<SceneManager>.Instance.PrevScene ();
    }
}
