using UnityEngine;

public class PauseButtonScript : MonoBehaviour 
{
	public GameObject pauseMenu; 
	public GameObject tutorial;

	private PointsScript pointsScript;

	/// <summary>
	/// This is static, so it keeps its value across scene loads. Going home resets it along with
	/// the time scale.
	/// </summary>
	public static bool Paused = false;

	void Awake()
	{
		pointsScript = GameObject.Find ("Scripts").GetComponent<PointsScript>();
	}

	void Update()
	{

	}

	public void HomeButtonClick()
	{
		SFX.ButtonClickSound();
		// The round's points are taken back off the saved total before leaving. Points.Remove
		// stops at 0.
		Points.Remove(pointsScript.sessionPoints);
		// The time scale carries over to the next scene, so it is set back to 1 before home loads.
		Time.timeScale = 1;
		Paused = false; 
		Application.LoadLevel("home");
	}

	public void TutorialButtonClick()
	{
		pauseMenu.SetActive(false);
		// Only the flag is cleared here. Time.timeScale is left as it was.
		Paused = false;
		tutorial.GetComponent<TutorialScript>().TutorialPause();
		tutorial.GetComponent<TutorialScript>().EnableChildren();
	}

	// Function to control the state of the game when Pause button is clicked.
	public void Pause()
	{
		Debug.Log("Paused");
		
		if(!Paused)
        {
			SFX.ButtonClickSound();
			// A time scale of 0 freezes time-based movement while the menu is open.
			Time.timeScale = 0;
			Paused = true; 
			pauseMenu.SetActive(Paused);

			// Disable Colliders so the user can't interact with any popups currently on screen. 
			foreach(GameObject obj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
			{
				// Spawned targets are matched by the name Unity gives a prefab instance.
				if(obj.name=="TargetPrefab(Clone)")
				{
					BoxCollider2D col = obj.GetComponent ("BoxCollider2D") as BoxCollider2D;
					col.enabled = false;
				}
			}
		}

		else 
        {

			Paused = false;
			pauseMenu.SetActive(Paused);
			SFX.ButtonClickSound();
			Time.timeScale = 1;

			// Turn on colliders again to allow user to interact with the popups still on screen.
			foreach(GameObject obj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
			{
				if(obj.name=="TargetPrefab(Clone)")
				{
					BoxCollider2D col = obj.GetComponent ("BoxCollider2D") as BoxCollider2D;
					col.enabled = true;
				}
			}
		
		}
	}

  

}
