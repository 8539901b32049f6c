/*
 * Creates the stored special egg count at zero if it is absent. Then, once a second starting
 * immediately, it clamps the count to SpecialEggs.Maximum and shows it in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialEggScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey("specialEggs"))
        {
            SpecialEggs.Set(0);
        }
        InvokeRepeating("UpdateFunction", 0, 1);
    }

    private void UpdateFunction()
    {
        if (SpecialEggs.Get() > SpecialEggs.Maximum)
        {
            SpecialEggs.Set(SpecialEggs.Maximum);
        }

        gameObject.GetComponent<Text>().text = SpecialEggs.Get().ToString();
    }
}
