/*
 * Per-party float adjustments to issue importance and position, kept in one array per source: ads,
 * speeches, interviews, game modifiers and ideology. Each Adjust method adds to a slot and each
 * Get method reads it back, so adjustments accumulate. Arrays start null and are created with
 * three slots on the first adjustment; getters return 0 for a missing array or for an ID at or
 * past its end.
 */
using System;
using UnityEngine;

[System.Serializable]
public class IssueImportanceModifiers
{
    /// <summary>
    /// Every array is indexed by party ID; a serialized copy may supply arrays of another length,
    /// and that length then bounds the IDs accepted.
    /// </summary>
    public float[] afAdModifiers;

    public float[] afAdPositionModifiers;

    public float[] afSpeechModifiers;

    public float[] afSpeechPositionModifiers;

    public float[] afInterviewModifiers;

    public float[] afGameModifierImportanceModifiers;

    public float[] afGameModifierPositionModifiers;

    public float[] afIdeologyImportanceModifiers;

    public float[] afIdeologyAdEnthusiasmBonus;

    public IssueImportanceModifiers()
    {
    }

    public void AdjustAdPosition(int iPartyID, float fAdjustment)
    {
        // On a fresh object, AdjustAdPosition(1, 0.5f) creates {0, 0.5, 0}, and a second call with
        // 0.25 leaves slot 1 at 0.75.
        if (this.afAdPositionModifiers == null)
        {
            this.afAdPositionModifiers = new float[3];
        }
        // An ID at or past the end is ignored; with three slots, ID 3 changes nothing.
        if (iPartyID < this.afAdPositionModifiers.Length)
        {
            this.afAdPositionModifiers[iPartyID] = this.afAdPositionModifiers[iPartyID] + fAdjustment;
        }
    }

