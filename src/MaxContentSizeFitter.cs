/*
 * Each frame, sets this rect's width and/or height to follow m_target plus padding. Each size is
 * capped by a fixed maximum and, optionally, by the parent canvas size minus a margin, and then
 * the layout is rebuilt. Any axis whose flex flag is off keeps its current rect size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Caps the height and/or width of a RectTransform to be no larger than
/// an independent target RectTransform.
/// </summary>
[ExecuteAlways]
public class MaxContentSizeFitter : MonoBehaviour
{
    public float m_maxHeight;
    public float m_maxWidth;
    public float m_horizontalMargin;
    public float m_verticalMargin;
    public float m_horizontalPadding;
    public float m_verticalPadding;
    public RectTransform m_target;
    private RectTransform m_myTrans;
    public bool m_flexWidth;
    public bool m_flexHeight;
    public bool m_useHorizontalMargin;
    public bool m_useVerticalMargin;
    public Canvas m_parentCanvas;
    private RectTransform m_parentTrans;

    private void Awake()
    {
        m_myTrans = GetComponent<RectTransform>();
        if (m_parentCanvas == null)
            m_parentCanvas = GetComponentInParent<Canvas>();
        m_parentTrans = m_parentCanvas?.GetComponent<RectTransform>();
    }

    private void Update()
    {
        if (m_myTrans != null && m_target != null)
        {
            Rect rectToFit = m_myTrans.rect;

            if (m_flexWidth)
            {
                // Example: target width 300 plus padding 20 gives 320, and a max of 250 caps it to
                // 250. With the margin enabled, a canvas 240 wide and a margin of 40 reduce it to
                // 200.
                float newWidth = Mathf.Min(m_target.rect.width + m_horizontalPadding, m_maxWidth);
                float maxWidth = m_parentTrans.rect.width - m_horizontalMargin;
                if(m_useHorizontalMargin)
                {
                    newWidth = Mathf.Min(maxWidth, newWidth);
                }
                rectToFit.width = newWidth;
            }

            if (m_flexHeight)
            {
                float newHeight = Mathf.Min(m_target.rect.height + m_verticalPadding, m_maxHeight);
                float maxHeight = m_parentTrans.rect.height - m_verticalMargin;
                if (m_useVerticalMargin)
                {
                    newHeight = Mathf.Min(maxHeight, newHeight);
                }
                rectToFit.height = newHeight;
            }

            // sizeDelta equals the rect size only when the anchors coincide. With stretched
            // anchors, the sizes written here add to the anchored area.
            m_myTrans.sizeDelta = rectToFit.size;
            // The rebuild runs every frame, even when nothing changed.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_myTrans);
        }
    }
}
