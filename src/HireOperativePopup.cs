using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for hiring an operative: lists the five operative types with their cost, shows the chosen
/// one in detail and hires it in the current player's state, as the computer player does.
/// </summary>
public class HireOperativePopup : MonoBehaviour
{
    public HireOperative_ChooseOperative_Panel m_ChooseOperative_Panel;
    public HireOperative_Detail_Panel m_Detail_Panel;
    public Button m_HireBtn;

    private HireOperative_OperativeInfo[] m_infos;
    private int m_selectedIndex;

    private static bool g_bIsVisible;

    private void Start()
    {
        CPlayerInfo player = World.g_World.GetCurrentPlayer();
        m_infos = new HireOperative_OperativeInfo[(int)PA_TYPE.PA_NUM_RANDOM_ACTIVISTS];
        for (int i = 0; i < m_infos.Length; i++)
        {
            PA_TYPE type = (PA_TYPE)i;
            // A throwaway operative owned by the player gives the localized texts and the image.
            CPoliticalActivist activist = Helpers.CreateActivist(type);
            activist.SetOwner(player.GetID());
            int cost = player.GetOperativeCost((int)type);
            m_infos[i] = new HireOperative_OperativeInfo
            {
                Type = type,
                Icon = activist.GetIconSprite(),
                Info_Image = activist.GetIconSprite(),
                Label = activist.GetTitle(),
                Cost = cost,
                Can_Afford = player.HasEnoughMoney(cost),
                Description = activist.GetLongDescription(),
                Effect = activist.GetDescription()
            };
        }

        m_ChooseOperative_Panel.UpdatePanel(m_infos);
        OnClickButton_ChooseOperative(0);
    }

    /// <summary>
    /// Wired to the operative slots, each with its index.
    /// </summary>
    public void OnClickButton_ChooseOperative(int selectedIndex)
    {
        m_selectedIndex = selectedIndex;
        m_Detail_Panel.UpdatePanel(m_infos[selectedIndex]);
        m_HireBtn.interactable = m_infos[selectedIndex].Can_Afford;
    }

    public void onClickButton_Hire()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Ok);
        HireOperative_OperativeInfo info = m_infos[m_selectedIndex];
        CPlayerInfo player = World.g_World.GetCurrentPlayer();
        Game.g_game.RequestHireActivist(player.GetID(), player.GetCurrentState(), (int)info.Type, info.Cost);
        Destroy(base.gameObject);
        g_bIsVisible = false;
    }

    public void onClickButton_Cancel()
    {
        SoundSystem.PlaySound(SoundFxType.Button_Back);
        Destroy(base.gameObject);
        g_bIsVisible = false;
    }

    public static bool IsVisible()
    {
        return g_bIsVisible;
    }

    private void OnDisable()
    {
        g_bIsVisible = false;
    }

    private void OnEnable()
    {
        g_bIsVisible = true;
    }
}
