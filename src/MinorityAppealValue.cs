/*
 * Rates minority appeal with values 3 to 8, from little up to oneOfUs.
 */
using UnityEngine;

public enum MinorityAppealValue
{
    little      = 3,
    unappealing ,
    typical     ,
    some        ,
    aLot        ,
    oneOfUs     ,
};
