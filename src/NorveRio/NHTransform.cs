/*
 * Transform utilities that act on whichever GameObject is passed in, not on the component's own
 * object. Position helpers use local or world space by isLocal, which defaults to local. The
 * rotation adders work on local Euler angles, while SetRotation and ResetRotation write world
 * rotation. The scale helpers write localScale. NHGameObject's creation helpers rely on SetParent
 * and SetPosition.
 */
using UnityEngine;

namespace NorveRio{
	public class NHTransform:MonoBehaviour{
		
		public NHTransform () {}

		// 座標をセットする
		public void AddPositionX(GameObject obj, float x, bool isLocal = true){
			// Vector3 is a struct, so a single axis of a transform's position can't be assigned
			// directly. The code reads the whole vector, changes one axis and writes it back.
			Vector3 v = new Vector3 ();
			if (isLocal) {
				v = obj.transform.localPosition;
				obj.transform.localPosition =  new Vector3(v.x + x, v.y, v.z);
			} else {
				v = obj.transform.position;
				obj.transform.position = new Vector3(v.x + x, v.y, v.z);
			}
		}
		
		//　座標をセットする
		public void AddPositionY(GameObject obj, float y, bool isLocal = true){
			Vector3 v = new Vector3 ();
			if (isLocal) {
				v = obj.transform.localPosition;
				obj.transform.localPosition = new Vector3(v.x, v.y +y, v.z);
			} else {
				v = obj.transform.position;
				obj.transform.position = new Vector3(v.x, v.y +y, v.z);
			}
		}
		
		//　座標をセットする
		public void AddPositionZ(GameObject obj, float z, bool isLocal = true){
			Vector3 v = new Vector3 ();
			if (isLocal) {
				v = obj.transform.localPosition;
				obj.transform.localPosition = new Vector3(v.x, v.y, v.z + z);
			} else {
				v = obj.transform.position;
				obj.transform.position = new Vector3(v.x, v.y, v.z + z);
			}
		}


		//　座標をセットする
		public void SetPosition(GameObject obj, float x, float y, float z, bool isLocal = true){
			if (isLocal) {
				obj.transform.localPosition = new Vector3(x, y, z);
			} else {
				obj.transform.position = new Vector3(x, y, z);
			}
		}
		
		//　回転率をセットする
		public void AddRotateX(GameObject obj, float x){
			// Adds degrees to the Euler angles Unity reports, which it returns normalised to
			// 0-360.
			float tx = obj.transform.localEulerAngles.x + x;
			float ty = obj.transform.localEulerAngles.y;
			float tz = obj.transform.localEulerAngles.z;
			obj.transform.localEulerAngles = new Vector3(tx,ty,tz);
		}
		
		//　回転率をセットする
		public void AddRotateY(GameObject obj, float y){
			float tx = obj.transform.localEulerAngles.x;
			float ty = obj.transform.localEulerAngles.y + y;
			float tz = obj.transform.localEulerAngles.z;
			obj.transform.localEulerAngles = new Vector3(tx,ty,tz);
		}
		
		//　回転率をセットする
		public void AddRotateZ(GameObject obj, float z){
			
			float tx = obj.transform.localEulerAngles.x;
			float ty = obj.transform.localEulerAngles.y;
			float tz = obj.transform.localEulerAngles.z + z;
			obj.transform.localEulerAngles = new Vector3(tx,ty,tz);
			
		}
		
		//　回転率をセットする
		public void SetRotation(GameObject obj, float x, float y, float z){
			// Sets world rotation, not local.
			obj.transform.rotation = Quaternion.Euler(x,y, z);
		}
		
		//　回転率をゼロにする
		public void ResetRotation(GameObject obj){
			// Copying the parent's world rotation makes the local rotation identity. With no
			// parent, transform.parent is null and this line throws.
			obj.transform.rotation = obj.transform.parent.rotation;
		}
		
		//　大きさをセットする
		public void SetScale(GameObject obj, float x, float y, float z){
			obj.transform.localScale = new Vector3(x,y,z);
		}
		
		//　大きさをセットする
		public void SetScaling(GameObject obj, float rate){
			// Only x and y are scaled; z is kept. For example, (2, 2, 1) with rate 0.5 becomes (1,
			// 1, 1).
			float x = obj.transform.localScale.x * rate;
			float y = obj.transform.localScale.y * rate;
			float z = obj.transform.localScale.z;
			obj.transform.localScale = new Vector3(x,y,z);
		}
		
		
		//　Transformをセットする
		public void SetTransform(GameObject obj, Transform t, bool isLocal){
			if (isLocal) {
				obj.transform.localPosition = t.localPosition;
			} else {
				obj.transform.position = t.position;
			}
			// Rotation (in world space) and localScale are copied whatever isLocal says.
			obj.transform.rotation =t.rotation;
			obj.transform.localScale =t.localScale;
		}
		
		public GameObject FindChildTransform( GameObject parentObj, string name ){
			// FindChild searches direct children by name, or by a "/"-separated path, and gives
			// null when nothing matches.
			Transform t = parentObj.transform.FindChild(name);
			if(t != null){
				return t.gameObject;
			} else {
				return null;
			}
		}
		
		//　親子付けしてポジション微調整
		public void SetParent(GameObject childObj, GameObject parentObj){
			Transform t = childObj.transform;
			// Saves the local values before reparenting, because assigning transform.parent keeps
			// the world position and adjusts the local values. Restoring them keeps the old local
			// offset relative to the new parent. For example, a root child at (5, 0, 0) under a
			// parent at (100, 0, 0) ends at world x 105.
			Vector3 pos = GetPosition(t, true);
			Vector3 scale = GetScale(t);

			childObj.transform.parent = parentObj.transform;
			childObj.transform.localPosition =new Vector3(pos.x, pos.y, pos.z);
			childObj.transform.localScale = new Vector3(scale.x, scale.y, scale.z);
		}

		public Vector3 GetPosition(Transform t, bool isLocal){
			if(isLocal){
				return new Vector3(t.localPosition.x, t.localPosition.y, t.localPosition.z);
			}else{
				return new Vector3(t.position.x, t.position.y, t.position.z);
			}
		}
		
		public Vector3 GetScale(Transform t){
			return new Vector3(t.localScale.x, t.localScale.y, t.localScale.z);
		}
	}
}
