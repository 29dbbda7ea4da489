/*
 * Shows one tab's content and colors its button label as selected, hiding the other tabs and
 * coloring their labels as unselected.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TabSwitcher : MonoBehaviour
{
	public List<GameObject> m_tabs;
	public List<Text> m_buttonLabels;

	public Color m_buttonUnselectedColor;
	public Color m_buttonSelectedColor;

	/// <summary>
	/// The same index selects from both lists; an index outside the range hides every tab and
	/// leaves every label unselected.
	/// </summary>
	public void OnChangeTab(int tab)
	{
		for (int tabIndex = 0; tabIndex < m_tabs.Count; ++tabIndex)
		{
			if (m_tabs[tabIndex] != null)
			{
				m_tabs[tabIndex].SetActive(tabIndex == tab);
			}
		}
		for (int labelIndex = 0; labelIndex < m_buttonLabels.Count; ++labelIndex)
		{
			if (m_buttonLabels[labelIndex] != null)
			{
				m_buttonLabels[labelIndex].color = labelIndex == tab ? m_buttonSelectedColor : m_buttonUnselectedColor;
			}
		}
	}
}
