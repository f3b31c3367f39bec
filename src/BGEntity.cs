/*
 * Drives a side-scrolling background made of sky and ground sprite tiles, each 1600 by 640. Init
 * loads the textures for a stage and difficulty into every tile. SetBGLoop and SetSkyLoop then
 * recycle tiles: the tile farthest from the tracked position jumps three widths to the other side,
 * which assumes three tiles per list. Both index lookups re-sort their list by x in place, so
 * after a lookup indices 0, 1 and 2 mean left, middle and right. CheckCameraLimit clamps the
 * camera x between a computed left limit and zero.
 */
using NorveRio;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BGEntity : NHGameObject
{

	//-------------------------------------------------
	// Member
	//-------------------------------------------------
  public List<GameObject> skyList = new List<GameObject>();
  public List<GameObject> bgList = new List<GameObject>();
  private int bg_width = 1600;
  private int bg_height = 640;
  private UIRoot uiRoot;
	//-------------------------------------------------
	// Initialize
	//-------------------------------------------------
	public BGEntity()
	{
	}

  public void Init(int m_stage_id, int difftype) {
    UIRoot root = GameObject.Find("UI Root").GetComponent<UIRoot>();
    var bgName = "bg_" + m_stage_id.ToString() +"_"+ difftype.ToString();
    foreach(var obj in skyList) {
      obj.GetComponent<SpriteRenderer>().sprite =
        ResourcesLoader.Load2DSprite(bgName, "sky", bg_width, bg_height);
    }

    foreach(var obj in bgList) {
      obj.GetComponent<SpriteRenderer>().sprite = ResourcesLoader.Load2DSprite(bgName, "ground", bg_width, bg_height);
    }
  }

  #region ground
  /// <summary>
  /// Example: with tiles at -1600, 0 and 1600 and the target at -1700, the lookup gives index 0, so
  /// the tile at 1600 jumps to -3200.
  /// </summary>
  public void SetBGLoop(GameObject target) {
    var index = GetInTarGetBGIndex(target);
    if (index == 0) {
      AddPositionX(bgList[2], -bg_width * 3, true);
    } else if (index == 2) {
      AddPositionX(bgList[0], bg_width * 3, true);
    }
  }

  private int GetInTarGetBGIndex(GameObject target) {
    if (target == null) {
      return -1;
    }
    // Reassigning the sorted list is what lets SetBGLoop treat bgList[0] and bgList[2] as the
    // leftmost and rightmost tiles. Tile bounds are inclusive, and -1 means no tile covers the
    // target.
    var bgListIL = bgList.OrderBy(s => s.transform.localPosition.x);
    bgList = bgListIL.ToList();

    for (var i = 0; i < bgList.Count; i++) {
      var posBgX = bgList[i].transform.localPosition.x;
      var posTargetX = target.transform.localPosition.x;
      var minBgX = posBgX - bg_width / 2;
      var maxBgX = posBgX + bg_width / 2;
      if (minBgX <= posTargetX && maxBgX >= posTargetX) {
        return i;
      }
    }
    return -1;
  }
  #endregion
  
  #region sky
  private int GetInTarGetSkyIndex(Vector3 pos) {
    var skyListIL = skyList.OrderBy(s => s.transform.localPosition.x);
    skyList = skyListIL.ToList();

    for (var i = 0; i < skyList.Count; i++) {
      var posSkyX = skyList[i].transform.localPosition.x;
      var posTargetX = pos.x;
      var minSkyX = posSkyX - bg_width / 2;
      var maxSkyX = posSkyX + bg_width / 2;
      if (minSkyX <= posTargetX && maxSkyX >= posTargetX) {
        return i;
      }
    }
    return -1;
  }

  public void ResetPos() {
    SetPosition(skyList[0], -bg_width, 0, 0, true);
    SetPosition(skyList[1], 0, 0, 0, true);
    SetPosition(skyList[2], bg_width, 0, 0, true);
  }

  /// <summary>
  /// Tile 0 moves by half of x, and tiles 1 and 2 sit one width to its left and right. After this
  /// call the list order no longer matches x order until the next lookup re-sorts it.
  /// </summary>
  public void SetSky(float x) {
    SetPosition(skyList[0], x / 2, 0, 0, true);
    SetPosition(skyList[1], skyList[0].transform.localPosition.x - bg_width, 0, 0, true);
    SetPosition(skyList[2], skyList[0].transform.localPosition.x + bg_width, 0, 0, true);
  }

  public void SetSkyLoop(Vector3 pos) {
    // The x is negated before the lookup, so the sky tiles are matched against the mirrored
    // position.
    var p = new Vector3(-pos.x, pos.y, pos.z);
    var index = GetInTarGetSkyIndex(p);
    if (index == 0) {
      AddPositionX(skyList[2], -bg_width * 3, true);
    } else if (index == 2) {
      AddPositionX(skyList[0], bg_width * 3, true);
    }
  }
  
  #endregion

  public int CheckCameraLimit(Vector3 cameraPos) {
    if (uiRoot == null) {
      uiRoot = GameObject.Find("UI Root").GetComponent<UIRoot>();
    }

    // Example: a manualWidth of 1136 gives diff 464 and limit 3664. An x below -3664 snaps there
    // and returns 1, an x above 0 snaps to 0 and returns 2, and any other x returns 0.
    float diff = bg_width - uiRoot.manualWidth;
    var limit = bg_width * 2 + diff;

    if (cameraPos.x < -limit) {
      AutoFocusCamera.SetLocalPosition(-limit);
      return 1;
    }

    float max = 0;
    if (cameraPos.x > max) {
      AutoFocusCamera.SetLocalPosition(max);
      return 2;
    }

    return 0;
  }
}
