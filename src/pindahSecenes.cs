/*
 * Loads the scene whose name is stored in sceneName when ChangeScene runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class pindahSecenes : MonoBehaviour
{
    public string sceneName;

    public void ChangeScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
