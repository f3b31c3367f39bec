using UnityEngine;

/// <summary>
/// Logo screen: a tap on the logo skips it, and the end of the logo moves on to the title.
/// </summary>
public class LogoTopAction : RootAction {
    public UIButton logoButton;

    private LogoTopModel mModel;

    // Use this for initialization
    private void Start () {
        mModel = GetComponent<LogoTopModel>();
        logoButton.onClickListener += (obj) => {mModel.OnTap();};
        mModel.endLogoListener += () => {
            NHSingletonMonoBehaviour<SceneManager>.Instance.GoToScene (Define.SCENE_TITLE, "top");
        };
    }
}
