/*
 * One player's setup choices: manager and manager image, candidate, running mate, home states,
 * incumbency, party and a ready flag. The constructor sets the strings to empty and ready to
 * false; the int fields stay 0.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class PlayerSettings
{
    public string szManager;

    public string szManagerImage;

    public string szCandidateID;

    public int iRunningMateID;

    public int iCandidateHomeState;

    public int iRunningMateHomeState;

    public int iIncumbency;

    public int iParty;

    public bool bReadyToStart;

    public PlayerSettings()
    {
        this.szManager = "";
        this.szManagerImage = "";
        this.szCandidateID = "";
        this.bReadyToStart = false;
    }
}
