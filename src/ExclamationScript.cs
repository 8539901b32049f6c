using UnityEngine;
using UnityEngine.UI;

public class ExclamationScript : MonoBehaviour
{
    /// <summary>
    /// Shows the combo count as "x2"; a count of 0 clears it.
    /// </summary>
    public void Exclaim(int count)
    {
        GetComponent<Text>().text = count >= 1 ? "x" + count : string.Empty;
    }
}
