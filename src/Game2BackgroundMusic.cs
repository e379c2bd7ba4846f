using UnityEngine;

/// <summary>
/// Plays the menu music from this object's AudioSource, looping, and lets the menu stop it.
/// </summary>
public class Game2BackgroundMusic : MonoBehaviour
{
    public static Game2BackgroundMusic Instance;

    private AudioSource audioSource;

    void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.Play();
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }
}
