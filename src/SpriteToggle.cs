/*
 * Shows one of two sprites on an image and records the choice in UseSpriteA. Setting the field
 * directly does not change the image.
 */
using UnityEngine;

public class SpriteToggle : MonoBehaviour 
{
    public UnityEngine.UI.Image Icon;

    public Sprite SpriteA;
    public Sprite SpriteB;

    public bool UseSpriteA = true;

    public void SetIcon(bool useSpriteA)
    {
        if (useSpriteA)
        {
            Icon.sprite = SpriteA;
        }
        else
        {
            Icon.sprite = SpriteB;
        }

        UseSpriteA = useSpriteA;
    }
}
