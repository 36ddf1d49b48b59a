/*
 * Floating score text: it is placed at a position, rises moveUpRange over moveUpTime while its
 * alpha fades from 1 to 0 with ease-in-sine, then destroys its own GameObject. The two
 * ShowPointBubble overloads differ only in the format string, and the default shows just the
 * number.
 */
using System;
using TMPro;
using UnityEngine;

public class PointBubble : MonoBehaviour
{
	public TextMeshPro textMesh;

	public float moveUpRange = 1f;

	public float moveUpTime = 1f;

	public void ShowPointBubble(int number, Vector3 position)
	{
		transform.position = position;
		textMesh.SetText("{0}", number);
		Active();
	}

	public void ShowPointBubble(string form, int number, Vector3 position)
	{
		transform.position = position;
		textMesh.SetText(form, number);
		Active();
	}

	private void Active()
	{
		LeanTween.value(gameObject, 1f, 0f, moveUpTime).setEase(LeanTweenType.easeInSine).setOnUpdate(delegate(float f)
		{
			// Only alpha changes; the RGB values are kept from the current color.
			textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, f);
		})
			.setOnComplete((System.Action)delegate
			{
				UnityEngine.Object.Destroy(gameObject);
			});
		LeanTween.move(gameObject, new Vector3(transform.position.x, transform.position.y + moveUpRange, transform.position.z), moveUpTime);
	}
}
