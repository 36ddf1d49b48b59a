/*
 * Each enable cancels leftover tweens, grows the spiral from zero to double size in 0.3 seconds
 * and spins the object forever; hiding shrinks the spiral over 0.6 seconds, then returns the
 * object to the pool.
 */
using UnityEngine;

public class Blackhole : MonoBehaviour {
	public GameObject spiral;
	void OnEnable()
	{	
		LeanTween.cancel(spiral);
		LeanTween.cancel(gameObject);
		spiral.transform.localScale = new Vector3(0,0,1);
		LeanTween.scale(spiral, Vector3.one * 2.0f, 0.3f).setEase(LeanTweenType.easeInOutSine);

		LeanTween.rotateAround (gameObject, Vector3.forward, 360, 1f).setRepeat(-1);
	}

	public void HideBlackHole()
	{
		LeanTween.scale(spiral, new Vector3(0,0,1), 0.6f).setEase(LeanTweenType.easeInOutSine).setOnComplete ( () => {
			ObjectManager.Instance.ReturnBundleEffect(gameObject);
		});
	}
}
