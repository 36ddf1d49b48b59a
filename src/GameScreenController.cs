/*
 * Dims the screen with one shared black sprite and lifts chosen objects above it by changing their
 * sorting layer. The dimmer is reference counted: nested show and hide calls from several callers
 * fade it out only when the last one hides. Each call can also freeze gameplay, through
 * GameplayController's interceptor count, for the length of its fade, and can run a callback once
 * the fade ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameScreenController : MonoBehaviour {
	public float maxAlpha = 0.75f;
	public tk2dSprite blackScreen;
	public float blackScreenFadeTime = 0.3f;
	public bool isShowingBlackScreen;
	public int blackScreenCounter = 0;
	public List<GameObject> highlightedObjects;

    #region Black Screen

    /// <summary>
    /// Fade time scales with how far the alpha must move. With maxAlpha 0.75, fade time 0.3 and a
    /// current alpha of 0.25, showing takes 0.5 / 0.75 * 0.3 = 0.2 seconds. A hide that leaves the
    /// counter above zero costs zero time, so its action still runs, on a zero-length delayed call.
    /// An overrideMaxAlpha of zero or less falls back to maxAlpha.
    /// </summary>
    public void SetBlackScreenVisible(bool show, bool freezeGame = true, System.Action action = null, float overrideMaxAlpha = -1) {
		float actualMaxAlpha = (overrideMaxAlpha > 0) ? overrideMaxAlpha : maxAlpha;
        float timeCost = 0;
        if (show) {
            blackScreenCounter++;
            blackScreen.gameObject.SetActive(true);
			// Cancelling first stops any running fade-out, including its callback that would
			// deactivate the sprite.
			LeanTween.cancel(blackScreen.gameObject);
            float alphaChange = actualMaxAlpha - blackScreen.color.a;
            timeCost = Mathf.Abs(alphaChange) / actualMaxAlpha * blackScreenFadeTime;
			LeanTween.alpha(blackScreen.gameObject, actualMaxAlpha, timeCost).setSprite();
        } else {
            blackScreenCounter--;
            if (blackScreenCounter == 0) {
				LeanTween.cancel(blackScreen.gameObject);
                float alphaChange = blackScreen.color.a;
                timeCost = Mathf.Abs(alphaChange) / actualMaxAlpha * blackScreenFadeTime;
				LeanTween.alpha(blackScreen.gameObject, 0, timeCost).setSprite().setOnComplete(()=>{
					blackScreen.gameObject.SetActive(false);
				});
            }
        }
		isShowingBlackScreen = blackScreenCounter > 0;
        // The raised interceptor count blocks Escape handling in GameManager until the fade
        // finishes.
        if (freezeGame) {
            GameplayController.instance.gameInterceptorCount++;
            LeanTween.delayedCall(timeCost, () => {
                GameplayController.instance.gameInterceptorCount--;
            });
        }
		if(action != null) {
			LeanTween.delayedCall(timeCost, () => {
				action();
			});
		}
	}

    #endregion

    #region Layer Related

    /// <summary>
    /// Returns obj.layer as it was before the change, so callers can pass it back to
    /// DeHighlightObject. The list holds each object only once.
    /// </summary>
    public int HighlightObject(GameObject obj) {
        int originalLayer = obj.layer;
        GameObjectUtilities.SetSortingLayer(obj, GameConsts.LAYER_HIGHLIGHTED, true, false);
        if (!highlightedObjects.Contains(obj)) {
            highlightedObjects.Add(obj);
        }
        return originalLayer;
    }
    public void DeHighlightObject(GameObject obj, int oldLayer = GameConsts.LAYER_NORMAL) {
        GameObjectUtilities.SetSortingLayer(obj, oldLayer, true, false);
        highlightedObjects.Remove(obj);
    }
    public void DeHighlightAllObject() {
        // Walks backward because DeHighlightObject removes entries. Every object returns to
        // LAYER_NORMAL rather than to the layer it had before.
        for (int i = highlightedObjects.Count - 1; i >= 0; i--) {
            DeHighlightObject(highlightedObjects[i]);
        }
    }

    #endregion
}
