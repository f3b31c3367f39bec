/*
 * Lists user log entries as icons in a scrolling grid and maps Escape to the back button. Init
 * creates one LogIconEntity per TUserLog, sets its data, and records it so AllIconClear can
 * destroy them all. Update passes Escape on only when no popup, load, scene load, quest result or
 * menu is active.
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;

/// <summary>
/// 時の歩みポップアップ画面
/// </summary>
public class UserLogPopupEntity : NHGameObject {

    public GameObject scrollView;
    public UIGrid grid;
    public UIButton backButton;
    public GameObject logIconPrefab;

    public List<LogIconEntity> allIconEntityList = new List<LogIconEntity>();

    #region 初期化

    /// <summary>
    /// Init
    /// </summary>
    public void Init(List<TUserLog> tUserLogList) {

        foreach (var log in tUserLogList) {
            // プレファブインスタンス
            GameObject obj = CreateGameObject(logIconPrefab, grid.gameObject);

            // スクロール用
            obj.AddComponent("UIDragScrollView");

            // データセット
            var logIconEntity = obj.GetComponent<LogIconEntity>();
            logIconEntity.SetData(log);

            allIconEntityList.Add(logIconEntity);
        }

        // グリッドの再配置
        grid.Reposition();
        
        // スクロールビューのリフレッシュ
        scrollView.GetComponent<UIScrollView>().ResetPosition();
    }

    public void AllIconClear() {

        foreach (var entity in allIconEntityList) {
            // DestroyImmediate removes the icons at once rather than at frame end, so a refill and
            // reposition in the same frame lay out only new icons.
            DestroyImmediate(entity.gameObject);
        }

        allIconEntityList.Clear();
    }

    #endregion

    void Update() {
        if (DataManager.Instance.isPopup) {
            return;
        }

        if (DataManager.Instance.isLoading) {
            return;
        }

        if (SceneManager.Instance.isSceneLoad) {
            return;
        }

        if (DataManager.Instance.questResult != null) {
            return;
        }

        if (DataManager.Instance.isMenu) {
            return;
        }

        // The back button must also be active and accepting events before Click triggers it.
        if (Input.GetKeyDown(KeyCode.Escape) && backButton.gameObject.GetActive() && backButton.IsButtonEvent()) {
            backButton.Click();
        }
    }
}
