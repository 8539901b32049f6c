/*
 * Shows a panel at scene start when lives are zero or fewer; RemovePopup hides it.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class OutOfLivesScript : MonoBehaviour 
{
	[SerializeField] GameObject _panel;
	void Start () 
	{
		if(Lives.Get()<=0)
			_panel.SetActive(true);

	}
	
	// Remove popup.
	public void RemovePopup()
	{
		SFX.ButtonClickSound();
		_panel.SetActive(false);
	}
}
