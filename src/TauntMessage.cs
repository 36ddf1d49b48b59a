/*
 * Praise popup for GREAT, EXCELLENT or PERFECT. ShowTaunt places it and sets the matching sprite
 * and text, then it floats up moveUpRange over moveUpTime while the sprite fades, and destroys
 * itself at the end.
 */
using System;
using TMPro;
using UnityEngine;

public class TauntMessage : MonoBehaviour
{
	public enum Taunt
	{
		GREAT,
		EXCELLENT,
		PERFECT
	}

	public tk2dSprite sprite;

	public TextMeshPro text;

	public float moveUpRange = 1f;

	public float moveUpTime = 1f;

	public void ShowTaunt(Taunt taunt, Vector3 position)
	{
		base.transform.position = position;
		SetTauntImage(taunt);
		Active();
	}

	private void Active()
	{
		LeanTween.value(base.gameObject, 1f, 0f, moveUpTime).setEase(LeanTweenType.easeInSine).setOnUpdate(delegate(float f)
		{
			// Only the sprite's alpha fades; the text keeps its color until the object is
			// destroyed.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, f);
		})
			.setOnComplete((System.Action)delegate
			{
				UnityEngine.Object.Destroy(base.gameObject);
			});
		LeanTween.move(base.gameObject, new Vector3(base.transform.position.x, base.transform.position.y + moveUpRange, base.transform.position.z), moveUpTime);
	}

	public void SetTauntImage(Taunt t)
	{
		// Any value outside the three cases leaves the sprite and text unchanged.
		switch (t)
		{
		case Taunt.GREAT:
			sprite.SetSprite("taunt_great");
			text.text = "Great!";
			break;
		case Taunt.EXCELLENT:
			sprite.SetSprite("taunt_excellent");
			text.text = "Excellent!";
			break;
		case Taunt.PERFECT:
			sprite.SetSprite("taunt_perfect");
			text.text = "Perfect!";
			break;
		}
	}
}
