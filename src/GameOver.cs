/*
 * Shows the result of the finished round. On Start it reads Data.isWin, which GameManager.GameOver
 * sets. It writes "You Win!" or "You Lose!" and plays the matching clip once through the assigned
 * AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
    public Text resultText;
    public AudioSource audioSource;

    public AudioClip winSound;
    public AudioClip loseSound;

    private float timer = 0f;

    void Start()
    {
        // Set teks hasil akhir berdasarkan menang atau kalah
        if (resultText != null)
        {
            resultText.text = Data.isWin ? "You Win!" : "You Lose!";
        }

        // Mainkan suara kemenangan atau kekalahan hanya sekali
        if (audioSource != null)
        {
            // Each clip is optional. If the clip for the result is missing, no sound plays, and
            // the other clip is not used in its place.
            if (Data.isWin && winSound != null)
            {
                audioSource.clip = winSound;
                audioSource.Play();
            }
            else if (!Data.isWin && loseSound != null)
            {
                audioSource.clip = loseSound;
                audioSource.Play();
            }
        }
    }

    
}
