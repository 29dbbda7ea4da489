/*
 * Shows one of a list of party sprites on an image and remembers which index is showing.
 */
using UnityEngine;

public class Party_Icon : MonoBehaviour
{

    public UnityEngine.UI.Image Icon;

    public Sprite[] SpriteList = new Sprite[3];
    public int Current;

    public void SetIcon(int index)
    {
        // An index outside the list falls back to 0; with three sprites, 3 or -1 both show the
        // first sprite.
        if (index < 0 || index > (SpriteList.Length - 1))
        {
            index = 0;
        }

        Icon.sprite = SpriteList[index];
        Current = index;
    }
}
