using UnityEngine;

/// <summary>
/// Saved progress, kept in PlayerPrefs so that it outlives the scene.
/// </summary>
public class Preferences
{
    public static readonly Preferences Instance = new Preferences();

    /// <summary>
    /// The 1-based level to play.
    /// </summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    /// <summary>
    /// The highest open level button, 0-based, so 0 opens level 1 only.
    /// </summary>
    public int UnlockLevel
    {
        get { return PlayerPrefs.GetInt("UnlockLevel", 0); }
        set { PlayerPrefs.SetInt("UnlockLevel", value); }
    }
}
