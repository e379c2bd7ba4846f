/*
 * While the pointer is over the object, scales it by scaleMultiplier; on exit it restores the
 * scale saved in Start. With 1.2, a scale of 1 becomes 1.2.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IconHoverEffect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float scaleMultiplier = 1.2f;
    private Vector3 originalScale;

    void Start()
    {
        originalScale = transform.localScale;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = originalScale * scaleMultiplier;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = originalScale;
    }
}
