/*
 * Keeps endslide hidden from scene start until showEndslide is called, and does nothing when no
 * object is assigned.
 */
using UnityEngine;

public class endslidecontroller : MonoBehaviour
{
    public GameObject endslide;

    void Start()
    {
        if (endslide != null)
        {
            endslide.SetActive(false); // Menonaktifkan GameObject saat awal
        }
    }

    public void showEndslide()
    {
        if (endslide != null)
        {
            endslide.SetActive(true); // Mengaktifkan GameObject
        }
    }
}
