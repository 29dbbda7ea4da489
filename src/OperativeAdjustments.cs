/*
 * Holds one float adjustment per player in a two-slot array; Set overwrites the value rather than
 * adding to it, and an index other than 0 or 1 throws.
 */
using System;
using UnityEngine;

[System.Serializable]
public class OperativeAdjustments
{
    public float[] operativeAdjustments;

    public OperativeAdjustments()
    {
        this.operativeAdjustments = new float[2];
    }

    public float GetOperativeAdjustments(int iPlayerIn)
    {
        return this.operativeAdjustments[iPlayerIn];
    }

    public void SetOperativeAdjustments(int iPlayerIn, float fAdjustment)
    {
        this.operativeAdjustments[iPlayerIn] = fAdjustment;
    }
}
