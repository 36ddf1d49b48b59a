/*
 * Adds tk2d sprite helpers: a half-second fade to transparent white, and a copy of one sprite's
 * look and world placement onto another.
 */
using UnityEngine;

public static class tk2dExtension {

	public static void FadeoutSprite(this tk2dBaseSprite sprite, System.Action onComplete = null)
	{
		LeanTween.value (sprite.gameObject, sprite.color, new Color (1, 1, 1, 0), 0.5f).setOnUpdateColor((Color c)=>{
			sprite.color = c;
		}).setOnComplete(onComplete);
	}

	public static void CopySprite(this tk2dBaseSprite source, tk2dBaseSprite dummy)
	{
		dummy.Collection = source.Collection;
		dummy.SetSprite (source.spriteId);
		dummy.color = source.color;
		dummy.scale = source.scale;
		dummy.SortingOrder = source.SortingOrder;
	
		// copy properties
		dummy.transform.localScale = source.transform.lossyScale;
		dummy.transform.eulerAngles = source.transform.eulerAngles;
		dummy.transform.position = source.transform.position;
	}
}
