/*
 * Shows one hireable operative in a choice list, with its icon, cost, name and affordability, and
 * keeps the info for later use.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireOperative_ChooseOperativeItem : MonoBehaviour
{
    #region Member Data
    public HireOperative_OperativeInfo m_info;
    public Image m_ChooseOperative_Icon;
    public Text m_ChooseOperative_Cost_Text;
    public Text m_ChooseOperative_Name_Text;
    #endregion // Member Data

    #region Methods
    public void SetInfo(HireOperative_OperativeInfo info)
    {
        m_info = info;
        m_ChooseOperative_Icon.sprite = info.Icon;
        // The cost is shown with a dollar sign and the localized thousand suffix, so a Cost of 50
        // reads as "$50" followed by that suffix.
        m_ChooseOperative_Cost_Text.text = string.Format("${0}{1}", info.Cost, Localization.GetString("Common", "ThousandShort"));
        // The cost turns red when the operative cannot be afforded and black otherwise.
        if (!info.Can_Afford)
        {
            m_ChooseOperative_Cost_Text.color = Color.red;
        }
        else
        {
            m_ChooseOperative_Cost_Text.color = Color.black;
        }
        m_ChooseOperative_Name_Text.text = info.Label;
    }
    #endregion // Methods
}
