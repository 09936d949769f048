/*
 * Awake stores the latest menu in a static instance; BtnSound plays its click sound.
 */
using UnityEngine;

public class CanvasMenu : MonoBehaviour
{
    public static CanvasMenu instance;
    [Header("Plays Its Clip On Every Button Press")]
    public AudioSource btnClickSound;

    void Awake()
    {
        instance = this;
    }

    public void BtnSound()
    {
        btnClickSound.Play();
    }
}
