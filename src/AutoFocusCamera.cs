/*
 * Keeps a static handle on the camera's transform so that static helpers can pan the camera
 * horizontally toward a selected unit and compute the x thresholds that decide whether a unit lies
 * outside the visible band. Awake stores the transform, so it must run before any static call. The
 * spot getters return 0 while no transform is stored, but ResetPosition, AutoFocus,
 * AutoFocusEnemy, GetLocalPosition and SetLocalPosition read it without a check. Each AutoFocus
 * call covers only a fixed fraction of the remaining distance, so reaching the target takes
 * repeated calls.
 */
using UnityEngine;
using NorveRio;

/// -----------------------------------------------------------------------------------
/// AutoFocusCamera.cs
/// -----------------------------------------------------------------------------------
public class AutoFocusCamera : NHGameObject
{

	private static Camera currentCamera = null;
	private static Transform currentTransform = null;
	private static float offsetX = 0;

	//画面幅
	private static float screen_width = 1136;
	//カメラオフセットX
	private static float enemyOffsetX = 300;
	/// <summary>
	/// Fraction of the remaining gap covered by each AutoFocus call; a camera 100 units from its
	/// goal moves 5 units per call.
	/// </summary>
	private static float lerp_rate = 0.05f;

	void Awake ()
	{
		currentCamera = GetComponent<Camera> ();
		currentTransform = transform;
	}

	//カメラ位置リセット
	public static void ResetPosition ()
	{
		currentTransform.localPosition = Vector3.zero;
	}

	//キャラのステータスウインドウ開いた時にカメラを追いかけさせる
	public static void AutoFocus (GameObject target)
	{
		if (target == null) {
			return;
		}
		Vector3 camPos = currentTransform.transform.localPosition;
		Vector3 pos = target.transform.localPosition;
		// The target x is added to the camera x, and the goal camera x is the negated target x.
		// For example, a target at 200 with the camera at -50 gives 150, which is above 0, so the
		// camera eases toward -200 and lands at -57.5 after one call.
		float pos_left = pos.x + camPos.x;
		float pos_zero = -pos.x;
        
		if (pos_left > 0) {
			currentTransform.localPosition = Vector3.Lerp (currentTransform.localPosition, new Vector3 (pos_zero, camPos.y, camPos.z), lerp_rate);
		}
	}
	
	//敵ステータス用ウインドウ開いた時にカメラを追いかけさせる
	public static void AutoFocusEnemy (GameObject target)
	{
		if (target == null) {
			return;
		}
		Vector3 camPos = currentTransform.transform.localPosition;
		Vector3 pos = target.transform.localPosition;
		float pos_right = pos.x + camPos.x;
		float pos_zero = -pos.x;
		// Mirror of AutoFocus: the camera moves only when the summed x is below 0, so it follows
		// targets on the opposite side.
		if (pos_right < 0) {
			currentTransform.localPosition = Vector3.Lerp (currentTransform.localPosition, new Vector3 (pos_zero, camPos.y, camPos.z), lerp_rate);
		}
	}
	
	//引数のゲームオブジェクトがステータス表示画面から見えるか
	public static bool CheckOutOfCamera (GameObject target)
	{
		// True when the target lies left of the character threshold; as the threshold falls toward
		// BATTLE_LEFT_LIMIT, fewer units count as outside.
		if (target.transform.localPosition.x < GetCharaSpotX ()) {
			return true;
		}
		return false;
	}
	
	//敵見えてるか(キャラ用)
	public static bool CheckOutOfCameraEnemy (GameObject target)
	{
		if (target.transform.localPosition.x > GetOtherSpotX (false)) {
			return true;
		}
        
		return false;
	}
	
    //キャラ用ステータス詳細可能スポットXの取得
	public static float GetCharaSpotX ()
	{
		if (currentTransform == null) {
			return 0;
		}
		float size = screen_width / 2;
		float length = 0;
		if (currentTransform.localPosition.x > 0) {
			// Both branches give -|x| - half the screen width. With the camera at 100 or at -100,
			// the result is -668 on a 1136 wide screen, before the lower clamp to
			// Define.BATTLE_LEFT_LIMIT.
			length = -currentTransform.localPosition.x - size;
		} else {
			length = Mathf.Abs (currentTransform.localPosition.x) - size;
		}
		//カメラの真ん中からの距離
		if (length < Define.BATTLE_LEFT_LIMIT) {
			length = Define.BATTLE_LEFT_LIMIT;
		}
		return length;
	}
	
	//敵用ステータス詳細可能ずっと
	public static float GetEnemySpotX (bool isInit)
	{
		if (currentTransform == null) {
			return 0;
		}
		float size = screen_width / 2;
        
		//カメラの真ん中からの距離
		float len = Mathf.Abs (currentTransform.localPosition.x) + size;
        
		//初回はオフセットの分だけ敵位置をずらす
		if (isInit) {
			len += enemyOffsetX;
		}
        
		int right = Define.BATTLE_RIGHT_LIMIT + (int)size;
		if (len > right) {
			len = right;
		}
		return len;
	}
	
	//敵用ステータス詳細可能ずっと
	public static float GetOtherSpotX (bool isInit)
	{
		if (currentTransform == null) {
			return 0;
		}
		float size = screen_width / 2;
        
		//カメラの真ん中からの距離
		float len = Mathf.Abs (currentTransform.localPosition.x) + size;
        
		//初回はオフセットの分だけ敵位置をずらす
		if (isInit) {
			len += enemyOffsetX;
		}
        
		// Same as GetEnemySpotX, except the cap uses the literal 568, which equals screen_width /
		// 2 only while screen_width stays 1136.
		int right = Define.BATTLE_RIGHT_LIMIT + 568;
		if (len > right) {
			len = right;
		}
		return len;
	}
	
	//カメラのアタッチされたオブジェクトの座標を取得する
	public static Vector3 GetLocalPosition ()
	{
		return currentTransform.localPosition;
	}
	
    //カメラのX位置
	public static void SetLocalPosition (float x)
	{
		Vector3 pos = currentTransform.localPosition;
		// Replaces only x and keeps the current y and z.
		currentTransform.localPosition = new Vector3 (x, pos.y, pos.z);
	}
}
