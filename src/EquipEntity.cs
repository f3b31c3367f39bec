/*
 * Fills three accessory slot buttons with the equipped accessories, dims all but the one being
 * changed, and hides the slots beyond the allowed count.
 */
using NorveRio;
using System.Collections.Generic;
using UnityEngine;

public class EquipEntity : NHGameObject
{
    private const int MAX_ACCESSORIES_NUM = 3;

    public List<EquipAccessoriesButton> mEquipButtonList = new List<EquipAccessoriesButton>();

    private List<PAccessories> mPAccessoriesList = new List<PAccessories>();

    public void SetData(List<PAccessories> pAcce, int max_accessories)
    {
        // 装備しているアクセサリー
        mPAccessoriesList = pAcce;

        // 装備可能なアクセサリー数に合わせて表示
        for (int i = 0; i < MAX_ACCESSORIES_NUM; i++)
        {
            // All three slots are shown and cleared first, so no slot keeps an icon from an
            // earlier call.
            mEquipButtonList[i].gameObject.SetActive(true);
            mEquipButtonList[i].ClearData(true);
        }

        // 装備しているアクセサリーのアイコンを付け替え
        for (int i = 0; i < pAcce.Count; i++)
        {
            // When mEquipNumber is 0, every filled slot stays white. Otherwise only slot
            // mEquipNumber (counted from 1) stays white: a value of 2 greys filled slots 1 and 3.
            mEquipButtonList[i].SetData(pAcce[i]);

            // 装備しているアクセサリーが選択されている場合はそれ以外の色を暗くする
            if (DataManager.Instance.mEquipNumber != 0 && DataManager.Instance.mEquipNumber != (i + 1))
            {
                mEquipButtonList[i].ChangeColor(Color.gray);
            }
            else
            {
                mEquipButtonList[i].ChangeColor(Color.white);
            }
        }

        // 装備可能なアクセサリー数以下の場合ボタンを非表示
        for (int i = 0; i < MAX_ACCESSORIES_NUM; i++)
        {
            // With max_accessories 1, slots 2 and 3 are hidden. pAcce must fit within the three
            // buttons.
            if (i >= max_accessories)
            {
                mEquipButtonList[i].gameObject.SetActive(false);
            }
        }
    }

    public List<PAccessories> GetEquipAccessoriesList()
    {
        return mPAccessoriesList;
    }

}
