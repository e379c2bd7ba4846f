/*
 * Hooks the exit button so a click stops the persistent background music, when an instance exists,
 * and quits the application shortly after.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{
    public Button exitButton;

    void Start()
    {
        if (exitButton != null)
        {
            exitButton.onClick.AddListener(OnExitButtonClicked);
        }
        else
        {
            Debug.LogWarning("Exit button not assigned in MainMenuController!");
        }
    }

    void OnExitButtonClicked()
    {
        // Stop music when quitting
        if (Game2BackgroundMusic.Instance != null)
        {
            Game2BackgroundMusic.Instance.StopMusic();
        }
        
        Debug.Log("Exit button clicked - Quitting application");
        // Invoke finds QuitGame by name, so renaming that method breaks the exit; the delay counts
        // in scaled time.
        Invoke("QuitGame", 0.1f); // Small delay to allow music to stop properly
    }
    
    void QuitGame()
    {
        // Quit the application
        Application.Quit();
    }
}
