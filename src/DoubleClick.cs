/*
 * Passes OnDoubleClick's argument on to doubleClickListener when one is assigned, and does nothing
 * otherwise.
 */
using UnityEngine;

public class DoubleClick : MonoBehaviour
{
    public delegate void DoubleClickListener(object obj);
    public DoubleClickListener doubleClickListener;

    void OnDoubleClick(object obj)
    {
        if (doubleClickListener != null)
        {
            doubleClickListener(obj);
        }
    }
}
