/*
 * Logs the object's name, then calls every subscriber of onClickListener. With no subscribers,
 * only the log happens.
 */
using UnityEngine;
using NorveRio;

public class BaseButtton : NHGameObject
{
    public delegate void OnClickListener();
    public event OnClickListener onClickListener;

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnClickBaseButton()
    {
        Debug.Log(gameObject.name + " onClickListener");
        if (this.onClickListener != null)
        {
            this.onClickListener();
        }
    }
}
