/*
 * Displays one candidate's block in the state details view: label, icon, winning crown, rating and
 * enthusiasm. Start applies the inspector layout and colour options once, and UpdatePanel copies a
 * State_Details_Candidate_Info into the widgets on each call.
 */
using UnityEngine;

public class State_Details_Candidate_Panel : MonoBehaviour
{
    public bool AlignLeft;
    public UnityEngine.UI.HorizontalLayoutGroup IconPanelLayout;
    public UnityEngine.UI.Image WinningCrown_Icon;
    public UnityEngine.UI.Image Icon;
    public UnityEngine.UI.Text Label;
    public UnityEngine.UI.Text Rating_Label;
    public UnityEngine.UI.Text Rating_Value;
    public UnityEngine.UI.Text Enthusiasm_Label;
    public UnityEngine.UI.Text Enthusiasm_Value;
    public UnityEngine.UI.Image StatsBG;
    public Color StatsBGColor = Color.black;

    public UnityEngine.UI.Image CandidateCircleBG;
    public Sprite CandidateCircleSprite;

    public void Start()
    {
        if (AlignLeft)
        {
            IconPanelLayout.childAlignment = TextAnchor.MiddleLeft;
        }
        else
        {
            IconPanelLayout.childAlignment = TextAnchor.MiddleRight;
        }

        // Black serves as no override here, so StatsBG keeps its own colour unless another colour
        // is set, and plain black itself is never applied.
        if (StatsBGColor != Color.black)
        {
            StatsBG.color = StatsBGColor;
        }

        if(CandidateCircleSprite != null)
        {
            CandidateCircleBG.sprite = CandidateCircleSprite;
        }
    }

    public void UpdatePanel(State_Details_Candidate_Info info)
    {
        Label.text = info.Label;
        Icon.sprite = info.Icon;

        WinningCrown_Icon.gameObject.SetActive(info.Winning);

        Rating_Label.text = info.Rating_Label;
        Enthusiasm_Label.text = info.Enthusiasm_Label;
        Rating_Value.text = info.Rating_Value.ToString();
        // Enthusiasm gets a percent sign, so 42 shows as 42%, while rating is shown as the bare
        // integer.
        Enthusiasm_Value.text = info.Enthusiasm_Value.ToString() + "%";
    }
}
