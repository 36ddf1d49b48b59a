/*
 * Each enable cancels tweens on the target and rotates it by amount degrees around the chosen axis
 * over time seconds, repeated repeatTimes times.
 */
using UnityEngine;

public class LeanRotator : MonoBehaviour {
	public GameObject rotateObject;
	public RotateVector rotateVector;
	public enum RotateVector{BACK, FORWARD, UP, DOWN, LEFT, RIGHT};
	public float amount;
	public float time;
	public int repeatTimes;
	
	void OnEnable()
	{		
		LeanTween.cancel(rotateObject);
		LeanTween.rotateAround (rotateObject, GetRotateVector(rotateVector), amount, time).setRepeat(repeatTimes);
	}
	
	/// <summary>
	/// Maps the enum to a unit axis; an unlisted value yields a zero vector.
	/// </summary>
	private Vector3 GetRotateVector(RotateVector rV)
	{
		switch (rV) 
		{
		case RotateVector.BACK:
			return Vector3.back;
		case RotateVector.FORWARD:
			return Vector3.forward;
		case RotateVector.UP:
			return Vector3.up;
		case RotateVector.DOWN:
			return Vector3.down;
		case RotateVector.LEFT:
			return Vector3.left;
		case RotateVector.RIGHT:
			return Vector3.right;
		default:
			return Vector3.zero;;
		}
	}
}
