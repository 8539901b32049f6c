/*
 * Displays the PlayerPrefs "Message" text and replaces it with the Message field of the first
 * Parse "Messages" object whose date window contains now.
 */
using UnityEngine;
using Parse;
using UnityEngine.UI;
using System;

public class MessageScript : MonoBehaviour
{
	string _message = string.Empty;

	void Start()
    {
        // The saved text stays until the query below brings a current one.
        _message = PlayerPrefs.GetString("Message");
        GetPromotionInfo();
        GetComponent<Text>().text = PlayerPrefs.GetString("Message");
	}
    void Update()
    {
        // Each frame saves _message, so a value set later by the query callback is stored and
        // shown.
        PlayerPrefs.SetString("Message", _message);
        GetComponent<Text>().text = PlayerPrefs.GetString("Message");
    }

    void GetPromotionInfo()
    {
        var query = ParseObject.GetQuery("Messages")
                    .WhereGreaterThanOrEqualTo("DateTo", DateTime.Now)
                    .WhereLessThanOrEqualTo("DateFrom", DateTime.Now);
        query.FirstAsync().ContinueWith(task => _message = task.Result.Get<string>("Message"));
    }
}
