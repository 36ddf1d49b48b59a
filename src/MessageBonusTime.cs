/*
 * Pops the message in with an elastic scale-up, holds it for 0.5 s, then scales it out and hides
 * it. Activate returns 2.5 s, the sum of the 1 + 0.5 + 1 s phases.
 */
using UnityEngine;

public class MessageBonusTime : MonoBehaviour, IGameMessage
{
	public float Activate()
	{
		base.gameObject.SetActive(true);
		LeanTween.scale(base.gameObject, Vector3.one, 1f).setEase(LeanTweenType.easeOutElastic).setOnComplete((System.Action)delegate
		{
			LeanTween.delayedCall(0.5f, delegate
			{
				LeanTween.scale(base.gameObject, new Vector3(0f, 0f, 1f), 1f).setEase(LeanTweenType.easeInElastic).setOnComplete((System.Action)delegate
				{
					base.gameObject.SetActive(false);
				});
			});
		});
		return 2.5f;
	}
}
