/*
 * Plays the credits screen. Start points the next scene at the main menu, clears the season
 * standings if a season championship was running, and starts the music scaled by the music volume
 * setting. Update cycles the background textures on a timer. ChangeTexture fades the current
 * texture in, then PostAlpha pushes it below the others and moves to the next one. The first
 * confirm shows the skip prompt. Later confirms fade out and schedule ChangeLevel, while the music
 * volume drops every frame until the scene loads.
 */
using UnityEngine;

public class Credits : MonoBehaviour
{
    public float backgroundSpeed = 5;
    public float backgroundFadeSpeed = 1;
    public TweenAlpha skipButton;
    public TweenAlpha fade;
    public UITexture[] backgrounds;

    private GameManager gameManager;
    private GameMaster gameMaster;
    private PlayerInput input;
    private PlayerInput[] wiiuInputs;
    private bool firstPress;
    private int textureCounter;

    // Use this for initialization
    private void Start()
    {
        gameManager = GameManager.Instance;
        gameMaster = GameMaster.Instance;

        // If the name is empty, NextScene keeps its current value.
        if (DirectorUp._mainMenuScene != "")
        {
            gameManager.NextScene = DirectorUp._mainMenuScene;
        }
        else
        {
            Debug.LogError("Check 'mainMenuScene' name on DirectorUp");
        }

        if (gameManager.cup.SeasonChampionship)
        {
            // With two players the arrays ending in 1 are cleared, otherwise the plain ones.
            // lastPlayersOrder is cleared in both cases.
            if (gameMaster.TwoPlayers)
            {
                for (int i = 0; i < gameMaster.circuitOrder1.Length; i++)
                {
                    gameMaster.circuitOrder1[i] = 0;
                }

                for (int i = 0; i < gameMaster.circuitPoints1.Length; i++)
                {
                    gameMaster.circuitPoints1[i] = 0;
                }

                for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++)
                {
                    gameManager.lastPlayersOrder[i] = 0;
                }
            }
            else
            {
                for (int i = 0; i < gameMaster.circuitOrder.Length; i++)
                {
                    gameMaster.circuitOrder[i] = 0;
                }

                for (int i = 0; i < gameMaster.circuitPoints.Length; i++)
                {
                    gameMaster.circuitPoints[i] = 0;
                }

                for (int i = 0; i < gameManager.lastPlayersOrder.Length; i++)
                {
                    gameManager.lastPlayersOrder[i] = 0;
                }
            }
        }

        AudioListener.volume = 1;
        // The inspector volume acts as the ceiling. For example, 0.8 × musicVolume 0.5 plays at
        // 0.4.
        GetComponent<AudioSource>().volume = GetComponent<AudioSource>().volume * gameMaster.musicVolume;
        GetComponent<AudioSource>().Play();
        input = new PlayerInput();

        // The loop stops at Length - 1, so the last background keeps its own fade duration.
        for (int i = 0; i < backgrounds.Length - 1; i++)
        {
            backgrounds[i].GetComponent<TweenAlpha>().duration = backgroundFadeSpeed;
        }
    }

    private void Update()
    {
        if (IsInvoking("ChangeLevel"))
        {
            // Drops 0.05 per frame while the scene change is pending, so a volume of 1 reaches 0
            // after 20 frames.
            GetComponent<AudioSource>().volume -= 0.05f;
        }

        if (input.Confirm())
        {
            if (!firstPress)
            {
                Skip();
            }
            else
            {
                fade.PlayReverse();

                // The extra 0.2 seconds lets the fade finish before the scene loads.
                Invoke("ChangeLevel", fade.duration + 0.2f);
            }
        }

        //Change backgrounds
        if (!IsInvoking("ChangeTexture"))
        {
            Invoke("ChangeTexture", backgroundSpeed);
        }
    }

    private void ChangeTexture()
    {
        backgrounds[textureCounter].GetComponent<TweenAlpha>().PlayForward();

        // Waits the fade duration plus half its delay before reordering.
        Invoke("PostAlpha", backgrounds[textureCounter].GetComponent<TweenAlpha>().duration + backgrounds[textureCounter].GetComponent<TweenAlpha>().delay / 2);
    }

    private void PostAlpha()
    {
        // Moves the shown texture below the rest. For example, with 3 backgrounds a depth of 5
        // becomes 2.
        backgrounds[textureCounter].depth -= backgrounds.Length;
        textureCounter++;
        // Wraps around, so the cycle repeats forever.
        if (textureCounter > backgrounds.Length - 1)
        {
            textureCounter = 0;
        }
    }

    private void ChangeLevel()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(gameManager.NextScene);
    }

    public void Skip()
    {
        firstPress = true;
        skipButton.PlayForward();
    }
}
