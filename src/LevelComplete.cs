/*
 * When a collider tagged Player enters this trigger, turns off the Animator and MeshRenderer found
 * on this object or its parents, then reports completion to GameManager.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour
{


    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            transform.GetComponentInParent<Animator>().enabled = false;
            transform.GetComponentInParent<MeshRenderer>().enabled = false;
            GameManager.instance.LevelComplete();
        }
    }
}
