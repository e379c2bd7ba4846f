using UnityEngine;

/// <summary>
/// When the ball hits this object, the object's own animator plays its attack and the ball plays
/// its hit animation.
/// </summary>
public class hoki : MonoBehaviour
{
    // Referensi ke objek bola
    public GameObject ball;

    // Komponen Animator yang melekat pada bola
    private Animator ballAnimator;

    // Start is called before the first frame update
    void Start()
    {

        // Check if the ball reference is set
        if (ball != null)
        {
           
            // Attempt to retrieve the Animator component from the ball
            ballAnimator = ball.GetComponent<Animator>();
        }
    }

    // Dipanggil ketika Collider2D bertabrakan dengan objek lain
    void OnCollisionEnter2D(Collision2D collision)
    {   
        // Cek apakah tabrakan terjadi dengan objek bola
        // Check if the collision is with the ball
        if (collision.gameObject == ball)
        {
            // Get the Animator component from this object's own collider (otherCollider)
            Animator ownAnimator = collision.otherCollider.gameObject.GetComponent<Animator>();

            // Jika komponen Animator ditemukan
            // If the Animator component is found
            if (ownAnimator != null)
            {
                // Trigger animasi dengan nama "attackTrigger"
                // Trigger animation with the name "attackTrigger"
                ownAnimator.SetTrigger("attackTrigger");
            }

            // Jika komponen Animator bola ditemukan
            // If the Animator component of the ball is found
            if (ballAnimator != null)
            {
                // Trigger animasi bola dengan nama "HitTrigger"
                // Trigger ball animation with the name "HitTrigger"
                ballAnimator.SetTrigger("HitTrigger");
            }
        }


    }
}
