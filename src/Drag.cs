using UnityEngine;

/// <summary>
/// Receives NGUI's OnDrag message and passes it on.
/// </summary>
public class Drag : MonoBehaviour
{
    public delegate void DragListener(object obj = null);
    public DragListener dragListener;

    /// <summary>
    /// Called when a drag event occurs.
    /// </summary>

    void OnDrag(object obj)
    {
        if (dragListener != null)
        {
            dragListener(obj);
        }
    }
}
