/*
 * Shows one headquarters entry of political capital: its icon, count and weekly cost, as plain
 * numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireOperative_PoliticalCapitalItem : MonoBehaviour
{
    #region Member Data
    public Image m_Headquarters_Icon;
    public Text m_Headquarters_Count_Text;
    public Text m_Headquarters_WeeklyCost_Text;
    #endregion // Member Data

    #region Methods
    public void SetInfo(HireOperative_PoliticalCapitalItemInfo info)
    {
        m_Headquarters_Icon.sprite = info.Icon;
        m_Headquarters_Count_Text.text = info.Count.ToString();
        m_Headquarters_WeeklyCost_Text.text = info.WeeklyCost.ToString();
    }
    #endregion // Methods
}
