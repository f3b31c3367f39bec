/*
 * Draws an on-screen overlay showing used heap memory, graphics memory and a frame rate measured
 * once per second. Update counts frames into FrameRate. OnGUI samples the heap on each call and
 * then lays out the text as a cyan label starting near mid-screen.
 */
using UnityEngine;

//使用メモリを計測表示
public class StatusMonitor : MonoBehaviour
{
    // 使用可能メモリ
    private float MaxMemory;
    // 使用メモリ
    private float UseMemory;

    private int FrameCount = 0;
    private float FrameTime = 0;
    private float FrameRate = 0;

    static StatusMonitor instance;

    /// <summary>
    /// Finds the first StatusMonitor in the scene on first use and caches it; returns null if none
    /// exists.
    /// </summary>
    public static StatusMonitor Instance
    {
        get
        {
            if (instance == null)
            {
                // シーン内のStatusMonitorを取得する
                instance = (StatusMonitor)FindObjectOfType(typeof(StatusMonitor));
            }

            return instance;
        }
    }

    // 起動時
    void Awake()
    {
        // 使用可能メモリ計測
        setMaxMemory();
        // Passing the component keeps its whole GameObject alive across scene loads.
        GameObject.DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        setFrameRate();
    }

    void FixedUpdate()
    {

    }

    void LateUpdate()
    {

    }

    // 使用可能メモリ計測
    public void setMaxMemory()
    {
        // SystemInfo.graphicsMemorySize is already in megabytes, so unlike the heap figure it
        // needs no conversion.
        MaxMemory = SystemInfo.graphicsMemorySize;
    }

    // 使用メモリ計測
    public void setUseMemory()
    {

        // Heap size arrives in bytes; dividing twice by 1024 gives megabytes, e.g. 52428800
        // becomes 50.000.
        UseMemory = (float)UnityEngine.Profiler.usedHeapSize;

        // 単位を「Bytes」から「MB」へ変換
        UseMemory = UseMemory / 1024 / 1024;
    }

	public void setFrameRate()
	{
		FrameTime += Time.deltaTime;
		FrameCount ++;
		
		// Once a second has built up, the frame count becomes the rate; e.g. 60 frames of about
		// 0.0167 s give 60. Any time past the second is dropped when FrameTime resets to 0.
		if(FrameTime >= 1.0f)
		{
			FrameRate = FrameCount;
			FrameCount = 0;
			FrameTime = 0;
		}
	}

    void OnGUI()
    {
        // メモリーの計測
        setUseMemory();

        // 表示文字の設定
        string ShowMessage = string.Empty;
        ShowMessage = ShowMessage + "Memory : " + UseMemory.ToString("0.000") + " (MB)\n";
        ShowMessage = ShowMessage + "MaxMemory : " + MaxMemory.ToString("0.000") + " (MB)\n";
		ShowMessage = ShowMessage + "UpdateFps : " + FrameRate.ToString("0.0") + "\n";

        // 表示
        GUILayout.BeginArea(new Rect(15, Screen.height /2 - 30, Screen.width, Screen.height));
        GUILayout.BeginVertical();
        {
            GUILayout.FlexibleSpace();
            GUI.contentColor = Color.cyan;
            // The label spans the full screen width, starting 15 pixels in from the left edge.
            GUILayout.Label(ShowMessage, GUILayout.Width(Screen.width));
            GUILayout.FlexibleSpace();
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }
}
