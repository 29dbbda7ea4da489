/*
 * Formats one row of the exit-poll issue list in four columns: issue name, voter figure and two
 * party percentages. Awake gathers the column images and texts into lists so FillIssueEntry can
 * index them by column number. Awake must therefore have run before any fill.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Polls_TopIssueEntry : MonoBehaviour
{
	public Font m_HeaderFont;
	public Font m_EntryFont;

	public Text m_Column1_Text;
	public Image m_Column1_BG;

	public Text m_Column2_Text;
    public Image m_Column2_BG;

	public Text m_Column3_Text;
    public Image m_Column3_BG;

	public Text m_Column4_Text;
    public Image m_Column4_BG;

    private List<Image> m_listColumnBG;
    private List<Text> m_listColumnText;

    // Use this for initialization
    void Awake ()
	{
        // List order matters, because positions 0 to 3 are the column numbers that FillIssueEntry
        // writes to.
        m_listColumnBG = new List<Image>();
        m_listColumnBG.Add(m_Column1_BG);
        m_listColumnBG.Add(m_Column2_BG);
        m_listColumnBG.Add(m_Column3_BG);
        m_listColumnBG.Add(m_Column4_BG);

        m_listColumnText = new List<Text>();
        m_listColumnText.Add(m_Column1_Text);
        m_listColumnText.Add(m_Column2_Text);
        m_listColumnText.Add(m_Column3_Text);
        m_listColumnText.Add(m_Column4_Text);
    }

	/// <summary>
	/// Backgrounds alternate white and grey across the columns, and every column's text is set
	/// black in the entry font.
	/// </summary>
	public void FillIssueEntry(string issueName, float voterCount, float demValue, float repValue)
	{
        int column = 0;
        {
            m_listColumnBG[column].color = Color.white;
            m_listColumnText[column].text = issueName;
            m_listColumnText[column].color = Color.black;
            m_listColumnText[column].font = m_EntryFont;
        }

        column = 1;
        {
            m_listColumnBG[column].color = Color.grey;
            // Values are rounded to one decimal and given a percent sign, so 12.345 shows as
            // 12.3%. The voter figure is formatted the same way.
            m_listColumnText[column].text = voterCount.ToString("0.0") + "%";
            m_listColumnText[column].color = Color.black;
            m_listColumnText[column].font = m_EntryFont;
        }
        
        column = 2;
        {
            m_listColumnBG[column].color = Color.white;
            m_listColumnText[column].text = demValue.ToString("0.0") + "%";
            m_listColumnText[column].color = Color.black;
            m_listColumnText[column].font = m_EntryFont;
        }

        column = 3;
        {
            m_listColumnBG[column].color = Color.grey;
            m_listColumnText[column].text = repValue.ToString("0.0") + "%";
            m_listColumnText[column].color = Color.black;
            m_listColumnText[column].font = m_EntryFont;
        }
    }
}
