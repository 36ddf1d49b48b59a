/*
 * Plays named tk2d animations on a pooled effect object and returns the object to the pool when a
 * clip completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteEffectController : MonoBehaviour {

	public List<string> effectNames;
	public tk2dSpriteAnimator animator;

	public tk2dSprite sprite;	// the sprite that should be effected
	

	void Awake()
	{
		if(animator == null)
			animator = this.GetComponent<tk2dSpriteAnimator> ();

		// Every completed clip triggers Dispose, so a played effect goes back to the pool on its
		// own.
		animator.AnimationCompleted += OnAnimationFinished;

	}
	
	public void ResetOriginalStatus()
	{
	}	

	public void ActiveEffect (int id)
	{
	}

	public void ActiveEffect (string name)
	{
		animator.Play (animator.GetClipByName (name));
	}
	
	public void OnAnimationFinished(tk2dSpriteAnimator tsa, tk2dSpriteAnimationClip tac)
	{
		Dispose ();
	}
	
	public void Dispose()
	{
		ObjectManager.Instance.ReturnSpriteEffectToPool (this);
	}
}
