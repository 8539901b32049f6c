/*
 * Collects a card number and email address, validates them, then records the player's special egg
 * count as entries on a Parse Entries row keyed by email. Update limits the card field to text
 * that parses as a 64-bit integer or is empty, and copies the field being edited into private
 * strings. SubmitEntries validates those strings and starts a connectivity check. When that check
 * sets connected, the next Update clears it, launches the email lookup and starts AddEntries.
 * AddEntries waits for the lookup, adds to or creates the row, and on success zeroes the stored
 * eggs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Threading.Tasks;
using Parse;
using System.Linq;

public class SubmissionManagerScript : MonoBehaviour
{
    private InputField cardNumberField;
    private InputField emailAddressField;
    private Image spinner;
    [SerializeField]
    private GameObject inputObject;
    [SerializeField]
    private GameObject successObject;
    [SerializeField]
    private GameObject noInternetObject;

    /// <summary>
    /// Last accepted field text; Update keeps these in step, and validation reads them rather than
    /// the fields.
    /// </summary>
    private string cardNumber = string.Empty;
    private string emailAddress = string.Empty;
    private bool connected;
    [SerializeField]
    private int numberOfEntries;
    private bool exists;
    private ParseObject existingObject;
    private Task entryInfo;

    /// <summary>
    /// Stays on whichever field last had focus, so only that field is copied each frame.
    /// </summary>
    private bool editingCardNumber;

    // Use this for initialization
    void Awake()
    {
        spinner = GameObject.Find("Spinner").GetComponent<Image>();
        cardNumberField = GameObject.Find("CardNumberField").GetComponent<InputField>();
        emailAddressField = GameObject.Find("EmailAddressField").GetComponent<InputField>();

    }

    void Start()
    {
        numberOfEntries = SpecialEggs.Get();
        StartCoroutine("CheckInternetConnectionInitial");
    }

    // Update is called once per frame
    void Update()
    {
        long tryOut = 0;

        if (cardNumberField.isFocused)
        {
            editingCardNumber = true;
        }
        if (emailAddressField.isFocused)
        {
            editingCardNumber = false;
        }

        if (editingCardNumber)
        {
            // Edits that do not parse as Int64 are reverted to the last good text, e.g. typing 12a
            // after 12 puts 12 back; a number above Int64.MaxValue also fails and is reverted.
            if (Int64.TryParse(cardNumberField.text, out tryOut) || cardNumberField.text.Length == 0)
            {
                cardNumber = cardNumberField.text;
            }
            else
            {
                cardNumberField.text = cardNumber;
            }
        }
        else
        {
            emailAddress = emailAddressField.text;
        }

        // connected is a one-shot signal from CheckInternetConnection; clearing it first keeps the
        // lookup and save from starting again next frame.
        if (connected)
        {
            connected = false;
            GetEntryInfo();
            StartCoroutine("AddEntries");

        }
    }

    public void SubmitEntries()
    {
        if (!(ValidateEmailAddress()) && !(ValidateCardNumber()))
        {
            cardNumberField.image.enabled = true;
            emailAddressField.image.enabled = true;
        }

        // Each validator also turns its own field's highlight image on or off as a side effect.
        if (ValidateEmailAddress() && ValidateCardNumber())
        {
            cardNumberField.image.enabled = false;
            emailAddressField.image.enabled = false;
            StartCoroutine("CheckInternetConnection");
            Debug.Log("Checking internet connection and submitting");
        }
        else
        {
            Debug.Log("Check your email or credit card number ");
        }

    }

    bool ValidateEmailAddress()
    {
        // Only requires an @ and a dot anywhere in the text, so a.b@c passes.
        if (emailAddress.Contains("@") && emailAddress.Contains("."))
        {
            emailAddressField.image.enabled = false;
            return true;
        }
        else
        {
            emailAddressField.image.enabled = true;
            return false;
        }
    }

    bool ValidateCardNumber()
    {

        // Sixteen characters must also pass CrediCardValidator; if that fails, the length-10 test
        // below returns false. Ten characters are accepted with no further check.
        if (cardNumber.Length == 16)
        {

            if (CrediCardValidator.IsValid(cardNumber))
            {
                cardNumberField.image.enabled = false;
                return true;
            }

        }
        if (cardNumber.Length == 10)
        {
            cardNumberField.image.enabled = false;
            return true;
        }
        else
        {
            Debug.Log("not submited");
            cardNumberField.image.enabled = true;
            return false;
        }

    }

    IEnumerator CheckInternetConnection()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        // Any request error counts as offline; on success only connected is set, and Update picks
        // it up.
        if (www.error != null)
        {
            connected = false;
        }
        else
        {
            connected = true;
        }
    }

    /// <summary>
    /// Runs once at start; when offline, the input and success panels are hidden and the offline
    /// panel is shown.
    /// </summary>
    IEnumerator CheckInternetConnectionInitial()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            inputObject.SetActive(false);
            successObject.SetActive(false);
            noInternetObject.SetActive(true);
        }
    }

    void GetEntryInfo()
    {
        spinner.enabled = true;

        // Finds the first Entries row whose EmailAddress equals the entered address.
        var query = ParseObject.GetQuery("Entries")
                   .WhereEqualTo("EmailAddress", emailAddress);

        // The continuation stores the row and sets exists; AddEntries reads both only after
        // entryInfo completes.
        entryInfo = query.FirstAsync().ContinueWith(task =>
        {
            ParseObject obj = task.Result;
            exists = true;
            existingObject = obj;

        });
    }

    IEnumerator AddEntries()
    {
        // Fixed 10-second delay before the lookup result is read.
        yield return new WaitForSeconds(10);
        // exists and existingObject are read only once the lookup has finished.
        while (!entryInfo.IsCompleted)
        {
            yield return null;
        }

        if (exists)
        {
            // The new total is the stored Amount plus this device's count, e.g. 3 on the server
            // and 2 here saves 5.
            int updatedEntries = existingObject.Get<int>("Amount") + numberOfEntries;
            existingObject["Amount"] = updatedEntries;
            Task saveTask = existingObject.SaveAsync();
            while (!saveTask.IsCompleted)
            {
                yield return null;
            }
            spinner.enabled = false;
            // A failed save shows the offline panel and returns before SuccessScreen, so the local
            // egg count stays unchanged.
            if (saveTask.IsFaulted)
            {
                inputObject.SetActive(false);
                noInternetObject.SetActive(true);
                yield break;
            }
            Debug.Log("Updated existing submission");
            SuccessScreen();
        }
        else
        {
            ParseObject entry = new ParseObject("Entries");
            // store numerical data without quotes
            entry["Amount"] = numberOfEntries;
            // store string data with quotes
            entry["EmailAddress"] = emailAddress;
            // save all changes to object
            Task saveTask = entry.SaveAsync();
            while (!saveTask.IsCompleted)
            {
                yield return null;
            }
            spinner.enabled = false;
            if (saveTask.IsFaulted)
            {
                inputObject.SetActive(false);
                noInternetObject.SetActive(true);
                yield break;
            }
            Debug.Log("Created new submission");
            SuccessScreen();

        }
    }

    void SuccessScreen()
    {
        // Zeroed only after a successful save, so the same eggs are not added twice.
        SpecialEggs.Set(0);
        inputObject.SetActive(false);
        successObject.SetActive(true);

    }
}
