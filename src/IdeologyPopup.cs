/*
 * Builds and refreshes the current player's ideology tree window. Start sorts the tree's
 * ideologies by on-screen height, instantiates an IdeologyNodeEntry for each one at a hex-grid
 * position derived from its column and row, and selects the node for the tree's first ideology.
 * Node clicks come back through onSelectIdeologyEntry, which fills the detail panel and sets
 * m_SelectedIdeology; purchases go to Game.g_game.RequestPurchaseIdeology. Refreshes are deferred:
 * the static UpdateTree sets a flag that the next Update consumes to redraw points, node states,
 * arrows and the detail panel. Enabling or disabling the popup hides or unhides MainGameWnd and
 * sets the static visibility flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class HexGridColumnInfo
{
	public Vector2 m_vTopElementPosition;
	public int m_iNumHexesInColumn;
	public float m_fElementHeight;

	/// <summary>
	/// Clamps only from above, and n equal to the count is allowed. Example: top (0,0), height 50,
	/// n = 2 gives (0, -100).
	/// </summary>
	public Vector2 GetPositionOfNthElement(int n)
	{
		// clamp the input
		if (n > m_iNumHexesInColumn)
			n = m_iNumHexesInColumn;

		return m_vTopElementPosition + Vector2.down * (n * m_fElementHeight);

	}

}

public class IdeologyPopup : MonoBehaviour
{
	public GameObject m_goIdeologyTreeContent;

	public Text m_YourIdeologyPts;
	public Text m_YourIdeologyPts_Shadow;

	public Button m_DoneBtn;

	public Text m_SelectedNode_Name;
	public Text m_SelectedNode_Description;
	public Text m_SelectedNode_Stats;
	public Image m_SelectedNode_CostBG;
	public Text m_SelectedNode_Cost;
	public Button m_SelectedNode_PurchaseBtn;
	public Text m_TreeName;

	[Header("Hex Grid Info")]
	private Vector2 vGridStartingPosition;
	public float fColumnWidth;
	public float fRowHeight;
	public int iDefaultNumElementsPerColumn;
	/// <summary>
	/// Row count of each column, indexed by column x; columns shorter than
	/// iDefaultNumElementsPerColumn are shifted by half the missing rows so they stay centred.
	/// </summary>
	public List<int> aNumberOfElementsPerColumn;

	public Image m_NationalEffects_BG;
	public Text m_NationalEffects_Text;

	public Image m_PlayerEffects_BG;
	public Image m_PlayerEffects_Portrait;
	public Text m_PlayerEffects_Text;

	public Image m_OpponentEffects_BG;
	public Image m_OpponentEffects_Portrait;
	public Text m_OpponentEffects_Text;
	public Button m_OpponentEffects_WarningBtn;

	private IdeologyTree m_IdeologyTree;
	private List<IdeologyNodeEntry> m_listNodes;
	private CPlayerInfo m_Player;
	private Ideology m_SelectedIdeology;
	/// <summary>
	/// Static so that UpdateTree can request a redraw without a reference to the instance; the next
	/// Update clears it.
	/// </summary>
	private static bool g_bUpdateTree;
	private static bool g_bIsVisible;

    private void Awake()
    {
		// Local position in the tree content of column 0, row 0.
		vGridStartingPosition = new Vector2(-500, -200);
	}

    // Start is called before the first frame update
    private void Start()
    {
		g_bIsVisible = true;

		m_Player = World.g_World.GetCurrentPlayer();

		// Update the score information
		FillPlayerData();

		// Fetch the ideology tree for the player
		// Loop through this tree and populate the visuals
		m_listNodes = new List<IdeologyNodeEntry>();
		m_IdeologyTree = m_Player.GetIdeologyTree();

		// Sort the ideologies by height (so that we get the selectables on the bottom)
		List<Ideology> sortedIdeologies = new List<Ideology>(m_IdeologyTree.GetIdeologies());
		// Sorts by descending y, so nodes higher on screen are created first and lower nodes, as
		// later siblings, draw over them.
		sortedIdeologies.Sort(delegate (Ideology a, Ideology b)
		{
			Vector3 posA = GetHexGridPosition(a.GetPosition());
			Vector3 posB = GetHexGridPosition(b.GetPosition());
			return posB.y.CompareTo(posA.y);
		});

		for (int i = 0; i < sortedIdeologies.Count; i++)
		{
			AddIdeologyEntry(sortedIdeologies[i]);
		}

		// Uses the tree's own order, not the sorted one, and needs at least one ideology.
		string firstIdeologyTag = m_IdeologyTree.GetIdeologies()[0].GetID();

		// The sorted index is used on m_listNodes, which assumes every AddIdeologyEntry call added
		// a node so that both lists share one order.
		int selectIndex = sortedIdeologies.FindIndex(i => i.GetID() == firstIdeologyTag);

		if (selectIndex != -1)
		{
			m_listNodes[selectIndex].m_MainBtn.Select();

			// Goes through the same path as a user click, so g_SelectedEntry and the detail panel
			// are both set.
			m_listNodes[selectIndex].onClickEntry();
		}

		// Forces the first Update to draw arrows and refresh every node.
		g_bUpdateTree = true;
	}

    // Update is called once per frame
    private void Update()
    {
		if (g_bUpdateTree)
		{
			FillPlayerData();
			m_TreeName.text = m_IdeologyTree.m_strDisplayName;

			for (int i = 0; i < m_listNodes.Count; i++)
			{
				// Update the display so that we can see what is purchasable still
				m_listNodes[i].UpdateDisplay();

				// Clear all the arrows, and add the relevant child nodes
				m_listNodes[i].ClearAllArrows();
				Ideology li = m_listNodes[i].GetStoredIdeology();

				// Only nodes whose prerequisites are met get arrows, each pointing toward one of
				// its children.
				if (li.PlayerMeetsPrerequisites(World.g_World.GetCurrentPlayer()))
				{
					foreach (string child in li.GetChildIdeologies())
					{
						Ideology liChild = m_IdeologyTree.GetIdeology(child);
						// A child that isn't adjacent gets no arrow; only an error is logged.
						if (IsAdjacentInGrid(li.GetPosition(), liChild.GetPosition()))
						{
							Vector2 direction = GetDirectionInGrid(li.GetPosition(), liChild.GetPosition());

							m_listNodes[i].AddArrowInDirection(direction);
						}
						else
						{
							Debug.LogError("Warning: All child nodes must be placed adjacent to parent nodes. The ideologies "
								+ li.GetID() + " and " + liChild.GetID() + " are not adjacent.");
						}
					}
				}
			}

			// Re-fills the detail panel so its purchase button reflects points that may have
			// changed.
			SetSelectedIdeology(m_SelectedIdeology);

			g_bUpdateTree = false;
		}

		// Debug code for powerleveling through ideologies
		if (DebugManager.instance.cheatsEnabled && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftControl)
			&& Input.GetKeyDown(KeyCode.U))
		{
			// Cheat for Ctrl+Shift+U with cheats on: grants 200 points, then requests purchase of
			// every node in list order.
			m_Player.AdjustIdeologyPoints(200);

			for (int i = 0; i < m_listNodes.Count; i++)
			{
				// Update the display so that we can see what is purchasable still
				Ideology ideology = m_listNodes[i].GetStoredIdeology();

				// Purchase Ideologies
				Game.g_game.RequestPurchaseIdeology(m_Player.GetID(), ideology.GetID(), ideology.GetPointsCost());
			}
		}
	}

	/// <summary>
	///  Fill the current player's data into the top left component
	/// </summary>
	void FillPlayerData()
	{
		m_YourIdeologyPts.text = m_Player.GetIdeologyPoints().ToString();
		m_YourIdeologyPts_Shadow.text = m_Player.GetIdeologyPoints().ToString();
    }

	/// <summary>
	/// Instantiates a new Ideology Entry GO within the ideology tree window
	/// </summary>
	void AddIdeologyEntry(Ideology ideologyIn)
	{
		// Create from the prefab
		GameObject newNode = Instantiate((GameObject)AssetBundleManager.LoadAsset("IdeologyNodeEntry", "uiassets"));
		if (newNode != null)
		{
			// Parent under 
			newNode.transform.SetParent(m_goIdeologyTreeContent.transform);

			// Float grid coordinates are truncated to ints.
			newNode.transform.localPosition = GetHexGridPosition((int)ideologyIn.GetPosition().x, (int)ideologyIn.GetPosition().y);


			newNode.transform.localScale = Vector3.one;

			// Initialize the info
			IdeologyNodeEntry inScript = newNode.GetComponent(typeof(IdeologyNodeEntry)) as IdeologyNodeEntry;
			inScript.SetIdeology(ideologyIn);

			m_listNodes.Add(inScript);
		}
	}

	Vector3 GetHexGridPosition(Vector2 position)
	{
		return GetHexGridPosition((int)position.x, (int)position.y);
	}

	/// <summary>
	/// Out-of-range cells return zero, which puts the node at the content origin. Example: width
	/// 100, height 80, default 5, column 1 holding 4; cell (1,2) gives x = -500+100 = -400 and y =
	/// -200+160+(5-4)*80/2 = 0.
	/// </summary>
	Vector3 GetHexGridPosition(int x, int y)
	{
		// Dirty bad code that gets the hex grid position.
		if (x >= aNumberOfElementsPerColumn.Count)
			return Vector3.zero;
		else if (y >= aNumberOfElementsPerColumn[x])
			return Vector3.zero;

		// Get X
		float posX = vGridStartingPosition.x + x * fColumnWidth;
		// Get Y
		float posY = vGridStartingPosition.y + y * fRowHeight;
		// Center it
		posY += (iDefaultNumElementsPerColumn - aNumberOfElementsPerColumn[x]) * fRowHeight / 2;

		return new Vector3(posX, posY, 0);
	}

	/// <summary>
	/// Neighbours are at most one column apart, with a row gap of at most 1 after correcting for
	/// stagger. Example: from a 5-row column to a 4-row column the offset is +0.5; at equal rows
	/// |0.5| is adjacent, while b.y one row higher gives |1.5| and is not.
	/// </summary>
	bool IsAdjacentInGrid(Vector2 a, Vector2 b)
	{
		if (Mathf.Abs(b.x - a.x) > 1)
			return false;

		// Account for stagger on X axis
		float colDifference = aNumberOfElementsPerColumn[(int)a.x] - aNumberOfElementsPerColumn[(int)b.x];

		if (Mathf.Abs(b.y - a.y + colDifference / 2) > 1)
			return false;

		return true;
	}

	/// <summary>
	/// Returns the column change and the stagger-corrected row change. Example: from a 5-row to a
	/// 4-row column at the same row gives (1, 0.5), which AddArrowInDirection maps to index 2.
	/// </summary>
	Vector2 GetDirectionInGrid(Vector2 from, Vector2 to)
	{
		float colDifference = to.x - from.x;
		float rowDiff = aNumberOfElementsPerColumn[(int)from.x] - aNumberOfElementsPerColumn[(int)to.x];

		float rowDifference = to.y - from.y + rowDiff / 2;
		return new Vector2(colDifference, rowDifference);
	}

	void SetSelectedIdeology(Ideology selectedIdeology)
	{
		CPlayerInfo ourPlayer = World.g_World.GetCurrentPlayer();

		CPlayerInfo opponent = World.g_World.GetCurrentOpponent();

		m_SelectedIdeology = selectedIdeology;
		m_SelectedNode_Name.text = selectedIdeology.GetDisplayNameFor();
		m_SelectedNode_Description.text = selectedIdeology.GetDescription();
		m_SelectedNode_Stats.text = "";

		selectedIdeology.BuildStatsString();
		m_NationalEffects_Text.text = selectedIdeology.BuildStatsString_National();
		m_PlayerEffects_Text.text = selectedIdeology.BuildStatsString_Purchaser();
		m_PlayerEffects_Portrait.sprite = ourPlayer.GetCandidate().GetPortraitSprite();

		m_OpponentEffects_Text.text = selectedIdeology.BuildStatsString_Opponent();
		 
		// Without opponent effects, the warning is hidden, the placeholder text is dimmed to alpha
		// 0.2 of the national text colour, the background to alpha 0.7 and the portrait to 0.3.
		// The else branch restores full national colours.
		if (m_OpponentEffects_Text.text == "")
		{
			m_OpponentEffects_WarningBtn.gameObject.SetActive(false);

			Color c = m_NationalEffects_Text.color;
			c.a = 0.2f;

			m_OpponentEffects_Text.text = "No Opponent Effects";
			m_OpponentEffects_Text.color = c;

			c = m_NationalEffects_BG.color;
			c.a = 0.7f;
			m_OpponentEffects_BG.color = c;

			c = new Color(1, 1, 1, 0.3f);
			m_OpponentEffects_Portrait.color = c;
		}
		else
		{
			m_OpponentEffects_WarningBtn.gameObject.SetActive(true);

			Color c = m_NationalEffects_Text.color;
			m_OpponentEffects_Text.color = c;

			c = m_NationalEffects_BG.color;
			m_OpponentEffects_BG.color = c;

			c = new Color(1, 1, 1, 1f);
			m_OpponentEffects_Portrait.color = c;
		}

		m_OpponentEffects_Portrait.sprite = opponent.GetCandidate().GetPortraitSprite();

		m_SelectedNode_Cost.text = selectedIdeology.GetPointsCost().ToString();
		// Plays on every selection, including the initial one in Start and each deferred refresh.
		SoundSystem.PlaySound(SoundFxType.Button_Click);

		// Enables purchase only when the player can afford the cost.
		if (ourPlayer != null && ourPlayer.HasEnoughIdeologyPoints(selectedIdeology.GetPointsCost()))
		{
			m_SelectedNode_PurchaseBtn.interactable = true;
		}
		else
		{
			m_SelectedNode_PurchaseBtn.interactable = false;
		}
	}

	public void onSelectIdeologyEntry(Ideology selectedIdeology)
	{
		SetSelectedIdeology(selectedIdeology);
	}

	public void onClickPurchaseBtn()
	{
		if (m_SelectedIdeology == null)
			return;

		int cost = m_SelectedIdeology.GetPointsCost();
		// Cost is checked again here because points may have changed since the button was enabled.
		if (m_Player.HasEnoughIdeologyPoints(cost))
		{
			Game.g_game.RequestPurchaseIdeology(World.g_World.GetCurrentPlayerID(), m_SelectedIdeology.GetID(), cost);
		}
	}

	public void onClickDoneBtn()
	{
		MainGameWnd.Unhide();
		SoundSystem.PlaySound(SoundFxType.Button_Back);
		// Destroy also triggers OnDisable, which repeats the unhide and flag clear.
		g_bIsVisible = false;
		Destroy(gameObject);
	}

	public static bool IsVisible()
	{
		return g_bIsVisible;
	}

	void OnDisable()
	{
		MainGameWnd.Unhide();
		g_bIsVisible = false;
	}
	void OnEnable()
	{
		// OnEnable runs before Start, so the window is hidden as soon as the popup becomes active.
		MainGameWnd.Hide();
		g_bIsVisible = true;
	}

	public static void UpdateTree()
	{
		g_bUpdateTree = true;
	}
}
