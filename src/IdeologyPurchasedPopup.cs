/*
 * SetCandidate fills the portrait and title from the purchasing player's candidate, while
 * AddIdeology shows the latest ideology's image and appends its name and its three effect strings
 * as new lines. Repeated AddIdeology calls therefore stack names and effects in the text fields,
 * but only the last image stays. A static flag, set by OnEnable and cleared by OnDisable or Done,
 * lets other code ask IsVisible without holding an instance.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the local player what the other player bought in the ideology tree. Purchases made while it
/// is open are added to it.
/// </summary>
public class IdeologyPurchasedPopup : MonoBehaviour
{
    public Text m_TitleText;
    public Image m_PurchaserPortrait;
    public Image m_IdeologyImage;
    public Text m_IdeologyName_Text;
    public Text m_NationalEffects_Text;
    public Text m_PurchaserEffects_Text;
    public Text m_OpponentEffects_Text;

    /// <summary>
    /// Static, so one flag covers every instance of the popup.
    /// </summary>
    private static bool g_bIsVisible;

    public void SetCandidate(int playerID)
    {
        CCandidateInfo candidate = World.g_World.GetPlayer(playerID).GetCandidate();
        m_PurchaserPortrait.sprite = candidate.GetPortraitSprite();
        m_TitleText.text = TextTagReplacer.ReplaceTags(Localization.GetString("IdeologyPurchasedWnd", "Title"),
            TextTagReplacer.GetStandardReplacements(candidate));
    }

    public void AddIdeology(Ideology ideology)
    {
        m_IdeologyImage.sprite = ideology.GetImage();
        AppendLine(m_IdeologyName_Text, ideology.GetDisplayNameFor());
        AppendLine(m_NationalEffects_Text, ideology.BuildStatsString_National());
        AppendLine(m_PurchaserEffects_Text, ideology.BuildStatsString_Purchaser());
        AppendLine(m_OpponentEffects_Text, ideology.BuildStatsString_Opponent());
    }

    /// <summary>
    /// Empty or null lines are skipped; otherwise a current text "A" with line "B" becomes
    /// "A\r\nB", and an empty field takes "B" alone.
    /// </summary>
    private static void AppendLine(Text text, string line)
    {
        if (string.IsNullOrEmpty(line))
            return;
        text.text = string.IsNullOrEmpty(text.text) ? line : text.text + "\r\n" + line;
    }

    public void onClickDoneBtn()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        g_bIsVisible = false;
        Destroy(gameObject);
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    private void OnDisable()
    {
        g_bIsVisible = false;
    }

    private void OnEnable()
    {
        g_bIsVisible = true;
    }
}
