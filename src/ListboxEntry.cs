using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One row of a ListboxManager. Clicks select it by m_entryIndex, which must match its position in
/// the parent's list.
/// </summary>
public class ListboxEntry : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public ListboxManager m_parentListbox;
    public int m_entryIndex;
    public object m_userData;
    public GameObject m_highlightObject;
    public GameObject m_selectionObject;

    /// <summary>
    /// Unity implementation to handle click events on this entry.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        m_parentListbox.SelectEntry(m_entryIndex);
    }

    /// <summary>
    /// Unity implementation to handle entering the bounds of this entry.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        // True when the selection marker is hidden, so hover highlights only unselected entries.
        // Without a selection object no highlight is shown.
        bool selectionIsActive = false;
        if (m_selectionObject != null)
        {
            selectionIsActive = m_selectionObject.activeSelf == false;
        }

        if (selectionIsActive && m_highlightObject != null)
        {
            m_highlightObject.SetActive(true);
        }
    }

    /// <summary>
    /// Unity implementation to handle exiting the bounds of this entry.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (m_highlightObject != null)
        {
            m_highlightObject.SetActive(false);
        }
    }
}
