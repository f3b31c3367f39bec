using UnityEngine;
using NorveRio;

/// <summary>
/// 合計攻撃力・HP
/// </summary>
public class TotalAtkHpEntity : NHGameObject {

    public UILabel totalAtkLabel;
    public UILabel totalHpLabel;

	// 初期化
	void Start () {
	
	}

	// フレーム
	void Update () {
	
	}

    /// <summary>
    /// ステータスを更新する
    /// </summary>
    /// <param name="atk"></param>
    /// <param name="hp"></param>
    public void SetStatus(int atk, int hp) {
        // Values are shown as plain integers with no separators.
        totalAtkLabel.text = atk.ToString();
        totalHpLabel.text = hp.ToString();
    }
}
