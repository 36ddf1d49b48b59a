/*
 * Each enable resets the target to unit scale, then ping-pongs its x and y scale toward rate.
 */
using UnityEngine;

public class LeanShrink : MonoBehaviour {
	public GameObject shrinkObject;
	public float rate;
	public float time;
	public int repeatTimes;
	
	void OnEnable()
	{		
		LeanTween.cancel(shrinkObject);
		shrinkObject.transform.localScale = Vector3.one;;
		LeanTween.scale (shrinkObject, new Vector3(rate, rate, 1), time).setLoopPingPong().setRepeat(repeatTimes);
	}
}
