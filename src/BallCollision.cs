using UnityEngine;
using System;

/// <summary>
/// Plays a sound on every collision of the ball and raises a static event when it hits an object
/// tagged Building.
/// </summary>
public class BallCollision : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip ballCollisionSound;

    // Event for building destruction
    public static event Action<GameObject, GameObject> OnBallHitBuilding;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            // Adds an AudioSource when none is attached so the clip can still be played.
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Load ball collision sound
        if (ballCollisionSound == null)
        {
            // The Resources clip is loaded only when no clip was set in the Inspector.
            ballCollisionSound = Resources.Load<AudioClip>("game2_ballcollision_sound");
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // The sound plays for any collision, whether or not the object is a building.
        PlayBallCollisionSound();
        
        // Check if ball hit a building
        if (collision.gameObject.CompareTag("Building"))
        {
            Debug.Log("Ball hit building: " + collision.gameObject.name);
            OnBallHitBuilding?.Invoke(collision.gameObject, gameObject);
        }
    }

    private void PlayBallCollisionSound()
    {
        if (audioSource != null && ballCollisionSound != null)
        {
            audioSource.PlayOneShot(ballCollisionSound);
            Debug.Log("Playing ball collision sound");
        }
        else
        {
            Debug.LogWarning("Missing audio source or sound clip for ball collision");
        }
    }
}
