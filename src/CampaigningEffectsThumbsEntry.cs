/*
 * Fills one UI row showing whether an issue stance raises or lowers the row's party's appeal.
 * `FillFromData` finds the player's current state and that state's score for the issue. It decides
 * raise or lower from the stance and the sign of the row party's score, then builds a localized
 * bold-formatted sentence and sets a thumb sprite and scale. If the player, state or issue data is
 * missing, it returns early and leaves the row unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaigningEffectsThumbsEntry : MonoBehaviour
{
    /// <summary>
    /// Raise shows the largest thumb and lower the smallest; the scale is set together with the
    /// sprite below.
    /// </summary>
    public Vector3 THUMB_SCALE_RAISE = new Vector3(0.6f, 0.6f, 0.6f);
    public Vector3 THUMB_SCALE_NEUTRAL = new Vector3(0.45f, 0.45f, 0.45f);
    public Vector3 THUMB_SCALE_LOWER = new Vector3(0.4f, 0.4f, 0.4f);
    public Text m_EffectText;

    public Image m_ThumbsIcon;

    public PartyCategories m_PoliticalParty;

    public Sprite m_sprite_1ThumbUp;
    public Sprite m_sprite_2ThumbsUp;
    public Sprite m_sprite_3ThumbsUp;
    public Sprite m_sprite_NeutralThumb;
    public Sprite m_sprite_1ThumbDown;
    public Sprite m_sprite_2ThumbsDown;
    public Sprite m_sprite_3ThumbsDown;

    // Update is called once per frame
    void Update()
    {
        
    }

    public void FillFromData(string issueName, int playerID, int stanceValue, bool isSpeech = false)
    {
        CPlayerInfo pPlayer = World.g_World.GetPlayer(playerID);
        // Each missing piece of data ends the method here and leaves the previous text and icon in
        // place.
        if (pPlayer == null)
        {
            return;
        }

        CState pState = CMap.g_CMap.GetState(pPlayer.GetCurrentState());
        if (!pState)
        {
            return;
        }

        PollingData pIssueData = null;
        if (!pState.GetIssueScore(issueName, ref pIssueData, true))
        {
            return;
        }

        //show score of our political party
        int statIndex = (int)m_PoliticalParty;

        // Supportive stances (defending-positive, attacking-negative) raise appeal when the
        // party's score is positive; the other two raise it when the score is negative. A score of
        // -2 with defending-negative raises appeal.
        bool isStanceChange = false;
        if (stanceValue == CommonUtils.DEFENDING_POS_STANCE || stanceValue == CommonUtils.ATTACKING_NEG_STANCE)
        {
            isStanceChange = pIssueData[statIndex] > 0;
        }
        else
        {
            isStanceChange = pIssueData[statIndex] < 0;
        }
        

        string raiseLower;
        string yourTheir;
        string partyName;
        string appeal;

        Color color = Color.white;

        // A score of exactly zero reads as no change, whatever the stance.
        if (pIssueData[statIndex] == 0)
        {
            raiseLower = Localization.GetString("IssueUtil", "DoesntChange");
        }
        else
        {
            if (isStanceChange)
            {
                raiseLower = Localization.GetString("IssueUtil", "Raises");
                color = Color.green;
            }
            else
            {
                raiseLower = Localization.GetString("IssueUtil", "Lowers");
                color = Color.red;
            }
        }

        // Defending stances say "your" and attacking stances say "their", matching whose portrait
        // the ad shows.
        if (stanceValue == CommonUtils.DEFENDING_POS_STANCE || stanceValue == CommonUtils.DEFENDING_NEG_STANCE)
        {
            yourTheir = Localization.GetString("IssueUtil", "Your");
        }
        else
        {
            yourTheir = Localization.GetString("IssueUtil", "Their");
        }

        partyName = Helpers.GetPoliticalPartyName((int)m_PoliticalParty);

        appeal = Localization.GetString("IssueUtil", "Appeal");

        // Only the verb and possessive, and the appeal word, are wrapped in rich-text bold tags;
        // the party name between them is left plain.
        m_EffectText.text = "<b> " + raiseLower + " " + yourTheir + "</b> " + partyName + " <b>" + appeal + "</b>";

        // Text colour is applied only for speeches; otherwise the row's existing colour is kept.
        if (isSpeech)
        {
            m_EffectText.color = color;
        }


        // The icon uses the same three-way split as the text: neutral for zero, and one thumb up
        // or one thumb down otherwise.
        if (pIssueData[statIndex] == 0)
        {
            m_ThumbsIcon.sprite = m_sprite_NeutralThumb;
            m_ThumbsIcon.gameObject.transform.localScale = THUMB_SCALE_NEUTRAL;
        }
        else if(isStanceChange)
        {
            m_ThumbsIcon.sprite = m_sprite_1ThumbUp;

            m_ThumbsIcon.sprite = m_sprite_1ThumbUp;
            m_ThumbsIcon.gameObject.transform.localScale = THUMB_SCALE_RAISE;
        }
        else
        {
            m_ThumbsIcon.sprite = m_sprite_1ThumbDown;

            m_ThumbsIcon.gameObject.transform.localScale = THUMB_SCALE_LOWER;
        }
    }
}
