using UnityEngine;

/// <summary>
/// Added to a falling sliced piece: its sprite fades out over fadeTime, then the piece is destroyed.
/// </summary>
public class FadeAndDestroy : MonoBehaviour
{
    public float fadeTime = 1f;

    private SpriteRenderer spriteRenderer;
    private float startAlpha = 1f;
    private float elapsed;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer != null)
        {
            startAlpha = spriteRenderer.color.a;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (spriteRenderer != null)
        {
            Color color = spriteRenderer.color;
            color.a = startAlpha * Mathf.Clamp01(1f - elapsed / fadeTime);
            spriteRenderer.color = color;
        }
        if (elapsed >= fadeTime)
        {
            Destroy(gameObject);
        }
    }
}
