/*
 * Shows one accessory as a list cell and marks whether a given character can pick it. SetData
 * fills every label and icon from a PAccessories and keeps both objects. UpdateSelect later
 * toggles only the selection highlight, so SetData must run first for the cell to show anything.
 * The button is disabled and a mask shown whenever the character's attr differs from the
 * accessory's reqAttr.
 */
using NorveRio;
using UnityEngine;
using MarchingBytes;

public class AccessoriesIconButton : NHGameObject {
    public UIButton button;
    public UI2DSprite mItem2DSprite;
    public UILabel mNameLabel;
    public UILabel mDetailLabel;
    public UILabel mLvLabel;
    public UISprite mIconEquipStatusSprite;
    public GameObject mIconChara;
    public GameObject mNoEquipMask;
    public UISprite mIconCharaBgSprite;
    public UISprite mIconCharaFrameSprite;
    public UI2DSprite mIconChara2DSprite;
    public UISprite mIconSelectedSprite;

    public PAccessories mPAccessories;
    private PChara pChara;

    public void SetData(PAccessories pAccessories, PChara pChara)
    {
        this.mPAccessories = pAccessories;
        this.pChara = pChara;
        mNameLabel.text = pAccessories.name;
        mDetailLabel.text =
            Define.ACCESSORIES_KIND_STR[pAccessories.kind] +
            Define.ACCESSORIES_RARE_STR[pAccessories.mRareId];
        mLvLabel.text = "Lv" + pAccessories.level;
        // The id is zero-padded to three digits, so id 7 loads "accessories_007" from the
        // small_icon set.
        var spriteName = "accessories_" + pAccessories.mAccessoriesId.ToString("D3");
        mItem2DSprite.enabled = true;
        mItem2DSprite.sprite2D = ResourcesLoader.Load2DSprite(
            spriteName, "small_icon", mItem2DSprite.width, mItem2DSprite.height);

        // There are three display cases: equipped by this character, unequipped (equipTCharaId 0),
        // or equipped by another character. The last case swaps the status sprite for that
        // character's icon.
        if (this.pChara.id == mPAccessories.equipTCharaId) {
            mIconEquipStatusSprite.gameObject.SetActive(true);
            mIconChara.SetActive(false);
            mIconEquipStatusSprite.spriteName = Localization.Get("unit_equip_true");
        } else if (mPAccessories.equipTCharaId == 0) {
            mIconEquipStatusSprite.gameObject.SetActive(true);
            mIconChara.SetActive(false);
            mIconEquipStatusSprite.spriteName = Localization.Get("unit_equip_false");
        } else {

            mIconEquipStatusSprite.gameObject.SetActive(false);
            mIconChara.SetActive(true);
            // equipMCharaId is padded to four digits, so 12 gives "chara_0012". The background and
            // frame sprites are picked by the accessory's reqAttr.
            var name = "chara_" + pAccessories.equipMCharaId.ToString("D4");
            mIconChara2DSprite.enabled = true;
            mIconChara2DSprite.sprite2D = ResourcesLoader.Load2DSprite(
                name, "battle_icon", mIconChara2DSprite.width, mIconChara2DSprite.height);

            mIconCharaBgSprite.spriteName = "equip_bg_" + pAccessories.reqAttr;
            mIconCharaFrameSprite.spriteName = "equip_frame_" + pAccessories.reqAttr;
        }
        // Every refresh clears the highlight, and UpdateSelect sets it again when needed.
        mIconSelectedSprite.gameObject.SetActive(false);
        var attrFlg = pChara.attr == pAccessories.reqAttr;
        mNoEquipMask.SetActive(!attrFlg);
        button.enabled = attrFlg;
    }

    public void UpdateSelect(bool equipFlg)
    {
        mIconSelectedSprite.gameObject.SetActive(equipFlg);
    }
}
