/*
 * Fills a fixed set of operative slots from an array of operative infos.
 */
using UnityEngine;

public class HireOperative_ChooseOperative_Panel : MonoBehaviour
{
    public HireOperative_ChooseOperativeItem[] m_ChooseOperativeItems;

    #region Methods
    public void UpdatePanel(HireOperative_OperativeInfo[] infoArray)
    {
        int itemCount = m_ChooseOperativeItems.Length;
        int infoCount = infoArray.Length;

        // Each slot shows the info at its index or is hidden. For example, 5 slots and 3 infos
        // show the first three and hide the last two; infos beyond the slot count are ignored.
        for (int i = 0; i < itemCount; ++i)
        {
            if (i < infoCount)
            {
                m_ChooseOperativeItems[i].gameObject.SetActive(true);
                m_ChooseOperativeItems[i].SetInfo(infoArray[i]);
            }
            else
            {
                m_ChooseOperativeItems[i].gameObject.SetActive(false);
            }
        }
    }
    #endregion // Methods
}
