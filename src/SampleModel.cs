using UnityEngine;
using NorveRio;

/// <summary>
/// Sample用ModelClass
/// </summary>
public class SampleModel : NHGameObject
{

    //Clickした数
    private int clickCount;
    //表示用ラベル
    public UILabel label;
    // Use this for initialization
    void Start()
    {
        UpdateLabel();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The label is not refreshed here; UpdateLabel must be called after counting.
    /// </summary>
    public void AddClickCount()
    {
        clickCount++;
    }

    public void UpdateLabel()
    {
        label.text = "Click " + clickCount;
    }



}
