/*
 * Lets a tester edit lane x positions. Start copies Lane's list into the input fields. The OK
 * button parses each field back into the same list by index, passes the list to Lane.SetPosList
 * and destroys this object. The list needs at least as many entries as there are inputs.
 */
using UnityEngine;
using System.Collections.Generic;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// LaneDebugEntity.cs
/// -----------------------------------------------------------------------------------
public class LaneDebugEntity : NHGameObject
{
    public List<UIInput> laneInputs;

    public UIButton okButton = null;
    private List<float> posXList = null;

    private void Start()
    {
        posXList = Lane.GetLanePosXList();

        for (int i = 0; i < laneInputs.Count; i++) {
            laneInputs[i].value = posXList[i].ToString();
        }

        okButton.onClickListener += delegate(GameObject obj) {
            for (int i = 0; i < laneInputs.Count; i++) {
                // float.Parse throws on text that is not a number, which ends the handler before
                // SetPosList and before the object is destroyed.
                posXList[i] = float.Parse(laneInputs[i].value);
            }
            Lane.SetPosList(posXList);

            //自ら削除する
            Destroy(gameObject);
        };
    }

    #region Updateメソッド

    //毎フレーム呼ばれる
    void Update()
    {

    }
    #endregion
}
