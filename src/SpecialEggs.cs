/*
 * Static wrapper over the specialEggs PlayerPrefs integer; each call reads or writes storage
 * directly, and a missing key reads as 0. No method here clamps, so Maximum is enforced only where
 * SpecialEggScript checks it.
 */
using UnityEngine;

public class SpecialEggs
{

    public static int Maximum = 10;

    public static void Set(int number)
    {
        PlayerPrefs.SetInt("specialEggs", number);
    }

    public static int Get()
    {
        return PlayerPrefs.GetInt("specialEggs");
    }

    public static void Add(int amount)
    {
        PlayerPrefs.SetInt("specialEggs", PlayerPrefs.GetInt("specialEggs") + amount);
    }

    public static void Remove(int amount)
    {
        PlayerPrefs.SetInt("specialEggs", PlayerPrefs.GetInt("specialEggs") - amount);
    }
    public static void Empty()
    {
        PlayerPrefs.SetInt("specialEggs", 0);
    }
}
