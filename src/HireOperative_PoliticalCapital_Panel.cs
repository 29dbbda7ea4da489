/*
 * Shows political capital totals and fills a fixed set of headquarters slots from an info array.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireOperative_PoliticalCapital_Panel : MonoBehaviour
{
    #region Member Data
    public Text Total_Text;
    public Text WeeklyCost_Text;
    public HireOperative_PoliticalCapitalItem[] m_PoliticalCapitalItems;
    #endregion // Member Data

    #region Methods
    public void UpdatePanel(HireOperative_PoliticalCapitalInfo info)
    {
        // The panel's own game object is set inactive before the texts are filled, so a caller
        // that wants it shown must activate it afterward.
        this.gameObject.SetActive(false);
        Total_Text.text = info.Total.ToString();
        WeeklyCost_Text.text = info.WeeklyCost.ToString();
        UpdatePoliticalCapitalPanel(info.itemArray);
    }
    public void UpdatePoliticalCapitalPanel(HireOperative_PoliticalCapitalItemInfo[] infoArray)
    {
        int itemCount = m_PoliticalCapitalItems.Length;
        int infoCount = infoArray.Length;

        // Slot i shows info i or is hidden when there are fewer infos than slots; extra infos are
        // ignored.
        for (int i = 0; i < itemCount; ++i)
        {
            if (i < infoCount)
            {
                m_PoliticalCapitalItems[i].gameObject.SetActive(true);
                m_PoliticalCapitalItems[i].SetInfo(infoArray[i]);
            }
            else
            {
                m_PoliticalCapitalItems[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion // Methods
}
