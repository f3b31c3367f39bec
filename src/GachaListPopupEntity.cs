/*
 * Builds a scrollable list of character icons from gacha data, one grid child per entry, and marks
 * a popup as open while it is shown. Init fills the grid, repositions it and resets the scroll
 * view. It then wires the back button to clear the popup flag and destroy the whole screen.
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;

/// <summary>
/// ガチャ一覧ポップアップ画面
/// </summary>
public class GachaListPopupEntity : NHGameObject
{
    public GameObject scrollView;
    public UIGrid grid;
    public UIButton backButton;
    public GameObject gachaCharaPrefab;

	public List<GachaCharaEntity> allIconEntityList = new List<GachaCharaEntity>();

    #region 初期化

    /// <summary>
    /// Init
    /// </summary>
    public void Init(List<MGachaData> mGachaDataList)
    {
        DataManager.Instance.isPopup = true;

        foreach (var data in mGachaDataList)
        {
            // マスターデータ
            var chara = DataManager.Instance.GetMChara(data.m_chara_id);

            // プレファブインスタンス
            GameObject obj = CreateGameObject(gachaCharaPrefab, grid.gameObject);
            AddPositionZ(obj, -2f, true);

            // スクロール用
            obj.AddComponent("UIDragScrollView");


            // データセット
            var gachaEntity = obj.GetComponent<GachaCharaEntity>();
            gachaEntity.SetData(chara);

            allIconEntityList.Add(gachaEntity);
        }
            
        // グリッドの再配置
        grid.Reposition();

        // スクロールビューのリフレッシュ
        scrollView.GetComponent<UIScrollView>().ResetPosition();

        // 戻る
        backButton.onClickListener += (obj) =>
        {
            SoundManager.Instance.PlaySE(SoundDefine.SE_CANCEL);

            // Clearing isPopup before destroying lets other screens' Escape handling resume.
            DataManager.Instance.isPopup = false;
            Destroy(gameObject);
        };
    }

    public void AllIconClear()
    {
        foreach (var entity in allIconEntityList)
        {
            // DestroyImmediate removes the icons at once rather than at frame end, so a grid
            // reposition later in the same frame no longer counts them.
            DestroyImmediate(entity.gameObject);
        }

        allIconEntityList.Clear();
    }

    #endregion
}
