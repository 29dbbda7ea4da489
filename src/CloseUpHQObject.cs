/*
 * Scene object that shows a close-up of one player's headquarters model at a given level, with
 * yard signs for that player's party. Awake stores the instance in a static field and hides it, so
 * the static Hide and SetCurHQ can reach it from anywhere; before Awake has run, both do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloseUpHQObject : MonoBehaviour
{
    public List<GameObject> m_BlueHQs;

    public List<GameObject> m_RedHQs;

    public GameObject m_BlueYardSigns;

    public GameObject m_RedYardSigns;

    private static CloseUpHQObject g_CloseUpHQObject;

    static CloseUpHQObject()
    {
    }

    public CloseUpHQObject()
    {
    }

    private void Awake()
    {
        CloseUpHQObject.g_CloseUpHQObject = this;
        CloseUpHQObject.Hide();
    }

    public static void Hide()
    {
        if (CloseUpHQObject.g_CloseUpHQObject != null)
        {
            CloseUpHQObject.g_CloseUpHQObject.gameObject.SetActive(false);
        }
    }

    public static void SetCurHQ(int playerID, int HQLevel)
    {
        if (CloseUpHQObject.g_CloseUpHQObject != null)
        {
            CloseUpHQObject.g_CloseUpHQObject.gameObject.SetActive(true);
            PartyCategories playerParty = World.g_World.GetPlayerParty(playerID);
            CloseUpHQObject.g_CloseUpHQObject.m_BlueYardSigns.SetActive(playerParty == PartyCategories.PARTY_LEFT);
            CloseUpHQObject.g_CloseUpHQObject.m_RedYardSigns.SetActive(playerParty == PartyCategories.PARTY_RIGHT);
            // At most one model is shown: the entry at index HQLevel in the list for the player's
            // party. For example, PARTY_LEFT with HQLevel 2 shows m_BlueHQs[2] and hides every red
            // model; a level out of range, or any other party, shows none while the object stays
            // active.
            for (int i = 0; i < CloseUpHQObject.g_CloseUpHQObject.m_BlueHQs.Count; i++)
            {
                bool showBlueHQ = false;
                if (playerParty == PartyCategories.PARTY_LEFT && HQLevel == i)
                {
                    showBlueHQ = true;
                }
                CloseUpHQObject.g_CloseUpHQObject.m_BlueHQs[i].SetActive(showBlueHQ);
            }
            for (int j = 0; j < CloseUpHQObject.g_CloseUpHQObject.m_RedHQs.Count; j++)
            {
                bool showRedHQ = false;
                if (playerParty == PartyCategories.PARTY_RIGHT && HQLevel == j)
                {
                    showRedHQ = true;
                }
                CloseUpHQObject.g_CloseUpHQObject.m_RedHQs[j].SetActive(showRedHQ);
            }
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
