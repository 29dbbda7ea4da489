using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a game status news item (start of the race, quarterly standings). Closing it calls OnClosed.
/// </summary>
public class QuarterlyReportPopup : MonoBehaviour
{
    public delegate void PopupClosedDelegate();
    public event PopupClosedDelegate OnClosed;

    public Text m_HeadlineText;
    public Text m_StoryText;

    public void SetNewsItem(NewsItem newsItem)
    {
        m_HeadlineText.text = newsItem.GetDetailsTitleText();
        m_StoryText.text = newsItem.GetDetailsText();
    }

    public void onClickButton_Done()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        OnClosed?.Invoke();
        Destroy(gameObject);
    }
}
