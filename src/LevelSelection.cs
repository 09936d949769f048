/*
 * Sets each level button's lock icon and interactivity from the stored unlock count. When a level
 * is picked, stores it and loads the Loading scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour {
    public GameObject dailLevelSelection;
    public Button[] Levels;
    void Start ()
    {
        // In debug builds, every button is unlocked.
        if(Debug.isDebugBuild)
            Preferences.Instance.UnlockLevel = Levels.Length;

        for (int i = 0; i < Levels.Length; i++)
        {

            // The zero-based index is compared inclusively, so an UnlockLevel of 2 enables buttons
            // 0, 1 and 2.
            if (i <= Preferences.Instance.UnlockLevel)
            {
                Button button = Levels[i];
                button.transform.Find("_lock").gameObject.SetActive(false);
                button.interactable = true;
            }
            else
            {
                Button button = Levels[i];
                button.transform.Find("_lock").gameObject.SetActive(true);
                button.interactable = false;
            }
        }
    }

    public void PressLevel(int levelNo)
    {
        // LevelManager reads this value in the next scene to choose which level object to
        // activate.
        Preferences.Instance.Level = levelNo;
        SceneManager.LoadScene("Loading");
        CanvasMenu.instance.BtnSound();

    }

}
