using UnityEngine;

public class Progress_Icon_Panel : MonoBehaviour 
{
    public Progress_Icons[] LevelIcons;

	/// <summary>
	/// Icons with index below currentLevel are enabled; e.g. level 2 enables the first two. Zero or
	/// less disables all.
	/// </summary>
	public void UpdatePanel(int currentLevel)
	{
        int i = 0;

        foreach (Progress_Icons item in LevelIcons)
        {
            // Once the target is set, change as needed to disable icons out of range of the level
            if (i < currentLevel)
            {
                item.SetEnabled(true);
            }
            else
            {
                item.SetEnabled(false);
            }

            i++;
        }
    }
}
