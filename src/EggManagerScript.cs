using UnityEngine;

public class EggManagerScript : MonoBehaviour
{
    /// <summary>
    /// The kind of the egg being smashed.
    /// </summary>
    public int currentEgg;
}
