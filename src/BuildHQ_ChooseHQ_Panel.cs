/*
 * Shows a choice of headquarters as a fixed row of item slots. The panel pairs its slots with an
 * array of icon-and-label infos by index, fills each slot that has a matching info and hides the
 * rest. Infos beyond the slot count are ignored. For example, with five slots and three infos,
 * slots 0 to 2 are shown and filled, and slots 3 and 4 are hidden.
 */
using UnityEngine;
using UnityEngine.UI;


public class BuildHQ_ChooseHQ_Info
{
    public Sprite IconLarge;
    public string Label;
}

///////////////////////////////////////////////////////////////////////

public class BuildHQ_ChooseHQ_Item : MonoBehaviour
{
    public Image IconLarge;
    public Text Label;

    public Button button;


    /// <summary>
    /// Copies the info's sprite and text into this slot's Image and Text.
    /// </summary>
    public void SetInfo(BuildHQ_ChooseHQ_Info info)
    {
        IconLarge.sprite = info.IconLarge;
        Label.text = info.Label;
    }

}

///////////////////////////////////////////////////////////////////////

public class BuildHQ_ChooseHQ_Panel : MonoBehaviour
{
    public BuildHQ_ChooseHQ_Item[] Items;

    public void UpdatePanel(BuildHQ_ChooseHQ_Info[] infoArray)
    {
        int itemCount = Items.Length;
        int infoCount = infoArray.Length;

        for (int i = 0; i < itemCount; i++)
        {
            BuildHQ_ChooseHQ_Item item = Items[i];
            // Slots past the end of infoArray are hidden instead of cleared, so their old contents
            // stay and return if a later call shows them.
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
