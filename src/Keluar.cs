using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Quits when Escape is released, not when it is pressed.
/// </summary>
public class Keluar : MonoBehaviour
{
    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Cek apakah tombol Escape ditekan
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // This has no effect in the Editor.
            Application.Quit(); 
        }
    }
}
