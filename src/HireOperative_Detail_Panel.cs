/*
 * Shows the full details of one operative: its image, cost, name, description and effect text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HireOperative_Detail_Panel : MonoBehaviour
{
    #region Member Data
    public Image m_OperativeDetail_Image;
    public Text m_OperativeCost_Text;
    public Text m_OperativeName_Text;
    public Text m_OperativeDescription_Text;
    public Text m_OperativeEffect_Description_Text;
    #endregion // Member Data

    #region Methods
    public void UpdatePanel(HireOperative_OperativeInfo info)
    {
        m_OperativeDetail_Image.sprite = info.Info_Image;
        // The cost uses the same dollar-and-thousand-suffix format as the choice list items.
        m_OperativeCost_Text.text = string.Format("${0}{1}", info.Cost, Localization.GetString("Common", "ThousandShort"));
        m_OperativeName_Text.text = info.Label;
        m_OperativeDescription_Text.text = info.Description;
        m_OperativeEffect_Description_Text.text = info.Effect;
    }
    #endregion // Methods
}
