using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The static fields outlive scene loads, which is how the win flag reaches the result scene.
/// </summary>
public class Data
{
    public static int level = 1; // Level saat ini
    public static float health = 100f; // Health saat ini
    public static bool isWin = false; // Status menang

    // Fungsi untuk mereset semua Data
    public static void Reset()
    {
        level = 1;
        health = 100f;
        isWin = false;
    }
}

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public Text scoreText; // UI Text untuk menampilkan score saat ini
    public Text targetText; // UI Text untuk menampilkan target score
    public Text timerText; // UI Text untuk menampilkan timer

    public Text resultText; // Teks hasil akhir permainan

    private int currentScore = 0;
    private int targetScore;
    /// <summary>
    /// This counts down to a loss. It is not a play time limit after winning.
    /// </summary>
    private float gameTime = 30f; // Timer 30 detik
    private bool isGameActive = true;

    // For consecutive scoring
    private int currentStreak = 0;

    void Awake()
    {
        // A destroyed manager from an earlier scene compares equal to null in Unity, so a reloaded
        // scene's manager takes over.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // The int overload excludes the upper bound, so the target is 3000 to 6000 inclusive.
        targetScore = Random.Range(3000, 6001);
        UpdateScoreText();
        UpdateTargetText();
        UpdateTimerText();
    }

    void Update()
    {
        if (isGameActive)
        {
            gameTime -= Time.deltaTime; // Kurangi timer seiring berjalannya waktu
            UpdateTimerText();

            // Jika waktu habis, panggil GameOver
            if (gameTime <= 0)
            {
                // Clamping keeps the display at 0 instead of a negative value.
                gameTime = 0;
                GameOver(false);
            }
        }
    }

    public void AddScore(bool isCorrect)
    {
        if (isCorrect)
        {
            int baseScore = 200; // Score per item yang benar
            int bonusScore = 0; // Bonus berdasarkan streak
            
            // For consecutive correct answers
            currentStreak++;
            
            // No bonus applies on the first correct item. For example, a streak of 3 gives 200 +
            // 60 = 260 points.
            if (currentStreak > 1)
            {
                // Calculate bonus based on streak
                // Streak of 2: +40, Streak of 3: +60, Streak of 4: +80, etc.
                // Maximum bonus is +100 (at streak of 5 or more)
                bonusScore = Mathf.Min(currentStreak * 20, 100);
            }
            
            currentScore += baseScore + bonusScore;
            UpdateScoreText();

            // Jika skor mencapai target, menang!
            if (currentScore >= targetScore)
            {
                // The win check runs only on correct items, since wrong items never change the
                // score.
                GameOver(true);
            }
        }
        else
        {
            // Reset streak on wrong answer
            currentStreak = 0;
            
            // No penalty for wrong answers - "tidak dikurangi"
        }
    }

    private void UpdateScoreText()
    {
        if (scoreText != null)
        {
            scoreText.text = currentScore.ToString();
        }
    }

    private void UpdateTargetText()
    {
        if (targetText != null)
        {
            targetText.text = targetScore.ToString();
        }
    }

    private void UpdateTimerText()
    {
        if (timerText != null)
        {
            // Pembulatan ke atas timer untuk ditampilkan
            int roundedTime = Mathf.CeilToInt(gameTime);
            // Ceiling rounding means 29.2 seconds shows as 30, and 0 shows only once time is fully
            // up.
            timerText.text = roundedTime.ToString();
        }
    }

    public void GameOver(bool isWin)
{
    // The first outcome wins. A loss arriving during the load delay cannot overwrite a win, and
    // the timer stops.
    if (!isGameActive)
    {
        return; // Prevent multiple calls to GameOver
    }

    isGameActive = false; // Stop the game
    if (isWin)
    {
        Debug.Log("Game Over: Player WON by reaching target score!");
    }
    else
    {
        Debug.Log("Game Over: Player LOST either due to time running out or health depletion!");
    }

    // Set the win status in the Data class
    Data.isWin = isWin;


    // Load the game over scene after a slight delay
    StartCoroutine(DelayedSceneLoad(isWin));
}

private IEnumerator DelayedSceneLoad(bool isWin)
{
    // The scene switch is deferred briefly rather than happening inside the trigger or Update
    // call.
    yield return new WaitForSeconds(0.1f); // Delay slightly
    
    // Update Data again for safety
    Data.isWin = isWin;
    Debug.Log("Loading game over scene with Data.isWin: " + Data.isWin);
    
    // Use SceneManager.LoadScene for direct scene switching
    SceneManager.LoadScene("game3_gameover");
}
}
