/*
 * Handles the menu and in-game navigation buttons. Each handler plays a click through SFX and then
 * loads a scene by name or opens url. On start it disables the play, tutorial and submit buttons
 * found in the current scene when the stored lives or special egg count is zero or below. In the
 * game view it caches the PointsScript on the Scripts object, so leaving early can pass that
 * round's points to Points.Remove.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneManager : MonoBehaviour
{

    private PointsScript pointsScript;

    public string url = "https://www.supporter-portal.example/supporter/apply";

    void Awake()
    {
        // Only set in gameView; GoToHome reads it only in that scene, so elsewhere it stays null.
        if (Application.loadedLevelName == "gameView")
        {
            pointsScript = GameObject.Find("Scripts").GetComponent<PointsScript>();
        }

    }

    void Start()
    {
        if (Lives.Get() <= 0)
        {
            // Each button lookup is null-checked because a given scene may not contain it.
            if (GameObject.Find("PlayButton") != null)
            {
                GameObject.Find("PlayButton").GetComponent<Button>().interactable = false;
            }
            if (GameObject.Find("TutorialButton") != null)
            {
                GameObject.Find("TutorialButton").GetComponent<Button>().interactable = false;
            }
        }

        if (SpecialEggs.Get() <= 0)
        {
            if (GameObject.Find("SubmitButton") != null)
            {
                GameObject.Find("SubmitButton").GetComponent<Button>().interactable = false;
            }
        }
    }

    public void GoToHome()
    {

        if (PauseButtonScript.Paused)
        {
            Time.timeScale = 1;
            PauseButtonScript.Paused = false;
        }

        // Leaving mid-game resets the time scale and passes the round's sessionPoints to
        // Points.Remove before the scene changes.
        if (Application.loadedLevelName == "gameView")
        {
            Time.timeScale = 1;
            Points.Remove(pointsScript.sessionPoints);
        }
        SFX.ButtonClickSound();
        Application.LoadLevel("home");
    }


    public void GoToGameView()
    {
        SFX.ButtonClickSound();
        Application.LoadLevel("gameView");
    }

    public void GoToTutorial()
    {
        SFX.ButtonClickSound();
        // Setting tutorial to 0 makes TutorialScript show its pages again when gameView loads.
        PlayerPrefs.SetInt("tutorial", 0);
        Application.LoadLevel("gameView");
    }

    public void GoToBarcodeScanner()
    {
        SFX.ButtonClickSound();
        Application.LoadLevel("barcodeScanner");
    }

    public void GoToRules()
    {
        Application.LoadLevel("rules");
    }

    public void GoToRulesWebPage()
    {
        Application.OpenURL(url);
    }

    public void GoToEnterCompetition()
    {
        SFX.ButtonClickSound();
        Application.LoadLevel("enterCompetition");
    }

    public void SignUp()
    {
        SFX.ButtonClickSound();
        Application.OpenURL(url);
        Analytics.NewCardSignupClicks();
    }
}
