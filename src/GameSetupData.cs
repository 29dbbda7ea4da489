/*
 * Settings for a new campaign, with one PlayerSettings per side in a two-slot array. Public fields
 * and a parameterless constructor let XmlSerializer read and write it.
 */
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class GameSetupData
{
    public string szGameNameValue = "My Campaign";

    public string szPassword = "";

    public PlayerSettings[] playerSettings = new PlayerSettings[2];

    public int startingFunds;

    public int iCampaignLength;

    public int iGameSpeed;

    public int iDifficulty;

    public int iWeekFrequency;

    public bool bRandomPopulation;

    public bool bRandomDemographics;

    public bool bRandomWealth;

    public bool bRandomImportance;

    public bool bDisableRandomEvents;

    public string szScenario;

    public string szScenarioImage;

    public bool bOpponentIsAI;

    public GameSetupData()
    {
        // The constructor replaces the initializer's array so that both slots hold a
        // PlayerSettings rather than null.
        this.playerSettings = new PlayerSettings[2];
        this.playerSettings[0] = new PlayerSettings();
        this.playerSettings[1] = new PlayerSettings();
    }
}
