/*
 * Lists the player's presents as icons in a scrolling grid and maps Escape to the back button.
 * Init creates one icon per TPresent, hands it the data, and keeps it in allIconEntityList so
 * AllIconClear can remove them all before a refill. Update ignores Escape while a popup, load,
 * scene load, quest result or menu is active.
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;

/// <summary>
/// プレゼント一覧画面
/// </summary>
public class PresentListEntity : NHGameObject {

    public GameObject scrollView;
    public UIGrid grid;
    public UIButton backButton;
    public UIButton allGetButton;
    public GameObject presentIconPrefab;

    public List<PresentIconEntity> allIconEntityList = new List<PresentIconEntity>();

    #region 初期化

    /// <summary>
    /// Init
    /// </summary>
    public void Init(List<TPresent> tPresentList) {

        foreach (var present in tPresentList) {
            // プレファブインスタンス
            GameObject obj = CreateGameObject(presentIconPrefab, grid.gameObject);

            // スクロール用
            obj.AddComponent("UIDragScrollView");

            // データセット
            var presentIconEntity = obj.GetComponent<PresentIconEntity>();
            presentIconEntity.SetData(present);

            allIconEntityList.Add(presentIconEntity);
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
