/*
 * Draws a player's stamina as a row of icons: full icons for current stamina, empty icons up to
 * the maximum, and faded empty icons for the slots beyond the maximum.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TPMStaminaBar : MonoBehaviour 
{
    public List<Image> m_StaminaIcons;

    public Sprite m_StaminaFullSprite;
    public Sprite m_StaminaEmptySprite_Red;
    public Sprite m_StaminaEmptySprite_Blue;


    // Use this for initialization
    void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}


    /// <summary>
    /// With current 2, max 4 and six icons, icons 0 and 1 are full, 2 and 3 are empty, and 4 and 5
    /// are empty at 30% alpha.
    /// </summary>
    public void FillFromPlayer(CPlayerInfo playerIn)
    {
        int current = playerIn.GetCurrentStamina();

        // A negative stamina shows as zero full icons.
        if (current < 0)
            current = 0;


        int max = playerIn.GetMaxStamina();


        // Both bounds apply, so a stamina larger than the icon list never indexes past it.
        for (int i = 0; i < current && i < m_StaminaIcons.Count; i++)
        {
            m_StaminaIcons[i].gameObject.SetActive(true);
            m_StaminaIcons[i].sprite = m_StaminaFullSprite;
            m_StaminaIcons[i].color = Color.white;
        }

        // If current is at least max this loop does nothing. Any full icons at index max or above
        // are then overwritten by the faded loop.
        for(int i = current; i < max && i < m_StaminaIcons.Count; i++)
        {
            m_StaminaIcons[i].gameObject.SetActive(true);
            m_StaminaIcons[i].sprite = m_StaminaEmptySprite_Blue;
            m_StaminaIcons[i].color = Color.white;
        }

        // Unlike the loops above, this one does not activate icons, so an icon that is already
        // hidden stays hidden.
        for (int i = max; i < m_StaminaIcons.Count; i++)
        {
            m_StaminaIcons[i].sprite = m_StaminaEmptySprite_Blue;
            m_StaminaIcons[i].color = new Color(1,1,1,0.3f);
        }
    }
}
