/*
 * Counts time from the start of the scene and, after 3 seconds, resets Data and loads
 * game3_gameplay. ReturnToMainMenu loads game3_gameover instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinScreen : MonoBehaviour
{
    private float timer = 0f;

    void Update()
    {
        timer += Time.deltaTime;

        // Tunggu beberapa detik sebelum kembali ke gameplay
        if (timer > 3f)
        {
            Data.Reset(); 
            SceneManager.LoadScene("game3_gameplay");
        }
    }

    public void ReturnToMainMenu()
    {
        SceneManager.LoadScene("game3_gameover");
    }
}
