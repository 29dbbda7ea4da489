/*
 * Fills one level row with its icon, its label and up to Effects.Length effect lines, hiding any
 * effect text slots that have no matching string.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildHQ_Level_Item : MonoBehaviour
{
    public Image Icon;
    public Text Label;

    public Text[] Effects;

    public void SetInfo(BuildHQ_Level_Item_Info info)
    {
        Icon.sprite = info.Icon;
        Label.text = info.Label;

        // Set up the persist effects
        int itemCount = Effects.Length;
        // info.effects must be non-null. With three Effects slots and two strings, slots 0 and 1
        // are shown and slot 2 is hidden.
        int infoCount = info.effects.Length;

        for (int i = 0; i < itemCount; i++)
        {
            Text txt = Effects[i];

            if (i < infoCount)
            {
                txt.gameObject.SetActive(true);
                txt.text = info.effects[i];
            }
            else
            {
                txt.gameObject.SetActive(false);
            }
        }
    }

}
