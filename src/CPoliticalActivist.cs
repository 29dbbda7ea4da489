/*
 * A base activist record holding a state index, an owner, an ID, a type, and planted and
 * in-transit flags, plus text and image lookups keyed by m_strName. Subclasses override
 * Enable(true) and Enable(false) to apply and undo their effect. The base Enable does nothing and
 * reports success.
 */
using System;
using UnityEngine;

[Serializable]
public class CPoliticalActivist
{
	private int m_ulState;

	private int m_ulPlayer;

	private string m_ulID;

	private int m_ulType;

	private bool m_bPlanted;

	private bool m_bInTransit;

	public string m_strName;

	public virtual bool Enable(bool bEnable)
	{
		return true;
	}

	public int GetState()
	{
		return m_ulState;
	}

	public void SetState(int ulState)
	{
		m_ulState = ulState;
	}

	public int GetOwner()
	{
		return m_ulPlayer;
	}

	public void SetOwner(int ulPlayer)
	{
		m_ulPlayer = ulPlayer;
	}

	public string GetID()
	{
		return m_ulID;
	}

	public void SetID(string strID)
	{
		m_ulID = strID;
	}

	public int GetActivistType()
	{
		return m_ulType;
	}

	public void SetType(int ulType)
	{
		m_ulType = ulType;
	}

	public virtual bool IsMovable()
	{
		return true;
	}

	public virtual bool IsInstant()
	{
		return false;
	}

	public bool IsPlanted()
	{
		return m_bPlanted;
	}

	public void SetPlanted(bool bPlanted)
	{
		m_bPlanted = bPlanted;
	}

	public virtual bool IsPlantable()
	{
		return false;
	}

	public bool IsInTransit()
	{
		return m_bInTransit;
	}

	public void SetInTransit(bool bInTransit)
	{
		m_bInTransit = bInTransit;
	}

	/// <summary>
	/// Keys are built from the name: "Cheerleader" looks up "CheerleaderTitle" in the ActivistDesc
	/// table.
	/// </summary>
	public string GetTitle()
	{
		return Localization.GetString("ActivistDesc", m_strName + "Title");
	}

	public virtual string GetDescription()
	{
		return Localization.GetString("ActivistDesc", GetShortDescriptionTag(m_strName + "Short"));
	}

	public string GetLongDescription()
	{
		// The localized text receives the owner's candidate full name as its {0} argument.
		return string.Format(Localization.GetString("ActivistDesc", m_strName + "Desc"), World.g_World.GetPlayer(GetOwner()).GetCandidate().CalcFullname());
	}

	public string GetEventImage()
	{
		return "Operative_Info_Image_" + m_strName;
	}

	public string GetIconImage()
	{
		return "Operative_Info_Image_" + m_strName;
	}

	public Sprite GetIconSprite()
	{
		return AssetBundleManager.LoadAsset<Sprite>(GetIconImage(), "uiassets");
	}

	/// <summary>
	/// Appends _G when the activist belongs to the current player and _B otherwise, so
	/// "CheerleaderShort" becomes "CheerleaderShort_G" for one's own activist.
	/// </summary>
	public string GetShortDescriptionTag(string strValueIn)
	{
		if (GetOwner() == World.g_World.GetCurrentPlayerID())
		{
			return strValueIn + "_G";
		}
		return strValueIn + "_B";
	}
}
