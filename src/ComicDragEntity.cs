/*
 * Turns horizontal drags into at most one left or right flick event per drag. The first OnDrag
 * delta whose x reaches 15 units in either direction fires the matching event. Later deltas are
 * ignored until OnDragStart clears the flag. Events without subscribers are skipped.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// ComicDragEntity.cs
/// -----------------------------------------------------------------------------------
public class ComicDragEntity : NHGameObject
{
    private enum FlickState { LEFT, RIGHT }

    public delegate void OnLeftFlickListener();
    public delegate void OnRightFlickListener();

    public event OnLeftFlickListener onLeftFlickListener;
    public event OnRightFlickListener onRightFlickListener;

    private bool flickedFlg;
    /// <summary>
    /// Compared with each single OnDrag delta, not with the accumulated distance, so a slow drag
    /// made of small deltas never fires.
    /// </summary>
    private int flickLimit;

    private void SendFlickListener(FlickState state) {
        if (state == FlickState.LEFT && onLeftFlickListener != null) {
            onLeftFlickListener();
        }
        else if (state == FlickState.RIGHT && onRightFlickListener != null) {
            onRightFlickListener();
        }
    }

    void Start() {
        flickLimit = 15;
        flickedFlg = false;
    }

    void OnPress(bool isDown) {
    }

    void OnClick() {
    }

    void OnDoubleClick() {
    }

    void OnDragStart() {
        flickedFlg = false;
    }

    void OnDrag(Vector2 delta) {
        if (flickedFlg == false) {
            // Left is checked first; a delta x of -20 fires left, while -10 fires nothing.
            if (delta.x <= -flickLimit) {
                SendFlickListener(FlickState.LEFT);
                flickedFlg = true;
            }
            else if (delta.x >= flickLimit) {
                SendFlickListener(FlickState.RIGHT);
                flickedFlg = true;
            }
        }
    }

    void OnDragOver(GameObject draggedObject) {
    }

    void OnDragOut(GameObject draggedObject) {
    }

    void OnDragEnd() {
    }
}
