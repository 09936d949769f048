/*
 * At Start, activates the level object that matches the stored 1-based level number, so level 1
 * maps to Levels[0], and deactivates the others.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public GameObject[] Levels;
    public bool isTesting;
    public int TestLevel;
    void Start()
    {
        print(".........Levels LEngth " + Levels.Length);

        // Testing overwrites the stored level with TestLevel and only activates that object; the
        // other levels keep their scene state.
        if (isTesting)
        {
            Preferences.Instance.Level = TestLevel;
            Levels[TestLevel - 1].SetActive(true);
        }
        else
        {
            for (int i = 0; i < Levels.Length; i++)
            {
                if (i == Preferences.Instance.Level - 1)
                    Levels[i].SetActive(true);
                else
                    Levels[i].SetActive(false);
            }
        }
    }
}
