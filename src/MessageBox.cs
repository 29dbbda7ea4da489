using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box in either Done/Cancel or Yes/No mode. A static list tracks the live boxes, and
/// IsVisible is true while any remains.
/// </summary>
public class MessageBox : MonoBehaviour
{
    public delegate void ButtonPressedDelegate(bool isYes);

    public class MessageBoxInfo
    {
        // This message box's response will be communicated back to the requester through
        // the callback provided.  If no callback is informed, the response cannot be delivered.
        public ButtonPressedDelegate callback;
        public string title;
        public string message;
        public string details;
        public Sprite image;
        public bool isYesNo;
    }

    public Text m_title;
    public Text m_message;
    public Text m_details;
    public Image m_image;
    public GameObject m_imageContainer;
    public Button m_doneButton;
    public Button m_yesButton;
    public Button m_noButton;
    MessageBoxInfo m_info;

    // keep a list of message boxes possibly visible
    static List<MessageBox> g_messageBoxes = new List<MessageBox>();

    public void OnPressDoneOrCancel()
    {
        // executed only if the MessageBox has been configured into Done/Cancel mode,
        // or if somebody accidentally presses the canvas back button
        m_info?.callback?.Invoke(false);
        Hide();
    }

    public void OnPressYes()
    {
        // executed only if the MessageBox has been configured into Yes/No mode
        m_info?.callback?.Invoke(true);
        Hide();
    }

    /// <summary>
    /// Handle anything that should happen when we're first instantiated.
    /// </summary>
    private void Awake()
    {
        // Registered on Awake, and removed by Hide and again by OnDestroy, so a box destroyed by
        // other means also drops off. Removing an absent item does nothing.
        g_messageBoxes.Add(this);

        // Does nothing unless info was already set. SetInfo fills the box later.
        FillInfo();
    }

    /// <summary>
    /// Helper function to handle any bookkeeping for whether we should display the
    /// Done/Cancel buttons or the Yes/No buttons, and to fill any valid settings from
    /// the current info structure.
    /// </summary>
    private void FillInfo()
    {
        // Without info, the prefab's own content stays.
        if (m_info == null)
            return;

        // The Done button and the Yes/No pair are shown exclusively.
        m_doneButton?.gameObject.SetActive(!m_info.isYesNo);
        m_yesButton?.gameObject.SetActive(m_info.isYesNo);
        m_noButton?.gameObject.SetActive(m_info.isYesNo);

        if (m_title != null)
        {
            m_title.text = m_info.title;
        }
        if (m_message != null)
        {
            m_message.text = m_info.message;
        }
        if (m_details != null)
        {
            // Details are hidden when null or empty.
            m_details.gameObject.SetActive(!string.IsNullOrEmpty(m_info.details));
            m_details.text = m_info.details;
        }
        if (m_image != null)
        {
            m_image.sprite = m_info.image;
        }

        if (m_imageContainer != null)
        {
            m_imageContainer.gameObject.SetActive(m_info.image != null);
        }
    }

    /// <summary>
    /// Set anything that could be cusomized about the message box.
    /// </summary>
    /// <param name="info">Content and completion callback information.</param>
    public void SetInfo(MessageBoxInfo info)
    {
        m_info = info;

        FillInfo();
    }

    /// <summary>
    /// Are any MessageBoxes currently visible?
    /// </summary>
    public static bool IsVisible()
    {
        return (g_messageBoxes.Count > 0);
    }

    /// <summary>
    /// Destroy the MessageBox.
    /// </summary>
    public void Hide()
    {
        if (g_messageBoxes != null)
        {
            g_messageBoxes.Remove(this);

            // Destroy takes effect at the end of the frame. The list removal above is immediate,
            // so IsVisible changes at once.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// React to objects going away.
    /// </summary>
    private void OnDestroy()
    {
        g_messageBoxes.Remove(this);
    }
}
