/*
 * Static helpers for cloning game objects, setting layers down a hierarchy, and turning 2D
 * directions into z-axis rotations or unit vectors.
 */
using UnityEngine;

public class GameObjectUtilities : MonoBehaviour {
 	public static GameObject SpawnClone( GameObject obj ) {
		GameObject clone = GameObject.Instantiate(obj) as GameObject;
		clone.transform.position = obj.transform.position;
		// lossyScale is the world scale, so the clone, created without a parent, keeps the size of
		// an object that was scaled through its parents.
		clone.transform.localScale = obj.transform.lossyScale;
		return clone;
	}
 	/// <summary>
 	/// Recursive calls pass changeChildrenOnly as false, so every descendant at any depth gets the
 	/// layer while the root may keep its own; with changeChild false and changeChildrenOnly true
 	/// nothing changes.
 	/// </summary>
 	public static void SetSortingLayer( GameObject obj, int layer, bool changeChild = true, bool changeChildrenOnly = false ) {
		if(!changeChildrenOnly){
			obj.layer = layer;
		}
		if(changeChild){
			foreach(Transform child in obj.transform){
				SetSortingLayer(child.gameObject, layer, changeChild, false);
			}
		}
	}
	public static void RotateObjectToward(Transform obj, Transform from, Transform to){
		var lookDirection = to.position - from.position;
		// Atan2 gives the direction's angle in degrees from +x, so direction (0,1) gives 90 and
		// the object's local x axis then points up.
		float rotAngle = Mathf.Atan2(lookDirection.y, lookDirection.x)  * Mathf.Rad2Deg;
		obj.rotation = Quaternion.AngleAxis(rotAngle, Vector3.forward);
	}
	public static void RotateObjectToward(Transform obj, Vector2 dir){
		float rotAngle = Mathf.Atan2(dir.y, dir.x)  * Mathf.Rad2Deg;
		obj.rotation = Quaternion.AngleAxis(rotAngle, Vector3.forward);
	}
	public static Vector2 GetNormalizedVector(Vector2 from,Vector2 to){
		Vector2 movementVector = to - from;
		float angle = Mathf.Atan2(movementVector.y, movementVector.x)  * Mathf.Rad2Deg;
		float sin, cos;
		// Re-measures the angle clockwise from +y so (sin, cos) rebuilds the unit direction:
		// to-from = (3,4) gives (0.6, 0.8), and a zero-length difference gives (1, 0).
		float angInRad = (-angle + 90) * (Mathf.PI / 180);
		sin = Mathf.Sin(angInRad);
		cos = Mathf.Cos(angInRad);
		Vector2 norVector = new Vector2(sin,cos); 
		return norVector;
	}
	public static Vector2 GetNormalizedVector(Vector3 from,Vector3 to){
		return GetNormalizedVector( new Vector2(from.x,from.y), new Vector2(to.x,to.y));
	}
	public static Vector2 GetNormalizedVector(Vector3 eulerAngle){
		float sin, cos;
		// Reads z as a rotation like the one RotateObjectToward sets and returns the unit vector
		// of the local x axis: z = 0 gives (1,0), z = 90 gives (0,1).
		float angInRad = (-eulerAngle.z + 90) * (Mathf.PI / 180);
		sin = Mathf.Sin(angInRad);
		cos = Mathf.Cos(angInRad);
		Vector2 norVector = new Vector2(sin,cos); 
		return norVector;
	}
}
