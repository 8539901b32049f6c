using UnityEngine;
using Parse;

/// <summary>
/// Static front for the SFXScript on the SoundEffects object, so callers need no reference to it.
/// </summary>
public class SFX 
{
    /// <summary>
    /// Trigger function for starting the beginning game music
    /// </summary>
    public static void StartGameMusic()
    {
        Audio().StartGameMusic();
    }

    /// <summary>
    /// Trigger function for ending the beginning game music
    /// </summary>
    public static void EndGameMusic()
    {
        Audio().EndGameMusic();
    }

    /// <summary>
    /// Trigger function for editing the button click sound
    /// </summary>
    public static void ButtonClickSound()
    {
        Audio().ButtonClickSound();
    }

    /// <summary>
    /// Trigger function to edit the original tapping sound sounds
    /// </summary>
    public static void GoodSmashSound()
    {
        Audio().GoodSmashSound();
    }

    /// <summary>
    /// Trigger function to edit the second tapping sound
    /// </summary>
    public static void GreatSmashSound()
    {
        Audio().GreatSmashSound();
    }

    /// <summary>
    /// Trigger function to edit the special star tapping sound
    /// </summary>
    public static void SpecialSmashSound()
    {
        Audio().SpecialSmashSound();
    }

    /// <summary>
    /// Trigger function to edit the bad egg hit sound
    /// </summary>
    public static void BadSmashSound()
    {
        Audio().BadSmashSound();
    }

    /// <summary>
    /// Trigger function to edit the tapping a duck sound
    /// </summary>
    public static void DuckSmashSound()
    {
        Audio().DuckSmashSound();
    }

    /// <summary>
    /// Trigger function to edit the game over sound
    /// </summary>
    public static void GameOverSound()
    {
        Audio().GameOverSound();
    }

    /// <summary>
    /// Trigger function to edit the growing bar sound
    /// </summary>
    public static void BarGrowSound()
    {
        Audio().BarGrowSound();
    }

    /// <summary>
    /// Trigger function to stop the bar grow sound
    /// </summary>
    public static void StopBarGrowSound()
    {
        Audio().StopBarGrowSound();
    } 

    public static void EggFallSound()
    {
        Audio().EggFallSound();
    }

    /// <summary>
    /// Function to find the SFXScript
    /// </summary>
    /// <returns> SFXScript found</returns>
    private static SFXScript Audio()
    {
        // The object is looked up by name on every call. A trigger throws if no SoundEffects
        // object with an SFXScript exists in the current scene.
        return GameObject.Find("SoundEffects").GetComponent<SFXScript>();
    }
}
