using UnityEngine;

public class QuitGame : MonoBehaviour
{
    void Update()
    {
        // Cek apakah tombol Escape ditekan
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Tombol ESC ditekan, keluar dari aplikasi");
            // This has no effect in the Editor, so the log line is the only sign there.
            Application.Quit(); // Keluar dari aplikasi
        }
    }
}
