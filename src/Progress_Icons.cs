/*
 * Switches an image between an enabled and a disabled sprite; Progress_Icon_Panel enables the
 * icons below the current level.
 */
using UnityEngine;

public class Progress_Icons : MonoBehaviour
{
    public UnityEngine.UI.Image Icon;

    public Sprite Enabled_Icon;
    public Sprite Disabled_Icon;

    public void SetEnabled(bool enable)
    {
        if (enable)
        {
            Icon.sprite = Enabled_Icon;
        }
        else
        {
            Icon.sprite = Disabled_Icon;
        }
    }
}
