/*
 * Opens UI popups by instantiating prefabs, looked up by name in the "uiassets" asset bundle,
 * under a named canvas. Every popup built this way is recorded in a shared static list. The
 * interview window gets special handling: opening it hides every other tracked popup, popups built
 * while it is visible start hidden, and closing it reactivates everything still tracked. Closed
 * popups report back through OnPopupClosed, and CloseAllPopups destroys the whole list at once.
 * Some openers also pass data to the new popup, either through static setters on the popup type or
 * through its component once it is built.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class PopupManager
{

    /// <summary>
    /// Filled only by BuildPopupByAssetID, and emptied by OnPopupClosed or CloseAllPopups. An entry
    /// whose object was destroyed compares equal to null in Unity, which is why every loop over
    /// this list checks for null.
    /// </summary>
    private static List<PopupScreen> currentlyOpenPopups = new List<PopupScreen>();

    public static void UnhidePopup_LoadGame() {
        BuildPopupByAssetID("LoadGamePopup");
    }

    public static void UnhidePopup_Tutorial() {
        BuildPopupByAssetID("TutorialPopup");
    }

    public static void UnhidePopup_Options() {
        BuildPopupByAssetID("OptionsPopup");
    }
	
	public static void UnhidePopup_Credits()
	{
        BuildPopupByAssetID("CreditsPopup");

    }

    public static void UnhidePopup_StateDetailsPopup()
    {
        BuildPopupByAssetID("StateDetailsPopup");
    }

    /// <summary>
    /// Nothing opens when the piece has no candidate.
    /// </summary>
    public static void UnhidePopup_CandidateDetails(CPMGamePiece gamePieceIn) {
        CCandidateInfo candidate = gamePieceIn.GetCandidate();
        if (candidate != null) {
            UnhidePopup_CandidateDetails(candidate);
        }
	}

    /// <summary>
    /// The candidate is stored on the popup type before the prefab is built. When the default is
    /// used, null is passed through.
    /// </summary>
    public static void UnhidePopup_CandidateDetails(CCandidateInfo candidateIn = null) {
        CandidateDetailsPopup.SetCandidate(candidateIn);
        BuildPopupByAssetID("CandidateDetailsPopup");
    }

    public static void UnhidePopup_FundraiserPopup()
    {
        BuildPopupByAssetID("FundraisingPopup");
    }

    public static void UnhidePopup_CreateAdPopup()
    {
        BuildPopupByAssetID("CreateAdPopup");
    }

    public static void UnhidePopup_GiveSpeechPopup()
    {
        BuildPopupByAssetID("GiveSpeechPopup");
    }

    public static void UnhidePopup_BuildHQPopup()
    {
        BuildPopupByAssetID("BuildHQPopup");
    }

    public static void UnhidePopup_UpgradeHQPopup()
    {
        // These asset names contain spaces and must match the prefab names in the bundle exactly.
        BuildPopupByAssetID("UpgradeHQ Popup");
    }

    public static void UnhidePopup_HireOperativesPopup() {
        BuildPopupByAssetID("Hire Operative - Popup");
    }

    /// <summary>
    /// The canvas name defaults to "Canvas"; callers can pass another canvas for the popup to live
    /// under.
    /// </summary>
    public static void UnhidePopup_Polls(string strCanvasIn = "Canvas") {
        BuildPopupByAssetID("PollsPopup", strCanvasIn);
    }

    public static void UnhidePopup_WeeklyNews() {
        BuildPopupByAssetID("NewsWrapupWnd");
    }

    public static void UnhidePopup_Assets() {
        BuildPopupByAssetID("AssetsPopup");
    }

    public static void UnhidePopup_ElectionNight() {
        BuildPopupByAssetID("ElectionNightPopup");
    }

    /// <summary>
    /// Reveals the election results stage, then builds the results popup on its own camera canvas.
    /// </summary>
    public static void UnhidePopup_ElectionResults() {
        MainGameWnd.UnhideElectionResultsStage();
        BuildPopupByAssetID("ElectionResultsPopup", "Canvas_Cam2");
    }
    public static void UnhidePopup_RandomEvent() {
        BuildPopupByAssetID("SpecialEventWnd");
    }

    public static GameObject UnhidePopup_Interview() {
        GameObject interviewPopup = BuildPopupByAssetID("InterviewWnd");
        // The build returns null when the prefab is missing, and the null-conditional then skips
        // the interview setup.
        PopupScreen playerScreen = interviewPopup?.GetComponent<PopupScreen>();
        if (playerScreen != null) {
            // The popup is marked before hiding so that HidePopupsForInterview leaves it active.
            playerScreen.m_isInterviewScreen = true;

            // hide all popups other than the interview one
            HidePopupsForInterview();
        }

        return interviewPopup;
    }

    public static void UnhidePopup_QuarterlyReport(NewsItem newsItemIn, QuarterlyReportPopup.PopupClosedDelegate popupClosedDelegate) {
        GameObject popupObject = BuildPopupByAssetID("QuarterlyReportPopup");
        QuarterlyReportPopup popup = popupObject.GetComponent<QuarterlyReportPopup>();
        popup.SetNewsItem(newsItemIn);
        // The caller's delegate is subscribed to OnClosed so the caller hears when the report
        // closes.
        popup.OnClosed += popupClosedDelegate;
    }

    public static void UnhidePopup_MessageBox(MessageBox.MessageBoxInfo info)
    {
        GameObject obj = BuildPopupByAssetID("MessageBoxPopup");
        MessageBox messageBox = obj.GetComponent<MessageBox>();
        // SetInfo is skipped if the prefab has no MessageBox component.
        messageBox?.SetInfo(info);
    }

    public static void UnhidePopup_Help(Sprite image, string helpTag, bool onceOnly = false)
    {
        // The popup is built and filled only when HelpPopup.ShouldShow allows this tag; FillInfo
        // runs after the popup exists.
        if (HelpPopup.ShouldShow(helpTag))
        {
            BuildPopupByAssetID("HelpPopup");
            HelpPopup.FillInfo(image, helpTag, onceOnly);
        }
    }

    public static void UnhidePopup_Newspaper(GAMEMSG_ADDATA msgData)
    {
        BuildPopupByAssetID("NewspaperPopup").GetComponent<NewspaperPopup>().FillFromAdvertisement(msgData);
    }

    public static void UnhidePopup_Newspaper_Interview(string strForum, CPlayerInfo player, float responseQuality)
    {
        BuildPopupByAssetID("NewspaperPopup").GetComponent<NewspaperPopup>().FillFromInterview(strForum, player, responseQuality);
    }

    public static void UnhidePopup_IdeologyTree() {
        BuildPopupByAssetID("IdeologyTreePopup");
    }

    /// <summary>
    /// Holds one popup per player index, so repeated purchases by the same player add to one popup.
    /// Once that popup is destroyed, its entry compares equal to null and a new popup is built on
    /// the next purchase.
    /// </summary>
    private static List<IdeologyPurchasedPopup> popups = new List<IdeologyPurchasedPopup>();

    public static void UnhidePopup_IdeologyPurchased(Ideology ideology, int playerPurchaser) {
        // Grow list
        while (popups.Count <= playerPurchaser) {
            popups.Add(null);
        }

        IdeologyPurchasedPopup found = popups[playerPurchaser];
        if (found == null) {
            GameObject obj = BuildPopupByAssetID("IdeologyPurchasedPopup");
            if (obj != null) {
                found = obj.GetComponent<IdeologyPurchasedPopup>();
                popups[playerPurchaser] = found;
                found.SetCandidate(playerPurchaser);
            }
        }
        
        if (found != null) {
            found.AddIdeology(ideology);
        }
    }

    public static bool IsShowingAPopup()
    {
        // Only the listed types' static flags are checked, and any one of them being true is
        // enough.
        if(CandidateDetailsPopup.IsVisible() || StateDetailsPopup.IsVisible() || FundraisingPopup.IsVisible() || BuildHQPopup.IsVisible() || GiveSpeechPopup.IsVisible() || CreateAdPopup.IsVisible() || UpgradeHQPopup.IsVisible() || OptionsPopup.IsVisible() || PollsPopup.IsVisible() || AssetsPopup.IsVisible() 
            || WeeklyNewsWnd.IsVisible() || MessageBox.IsVisible() || IdeologyPopup.IsVisible() || ElectionResultsPopup.IsVisible() || CreditsController.IsVisible() || HireOperativePopup.IsVisible() || IdeologyPurchasedPopup.IsVisible())
        {
            return true;
        }
        return false;

    }
    public static void HidePopupsForInterview() {
        foreach (PopupScreen popupScreen in currentlyOpenPopups) {
            if (popupScreen != null && !popupScreen.m_isInterviewScreen) {
                // Popups are deactivated, not destroyed, so they can be reactivated after the
                // interview.
                popupScreen.gameObject.SetActive(false);
            }
        }
    }

    public static void ShowPopupsAfterInterview() {
        foreach (PopupScreen popupScreen in currentlyOpenPopups) {
            if (popupScreen != null) {
                // Every tracked popup is reactivated, whatever its active state was before the
                // interview.
                popupScreen.gameObject.SetActive(true);
            }
        }
    }

    public static void OnPopupClosed(PopupScreen popup) {
        if (currentlyOpenPopups.Contains(popup)) {
            // If the interview screen is the one closing, the others are brought back.
            currentlyOpenPopups.Remove(popup);
        }
        if (popup.m_isInterviewScreen) {
            ShowPopupsAfterInterview();
        }
    }

    public static void CloseAllPopups()
    {
        foreach (PopupScreen popupScreen in currentlyOpenPopups)
        {
            if (popupScreen != null)
            {
                Object.Destroy(popupScreen.gameObject);
            }
        }

        // The list is emptied only after every object has been queued for destruction.
        currentlyOpenPopups.Clear();
    }

    /// <summary>
    /// Probably the most important part of the popup manager. Found in all functions above.
    /// This function checks the assets, loads one by filename, instantiates it and sets it's
    /// parent to the right canvas. Then it rebuilds itself properly. Retain control of what
    /// goes where because I certainly won't.
    /// </summary>
    /// <returns>The game object.</returns>
    static GameObject BuildPopupByAssetID(string strIn, string strCanvasName = "Canvas")
    {
        // This is read before the new object exists, so the check looks only at interview windows
        // that were already visible.
        bool isInterview = InterviewWnd.IsVisible();
        // A missing prefab only logs a warning, and the method then returns null.
        GameObject pGameObject = (GameObject)AssetBundleManager.LoadAsset(strIn, "uiassets");
        GameObject pTemp = null;//this is the GameObject that we will be returning

        //this better be an asset...
        if (pGameObject == null)
        {
            Debug.LogWarning("Missing prefab named " + strIn + " from asset bundle uiassets");
        }
        else
        {
            pTemp = Object.Instantiate(pGameObject);
            // The canvas is found by name, so a canvas with that name must be active in the scene.
            GameObject tempCanvas = GameObject.Find(strCanvasName);
            pTemp.transform.SetParent(tempCanvas.transform);
            // Scale and position are reset, and the offsets are zeroed so the rect's edges sit
            // exactly on its anchors.
            pTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            pTemp.transform.localPosition = Vector3.zero;
            pTemp.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            pTemp.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            pTemp.transform.SetParent(tempCanvas.transform);

            // required for hiding popups behind the interview popup, which has to be last in sibling index
            pTemp.transform.SetAsLastSibling();

            PopupScreen playerScreen = pTemp.GetComponent<PopupScreen>();
            if (playerScreen == null) {
                // Every tracked entry is guaranteed a PopupScreen, adding one when the prefab
                // lacks it.
                playerScreen = pTemp.AddComponent<PopupScreen>() as PopupScreen;
            }

            currentlyOpenPopups.Add(playerScreen);

            // interview popopup will be enabled by default, but this one was created in the background - hide it
            if (isInterview) {
                // The popup stays in the tracked list, so ShowPopupsAfterInterview reactivates it
                // when the interview closes.
                pTemp.SetActive(false);
            }
        }

        return pTemp;
    }

}
