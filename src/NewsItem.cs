/*
 * Stores one news entry: the IDs of its player, state and activist, the asset names of its icon
 * and display image, the text for its list entry and details view, and the week and turn it was
 * created in. Setters only store values. The image getters load a sprite from the "uiassets"
 * bundle by the stored name each time they are called. GetBirthDate combines week and turn into
 * one float that can be compared.
 */
using System;
using UnityEngine;

[System.Serializable]
public class NewsItem{

    /// <summary>
    /// Values count up from 0 in the order declared, so NEWS_ITEM_NUM_TYPES equals the number of
    /// kinds before it and is a count, not a kind.
    /// </summary>
    private enum NewsItemType : int
    {
        NEWS_ITEM_DEFAULT = 0,
        NEWS_ITEM_AD,
        NEWS_ITEM_CAMPAIGN,
        NEWS_ITEM_HQ,
        NEWS_ITEM_INTERVIEW,
        NEWS_ITEM_FUNDRAISER,
        NEWS_ITEM_GAMESTATUS,
        NEWS_ITEM_INSTANT,
        NEWS_ITEM_NUM_TYPES
    };

    /// <summary>
    /// This public field is separate from m_ulPlayerID; the constructor, GetPlayerID and
    /// SetPlayerID use only m_ulPlayerID.
    /// </summary>
    public int m_PlayerID;

    protected string m_strIconImage;
    protected string m_strDisplayImage;

    protected string m_strTopEntryText;
    protected string m_strBottomEntryText;
    protected string m_strDetailsText;
    protected string m_strDetailsTitleText;

    public string m_DescriptionTitle = "";
    public string m_DescriptionText = "";
    public string m_DisplayName = "";

    protected int m_ulBirthWeek;
    protected int m_ulBirthTurn;

    protected int m_ulStateID;
    protected int m_ulPlayerID;
    protected int m_ulActivistID;

	/// <summary>
	/// The display name goes into the top entry text, not into m_DisplayName. Player and state
	/// default to -1. The activist ID and the birth week and turn stay 0 until their setters run.
	/// </summary>
	public NewsItem (string displayNameIn = "", int playerID = -1, int stateID = -1) {
        m_strTopEntryText = displayNameIn;
        m_ulPlayerID = playerID;
        m_ulStateID = stateID;
    }

    public void SetBirthdate(int ulWeek, int ulTurn)
    {
        m_ulBirthWeek = ulWeek;
        m_ulBirthTurn = ulTurn;
    }

    public void SetCurWeekAsBirthdate()
    {
        // Reads the live week and turn from the World and Game singletons, so both must exist when
        // this is called.
        m_ulBirthWeek = World.g_World.GetCurrentWeek();
        m_ulBirthTurn = Game.g_game.GetCurrentTurn();
    }

    public float GetBirthDate()
    {
        // Week 12 and turn 345 give 12 + 345 / 100000 = 12.00345. A later week compares higher,
        // and within a week a higher turn does, while turns stay below 100000.
        return m_ulBirthWeek + (float)m_ulBirthTurn / 100000.0f;
    }

    public int GetBirthWeek()
    {
        return m_ulBirthWeek;
    }

    public int GetBirthTurn()
    {
        return m_ulBirthTurn;
    }

    public void SetPlayerID(int ulValueIn)
    {
        m_ulPlayerID = ulValueIn;
    }

    public int GetPlayerID()
    {
        return m_ulPlayerID;
    }

    public void SetActivistID(int ulValueIn)
    {
        m_ulActivistID = ulValueIn;
    }

    public int GetActivistID()
    {
        return m_ulActivistID;
    }

    public void SetStateID(int ulValueIn)
    {
        m_ulStateID = ulValueIn;
    }

    public int GetStateID()
    {
        return m_ulStateID;
    }

    public Sprite GetIconImage()
    {
        // Nothing is cached, so each call looks the sprite up again by the current m_strIconImage.
        return AssetBundleManager.LoadAsset<Sprite>(m_strIconImage, "uiassets");
    }

    public void SetIconImage(string szIconImage)
    {
        m_strIconImage = szIconImage;
    }
    
    public Sprite GetDisplayNameImage()
    {
        return AssetBundleManager.LoadAsset<Sprite>(m_strDisplayImage, "uiassets");
    }

    public void SetDisplayImage(string szImage)
    {
        m_strDisplayImage = szImage;
    }

    public string GetTopEntryText()
    {
        return m_strTopEntryText;
    }

    public void SetTopEntryText(string szEntryText)
    {
        m_strTopEntryText = szEntryText;
    }

    public bool HasTopEntryText()
    {
        // Only null and "" count as missing; a string of spaces counts as text.
        return m_strTopEntryText != null && m_strTopEntryText != "";
    }

    public string GetBottomEntryText()
    {
        return m_strBottomEntryText;
    }

    public void SetBottomEntryText(string szEntryText)
    {
        m_strBottomEntryText = szEntryText;
    }

    public string GetDetailsText()
    {
        return m_strDetailsText;
    }

    public void SetDetailsText(string szDetailsText)
    {
        m_strDetailsText = szDetailsText;
    }

    public string GetDetailsTitleText()
    {
        return m_strDetailsTitleText;
    }

    public void SetDetailsTitleText(string szDetailsText)
    {
        m_strDetailsTitleText = szDetailsText;
    }

    /// <summary>
    /// The base item reports NEWS_ITEM_DEFAULT, which is 0. The method is virtual, so an item type
    /// can return a different number.
    /// </summary>
    public virtual int GetType()
    {
        return (int)NewsItemType.NEWS_ITEM_DEFAULT;
    }
}
