/*
 * When a collider whose tag appears in tags enters this trigger, calls GameOver on the scene's
 * GameManager.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public string[] tags;
    private void OnTriggerEnter(Collider other)
    {
        foreach (var item in tags)
        {
            if (other.tag == item)
            {
                FindObjectOfType<GameManager>().GameOver();
            }
        }
    }
}
