/*
 * Lets a LeanTween tween drive a tk2dSprite's alpha or scale. The overload without a sprite takes
 * the one on the tween's transform and passes it on. The main overload reads the sprite's current
 * value as the start and installs an update callback that writes each value back. It then retypes
 * the tween as a callback.
 */
using UnityEngine;

public static class LeanTweenExtension {
	static System.Action<float, object> onUpdate;
	public static LTDescr setSprite(this LTDescr ltdescr, tk2dSprite sprite) {
		if (sprite == null) {
			throw new UnityException("LeanTween.setSprite(): no sprite provided");
		}
		
		switch(ltdescr.type){
		case TweenAction.ALPHA:
			// The starting alpha travels in the x component; the other two are unused.
			ltdescr.setFrom(new Vector3(sprite.color.a,0f,0f));
			ltdescr.setOnUpdate((float alpha, object tk2dspr)=>{
				tk2dSprite spr = tk2dspr as tk2dSprite;
				Color c = spr.color;
				c.a = alpha;
				spr.color = c;
			}, sprite);
			break;
		case TweenAction.SCALE:
			ltdescr.setFrom(sprite.scale);
			ltdescr.setOnUpdate((float scale, object tk2dspr)=>{
				tk2dSprite spr = tk2dspr as tk2dSprite;
				// Only the tweened axes change; the other axes are reread from the sprite on every
				// update.
				spr.scale = new Vector3(scale, scale, sprite.scale.z);
			}, sprite);
			break;
		case TweenAction.SCALE_X:
			ltdescr.setFrom(sprite.scale);
			ltdescr.setOnUpdate((float scale, object tk2dspr)=>{
				tk2dSprite spr = tk2dspr as tk2dSprite;
				spr.scale = new Vector3(scale, sprite.scale.y, sprite.scale.z);
			}, sprite);
			break;
		case TweenAction.SCALE_Y:
			ltdescr.setFrom(sprite.scale);
			ltdescr.setOnUpdate((float scale, object tk2dspr)=>{
				tk2dSprite spr = tk2dspr as tk2dSprite;
				spr.scale = new Vector3(sprite.scale.x, scale, sprite.scale.z);
			}, sprite);
			break;
		case TweenAction.SCALE_Z:
			ltdescr.setFrom(sprite.scale);
			ltdescr.setOnUpdate((float scale, object tk2dspr)=>{
				tk2dSprite spr = tk2dspr as tk2dSprite;
				spr.scale = new Vector3(sprite.scale.x, sprite.scale.y, scale);
			}, sprite);
			break;
		default:
			throw new UnityException("LeanTween.setSprite(): action not yet supported "+ltdescr.type);
		}

		// The float handler is cleared and the tween retyped as CALLBACK, so the value reaches the
		// sprite through the update callback set above.
		ltdescr.onUpdateFloat = null;
		ltdescr.type = TweenAction.CALLBACK;
		return ltdescr;
	}
	
	public static LTDescr setSprite(this LTDescr ltdescr){
		if (ltdescr.trans == null) {
			throw new UnityException("LeanTween.setSprite(): no gameobject set");
		}
		
		tk2dSprite tmpSprite = ltdescr.trans.GetComponent<tk2dSprite>();
		if (tmpSprite == null) {
			throw new UnityException("LeanTween.setSprite(): no sprite component found");
		}
		
		return setSprite (ltdescr, tmpSprite);
	}
}