    public float GetAdPosition(int iPartyID)
    {
        // Returns 0 when nothing was ever adjusted, so callers need not check for null.
        if (this.afAdPositionModifiers != null && iPartyID < (int)this.afAdPositionModifiers.Length)
        {
            return this.afAdPositionModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustAdImportance(int iPartyID, float fAdjustment)
    {
        if (this.afAdModifiers == null)
        {
            this.afAdModifiers = new float[3];
        }
        if (iPartyID < (int)this.afAdModifiers.Length)
        {
            // Same pattern as AdjustAdPosition; the local alias only shortens the indexed add.
            float[] fAdjustment1 = this.afAdModifiers;
            fAdjustment1[iPartyID] = fAdjustment1[iPartyID] + fAdjustment;
        }
    }

    public float GetAdImportance(int iPartyID)
    {
        if (this.afAdModifiers != null && iPartyID < (int)this.afAdModifiers.Length)
        {
            return this.afAdModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustInterviewImportance(int iPartyID, float fAdjustment)
    {
        // Repeated calls sum for the party; for example +1 then -0.5 leaves 0.5.
        if (this.afInterviewModifiers == null)
        {
            this.afInterviewModifiers = new float[3];
        }
        if (iPartyID < (int)this.afInterviewModifiers.Length)
        {
            float[] fAdjustment1 = this.afInterviewModifiers;
            fAdjustment1[iPartyID] = fAdjustment1[iPartyID] + fAdjustment;
        }
    }

    public float GetInterviewImportance(int iPartyID)
    {
        if (this.afInterviewModifiers != null && iPartyID < this.afInterviewModifiers.Length)
        {
            return this.afInterviewModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustSpeechPosition(int iPartyID, float fAdjustment)
    {
        // Speech position follows the same rule: three zeros are created when the array is null,
        // and IDs past the end are ignored.
        if (this.afSpeechPositionModifiers == null)
        {
            this.afSpeechPositionModifiers = new float[3];
        }
        if (iPartyID < this.afSpeechPositionModifiers.Length)
        {
            this.afSpeechPositionModifiers[iPartyID] = this.afSpeechPositionModifiers[iPartyID] + fAdjustment;
        }
    }

    public float GetSpeechPosition(int iPartyID)
    {
        if (this.afSpeechPositionModifiers != null && iPartyID < this.afSpeechPositionModifiers.Length)
        {
            return this.afSpeechPositionModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustSpeechImportance(int iPartyID, float fAdjustment)
    {
        // Speech importance is kept apart from speech position, so an adjustment to one never
        // moves the other.
        if (this.afSpeechModifiers == null)
        {
            this.afSpeechModifiers = new float[3];
        }
        if (iPartyID < this.afSpeechModifiers.Length)
        {
            float[] fAdjustment1 = this.afSpeechModifiers;
            fAdjustment1[iPartyID] = fAdjustment1[iPartyID] + fAdjustment;
        }
    }

    public float GetSpeechImportance(int iPartyID)
    {
        if (this.afSpeechModifiers != null && iPartyID < this.afSpeechModifiers.Length)
        {
            return this.afSpeechModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustIssueModifierImportance(int iPartyID, float fAdjustment)
    {
        // Writes afGameModifierImportanceModifiers, which GetIssueModifierImportance reads back.
        if (this.afGameModifierImportanceModifiers == null)
        {
            this.afGameModifierImportanceModifiers = new float[3];
        }
        if (iPartyID < this.afGameModifierImportanceModifiers.Length)
        {
            this.afGameModifierImportanceModifiers[iPartyID] = this.afGameModifierImportanceModifiers[iPartyID] + fAdjustment;
        }
    }

    public float GetIssueModifierImportance(int iPartyID)
    {
        if (this.afGameModifierImportanceModifiers != null && iPartyID < this.afGameModifierImportanceModifiers.Length)
        {
            return this.afGameModifierImportanceModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustIssueModifierPosition(int iPartyID, float fAdjustment)
    {
        // Writes afGameModifierPositionModifiers, which GetIssueModifierPosition reads back.
        if (this.afGameModifierPositionModifiers == null)
        {
            this.afGameModifierPositionModifiers = new float[3];
        }
        if (iPartyID < this.afGameModifierPositionModifiers.Length)
        {
            this.afGameModifierPositionModifiers[iPartyID] = this.afGameModifierPositionModifiers[iPartyID] + fAdjustment;
        }
    }

    public float GetIssueModifierPosition(int iPartyID)
    {
        if (this.afGameModifierPositionModifiers != null && iPartyID < this.afGameModifierPositionModifiers.Length)
        {
            return this.afGameModifierPositionModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustIdeologyModiferImportance(int iPartyID, float fAdjustment)
    {
        // Ideology importance uses the same lazy three-slot creation and upper-bound check as the
        // others.
        if (this.afIdeologyImportanceModifiers == null)
        {
            this.afIdeologyImportanceModifiers = new float[3];
        }
        if (iPartyID < this.afIdeologyImportanceModifiers.Length)
        {
            float[] fAdjustment1 = this.afIdeologyImportanceModifiers;
            fAdjustment1[iPartyID] = fAdjustment1[iPartyID] + fAdjustment;
        }
    }

    public float GetIdeologyModiferImportance(int iPartyID)
    {
        if (this.afIdeologyImportanceModifiers != null && iPartyID < (int)this.afIdeologyImportanceModifiers.Length)
        {
            return this.afIdeologyImportanceModifiers[iPartyID];
        }
        return 0f;
    }

    public void AdjustIdeologyAdEnthusiasmBonus(int iPartyID, float fAdjustment)
    {
        // Accumulates an ad enthusiasm bonus per party; GetIdeologyAdEnthusiasmBonus returns 0
        // until the first call.
        if (this.afIdeologyAdEnthusiasmBonus == null)
        {
            this.afIdeologyAdEnthusiasmBonus = new float[3];
        }
        if (iPartyID < this.afIdeologyAdEnthusiasmBonus.Length)
        {
            this.afIdeologyAdEnthusiasmBonus[iPartyID] = this.afIdeologyAdEnthusiasmBonus[iPartyID] + fAdjustment;
        }
    }

    public float GetIdeologyAdEnthusiasmBonus(int iPartyID)
    {
        // Reading never creates the array, the same as every other getter here.
        if (this.afIdeologyAdEnthusiasmBonus != null && iPartyID < this.afIdeologyAdEnthusiasmBonus.Length)
        {
            return this.afIdeologyAdEnthusiasmBonus[iPartyID];
        }
        return 0f;
    }
}
