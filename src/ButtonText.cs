/*
 * Each frame sets the Text alpha to 1 when the parent Button is interactable and 0.6 otherwise.
 * ExecuteAlways makes this run in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteAlways]
[RequireComponent(typeof(Text))]
public class ButtonText : MonoBehaviour
{
    private Button m_button;
    private Text m_text;

    void Start()
    {
        // The Button must be on the direct parent; if it is missing, Update does nothing.
        m_button = transform.parent.GetComponent<Button>();
        m_text = GetComponent<Text>();
    }

    void Update()
    {
        if (m_button == null || m_text == null) return;
        Color textColor = m_text.color;
        textColor.a = m_button.interactable ? 1.0f : 0.6f;
        m_text.color = textColor;
    }
}
