/*
 * On Awake, picks one sprite uniformly from spriteList for the renderer; an empty list leaves the
 * current sprite unchanged.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour {
	public Sprite[] spriteList;
	public SpriteRenderer renderer;

	void Awake(){
		RandomizeSprite();
	}
	
	public void RandomizeSprite()
	{
		if( spriteList.GetLength(0) > 0)
		renderer.sprite = spriteList[Random.Range(0,spriteList.GetLength(0))];
	}
}
