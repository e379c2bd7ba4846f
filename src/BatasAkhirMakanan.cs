using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Destroys any object that enters this trigger, including the ball if it reaches here.
/// </summary>
public class BatasAkhirMakanan : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(collision.gameObject); // Hancurkan objek yang menyentuh batas
    }
}
