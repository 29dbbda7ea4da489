/*
 * A popup that shows one random event. On Start it takes the event published in
 * MainGameWnd.g_randomEventToShow, loads the event's image from the uiassets asset bundle, and
 * writes its headline, effects text and paragraph into the four UI fields. The OK button plays a
 * sound and destroys the window, which also clears the static visibility flag set on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialEventWnd : MonoBehaviour
{
    public Image    m_SpecialEvent_Image;
    public Text     m_SpecialEvent_TitleText;
    public Text     m_SpecialEvent_EffectText;
    public Text     m_SpecialEvent_Description;

    //STATIC
    static bool     g_bIsVisible = false;
    static CRandomEvent eventToShow;

    // ======================================================================
    void Start()
    {
        g_bIsVisible = true;

        // The event must be assigned before this window's Start runs.
        eventToShow = MainGameWnd.g_randomEventToShow;
        Sprite icon = AssetBundleManager.LoadAsset<Sprite>(eventToShow.GetImageFile(), "uiassets");
        string title = eventToShow.GetHeadline();
        string desc = eventToShow.GetParagraph();
        string effect = eventToShow.GetEffectsText();
        Init( icon, title, effect, desc );
    }

    // ======================================================================
    void Init( Sprite image, string title, string effect, string desc )
    {
        m_SpecialEvent_Image.sprite = image;
        m_SpecialEvent_TitleText.text = title;
        m_SpecialEvent_EffectText.text = effect;
        m_SpecialEvent_Description.text = desc;
    }

    // ======================================================================
    public void onClickButton_Ok()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);

        ClosePopup();
    }

    // ======================================================================
    void ClosePopup()
    {
        Object.Destroy(gameObject);
        g_bIsVisible = false;
    }
}
