/*
 * Shows effect strings in a fixed set of Text boxes. Each box gets the string at its own index,
 * and boxes past the end of the list are blanked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHQ_Effects_Panel : MonoBehaviour
{
    public Text[] Effects;

    public void UpdatePanel(UpgradeHQ_Effects_Panel_Info info)
    {
        string[] listOfEffects = info.Labels;
        int count = listOfEffects.Length;

        // The loop runs over the boxes, not the labels. With 5 labels and 3 boxes, only the first
        // 3 labels show; with 2 labels and 3 boxes, the third box is empty. Null Labels throws on
        // the Length read above.
        for (int index = 0, Number_Of_Text_Boxes = Effects.Length; index < Number_Of_Text_Boxes; ++index)
        {
            var textBox = Effects[index];

            if (index < count)
            {
                 textBox.text = listOfEffects[index];
            }
            else
            {
                textBox.text = "";
            }
        }
    }
}
