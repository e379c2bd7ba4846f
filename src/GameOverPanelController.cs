/*
 * Shows and hides a game-over panel with the winner's text, stopping the Gameplay background music
 * and playing a one-shot sound when shown. Start hides the panel and looks up the Gameplay
 * controller, so a ShowPanel call made before Start would be hidden again and would leave the
 * music playing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanelController : MonoBehaviour
{
    public GameObject panel;
    public Text winnerText;
    public AudioClip gameOverSound;
    
    private AudioSource audioSource;
    private Gameplay gameplayController;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            // Adds an AudioSource when none is attached, so PlayGameOverSound has something to
            // play through.
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        // Load game over sound
        if (gameOverSound == null)
        {
            // Falls back to a clip loaded by name from a Resources folder; if that is missing too,
            // PlayGameOverSound only logs a warning.
            gameOverSound = Resources.Load<AudioClip>("game2_gameover_sound");
        }

        // Find gameplay controller to stop background music
        gameplayController = UnityEngine.Object.FindFirstObjectByType<Gameplay>();
        if (gameplayController == null)
        {
            Debug.LogWarning("Gameplay controller not found!");
        }

        HidePanel();
    }

    public void ShowPanel(string winner)
    {
        Debug.Log("ShowPanel dipanggil");
        
        if (panel) panel.SetActive(true);
        if (winnerText) winnerText.text = winner;
        
        // Stop background music
        if (gameplayController != null)
        {
            gameplayController.StopBackgroundMusic();
        }
        
        // Play game over sound
        PlayGameOverSound();
    }

    public void HidePanel()
    {
        Debug.Log("HidePanel dipanggil");
        
        if (panel) panel.SetActive(false);
        if (winnerText) winnerText.text = "";
    }

    private void PlayGameOverSound()
    {
        if (audioSource != null && gameOverSound != null)
        {
            audioSource.PlayOneShot(gameOverSound);
            Debug.Log("Playing game over sound");
        }
        else
        {
            Debug.LogWarning("Missing audio source or game over sound clip");
        }
    }
}
