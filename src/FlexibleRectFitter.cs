/*
 * Keeps this RectTransform sized to another one plus a constant padding measured in Awake, and
 * rebuilds the parent's layout only when the size changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlexibleRectFitter : MonoBehaviour
{
    public RectTransform m_rectToFit;
    private RectTransform m_myRect;
    private Vector2 m_padding;

    void Awake()
    {
        m_myRect = GetComponent<RectTransform>();
        if (m_myRect != null && m_rectToFit != null)
        {
            // The padding is the size difference at Awake; for example, 120x60 against 100x50
            // gives 20x10.
            m_padding = m_myRect.rect.size - m_rectToFit.rect.size;
        }
    }

    void Update()
    {
        if (m_myRect != null && m_rectToFit != null)
        {
            if (m_myRect.sizeDelta != m_rectToFit.rect.size + m_padding)
            {
                m_myRect.sizeDelta = m_rectToFit.rect.size + m_padding;
                // The cast requires the parent to be a RectTransform.
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)m_myRect.parent);
            }
        }
    }
}
