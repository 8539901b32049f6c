/*
 * Restores the saved Volume into this object's slider, or stores 100 the first time. ChangeVolume
 * saves the slider value and applies it to AudioListener.volume.
 */
using UnityEngine;


public class VolumeSliderScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("Volume"))
        {

            GetComponent<UnityEngine.UI.Slider>().value = PlayerPrefs.GetFloat("Volume");
        }
        else
        {
            PlayerPrefs.SetFloat("Volume", 100);
        }
    }

    public void ChangeVolume()
    {
        PlayerPrefs.SetFloat("Volume", (GetComponent<UnityEngine.UI.Slider>().value));
        AudioListener.volume = PlayerPrefs.GetFloat("Volume");
    }
}
