using UnityEngine;

/// <summary>
/// Plays the game's sounds. Instance is set when it wakes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource audioSource;

    public AudioClip btnClick;

    private void Awake()
    {
        Instance = this;
    }

    public void soundBtnClick()
    {
        audioSource.PlayOneShot(btnClick);
    }
}
