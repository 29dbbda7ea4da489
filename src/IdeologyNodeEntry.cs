/*
 * Shows one ideology as a hex button in the tree. Its frame is tinted by colour category, and it
 * shows the icon, the cost or an unknown marker depending on whether the current player has bought
 * it or meets its prerequisites. The parent popup calls SetIdeology once when it creates the node,
 * then UpdateDisplay, ClearAllArrows and AddArrowInDirection on each refresh. A click sends the
 * stored ideology up the hierarchy and records the node in the shared static g_SelectedEntry,
 * which each node's Update compares against itself to show or hide its own selection cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IdeologyNodeEntry : MonoBehaviour
{
	public Button m_MainBtn;
	public Image m_Icon;
	public GameObject m_UnknownIcon;
	public Image m_CostBG;
	public Text m_CostValue;

	[Header("Arrow game objects")]
	public GameObject m_goArrowContainer;
	/// <summary>
	/// Indexed by AddArrowInDirection, which uses indices 0, 1 and 5 when direction.y is negative
	/// and 2, 3 and 4 otherwise, so the list needs six entries to show every direction.
	/// </summary>
	public List<GameObject> m_agoArrows;
	public GameObject m_SelectionCursor;

	public Sprite m_NodeSprite_Blue;
	public Sprite m_NodeSprite_Green;
	public Sprite m_NodeSprite_Purple;
	public Sprite m_NodeSprite_Yellow;
	public Sprite m_NodeSprite_Red;

	private Ideology m_IdeologyData;

	/// <summary>
	/// Shared by all entries, so at most one node shows its cursor at a time.
	/// </summary>
	public static IdeologyNodeEntry g_SelectedEntry;

    // Start is called before the first frame update
    void Start()
    {
		// Reparenting the arrows and cursor to the node's parent and moving them to the last
		// sibling draws them after the hexes already there, so neighbouring nodes don't cover
		// them.
		m_goArrowContainer.transform.SetParent(transform.parent);
		m_goArrowContainer.transform.SetAsLastSibling();

		m_SelectionCursor.transform.SetParent(transform.parent);
		m_SelectionCursor.transform.SetAsLastSibling();
	}

    // Update is called once per frame
    void Update()
    {
		// Polled every frame, so selecting another node hides this cursor on the next frame
		// without any notification.
		m_SelectionCursor.gameObject.SetActive(g_SelectedEntry == this);
	}

	public void UpdateDisplay()
	{
		// Needs SetIdeology to have been called first, because it re-applies the stored ideology.
		SetIdeology(m_IdeologyData);
	}

	public void SetIdeology(Ideology ideologyIn)
	{
		m_IdeologyData = ideologyIn;
		bool bCanPurchaseThisIdeology = false;

		// Set the image
		m_Icon.sprite = m_IdeologyData.GetImage();

		// Set the Cost Value
		m_CostValue.text = m_IdeologyData.GetPointsCost().ToString();

		// Set the visual color for this category
		if (m_IdeologyData.m_ColorCategory == Ideology.ColorCategory.Green)
		{
			// Only Green, Purple, Yellow and Red change the frame; any other category leaves the
			// button sprite as it was.
			m_MainBtn.image.sprite = m_NodeSprite_Green;
		}
		else if (m_IdeologyData.m_ColorCategory == Ideology.ColorCategory.Purple)
		{
			m_MainBtn.image.sprite = m_NodeSprite_Purple;
		}
		else if (m_IdeologyData.m_ColorCategory == Ideology.ColorCategory.Yellow)
		{
			m_MainBtn.image.sprite = m_NodeSprite_Yellow;
		}
		else if (m_IdeologyData.m_ColorCategory == Ideology.ColorCategory.Red)
		{
			m_MainBtn.image.sprite = m_NodeSprite_Red;
		}

		CPlayerInfo currentPlayer = World.g_World.GetCurrentPlayer();
		// Three states: purchased (icon tinted green, cost hidden), affordable by prerequisites
		// (plain icon and cost), or locked (unknown marker only).
		if (currentPlayer.HasPurchasedIdeology(ideologyIn.GetID()))
		{
			// If we've purchased it, then show it as one that you've already done.
			m_UnknownIcon.gameObject.SetActive(false);
			m_Icon.gameObject.SetActive(true);
			m_Icon.color = Color.green;
			m_CostBG.gameObject.SetActive(false);

			// Purchased nodes keep the button interactable.
			bCanPurchaseThisIdeology = true;
		}
		else
		{
			bCanPurchaseThisIdeology = ideologyIn.PlayerMeetsPrerequisites(currentPlayer);
			// Hide the Unknown icon if we've purchased enough ideologies.
			if (bCanPurchaseThisIdeology)
			{
				m_UnknownIcon.gameObject.SetActive(false);
				m_Icon.gameObject.SetActive(true);
				m_Icon.color = Color.white;
				m_CostBG.gameObject.SetActive(true);
			}
			else
			{
				m_UnknownIcon.gameObject.SetActive(true);
				m_Icon.gameObject.SetActive(false);
				m_CostBG.gameObject.SetActive(false);
			}
		}

		m_MainBtn.interactable = bCanPurchaseThisIdeology;
	}

	/// <summary>
	/// Example: direction (1, -1) has y &lt; 0 and x &gt; 0, so index 1; (0, 0.5) falls to the else
	/// branch with x == 0, so index 3. A y of exactly 0 counts as the else branch.
	/// </summary>
	public void AddArrowInDirection(Vector2 direction)
	{
		int iArrowIndex = -1;

		if (direction.y < 0) // this node is bottom of two
		{
			iArrowIndex = 0; // down
			if (direction.x > 0)
			{
				iArrowIndex = 1; // down-right
			}
			else if (direction.x < 0)
			{
				iArrowIndex = 5; // down-left
			}
		}
		else // this node is top of two
		{
			iArrowIndex = 3;
			if (direction.x > 0)
			{
				iArrowIndex = 2;
			}
			else if (direction.x < 0)
			{
				iArrowIndex = 4;
			}
		}

		// Silently ignores an index beyond the list length.
		if (iArrowIndex > -1 && iArrowIndex < m_agoArrows.Count)
			m_agoArrows[iArrowIndex].SetActive(true);
	}

	public void ClearAllArrows()
	{
		for (int i = 0; i < m_agoArrows.Count; i++)
		{
			m_agoArrows[i].SetActive(false);
		}
	}

	public void onClickEntry()
	{
		if (m_IdeologyData != null)
		{
			// Goes up the hierarchy to onSelectIdeologyEntry, which IdeologyPopup provides. Nodes
			// whose SetIdeology never ran do nothing.
			SendMessageUpwards("onSelectIdeologyEntry", m_IdeologyData);

			g_SelectedEntry = this;
		}
	}

	public Ideology GetStoredIdeology()
	{
		return m_IdeologyData;
	}
}
