/*
 * Keeps one audio object alive across scene loads. It switches between menu and game music by
 * scene name. Each sound-effect method plays one AudioSource assigned in the Inspector. A static
 * flag lets only the first instance survive, and later copies destroy themselves. The gamePlaying
 * flag records which track is running, so leaving the game view goes back to menu music only once.
 */
using UnityEngine;

public class SFXScript : MonoBehaviour
{

    public AudioSource buttonClick;
    public AudioSource eggRun;
    public AudioSource goodSmash;
    public AudioSource greatSmash;
    public AudioSource specialSmash;
    public AudioSource badSmash;
    public AudioSource duckSmash;
    public AudioSource gameOver;
    public AudioSource barGrow;
    public AudioSource eggFall;
    public AudioSource menuMusic;
    public AudioSource gameMusic;

    bool gamePlaying;

    /// <summary>
    /// Static, so it outlives scene loads and is shared by every copy of this component; a copy
    /// created when a scene is reloaded sees it set and removes itself.
    /// </summary>
    static bool instantiated = false;
    void Start()
    {
        if (!instantiated)
        {
            DontDestroyOnLoad(gameObject); // setup this gameobject (auto instantiate) to not destroy when switching scenes
            instantiated = true;
            Parse.ParseAnalytics.TrackAppOpenedAsync();
        }
        else
        {
            Destroy(gameObject); // if already instantiated from before, destroy this new gameobject we tried to instantiate
        }

        // The home and barcodeScanner scenes get menu music; any other starting scene is treated
        // as gameplay.
        if (Application.loadedLevelName == "home" || Application.loadedLevelName == "barcodeScanner")
        {

            menuMusic.Play();
        }
        else
        {
            StartGameMusic();
        }
    }

    /// <summary>
    /// Unity calls this after each scene load, so entering gameView always starts game music.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (Application.loadedLevelName == "gameView")
        {
            StartGameMusic();
        }
        else
        {
            // Switch back only when game music was started, so moving between two menu scenes does
            // not restart the menu track.
            if (gamePlaying)
            {
                EndGameMusic();
            }
        }
    }

    public void StartGameMusic()
    {
        menuMusic.Stop();
        gameMusic.Play();
        gamePlaying = true;
    }

    public void EndGameMusic()
    {
        menuMusic.Play();
        gameMusic.Stop();
        gamePlaying = false;
    }

    public void ButtonClickSound()
    {
        buttonClick.Play();
    }

    public void GoodSmashSound()
    {
        goodSmash.Play();
    }

    public void GreatSmashSound()
    {
        greatSmash.Play();
    }

    public void SpecialSmashSound()
    {
        specialSmash.Play();
    }

    public void BadSmashSound()
    {
        badSmash.Play();
    }

    public void DuckSmashSound()
    {
        duckSmash.Play();
    }

    public void GameOverSound()
    {
        gameOver.Play();
    }

    public void BarGrowSound()
    {
        barGrow.Play();
    }

    public void StopBarGrowSound()
    {
        barGrow.Stop();
    }

    public void EggFallSound()
    {
        eggFall.Play();
    }

}
