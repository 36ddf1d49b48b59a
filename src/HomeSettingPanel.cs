/*
 * Toggles a settings panel by scaling its background between zero and full size over speed
 * seconds. isAnimating ignores toggles until the current scale finishes, and isShowing records the
 * direction of the last toggle.
 */
using System;
using UnityEngine;

public class HomeSettingPanel : MonoBehaviour
{
	public GameObject background;

	public bool isAnimating;

	public bool isShowing;

	public float speed = 0.5f;

	public void ToggleSetting()
	{
		if (!isAnimating)
		{
			if (isShowing)
			{
				HideSettingPanel();
			}
			else
			{
				ShowSettingPanel();
			}
		}
	}

	private void ShowSettingPanel()
	{
		isShowing = true;
		isAnimating = true;
		LeanTween.scale(background, Vector3.one, speed).setOnComplete(() =>
		{
			isAnimating = false;
		});
	}

	private void HideSettingPanel()
	{
		isShowing = false;
		isAnimating = true;
		LeanTween.scale(background, Vector3.zero, speed).setOnComplete(() =>
		{
			isAnimating = false;
		});
	}
}
