/*
 * Popup that lists one player's map pieces, shows that player's income and expenses, and previews
 * a selected piece through a secondary camera drawn into a RawImage. Awake turns the map-asset
 * camera on and fills the list for the current player. FillWithPlayerData rebuilds the rows and
 * clicks the first one, and that row's message comes back to SelectAssetListEntry to aim the
 * camera. Update polls until the camera's render texture exists, and onClickDoneBtn undoes the
 * camera setup and destroys the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssetsPopup : MonoBehaviour
{
    public GameObject m_ListContent;

    public Toggle m_ListToggle_HQs;

    public Toggle m_ListToggle_Ads;

    public Toggle m_ListToggle_Operatives;

    public Text m_SelectedAssetName;

    public Text m_SelectedAssetDescription;

    public Button m_DestroyAssetButton;

    public RawImage m_3dRawImage;

    public Text m_IncomeName;

    public Text m_IncomeValue;

    public Text m_ExpensesName;

    public Text m_ExpensesValue;

    public Text m_ExtraStat1_Name;

    public Text m_ExtraStat1_Value;

    public Text m_ExtraStat2_Name;

    public Text m_ExtraStat2_Value;

    private CPlayerInfo m_Player;

    private List<AssetListEntry> m_AssetListEntries;

    private static bool g_bIsVisible;

    public AssetsPopup()
    {
    }

    private AssetListEntry AddAssetListEntry(CPMGamePiece gamePieceIn)
    {
        // Town halls and interviews are never listed; operatives and activists, ads and HQs each
        // follow their own toggle, and any other piece is always listed. For example, with the Ads
        // toggle off an ad returns early while a candidate still gets a row.
        if (gamePieceIn.IsTownHall() || gamePieceIn.IsInterview())
        {
            return null;
        }
        if (gamePieceIn.IsOperative() || gamePieceIn.IsActivist())
        {
            if (!this.m_ListToggle_Operatives.isOn)
            {
                return null;
            }
        }
        else if (gamePieceIn.IsAd())
        {
            if (!this.m_ListToggle_Ads.isOn)
            {
                return null;
            }
        }
        else if (gamePieceIn.IsHQ() && !this.m_ListToggle_HQs.isOn)
        {
            return null;
        }
        GameObject obj = UnityEngine.Object.Instantiate<GameObject>((GameObject)AssetBundleManager.LoadAsset("AssetListEntry", "uiassets"));
        if (obj != null)
        {
            obj.transform.SetParent(this.m_ListContent.transform);
            // SetParent keeps the world transform by default, so the scale is reset to one to undo
            // any scale picked up from the list's parent.
            obj.transform.localScale = Vector3.one;
            AssetListEntry component = obj.GetComponent<AssetListEntry>();
            component.SetAssetGamePiece(gamePieceIn);
            this.m_AssetListEntries.Add(component);
        }
        return null;
    }

    private void Awake()
    {
        AssetsPopup.g_bIsVisible = true;
        this.m_AssetListEntries = new List<AssetListEntry>();
        // Clearing the texture makes Update look up the camera's render texture again.
        this.m_3dRawImage.texture = null;
        MainGameWnd.g_MainGameWnd.m_SecondaryCam_MapAsset.gameObject.SetActive(true);
        LookAtCamera.SetCamOverride(MainGameWnd.g_MainGameWnd.m_SecondaryCam_MapAsset.gameObject);
        this.FillWithPlayerData(World.g_World.GetCurrentPlayer());
    }

    private void ClearAssetListEntries()
    {
        // Destroy only takes effect at the end of the frame, so the list is cleared at once to
        // keep the old rows out of the rebuilt list.
        for (int i = 0; i < this.m_AssetListEntries.Count; i++)
        {
            UnityEngine.Object.Destroy(this.m_AssetListEntries[i].gameObject);
        }
        this.m_AssetListEntries.Clear();
    }

    private void FillWithPlayerData(CPlayerInfo playerIn)
    {
        this.m_Player = playerIn;
        this.ClearAssetListEntries();
        List<CPMGamePiece> piecesByPlayer = CPMGamePieceManager.g_GameObjectManager.GetPiecesByPlayer(this.m_Player.GetID());
        int pieceIndex = 0;
        while (pieceIndex < piecesByPlayer.Count)
        {
            this.AddAssetListEntry(piecesByPlayer[pieceIndex]);
            pieceIndex++;
        }
        playerIn.CalcCurIncome();
        int curIncome = playerIn.GetCurIncome();
        // Income and expense values are multiplied by 1000 before formatting; for example an
        // income of 250 is passed on as 250000.
        this.m_IncomeValue.text = Helpers.FormatLargeNumber(curIncome * 1000, false);
        playerIn.CalcCurExpenses();
        int curExpenses = playerIn.GetCurExpenses();
        this.m_ExpensesValue.text = Helpers.FormatLargeNumber(curExpenses * 1000, false);
        this.m_ExtraStat1_Name.text = "";
        this.m_ExtraStat1_Value.text = "";
        this.m_ExtraStat2_Name.text = "";
        this.m_ExtraStat2_Value.text = "";
        // Clicking the first row fills the detail panel and camera through SelectAssetListEntry;
        // with no rows the previous details stay on screen.
        if (this.m_AssetListEntries.Count > 0)
        {
            this.m_AssetListEntries[0].onClick();
        }
    }

    public static bool IsVisible()
    {
        return AssetsPopup.g_bIsVisible;
    }

    private void OnDisable()
    {
        AssetsPopup.g_bIsVisible = false;
    }

    private void OnEnable()
    {
        AssetsPopup.g_bIsVisible = true;
    }

    public void onChangeFilterTolgge()
    {
        // Refills for the player already shown, so toggling a filter keeps the opponent view if it
        // was open.
        this.FillWithPlayerData(this.m_Player);
    }

    public void onClick_OpponentAssetsBtn()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        this.FillWithPlayerData(World.g_World.GetCurrentOpponent());
    }

    public void onClick_YourAssetsBtn()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        this.FillWithPlayerData(World.g_World.GetCurrentPlayer());
    }

    public void onClickDoneBtn()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        // Undoes the camera setup made in Awake before the object is destroyed.
        MainGameWnd.DisableSecondaryCameras();
        LookAtCamera.ClearCamOverride();
        AssetsPopup.g_bIsVisible = false;
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void SelectAssetListEntry(CPMGamePiece selectedGamePiece)
    {
        SoundSystem.PlaySound(SoundFxType.Button_Click);
        // AssetCamera_POI must exist in the scene; it is detached while keeping its world pose,
        // moved onto the piece and given a random tilt.
        GameObject gameObject = GameObject.Find("AssetCamera_POI");
        gameObject.transform.SetParent(null, true);
        gameObject.transform.position = selectedGamePiece.transform.position;
        gameObject.transform.eulerAngles = new Vector3(UnityEngine.Random.Range(40f, 45f), UnityEngine.Random.Range(-30f, 30f), UnityEngine.Random.Range(-8f, -10f));
        GameObject gameObject1 = MainGameWnd.g_MainGameWnd.m_SecondaryCam_MapAsset.gameObject;
        // Characters get a farther camera offset, and the pivot is parented to the piece so the
        // view follows it; other pieces get a closer offset and the pivot stays where it was
        // placed.
        if (selectedGamePiece.IsCandidate() || selectedGamePiece.IsRunningMate() || selectedGamePiece.IsOperative() || selectedGamePiece.IsActivist())
        {
            gameObject1.transform.localPosition = new Vector3(0f, 20f, -90f);
            gameObject.transform.SetParent(selectedGamePiece.transform, true);
        }
        else
        {
            gameObject1.transform.localPosition = new Vector3(0f, 0f, -55f);
        }
        this.m_SelectedAssetName.text = selectedGamePiece.GetDisplayName();
        string longDescription = selectedGamePiece.GetLongDescription();
        this.m_SelectedAssetDescription.text = longDescription;
        this.m_DestroyAssetButton.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Polls each frame until the camera's target texture exists and is created; once it is
        // assigned the texture is non-null and the lookup stops.
        if (this.m_3dRawImage.texture == null)
        {
            Camera component = GameObject.Find("AssetCamera").GetComponent<Camera>();
            if (component.targetTexture != null && component.targetTexture.IsCreated())
            {
                this.m_3dRawImage.texture = component.targetTexture;
            }
        }
    }
}
