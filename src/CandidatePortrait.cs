/*
 * Colours the portrait ring by party, then shows the candidate's portrait sprite. PARTY_RIGHT gets
 * the red circle sprite and every other party gets the blue one.
 */
using UnityEngine;
using UnityEngine.UI;

public class CandidatePortrait : MonoBehaviour
{
	public void SetCandidate( CCandidateInfo candidateIn )
	{
		if ( candidateIn.GetPoliticalParty() == PartyCategories.PARTY_RIGHT )
		{
			m_Circle.sprite = m_sprite_RedCircle;
		}
		else
		{
			m_Circle.sprite = m_sprite_BlueCircle;
		}

		m_Portrait.sprite = candidateIn.GetPortraitSprite();
	}

	public Image m_Circle;
	public Image m_Portrait;
	
	public Sprite m_sprite_RedCircle;
	public Sprite m_sprite_BlueCircle;
}
