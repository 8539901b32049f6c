/*
 * Awards points for smashed eggs to both sessionPoints and the stored total in Points, and shows
 * the stored total in the pointsNumber text each frame. Awake looks up the egg manager and
 * exclamation components by object name, and GoodSmashPoints uses both.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointsScript : MonoBehaviour
{

	public int goodEggPoints = 100;
	public int greatEggPoints = 150;
	public int comboMultiplierPoints = 30;

    public int sessionPoints;

    GameObject pointsGameObject;
    List<int> stack = new List<int>();
    EggManagerScript eggManager;
	ExclamationScript exclamations;

    void Awake()
    {
        if (GameObject.Find("Scripts"))
        {
            eggManager = GameObject.Find("Scripts").GetComponent<EggManagerScript>();
        }

        pointsGameObject = GameObject.Find("pointsNumber");

        if (GameObject.Find("Exclamations"))
        {
            exclamations = GameObject.Find("Exclamations").GetComponent<ExclamationScript>();
        }
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("points"))
            PlayerPrefs.SetInt("points", 0);
    }

    void Update()
    {
        pointsGameObject.GetComponent<UnityEngine.UI.Text>().text = Points.Get().ToString();
    }

	public void GoodSmashPoints(bool great) //Can add any additional points in here
    {
        int count = 0;

		if(great)
		{
			sessionPoints += greatEggPoints;
		}
		else
		{
			sessionPoints += goodEggPoints;
		}
		Points.Add(great ? greatEggPoints : goodEggPoints);
		stack.Add(eggManager.currentEgg);

        // Counts stack entries from the end down to index 1 that equal the current egg, not only a
        // consecutive run, so [2,3,3] with current egg 3 gives 2 and [3,2,3] gives 1.
        for (int i = stack.Count - 1; i > 0; i--)
        {
            if (stack[i] == eggManager.currentEgg)
            {
                count++;
            }
        }
		exclamations.Exclaim(count);

		// The combo bonus is comboMultiplierPoints times count, e.g. 30 × 2 = 60.
		sessionPoints += comboMultiplierPoints * count;
		Points.Add(comboMultiplierPoints * count);
		pointsGameObject.GetComponent<UnityEngine.UI.Text>().text = Points.Get().ToString();

    }

}
