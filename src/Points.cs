/*
 * Keeps the player's point total in PlayerPrefs under "points"; Get resets a zero or negative
 * value to 0, and Remove clamps at zero, e.g. 50 minus 80 stores 0.
 */
using UnityEngine;

public class Points
{ 
    public static int Get()
    {
        if (PlayerPrefs.GetInt("points") <= 0)
            Set(0);

        return PlayerPrefs.GetInt("points");
    }

    public static void Set(int number)
    {
        PlayerPrefs.SetInt("points", number);
    }

    public static void Add(int number)
    {
        Set(PlayerPrefs.GetInt("points") + number);
    }

    public static void Remove(int number)
    {
        if ((Get() - number) > 0)
        {
            Set(PlayerPrefs.GetInt("points") - number);
        }
        else
        {
            Set(0);
        }
    }
}
