using UnityEngine;

/// <summary>
/// Page-snapping scroll of the shop: the content slides to a page, one page being pageWidth wide.
/// </summary>
public class ScrollSnapShop : MonoBehaviour
{
    public RectTransform content;
    public float pageWidth = 600f;
    public float speedLerp = 10f;

    private Vector2 target;
    private bool isLerp;

    public void LerpToPage_Tutorial(int page)
    {
        target = new Vector2(-page * pageWidth, content.anchoredPosition.y);
        isLerp = true;
    }

    /// <summary>
    /// Ends any slide at once on its page, and the content stays there.
    /// </summary>
    public void StopSroll()
    {
        if (isLerp)
        {
            content.anchoredPosition = target;
            isLerp = false;
        }
    }

    void Update()
    {
        if (!isLerp)
        {
            return;
        }
        content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, target, speedLerp * Time.deltaTime);
        if (Vector2.Distance(content.anchoredPosition, target) < 0.5f)
        {
            content.anchoredPosition = target;
            isLerp = false;
        }
    }
}
