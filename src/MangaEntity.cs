/*
 * Shows a comic viewer. A pulldown lists chapter 0 plus every chapter whose saved status is above
 * 0, and picking an entry loads that chapter's page images into the comicList sprites and updates
 * the title bar. Pulldown positions and chapter numbers differ, so indexList maps one to the
 * other. Pages are browsed by springing the scroll view one grid cell per step, and the arrow
 * buttons are disabled at the ends. Position 0 is a title entry: it hides the arrows and title
 * background, and isTitle blocks scrolling.
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;

/// <summary>
/// 漫画画面
/// </summary>
public class MangaEntity : NHGameObject
{
    public GameObject scrollView;
    public UIGrid grid;
    public UIButton leftButton;
    public UIButton rightButton;

    public List<UI2DSprite> comicList = new List<UI2DSprite>();

    /// <summary>
    /// Current page index; SetScrollEnableButton clamps it to 0..comicList.Count - 1.
    /// </summary>
    private int now_index;

    public PulldownEntity pulldownEntity;

    public UILabel titleLabel;
    public UISprite titleMat;

    /// <summary>
    /// Maps pulldown position to chapter number; position 0 always holds chapter 0.
    /// </summary>
    List<int> indexList = new List<int>();

    public bool isTitle = true;

    #region 初期化

    void Start()
    {
       
    }

    public void Init()
    {

    }

    public void SetData()
    {
        InitPopUp();
        // ページ位置リセット
        now_index = 0;
        // Moving by -4 from 0 pushes the index below zero, so the clamp brings it back to 0 and
        // disables the left arrow. Nothing moves while isTitle is still true.
        ScrollComic(-4);

        // 画像読み込み
        LoadingComicImg(0);

        // タイトル更新
        UpdateComicTitle(0);

        // ボタンをスクロールに合わせて使用出来るか変更する
        SetScrollEnableButton();
    }

    public void SetDataForTutorial()
    {
        InitPopUp();
        // ページ位置リセット
        now_index = 0;
        ScrollComic(-4);

        // 画像読み込み
        LoadingComicImg(1);

        // タイトル更新
        UpdateComicTitle(1);

        isTitle = false;
        pulldownEntity.gameObject.SetActive(false);

        // ボタンをスクロールに合わせて使用出来るか変更する
        SetScrollEnableButton();
    }
    #endregion

    #region スクロールコールバック

    /// <summary>
    /// スクロールの移動
    /// </summary>
    /// <param name="add"></param>
    public void ScrollComic(int add)
    {
        if (isTitle)
        {
            return;
        }

        // インデックスの変更
        now_index += add;
        
        // ボタンをスクロールに合わせて使用出来るか変更する
        SetScrollEnableButton();

        // スクロールビューの移動
        var position = new Vector3(-grid.cellWidth * now_index, 0f, 0f);
        SpringPanel.Begin(scrollView, position, 8f);
    }

    public void SetScrollEnableButton()
    {
        // ボタン
        leftButton.isEnabled = true;
        rightButton.isEnabled = true;

        // Only one end is disabled per call; at index 0 the right arrow stays enabled.
        if (now_index <= 0)
        {
            now_index = 0;
            leftButton.isEnabled = false;
        }
        else if(now_index >= comicList.Count - 1)
        {
            now_index = comicList.Count - 1;
            rightButton.isEnabled = false;
        }
    }

    #endregion

    #region ロード

    public void LoadingComicImg(int index)
    {
        // マンガの絵の読み込み
        string fileName = "comic_" + indexList[index].ToString("D2");

        for (int j = 0; j < comicList.Count; j++)
        {
            // 絵はファイル名が同じ
            Sprite sprite = ResourcesLoader.Load2DSprite(
                fileName,
                Localization.Get(comicList[j].name),
                (int)comicList[j].width,
                (int)comicList[j].height
            );

            // 見つかった場合のみ設定する
            if (sprite != null)
            {
                comicList[j].sprite2D = sprite;
                comicList[j].MakePixelPerfect();
            }
        }
    }
    #endregion

    #region pullDown

    void InitPopUp()
    {
        // indexList is rebuilt on every call from the currently unlocked chapters.
        pulldownEntity.Init(Define.COMIC_POPUPLIST_TEXTS[0], 10);
        indexList.Clear();

        for(int i = 0 ; i <= Define.PREFS_KEY_COMIC_MAX ; i++){
            // Chapter 0 is always listed; other chapters appear only once their status is above 0.
            if(ComicUtil.GetComicStatus(i) > 0 || i == 0){
                pulldownEntity.AddList(i,Define.COMIC_POPUPLIST_TEXTS[i]);
                indexList.Add(i);
            }

        }

        // The handler ignores the passed index and reads pulldownEntity.currentNum instead.
        pulldownEntity.onSelectListener += (index) =>
        {
            OnChangePopupList();
        };

        pulldownEntity.UseList();
    }

    /// <summary>
    /// リスト選択時処理
    /// </summary>
    private void OnClickPopupList()
    {

    }

    /// <summary>
    /// 値が変更された時のトリガー
    /// </summary>
    private void OnChangePopupList()
    {
        int currentNum = pulldownEntity.currentNum;
        // ページ位置リセット
        now_index = 0;
        // This runs before isTitle is updated below, so it scrolls only when the previous
        // selection was not the title.
        ScrollComic(-4);

        // マンガの絵の読み込み
        LoadingComicImg(currentNum);

        // タイトル更新
        UpdateComicTitle(currentNum);
        if(currentNum == 0)
        {
            isTitle = true;
        }
        else
        {
            isTitle = false;
            // Choosing a chapter stores status 2 for it and recolors its pulldown entry.
            ComicUtil.SetComicStatus(indexList[currentNum], 2);
            pulldownEntity.p_PullDownBtn[currentNum].titleLabel.color = new Color32(106,66, 0,255);

        }
    }

    private void UpdateComicTitle(int index)
    {
        if (index == 0)
        {
            // 左右ボタン消す
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
            // 背景消す
            titleMat.gameObject.SetActive(false);
            // テキスト消す
            titleLabel.text = string.Empty;
        }
        else
        {
            // 左右ボタン出す
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
            // 背景出す
            titleMat.gameObject.SetActive(true);
            // タイトルを編集する
            titleLabel.text = Define.COMIC_POPUPLIST_TEXTS[indexList[index]];
        }
    }
    #endregion
}
