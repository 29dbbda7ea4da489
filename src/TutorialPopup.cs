/*
 * Slideshow popup. Start fills a listbox with one entry per slide sprite and subscribes to its
 * selection event. Each selection shows the matching sprite, records the index and updates the
 * previous and next buttons. Those buttons step the listbox selection by one, and a static
 * reference to the open popup lets other code ask whether it is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialPopup : MonoBehaviour 
{
    public Button m_nextButton;
    public Button m_prevButton;

    public Image m_imageDisplay;

    public ListboxManager m_slidesList;
    public List<Sprite> m_slides;

    int selectedIndex = 0;


    /// <summary>
    /// Set in Awake. Unity's overloaded null check makes it read as null once this object is
    /// destroyed, so IsVisible then returns false.
    /// </summary>
    public static TutorialPopup g_tutorialWnd = null;

    public static bool IsVisible()
    {
        return (g_tutorialWnd != null) ? true : false;
    }


    void Awake()
    {
        g_tutorialWnd = this;
    }

    void Start()
    {
        if (m_slidesList != null)
        {
            m_slidesList.ClearList();
            for (int i = 0; i < m_slides.Count; i++)
            {
                m_slidesList.AppendEntry(i, null);
            }

            // Removing the handler before adding it stops the handler from being subscribed twice
            // on this listbox.
            m_slidesList.OnEntrySelected -= OnListEntrySelected;
            m_slidesList.OnEntrySelected += OnListEntrySelected;

            m_slidesList.SelectEntry(selectedIndex, true);
        }
    }


    /// <summary>
    /// With four entries and entry 3 selected, previous is enabled and next is disabled. Entry 0 is
    /// the reverse.
    /// </summary>
    private void UpdateButtons()
    {
        if (m_slidesList != null)
        {
            int entryCount = m_slidesList.EntryCount();
            ListboxEntry selected = m_slidesList.GetSelectedEntry();
            if (selected != null)
            {
                if (m_prevButton != null)
                {
                    m_prevButton.interactable = selected.m_entryIndex > 0;
                }

                if (m_nextButton != null)
                {
                    m_nextButton.interactable = selected.m_entryIndex < entryCount - 1;
                }
            }
        }
    }

    public void OnListEntrySelected(int index)
    {
        // Indices outside m_slides are ignored, leaving the shown slide and selectedIndex
        // unchanged.
        if (index < 0 || index >= m_slides.Count) return;

        selectedIndex = index;
        m_imageDisplay.sprite = m_slides[index];
        UpdateButtons();
    }

    /// <summary>
    /// Steps the list from selectedIndex, which OnListEntrySelected keeps in step with the
    /// displayed slide.
    /// </summary>
    public void onClickButton_NextButton()
    {
        if (m_slidesList != null) 
        {
            m_slidesList.SelectEntry(selectedIndex + 1, true);
        }
    }

    public void onClickButton_PreviousButton()
    {
        if (m_slidesList != null) 
        {
            m_slidesList.SelectEntry(selectedIndex - 1, true);
        }
    }

    public void onClickButton_Back()
    { 
        SoundSystem.PlaySound(SoundFxType.Button_Back);

        Destroy(this.gameObject);
    }
}
