/*
 * Sets the level panel's title and description, then spreads levelInfoArray over the fixed Items
 * slots by index, filling and showing slots that have an entry and hiding the rest.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuildHQ_Level_Panel : MonoBehaviour
{
    public Text Label;
    public Text Description;

    public BuildHQ_Level_Item[] Items;

    public void UpdatePanel(BuildHQ_Level_Panel_Info info)
    {
        Label.text = info.Label;
        Description.text = info.Description;


        // info.levelInfoArray must be non-null, because its Length is read before the loop.
        BuildHQ_Level_Item_Info[] infoArray = info.levelInfoArray;
        int itemCount = Items.Length;
        int infoCount = infoArray.Length;

        for (int i = 0; i < itemCount; i++)
        {
            BuildHQ_Level_Item item = Items[i];
            if (i < infoCount)
            {
                item.gameObject.SetActive(true);

                item.SetInfo(infoArray[i]);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
