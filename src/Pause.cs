using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape toggles pause. Time.timeScale = 0 freezes physics, coroutine waits that use
/// WaitForSeconds, and the Gameplay timer, which uses Time.deltaTime.
/// </summary>
public class Pause : MonoBehaviour
{
    // Reference to the pause panel
    public GameObject pausePanel;

    // Variable to track pause status
    public bool isPaused = false;

    private Gameplay gameplayController;
    private AudioSource[] allAudioSources;

    void Start()
    {
        // Find the gameplay controller to manage music
        gameplayController = FindFirstObjectByType<Gameplay>();
        
        // If not found, print a warning
        if (gameplayController == null)
        {
            Debug.LogWarning("Gameplay controller not found!");
        }
    }

    void Update()
    {
        // Check if the player presses the Escape key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    // Method to pause the game
    public void PauseGame()
    {
        // Display the pause panel
        pausePanel.SetActive(true);

        // Stop all time-related events
        Time.timeScale = 0f; // Pause the game

        // Update pause status
        isPaused = true;

        // Pause all audio
        AudioListener.pause = true;
        
        // Stop background music
        if (gameplayController != null)
        {
            // The music is stopped rather than paused, so PlayBackgroundMusic restarts it from the
            // beginning on resume.
            gameplayController.StopBackgroundMusic();
            Debug.Log("Music stopped on pause");
        }
    }

    // Method to resume the game
    public void ResumeGame()
    {
        // Hide the pause panel
        pausePanel.SetActive(false);

        // Resume all time-related events
        Time.timeScale = 1f; // Resume the game

        // Update pause status
        isPaused = false;

        // Resume all audio
        AudioListener.pause = false;
        
        // Resume background music
        if (gameplayController != null)
        {
            gameplayController.PlayBackgroundMusic();
            Debug.Log("Music playing on resume");
        }
    }

    // Method to restart the game
    public void RestartGame()
    {
        // Resume time
        Time.timeScale = 1f;
        
        // Resume all audio before restarting
        AudioListener.pause = false;

        // Reload the current scene
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        // Update pause status
        isPaused = false;
    }

    // Method to exit to the main menu
    public void ExitToMainMenu()
    {
        // Resume time
        Time.timeScale = 1f;
        
        // Resume all audio before changing scenes
        AudioListener.pause = false;

        // Load the main menu scene
        SceneManager.LoadScene("game2_mainmenu");

        // Update pause status
        isPaused = false;
    }
}
