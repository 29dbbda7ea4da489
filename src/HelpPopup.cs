/*
 * Shows a help image and tracks the live instance, its visibility and a static list of help tags
 * the user chose not to see again. FillInfo writes into the instance registered in Awake, so it
 * must be called after one exists. Done records the tag when the toggle is on, then destroys the
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpPopup : MonoBehaviour
{
    public Image m_image;
    [System.NonSerialized]
    public string m_helpTag;
    public Toggle m_dontShowAgainToggle;

    private static List<string> s_dontShowAgain = new List<string>();
    private static bool g_isVisible = false;
    private static HelpPopup g_helpPopup = null;

    void Awake()
    {
        g_isVisible = true;
        g_helpPopup = this;
    }

    public void OnDoneButton()
    {
        // Each tag is added once; a tag already in the list is skipped.
        if (m_dontShowAgainToggle.isOn && !s_dontShowAgain.Contains(m_helpTag))
        {
            s_dontShowAgain.Add(m_helpTag);
        }

        Destroy(gameObject);
        g_isVisible = false;
    }

    public static bool ShouldShow(string tag)
    {
        return !s_dontShowAgain.Contains(tag);
    }

    public static bool IsVisibile()
    {
        return g_isVisible;
    }

    public static void FillInfo(Sprite image, string helpTag, bool onceOnly)
    {
        g_helpPopup.m_image.sprite = image;
        g_helpPopup.m_helpTag = helpTag;
        g_helpPopup.m_dontShowAgainToggle.isOn = onceOnly;
    }

    public static List<string> GetHiddenTags()
    {
        // Returns the list itself, so changes made by callers affect ShouldShow.
        return s_dontShowAgain;
    }
}
