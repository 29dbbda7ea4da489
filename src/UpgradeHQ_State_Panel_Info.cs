/*
 * Carries the state name text that UpgradeHQ_State_Panel displays.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeHQ_State_Panel_Info
{
    public string Label;
}
