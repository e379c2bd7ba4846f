using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The velocity is set directly every frame from the four keys. Releasing all the keys stops the
/// player immediately.
/// </summary>
public class PlayerController : MonoBehaviour
{
    [Header("Movement Settings")]
    public float moveSpeed = 5f;

    public Key upKey = Key.W;
    public Key downKey = Key.S;
    public Key leftKey = Key.A;
    public Key rightKey = Key.D;
    public Key actionKey = Key.B;

    [Header("Ball Settings")]
    public GameObject ball;

    private Rigidbody2D rb;
    private Animator animator;
    private Animator ballAnimator;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // FreezeRotation keeps ball impacts from spinning the player.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;

        // Initialize the Animator component if a ball is assigned
        if (ball != null)
        {
            ballAnimator = ball.GetComponent<Animator>();
        }
    }

    void Update()
    {
        Vector2 direction = Vector2.zero;

        // Read keyboard input
        if (Keyboard.current[upKey].isPressed) direction.y += 1;
        // Opposite keys cancel out, and normalizing keeps diagonal movement at moveSpeed rather
        // than about 1.41 times it.
        if (Keyboard.current[downKey].isPressed) direction.y += -1;
        if (Keyboard.current[leftKey].isPressed) direction.x += -1;
        if (Keyboard.current[rightKey].isPressed) direction.x += 1;

        // Apply velocity
        rb.linearVelocity = direction.normalized * moveSpeed;

        // Set animation only if animator exists
        if (animator != null)
        {
            animator.SetFloat("xVelocity", direction.magnitude);
        }

        // Check if action key (attack) is pressed
        if (Keyboard.current[actionKey].wasPressedThisFrame)
        {
            Debug.Log($"{actionKey} key pressed!");
            animator?.SetTrigger("attackTrigger");
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Cek apakah tabrakan terjadi dengan objek bola
        if (collision.gameObject == ball)
        {
            // Ambil posisi tabrakan
            Vector2 contactPoint = collision.GetContact(0).point;
            Vector2 ballPosition = ball.transform.position;
            Vector2 playerPosition = transform.position;

            // Tentukan arah bola
            string ballSide = "";
            // When the ball is exactly level in x with the player, neither branch fires and
            // ballSide stays empty in the log.
            if (ballPosition.x > playerPosition.x)
            {
                ballSide = "right";
                // Jika bola berada di sebelah kanan, picu animasi serangan
                if (animator != null) animator.SetTrigger("attackTrigger");
                if (ballAnimator != null)
                {
                    ballAnimator.SetTrigger("HitTrigger");
                }
            }
            else if (ballPosition.x < playerPosition.x)
            {
                ballSide = "left";
                // Jika bola berada di sebelah kiri, picu animasi serangan
                if (animator != null) animator.SetTrigger("attackTrigger");
                if (ballAnimator != null)
                {
                    // This trigger name must match the ball's animator controller exactly as
                    // written.
                    ballAnimator.SetTrigger("HitTrigerRight");
                }
            }

            // Debug log untuk menyatakan sisi bola
            Debug.Log("Ball hit from the " + ballSide);
        }
    }
}
