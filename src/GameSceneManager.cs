/*
 * Connects the buttons of three scenes to scene loads, choosing which buttons to hook from the
 * active scene's name when the component starts. On the mode-select scene, each button first
 * writes the chosen mode to the static GameModeManager.gameMode, which outlives the scene load,
 * and then loads gameplay. The public load methods can also be called directly, as the gameplay
 * controller does for its main menu button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSceneManager : MonoBehaviour
{
    [Header("Main Menu Buttons")]
    public Button startButton;
    
    [Header("Mode Select Buttons")]
    public Button coopButton;
    public Button vsAiButton;
    
    [Header("Gameplay Buttons")]
    public Button mainMenuButton;
    
    private const string MAIN_MENU_SCENE = "game2_mainmenu";
    private const string MODE_SCENE = "game2_mode";
    private const string GAMEPLAY_SCENE = "game2_gameplay";
    
    void Start()
    {
        // Only the branch that matches this name runs, so button fields that belong to the other
        // scenes can be left unassigned here.
        string currentScene = SceneManager.GetActiveScene().name;
        
        // Set up buttons based on the current scene
        if (currentScene == MAIN_MENU_SCENE && startButton != null)
        {
            startButton.onClick.AddListener(LoadModeSelect);
        }
        else if (currentScene == MODE_SCENE)
        {
            if (coopButton != null)
            {
                // The mode is written before the load so the gameplay scene can read it when it
                // starts.
                coopButton.onClick.AddListener(() => {
                    GameModeManager.gameMode = GameMode.PlayerVsPlayer;
                    LoadGameplay();
                });
            }
            
            if (vsAiButton != null)
            {
                vsAiButton.onClick.AddListener(() => {
                    GameModeManager.gameMode = GameMode.PlayerVsComputer;
                    LoadGameplay();
                });
            }
        }
        else if (currentScene == GAMEPLAY_SCENE && mainMenuButton != null)
        {
            mainMenuButton.onClick.AddListener(LoadMainMenu);
        }
    }
    
    /// <summary>
    /// Loads the Main Menu scene
    /// </summary>
    public void LoadMainMenu()
    {
        Debug.Log("Loading Main Menu Scene");
        SceneManager.LoadScene(MAIN_MENU_SCENE);
    }
    
    /// <summary>
    /// Loads the Mode Select scene
    /// </summary>
    public void LoadModeSelect()
    {
        Debug.Log("Loading Mode Select Scene");
        SceneManager.LoadScene(MODE_SCENE);
    }
    
    /// <summary>
    /// Loads the Gameplay scene
    /// </summary>
    public void LoadGameplay()
    {
        Debug.Log("Loading Gameplay Scene");
        SceneManager.LoadScene(GAMEPLAY_SCENE);
    }
}
