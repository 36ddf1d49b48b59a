/*
 * Loads HomeScene in the background with activation held back. It fills a clipped bar and moves an
 * icon as progress rises, then lets the scene activate once the bar is full.
 */
using UnityEngine;
using System.Collections;

public class LoadingSceneController : MonoBehaviour {
	public tk2dClippedSprite loadingBar;
	public Transform loadingIcon;
	public Vector2 iconMoveRange;
	AsyncOperation async;

	public bool LevelLoadingFinished;
	public float loadedAmount;
	public float displayAmount;

	// Use this for initialization
	void Start () {
		//loading level here

		StartCoroutine(LoadNextScene());

		loadedAmount = 0.1f;
		displayAmount = 0f;
		LevelLoadingFinished = false;
	}
	
	// Update is called once per frame
	void Update () {
		loadedAmount = async.progress*1f;
		// While activation is held, Unity's progress stops at 0.9, so 0.9 or more counts as fully
		// loaded.
		if (loadedAmount >= 0.9f) {
			loadedAmount = 1f;
		}

		if (displayAmount <= loadedAmount) {
				// The displayed value rises 0.01 per frame only while it is not ahead of the
				// loaded value, so a full bar takes about 100 frames. The scene activates at 0.99.
				displayAmount+=0.01f;
				if (displayAmount >= 0.99f) {
					async.allowSceneActivation = true;
				}
		}

		if (displayAmount >= 0.99f && !LevelLoadingFinished) {
			displayAmount = 1f;
			LevelLoadingFinished = true;
		}

		loadingBar.clipTopRight = new Vector2 (displayAmount, 1f);
		// The icon's x is interpolated across iconMoveRange. With a range of (-2, 2) and a value
		// of 0.5, x is 0.
		loadingIcon.localPosition = new Vector3 ((iconMoveRange.y - iconMoveRange.x) * displayAmount + iconMoveRange.x,loadingIcon.localPosition.y,loadingIcon.localPosition.z);

	}

	IEnumerator LoadNextScene()
	{
		async = Application.LoadLevelAsync("HomeScene");
		async.allowSceneActivation=false;
		yield return async;

	}


}
