/*
 * One row of a selectable list that shows either a game piece or a news item. One of
 * SetAssetGamePiece or SetNewsItem fills the labels and icon; a button click then calls onClick,
 * which sends SelectAssetListEntry up the hierarchy with whichever object was set, so a parent
 * such as AssetsPopup can react.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class AssetListEntry : MonoBehaviour
{
    public Button m_Button;

    public Image m_IconBG;

    public Image m_Icon;

    public Text m_TitleText;

    public Text m_SubText;

    private CPMGamePiece m_AssetGamePiece;

    private NewsItem m_NewsItem;

    public AssetListEntry()
    {
    }

    private void Awake()
    {
        // The click is wired in Awake so the prefab needs no inspector callback; onClick can also
        // be called directly, as AssetsPopup does to preselect its first row.
        this.m_Button.onClick.AddListener(() => this.onClick());
    }

    public void onClick()
    {
        // A set game piece takes priority over a news item; with neither set nothing is sent, but
        // the button is still selected.
        if (this.m_AssetGamePiece != null)
        {
            base.SendMessageUpwards("SelectAssetListEntry", this.m_AssetGamePiece);
        }
        else if (this.m_NewsItem != null)
        {
            base.SendMessageUpwards("SelectAssetListEntry", this.m_NewsItem);
        }
        this.m_Button.Select();
    }

    public void SetAssetGamePiece(CPMGamePiece gamePieceIn)
    {
        this.m_AssetGamePiece = gamePieceIn;
        this.m_IconBG.color = Helpers.GetPoliticalPartyColor(this.m_AssetGamePiece.GetParty());
        // Pieces that are neither HQ nor ad keep the prefab's icon sprite.
        if (gamePieceIn.IsHQ())
        {
            this.m_Icon.sprite = AssetBundleManager.LoadAsset<Sprite>("HQ_White", "uiassets");
        }
        else if (gamePieceIn.IsAd())
        {
            this.m_Icon.sprite = AssetBundleManager.LoadAsset<Sprite>("NewAd_White", "uiassets");
        }
        this.m_TitleText.text = this.m_AssetGamePiece.GetDisplayName();
        CState state = CMap.g_CMap.GetState(gamePieceIn.m_iStateID);
        this.m_SubText.text = state.GetName();
    }

    public void SetNewsItem(NewsItem newsItemIn)
    {
        this.m_NewsItem = newsItemIn;
        this.m_TitleText.text = this.m_NewsItem.GetTopEntryText();
        this.m_SubText.text = this.m_NewsItem.GetBottomEntryText();
        CPlayerInfo player = World.g_World.GetPlayer(newsItemIn.m_PlayerID);
        this.m_IconBG.color = Helpers.GetPoliticalPartyColor((PartyCategories)player.GetPoliticalParty());
        Sprite iconImage = this.m_NewsItem.GetIconImage();
        if (iconImage != null)
        {
            this.m_Icon.sprite = iconImage;
        }
    }

    private void Update()
    {
    }
}
