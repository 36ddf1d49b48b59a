/*
 * Loads the game scene in the background while filling a clipped loading bar. Start launches the
 * load with activation held back; Update reads its progress each frame, advances the bar, and
 * allows activation once the bar is nearly full.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;

public class LoaderScene : MonoBehaviour {

    public TextMeshPro text;
    public tk2dClippedSprite loadingBar;
    public bool LevelLoadingFinished;
    public  float loadedAmount;
    public float displayAmount;
    AsyncOperation async;
    // Use this for initialization
    void Start () {
        StartCoroutine(LoadNextScene());
        loadedAmount = 0.1f;
        displayAmount = 0f;
        LevelLoadingFinished = false;
    }

    // Update is called once per frame
    void Update () {
        // Progress stops at 0.9 while activation is held back, so anything from 0.9 up is treated
        // as fully loaded.
        loadedAmount = 1f * async.progress;
        if (loadedAmount >= 0.9f)
        {
            loadedAmount = 1f;
        }

        if (displayAmount <= loadedAmount)
        {
            // The bar grows at most 0.01 per frame, so filling it takes about 100 frames even when
            // loading is instant.
            displayAmount += 0.01f;
            if(displayAmount >= 0.99f){
                async.allowSceneActivation = true;
            }
            
        }
        if (displayAmount >= 0.99f && !LevelLoadingFinished)
        {
            displayAmount = 1f;
            LevelLoadingFinished = true;     
        }
        
        loadingBar.clipTopRight = new Vector2(displayAmount,1f);


    }

    IEnumerator LoadNextScene()
    {        
        async = Application.LoadLevelAsync("GameScene");
        async.allowSceneActivation = false;
        yield return async;
    }
}
