using UnityEngine;

/// <summary>
/// Camera scroll and zoom view of the quest map. The centre is the map point the camera looks at,
/// the view size the camera's zoom (1 = the UI root's size); the map moves by the clamped centre.
/// </summary>
public class cScrollView : MonoBehaviour
{
	private float viewW;
	private float viewH;
	private float maxW;
	private float maxH;

	private Vector3 centerPos = Vector3.zero;
	private Vector3 centerFrom;
	private Vector3 centerTo;
	private float centerTime = 0;
	private float centerTimer = 0;

	private float viewSize = 1;
	private float sizeFrom = 1;
	private float sizeTo = 1;
	private float sizeTime = 0;
	private float sizeTimer = 0;

	public void Create(float viewW, float viewH, float maxW, float maxH)
	{
		this.viewW = viewW;
		this.viewH = viewH;
		ChangeMaxSize(maxW, maxH);
	}

	public void ChangeMaxSize(float w, float h)
	{
		maxW = w;
		maxH = h;
	}

	public Vector3 GetCenterPos()
	{
		return centerPos;
	}

	public void SetCenterPos(Vector3 p)
	{
		SetCenterPos(p, 0);
	}

	//time秒かけて中心を移動(0で即時)
	public void SetCenterPos(Vector3 p, float time)
	{
		centerFrom = centerPos;
		centerTo = p;
		centerTime = time;
		centerTimer = 0;
		if (time <= 0) {
			centerPos = p;
		}
	}

	//time秒かけてズーム
	public void ChangeViewSize(float size, float time)
	{
		sizeFrom = viewSize;
		sizeTo = size;
		sizeTime = time;
		sizeTimer = 0;
	}

	public float GetViewSize()
	{
		return viewSize;
	}

	/// <summary>
	/// Advances the zoom and the centre move by one frame; true while either changed.
	/// </summary>
	public bool UpdateViewSize()
	{
		bool isChange = false;
		if (viewSize != sizeTo) {
			sizeTimer += Time.deltaTime;
			viewSize = sizeTimer >= sizeTime ? sizeTo : sizeFrom + (sizeTo - sizeFrom) * sizeTimer / sizeTime;
			isChange = true;
		}
		if (centerPos != centerTo && centerTime > 0) {
			centerTimer += Time.deltaTime;
			centerPos = centerTimer >= centerTime ? centerTo : Vector3.Lerp(centerFrom, centerTo, centerTimer / centerTime);
			isChange = true;
		}
		return isChange;
	}

	/// <summary>
	/// The map's local position for the centre, kept so that the view never leaves the map.
	/// </summary>
	public Vector3 MathCullingPos()
	{
		float limitX = System.Math.Max(0, (maxW - viewW * viewSize) / 2);
		float limitY = System.Math.Max(0, (maxH - viewH * viewSize) / 2);
		centerPos.x = System.Math.Clamp(centerPos.x, -limitX, limitX);
		centerPos.y = System.Math.Clamp(centerPos.y, -limitY, limitY);
		return new Vector3(-centerPos.x, -centerPos.y, 0);
	}
}
