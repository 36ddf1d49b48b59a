/*
 * Starts the game from the scene chosen by startScene. The title path moves to the title area and
 * runs a fixed 2 s loading blink before going to the menu, and the menu path shows mode select
 * once the move ends. The gameplay path loads the configured pack and level and builds the game
 * scene only if loading succeeded. Blinking text uses endless LeanTween ping-pong tweens on the
 * text's object, so each is cancelled by that object before its fade-out tween starts.
 */
using UnityEngine;
using TMPro;

public class TitleScreenManager : MonoBehaviour {

    public tk2dClippedSprite loadingBar;
    public TextMeshPro loadingBlinkText;

    public tk2dSprite titleImage;
    public TextMeshPro titleBlinkText;

    public GameObject CheckTap;

    public enum StartScene
    {
        GAMEPLAY,
        MENU,
        TITLE
    }

    /// <summary>
    /// Selects which branch Start runs; startPack and startLevel are used only by GAMEPLAY.
    /// </summary>
    public StartScene startScene;
    public int startPack = 0;
    public int startLevel = 0;

	void Start () {
        if(startScene == StartScene.TITLE)
        {
            GameManager.Instance.MoveToTitleArea(0.5f);

            StartLoadingScheme();
        }
        else if(startScene == StartScene.MENU)
        {
            // MoveToMenuArea's return value is used as the delay, so mode select appears once that
            // time has passed.
            LeanTween.delayedCall(GameManager.Instance.MoveToMenuArea(0.5f), ()=>
            {
				GameManager.Instance.ShowModeSelect();
            });
        }
        else if(startScene == StartScene.GAMEPLAY)
        {
            LeanTween.delayedCall(GameManager.Instance.MoveToMenuArea(0.5f), ()=>
            {
                // If the level fails to load, nothing further happens.
                if(Game.levelManager.LoadLevel(startPack, startLevel))
                {
                    GameManager.Instance.InitializeGameScene();

                }
            });
        }
        SetTitlesColor();
	}

    void SetTitlesColor()
    {

    }

    /// <summary>
    /// The loading text pulses its alpha between 1 and 0.5 every 0.3 s until, after a fixed 2 s,
    /// the loading UI is hidden and the game moves on to the menu.
    /// </summary>
    void StartLoadingScheme()
    {
        loadingBlinkText.gameObject.SetActive(true);
        // Each update keeps the text's red, green and blue and writes only the tweened alpha;
        // setRepeat(-1) keeps it going until cancelled.
        LeanTween.value(loadingBlinkText.gameObject, 1f, 0.5f, 0.3f).setLoopPingPong().setRepeat(-1).setOnUpdate
                (
                    (float f)=>
                    {
                        loadingBlinkText.color = new Color(loadingBlinkText.color.r, loadingBlinkText.color.g, loadingBlinkText.color.b, f); 
                    }
                );


        // GameStartTap runs right after the hide, without waiting for a tap, so the title fade and
        // menu move follow the 2 s wait directly.
        LeanTween.delayedCall(2f, ()=>{
            HideLoadingScheme();
            GameStartTap();
        });
    }

    void HideLoadingScheme()
    {
        loadingBlinkText.gameObject.SetActive(false);
        // Ends the endless blink, so it does not overwrite the alpha once the text is hidden.
        LeanTween.cancel(loadingBlinkText.gameObject);
        // Fades from whatever alpha the blink left down to 0 over 0.3 s.
        LeanTween.value(loadingBlinkText.gameObject, loadingBlinkText.color.a, 0f, 0.3f).setOnUpdate
                (
                    (float f)=>
                    {
                        loadingBlinkText.color = new Color(loadingBlinkText.color.r, loadingBlinkText.color.g, loadingBlinkText.color.b, f); 
                    }
                );
        // The loading bar is hidden at once, with no fade.
        loadingBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the title text blink the same way as the loading blink, enables the tap catcher and
    /// opens the name window with argument 1.
    /// </summary>
    void ShowTitle()
    {
        titleBlinkText.gameObject.SetActive(true);
        LeanTween.value(titleBlinkText.gameObject, 1f, 0.5f, 0.3f).setLoopPingPong().setRepeat(-1).setOnUpdate
                (
                    (float f)=>
                    {
                        titleBlinkText.color = new Color(titleBlinkText.color.r, titleBlinkText.color.g, titleBlinkText.color.b, f); 
                    }
                );
        CheckTap.SetActive(true);
        GamePopupManager.Instance.ShowNameWindow(1);
    }

    public void GameStartTap()
    {
        // The title blink is cancelled first so its endless tween cannot fight the 0.1 s fade that
        // follows; tweens on the title image are cancelled as well.
        LeanTween.cancel(titleBlinkText.gameObject);
        LeanTween.value(titleBlinkText.gameObject, titleBlinkText.color.a, 0f, 0.1f).setOnUpdate
                (
                    (float f)=>
                    {
                        titleBlinkText.color = new Color(titleBlinkText.color.r, titleBlinkText.color.g, titleBlinkText.color.b, f); 
                    }
                );
        LeanTween.cancel(titleImage.gameObject);
        // Hiding CheckTap reverses what ShowTitle enabled.
        CheckTap.SetActive(false);
        // Mode select opens after the delay returned by MoveToMenuArea(0.1f).
        LeanTween.delayedCall(GameManager.Instance.MoveToMenuArea(0.1f), ()=>
        {
			GameManager.Instance.ShowModeSelect();
        });

    }
}
