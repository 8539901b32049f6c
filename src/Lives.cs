using UnityEngine;

public class Lives
{
    public static int Get()
    {
        // A player with no saved count has full lives.
        return PlayerPrefs.GetInt("lives", 3);
    }
}
