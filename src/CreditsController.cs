/*
 * Fills a list with the lines of a credits text file and scrolls it upward in a loop until it is
 * closed. A static flag tracks whether the credits are showing and is set by Start, OnEnable,
 * OnDisable and OnPressDone, so other code can query it through IsVisible without holding a
 * reference.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class CreditsController : MonoBehaviour
{
	public static CreditsController g_instance = null;
	private static bool g_isVisibile = false;

	/// <summary>
	/// Path of the credits file, appended directly to Application.dataPath, so it needs its own
	/// leading separator.
	/// </summary>
	public string m_creditsText;
	public ListboxManager m_creditsList;
	public RectTransform m_creditsRoot;
	public float m_creditsScrollSpeed;
	public float m_repeatHeight;

    #region Unity Interface

    // Use this for initialization
    void Start()
    {
		g_instance = this;
		g_isVisibile = true;
		
		if (m_creditsList != null)
		{
			// fill the text list w/ the credits text
			m_creditsList.ClearList();
			string credits = "";
			// If the file is missing, credits stays empty, the reader returns no lines and the
			// list is left empty.
			if (File.Exists(Application.dataPath + m_creditsText))
			{
				credits = File.ReadAllText(Application.dataPath + m_creditsText, System.Text.Encoding.UTF8);
			}
			using (TextReader reader = new StringReader(credits))
			{
				string currentLine = reader.ReadLine();
				while (currentLine != null)
				{
					// Each line becomes one entry; the callback writes the entry's m_userData,
					// cast to string, into its Text component.
					m_creditsList.AppendEntry(currentLine, (index, entryObj) => 
					{
						Text entryText = entryObj.GetComponent<Text>();
						ListboxEntry entry = entryObj.GetComponent<ListboxEntry>();
						if (entryText != null && entry != null)
						{
							entryText.text = (string)entry.m_userData;
						}
					});
					currentLine = reader.ReadLine();
				}
			}
		}
	}

    // Update is called once per frame
    void Update()
    {
		if (m_creditsRoot != null)
		{
			// A zero repeat height is replaced on the first frame by the content height plus the
			// parent's height, so the text scrolls fully out of view before it restarts.
			if (m_repeatHeight == 0)
			{
				m_repeatHeight = m_creditsRoot.rect.height + ((RectTransform)m_creditsRoot.transform.parent).rect.height;
			}

			// The offset is added per frame, not scaled by time, so scroll speed depends on frame
			// rate.
			m_creditsRoot.anchoredPosition += Vector2.up * m_creditsScrollSpeed;

			if (m_creditsRoot.anchoredPosition.y > m_repeatHeight)
			{
				m_creditsRoot.anchoredPosition = new Vector2(m_creditsRoot.anchoredPosition.x, 0);
			}
		}

	}
#endregion

#region Button Presses
	public void OnPressDone()
	{
		Destroy(gameObject);
		g_isVisibile = false;
	}
#endregion

	public static bool IsVisible()
	{
		return g_isVisibile;
	}

	void OnDisable()
	{
		g_isVisibile = false;
	}
	void OnEnable()
	{
		g_isVisibile = true;
	}
}
