/*
 * Serializable data record for one map icon, holding its position, numeric state and type,
 * identifiers, flags and asset names.
 */
using UnityEngine;

[System.Serializable]
public class MAP_ICON_DATA
{
    public SerializableVector3 vPos; // 아이콘 위치 (x,y,z)
    public int iStateID;
    public int iType;
    public string strIconUID;
    public bool isCandidate;
    public bool isInvisible;
    public string strIconAsset;
    public string strIconAssetBundle;
    /// <summary>
    /// Starts as true on each newly constructed instance.
    /// </summary>
    public bool playSound = true;
}
