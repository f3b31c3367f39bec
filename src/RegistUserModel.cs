using UnityEngine;
using NorveRio;

/// <summary>
/// RegistUser用ModelClass
/// </summary>
public class RegistUserModel : NHGameObject
{
    //名前を打ち込むフィールド
    public UIInput nameUIInput;

    //PlayerNameを表示するフィールド
    public UILabel nameUILabel;

    // Use this for initialization
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public bool CheckInputLength()
    {
        // Whitespace counts as input, so a name of only spaces passes.
        if (nameUIInput.value.Length > 0)
        {
            return true;
        }

        return false;
    }
}
