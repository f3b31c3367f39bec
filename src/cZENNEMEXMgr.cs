/*
 * Keeps one persistent object that looks up three sibling components on start, prepares the
 * component in m_CBS, and forwards show and timeout requests to it behind null checks. The static
 * IsCreateObj flag makes every later copy destroy itself in Start, so only the first instance
 * survives scene loads.
 */
using UnityEngine;

/// <summary>
/// チャートブーストなどの初期化・GAnalysis用のマネージャ
/// </summary>
public class cZENNEMEXMgr : MonoBehaviour {

	private ChartBoostScript m_CBS;
	public ChartBoostScript GetCBS { get { return m_CBS; } }

	private TapjoyApp m_Tapjoy;
	public TapjoyApp GetTapjoy { get { return m_Tapjoy; } }

	private GAnalysis m_GAna;
	public GAnalysis GetGAna { get { return m_GAna; } }

    /// <summary>
    /// Static, and nothing in this class resets it, so once it is set every later instance is
    /// destroyed.
    /// </summary>
    public static bool IsCreateObj = false;

	// Use this for initialization
	public void Start () {
        if (IsCreateObj)
        {
            Destroy(this.gameObject);
            return;
        }

        IsCreateObj = true;

		DontDestroyOnLoad(this.gameObject);

		if( m_Tapjoy == null )
		{
			m_Tapjoy = gameObject.GetComponent<TapjoyApp>();
			if( m_Tapjoy == null ) Debug.LogError("m_Tapjoy Null!!");
		}

		if( m_GAna == null )
		{
			m_GAna = gameObject.GetComponent<GAnalysis>();
			if( m_GAna == null ) Debug.LogError("m_GAna Null!!");
		}

		if( m_CBS == null )
		{
			m_CBS = gameObject.GetComponent<ChartBoostScript>();
            if (m_CBS == null)
            {
                Debug.LogError("ChartBoostScript Null!!");
            }
		}
        // Runs after the lookup, so a missing component only logs and skips creation and caching.
        if (m_CBS != null)
        {
            m_CBS.ChartCreate();

            m_CBS.CacheInterstitialChartBoost();
        }

	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// チャートブーストのメインメニュー表示を呼び出す
	/// </summary>
	public void ShowChartBoost()
	{
		if( m_CBS == null ) {
			Debug.LogError("ChartBoostScript Null!!");
			return;
		}

		// チャートブーストメインメニュー表示
		m_CBS.ShowChartBoostMainMenu();
	}

	public bool ShowMoreApps(TitleTopAction p)
	{
		if( m_CBS == null ) {
			Debug.LogError("ChartBoostScript Null!!");
			return false;
		}

		return m_CBS.ShowChartBoostMoreApp(p);
	}

	/// <summary>
	/// Returns 0 when m_CBS is absent, and otherwise its GetTimeOut value.
	/// </summary>
	public float GetCBS_Time()
	{
		if( m_CBS == null ) {
			Debug.LogError("ChartBoostScript Null!!");
			return 0.0f;
		}
		
		return m_CBS.GetTimeOut;
	}
}
