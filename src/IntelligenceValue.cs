/*
 * Rates intelligence with values 3 to 8, from dim up to genius.
 */
using UnityEngine;

public enum IntelligenceValue
{
    dim         = 3,
    slow        ,
    average     ,
    sharp       ,
    smart       ,
    genius      ,
};
