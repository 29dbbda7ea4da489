/*
 * On hover, writes a fixed title and description into two shared Text targets and skips any target
 * that is null. On exit, it blanks them only when m_clearOnExit is set; otherwise the last hovered
 * field's text stays.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DescribedField : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text m_targetTitle;
    public Text m_targetText;
    public string m_targetTitleString;
    public string m_descriptionString;
    public bool m_clearOnExit;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (m_targetTitle != null)
            m_targetTitle.text = m_targetTitleString;
        if (m_targetText != null)
            m_targetText.text = m_descriptionString;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (m_clearOnExit)
        {
            if (m_targetTitle != null)
                m_targetTitle.text = "";
            if (m_targetText != null)
                m_targetText.text = "";
        }
    }
}
