/*
 * Shows a news window listing one week's news items, with a detail panel for the chosen item and a
 * 3D preview drawn from a camera's render texture. Start turns on the secondary map-asset camera,
 * points the look-at override at it and opens on the world's current week. Each week change
 * rebuilds the list from the World's news for that week and selects the first row. Done undoes the
 * camera setup and destroys the window, while a static flag reports whether a window is visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class WeeklyNewsWnd : MonoBehaviour
{
    public GameObject m_BG;
    public RawImage m_3dRawImage;
    public GameObject m_ListContent;
    public Button m_WeekButton_Right;
    public Button m_WeekButton_Left;
    public Text m_CurrentWeekText;
    public Text m_ParagraphTitle;
    public Text m_ParagraphText;
    public Button m_DoneButton;
    public Toggle m_PopupToggle;

    private int m_CurrentWeek;
    private List<AssetListEntry> m_listEntries = null;

    /// <summary>
    /// Shared by all instances and read through IsVisible; set true in Start and OnEnable, false in
    /// OnDisable and on Done.
    /// </summary>
    static private bool g_bIsVisible = false;

    private void Start()
    {
        g_bIsVisible = true;
        m_listEntries = new List<AssetListEntry>();

        // Left null so Update keeps looking for the preview camera's render texture until it
        // exists.
        m_3dRawImage.texture = null;

        MainGameWnd.g_MainGameWnd.m_SecondaryCam_MapAsset.gameObject.SetActive(true);
        LookAtCamera.SetCamOverride(MainGameWnd.g_MainGameWnd.m_SecondaryCam_MapAsset.gameObject);

        SetCurrentWeek(World.g_World.GetCurrentWeek());

        SoundSystem.PlaySound(SoundFxType.Newspaper);
    }

    void Update()
    {
        if (m_3dRawImage.texture == null)
        {
            // Looked up by name every frame until a created target texture is found; once
            // assigned, the texture is no longer null and the search stops.
            Camera previewCam = GameObject.Find("AssetCamera").GetComponent<Camera>();
            if(previewCam.targetTexture != null && ( previewCam.targetTexture.IsCreated()))
            {
                m_3dRawImage.texture = previewCam.targetTexture;
            }
        }

        // With only week 0 there is nothing to page to, so both arrows are hidden.
        if (World.g_World.GetCurrentWeek() == 0)
        {
            m_WeekButton_Left.gameObject.SetActive(false);
            m_WeekButton_Right.gameObject.SetActive(false);
        }
        else
        {
            m_WeekButton_Left.gameObject.SetActive(true);
            m_WeekButton_Right.gameObject.SetActive(true);
        }
    }

    private void SetCurrentWeek(int weekIn)
    {
        m_CurrentWeek = weekIn;
        // Weeks are stored from 0 but shown from 1, so week 0 reads "Week 1".
        m_CurrentWeekText.text = "Week " + (m_CurrentWeek + 1);

        ClearList();

        List<NewsItem> newsItems = World.g_World.GetNewsItemsByWeek(weekIn);
        for (int i = 0; i < newsItems.Count; i++)
        {
            AddNewsItemEntry(newsItems[i]);
        }

        if (m_listEntries.Count > 0)
        {
            // Selecting the first entry fills in the title and text. If the week has no news, they
            // are cleared.
            m_listEntries[0].onClick();
        }
        else
        {
            m_ParagraphTitle.text = string.Empty;
            m_ParagraphText.text = string.Empty;
        }
    }

    public void AddNewsItemEntry(NewsItem newsItemIn)
    {
        GameObject newObj = Instantiate(AssetBundleManager.LoadAsset("AssetListEntry", "uiassets") as GameObject);
        if (newObj != null)
        {
            // SetParent keeps world scale by default, so the scale is reset to one to cancel the
            // parent's scale.
            newObj.transform.SetParent(m_ListContent.transform);
            newObj.transform.localScale = Vector3.one;

            AssetListEntry listEntry = newObj.GetComponent<AssetListEntry>();
            listEntry.SetNewsItem(newsItemIn);

            m_listEntries.Add(listEntry);
        }
    }

    void ClearList()
    {
        // remove from UI
        for (int i = 0; i < m_listEntries.Count; i++)
        {
            // Destroy only takes effect at the end of the frame, so the list is also cleared at
            // once to keep the old rows apart from the new week's rows.
            Destroy(m_listEntries[i].gameObject);
        }

        // remove from memory
        m_listEntries.Clear();
    }

    public void SelectAssetListEntry(NewsItem selectedNewsItem)
    {
        m_ParagraphTitle.text = selectedNewsItem.GetDetailsTitleText();
        m_ParagraphText.text = selectedNewsItem.GetDetailsText();
    }

    public void onClickWeekBtn_Right()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);

        // Wraps past the world's current week back to week 0; e.g. with current week 3 and viewing
        // 3, this gives 4, which becomes 0.
        int newWeek = m_CurrentWeek + 1;
        if (newWeek > World.g_World.GetCurrentWeek())
        {
            newWeek = 0;
        }
        SetCurrentWeek(newWeek);
    }

    public void onClickWeekBtn_Left()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);

        // Wraps below 0 to the world's current week; e.g. viewing 0 with current week 3 goes to 3.
        int newWeek = m_CurrentWeek - 1;
        if (newWeek < 0)
        {
            newWeek = World.g_World.GetCurrentWeek();
        }
        SetCurrentWeek(newWeek);
    }

    public void onTogglePopup()
    {
        bool IsOn = m_PopupToggle.isOn;
    }

    public void onClickDoneBtn()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        // Undoes what Start set up: the secondary camera and the look-at override.
        MainGameWnd.DisableSecondaryCameras();
        LookAtCamera.ClearCamOverride();
        g_bIsVisible = false;
        Destroy(this.gameObject);
    }

    static public bool IsVisible()
    {
        return g_bIsVisible;
    }

    void OnDisable()
    {
        WeeklyNewsWnd.g_bIsVisible = false;
    }
    void OnEnable()
    {
        WeeklyNewsWnd.g_bIsVisible = true;
    }
}
