/*
 * Keeps a health value between 0 and maxHealth and mirrors it on a slider the player cannot drag.
 * Start sets the slider range, puts the fill image into horizontal Filled mode and stores the fill
 * rect's size. After that, both Update and every health change restore that size, so the bar shows
 * health through fillAmount. ReduceHealth loads the GameOver scene when health reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HealthManager : MonoBehaviour
{
    public Slider healthBarSlider;
    public float maxHealth = 100f;
    private float currentHealth;
    private RectTransform fillRectTransform;
    private Vector2 originalFillSizeDelta;
    private Image fillImage;

    void Start()
    {
        currentHealth = maxHealth;

        if (healthBarSlider != null)
        {
            healthBarSlider.minValue = 0;
            // The slider range equals maxHealth, so the slider value is the raw health, not a
            // fraction.
            healthBarSlider.maxValue = maxHealth;
            healthBarSlider.value = currentHealth;
            healthBarSlider.interactable = false; // Prevent dragging the slider

            // Get the fill image and store original size
            if (healthBarSlider.fillRect != null)
            {
                fillRectTransform = healthBarSlider.fillRect;
                // This size is captured once here; Update and UpdateHealthBar compare against it
                // and restore it.
                originalFillSizeDelta = fillRectTransform.sizeDelta;
                fillImage = fillRectTransform.GetComponent<Image>();
                
                // Set the fill method to horizontal to ensure proper style
                if (fillImage != null)
                {
                    // With Filled mode and a left origin, fillAmount trims the image from the
                    // right: 0.5 shows the left half.
                    fillImage.type = Image.Type.Filled;
                    fillImage.fillMethod = Image.FillMethod.Horizontal;
                    fillImage.fillOrigin = (int)Image.OriginHorizontal.Left;
                    fillImage.fillAmount = 1f;
                }
                
                Debug.Log("Health Bar setup - Name: " + gameObject.name + ", Original Fill Size: " + originalFillSizeDelta);
            }
            else
            {
                Debug.LogError("Slider fill rect is null on " + gameObject.name);
            }
        }
    }
    
    void Update()
    {
        // Ensure the fill size remains unchanged
        if (fillRectTransform != null && fillRectTransform.sizeDelta != originalFillSizeDelta)
        {
            fillRectTransform.sizeDelta = originalFillSizeDelta;
        }
    }

    public void ReduceHealth(float amount)
    {
        currentHealth -= amount;
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            SceneManager.LoadScene("GameOver"); // Load GameOver scene
        }
        UpdateHealthBar();
    }

    public void AddHealth(float amount)
    {
        // Health is capped at maxHealth: 90 plus 25 gives 100.
        currentHealth = Mathf.Min(currentHealth + amount, maxHealth);
        UpdateHealthBar();
    }

    private void UpdateHealthBar()
    {
        if (healthBarSlider != null)
        {
            healthBarSlider.value = currentHealth;
        }
        
        // Update the fill amount for horizontal fill
        if (fillImage != null)
        {
            // fillAmount is health over maxHealth: 30 of 100 gives 0.3.
            fillImage.fillAmount = currentHealth / maxHealth;
        }
        
        // Ensure the fill size remains unchanged
        if (fillRectTransform != null)
        {
            fillRectTransform.sizeDelta = originalFillSizeDelta;
        }
    }

    public void SetHealth(float value)
    {
        // Out-of-range values are clamped. SetHealth(-5) gives 0 but, unlike ReduceHealth, does
        // not load the GameOver scene.
        currentHealth = Mathf.Clamp(value, 0, maxHealth);
        UpdateHealthBar();
    }
}
