using UnityEngine;

/// <summary>
/// Switches the gameplay dialogs when the level is lost or won.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject dailGamePlay;
    public GameObject dailGameOver;
    public GameObject dailLevelComplete;

    void Awake()
    {
        instance = this;
    }

    public void GameOver()
    {
        dailGamePlay.SetActive(false);
        dailGameOver.SetActive(true);
    }

    /// <summary>
    /// Opens the next level: its button index is the 1-based number of the level just completed.
    /// </summary>
    public void LevelComplete()
    {
        dailGamePlay.SetActive(false);
        dailLevelComplete.SetActive(true);
        if (Preferences.Instance.UnlockLevel < Preferences.Instance.Level)
            Preferences.Instance.UnlockLevel = Preferences.Instance.Level;
    }
}
