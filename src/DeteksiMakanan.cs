/*
 * Reacts to 2D trigger contacts. An object whose tag matches nameTag restores health, plays the
 * correct-item sound and reports a correct item to GameManager. Any other object costs health and
 * reports a wrong item. Health is kept in currentHealth between 0 and maxHealth, and every change
 * is pushed to the slider and its colour through UpdateHealthBar.
 */
using UnityEngine;
using UnityEngine.UI; // UI Slider
using UnityEngine.SceneManagement;

public class DeteksiMakanan : MonoBehaviour
{
    public string nameTag;
    private float maxHealth = 100f;

    public AudioClip audioBenar;       
    public Animator orangAnimator;
    /// <summary>
    /// Start adds two separate AudioSources, so the correct and wrong clips each keep their own
    /// source.
    /// </summary>
    private AudioSource MediaPlayerBenar;

    public AudioClip audioSalah;
    private AudioSource MediaPlayerSalah;

    public Slider healthSlider;       // Slider UI Health
    private Image fillImage;          // Image dari Slider
    private float currentHealth;

    void Start()
    {
        // AudioSource untuk makanan benar
        MediaPlayerBenar = gameObject.AddComponent<AudioSource>();
        MediaPlayerBenar.clip = audioBenar;

        // AudioSource untuk makanan salah
        MediaPlayerSalah = gameObject.AddComponent<AudioSource>();
        MediaPlayerSalah.clip = audioSalah;

        // Jika healthSlider belum di-assign, otomatis cari slider dengan tag yang sama
        if (healthSlider == null)
        {
            // This search runs only when no slider was assigned. It takes the first slider whose
            // tag equals nameTag; with FindObjectsSortMode.None, which of several matches is first
            // is not defined.
            Slider[] sliders = FindObjectsByType<Slider>(FindObjectsSortMode.None);

            foreach (Slider slider in sliders)
            {
                if (slider.CompareTag(nameTag))
                {
                    healthSlider = slider;
                    break;
                }
            }
        }

        // Ambil image fill dari slider
        if (healthSlider != null)
        {
            // fillImage is looked up only when a slider exists; with no slider, UpdateHealthBar
            // does nothing.
            fillImage = healthSlider.fillRect.GetComponent<Image>();
        }

        // Health awal
        currentHealth = maxHealth;
        // Starting at full health, the first update sets the bar to 1 and colours it green.
        UpdateHealthBar();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag(nameTag))
        {
            orangAnimator.SetTrigger("food");
            AddHealth(10f);
            
            // Add score for correct food
            if (GameManager.instance != null)
            {
                GameManager.instance.AddScore(true);
            }
            
            // The touching object is destroyed after it is scored, so it cannot enter the trigger
            // again.
            Destroy(collision.gameObject);
            MediaPlayerBenar.Play();
        }
        else
        {
            orangAnimator.SetTrigger("food");
            // A wrong item costs 20 while a right one restores 10. From 100, five wrong items in a
            // row reach 0.
            ReduceHealth(20f);
            
            // Report wrong food (resets streak)
            if (GameManager.instance != null)
            {
                GameManager.instance.AddScore(false);
            }
            
            Destroy(collision.gameObject);
            MediaPlayerSalah.Play();
        }
    }

    // Tambah health
    private void AddHealth(float amount)
    {
        currentHealth += amount;
        // Health is capped at maxHealth: at 95, adding 10 gives 105, which is stored as 100.
        if (currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
        UpdateHealthBar();
    }

    // Kurangi health
    private void ReduceHealth(float amount)
    {
        currentHealth -= amount;
        // Reaching exactly 0 also ends the game. Health is held at 0, so the bar never goes below
        // empty.
        if (currentHealth <= 0f)
        {
            currentHealth = 0f;
            Debug.Log("Game Over triggered: Health depleted for " + nameTag);
            
            // Trigger game over through GameManager
            if (GameManager.instance != null)
            {
                // GameManager.GameOver returns early once the game is inactive, so wrong items
                // after depletion do not start another scene load.
                GameManager.instance.GameOver(false);
            }
            else
            {
                // Without a GameManager, the game-over scene loads directly and Data.isWin is left
                // as it was.
                SceneManager.LoadScene("game3_gameover");
            }
        }
        UpdateHealthBar();
    }

    // Update tampilan health dan warna slider
    private void UpdateHealthBar()
    {
        if (healthSlider != null)
        {
            // The slider gets the fraction currentHealth / maxHealth, from 0 to 1. At 60 health it
            // shows 0.6.
            healthSlider.value = currentHealth / maxHealth;

            float healthPercent = currentHealth / maxHealth;

            // Ubah warna health bar sesuai persen
            if (fillImage != null)
            {
                // Above 0.7 is green, 0.4 to 0.7 is yellow and below 0.4 is red. At 70 health the
                // fraction is 0.7, which is not above 0.7, so the bar is yellow.
                if (healthPercent > 0.7f)
                    fillImage.color = Color.green;
                else if (healthPercent >= 0.4f)
                    fillImage.color = Color.yellow;
                else
                    fillImage.color = Color.red;
            }

            // Pastikan scale tetap 1 supaya visual tidak berubah
            RectTransform rt = healthSlider.GetComponent<RectTransform>();
            if (rt != null)
            {
                // The slider's scale is reset to one on every health update.
                rt.localScale = Vector3.one;
            }
        }
    }
}
