/*
 * Shows a paged tutorial overlay in the game view on first play, or when the tutorial key has been
 * reset to 0. While it is shown, time is stopped and the colliders of spawned TargetPrefab clones
 * and the pause button are disabled. Play restores them and hides the overlay's children. Update
 * redraws the current page every frame and disables the arrow buttons at the first and last page,
 * which keeps currentPage in range.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


/// <summary>
/// Serializable so the page list can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class TutorialPages
{
    public string heading;
    public string description;
    public Sprite image;
}

public class TutorialScript : MonoBehaviour
{
    public Text heading;
    public Text description;
    public Image image;
    int currentPage = 0;
    public Button leftButton, rightButton;
    public GameObject tutorialGameObject;
    PauseButtonScript pause;

    public List<TutorialPages> tutorials = new List<TutorialPages>();

    void Awake()
    {
        pause = GameObject.Find("PauseButton").GetComponent<PauseButtonScript>();
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine("ActivateTutorial");

    }

    IEnumerator ActivateTutorial()
    {
        // Waits to the end of the first frame so other objects' Start methods have run before the
        // pause searches for targets.
        yield return new WaitForEndOfFrame();
        if (!(PlayerPrefs.HasKey("tutorial")) || PlayerPrefs.GetInt("tutorial") == 0)
        {
            // Set to 1 at once, so the tutorial appears only once until something resets the key
            // to 0.
            PlayerPrefs.SetInt("tutorial", 1);
            TutorialPause();
            EnableChildren();
        }
        else
        {
            DisableChildren();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Needs a non-empty tutorials list, since currentPage is used as an index every frame.
        heading.text = tutorials[currentPage].heading;
        description.text = tutorials[currentPage].description;
        image.sprite = tutorials[currentPage].image;

        if (currentPage == 0)
        {
            leftButton.interactable = false;
        }
        else
        {
            leftButton.interactable = true;
        }

        if (currentPage == tutorials.Count - 1)
        {
            rightButton.interactable = false;
        }
        else
        {
            rightButton.interactable = true;
        }
    }

    public void Left()
    {
        SFX.ButtonClickSound();
        currentPage--;
    }

    public void Right()
    {
        SFX.ButtonClickSound();
        currentPage++;
    }

    public void Play()
    {
        SFX.ButtonClickSound();
        TutorialPlay();
        DisableChildren();
    }

    void DisableChildren()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    public void EnableChildren()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    public void TutorialPause()
    {
        Time.timeScale = 0;
        // Targets are matched by Unity's default clone name, so renamed or non-cloned targets keep
        // their colliders.
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject g in gameObjects)
        {
            if (g.name == "TargetPrefab(Clone)")
            {
                g.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        GameObject.Find("PauseButton").GetComponent<Button>().interactable = false;
    }

    void TutorialPlay()
    {
        Time.timeScale = 1;
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject g in gameObjects)
        {
            if (g.name == "TargetPrefab(Clone)")
            {
                g.GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        GameObject.Find("PauseButton").GetComponent<Button>().interactable = true;

    }

}
