using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data structure representing the polling results of a specific region of the game map.
/// NOTE: This structure does not match the American voting practices because it wasn't designed to. As such,
///		if the user chooses to shape it to match American polling, effort must go in to make it match.
///		To do so would simply require a list instead of the D:R:I members. Then one could simply apply
///		that data instead of this structures.
///		A plus about this structure is its use of operators. I was working on a polling system and was finding
///		it annoying to have to do everything manually
/// </summary>
[System.Serializable]
public class PollingData {
    /// <summary>
    /// Three shares, one per party, all starting at zero.
    /// </summary>
    public PollingData() {
        fPercents = new float[3];
        fPercents[0] = 0.0f;
        fPercents[1] = 0.0f;
        fPercents[2] = 0.0f;
    }

	/// <summary>
	/// A list containing the percentages of each party. This is the definitive statement
	///		on the members rather than the individual floats.
	/// Use:
	///		GetData().R()
	///		GetData().I()
	///		GetData().D()
	/// </summary>
	public float[] fPercents;

	/// <summary>
	/// Sets the polling numbers.
	/// </summary>
	public void SetPollingNumbers(float R, float I, float D) {
		// Writes fixed slots: 0 is D, 1 is R, 2 is I. R(), I() and D() read the same array through
		// Polling.PollingType instead.
		fPercents[2] = I;
		fPercents[0] = D;
		fPercents[1] = R;
	}

	public float R() { return fPercents[(int)Polling.PollingType.POLLING_TYPE_R]; }
	public float I() { return fPercents[(int)Polling.PollingType.POLLING_TYPE_I]; }
	public float D() { return fPercents[(int)Polling.PollingType.POLLING_TYPE_D]; }

	/// <summary>
	/// Combines the alphas (value i.e. 80) to the two major party categories. This is done to
	/// give the independents a say in strong party areas.
	/// </summary>
	public void EvenOutData() {
        float fIndependants = fPercents[(int)Polling.PollingType.POLLING_TYPE_I] / 2.0f; //remove independants and put their data in the Republican and Democrat
        if (0 == fPercents[(int)Polling.PollingType.POLLING_TYPE_D] + fPercents[(int)Polling.PollingType.POLLING_TYPE_R]) {
            return;
        }

        var firstTemp = (int)(fPercents[(int)Polling.PollingType.POLLING_TYPE_D] + (fIndependants * fPercents[(int)Polling.PollingType.POLLING_TYPE_D] / (fPercents[(int)Polling.PollingType.POLLING_TYPE_D] + fPercents[(int)Polling.PollingType.POLLING_TYPE_R])));
        var secTemp = (int)(fPercents[(int)Polling.PollingType.POLLING_TYPE_R] + (fIndependants * fPercents[(int)Polling.PollingType.POLLING_TYPE_R] / (fPercents[(int)Polling.PollingType.POLLING_TYPE_D] + fPercents[(int)Polling.PollingType.POLLING_TYPE_R])));
        firstTemp += (int)(fIndependants / 3f);
        secTemp += (int)(fIndependants / 3f);
        var thiTemp = (100 - (firstTemp + secTemp));
        fPercents[(int)Polling.PollingType.POLLING_TYPE_D] = firstTemp;
        fPercents[(int)Polling.PollingType.POLLING_TYPE_R] = secTemp;
        fPercents[(int)Polling.PollingType.POLLING_TYPE_I] = thiTemp;
    }

	/// <summary>
	/// Adds the values of each party.
	/// </summary>
	/// <param name="p1">P1.</param>
	/// <param name="p2">P2.</param>
	public static PollingData operator+(PollingData p1, PollingData p2) {
		// Each operator returns a new instance and leaves both operands unchanged.
		PollingData temp = new PollingData ();
		temp.fPercents[(int)Polling.PollingType.POLLING_TYPE_D] = p1.fPercents[(int)Polling.PollingType.POLLING_TYPE_D] + p2.fPercents[(int)Polling.PollingType.POLLING_TYPE_D];
		temp.fPercents[(int)Polling.PollingType.POLLING_TYPE_R] = p1.fPercents[(int)Polling.PollingType.POLLING_TYPE_R] + p2.fPercents[(int)Polling.PollingType.POLLING_TYPE_R];
		temp.fPercents[(int)Polling.PollingType.POLLING_TYPE_I] = p1.fPercents[(int)Polling.PollingType.POLLING_TYPE_I] + p2.fPercents[(int)Polling.PollingType.POLLING_TYPE_I];
		return temp;
	}

    /// <summary>
    /// Do some division operators.
    /// </summary>
    /// <param name="p1">P1.</param>
    /// <param name="s">The divisor.</param>
    public static PollingData operator /(PollingData p1, float s) {
		// Ordinary float division, so s=0 gives infinities or NaN rather than an exception.
		PollingData temp = new PollingData ();
		temp.fPercents [(int)Polling.PollingType.POLLING_TYPE_D] = p1.fPercents [(int)Polling.PollingType.POLLING_TYPE_D] / s;
		temp.fPercents [(int)Polling.PollingType.POLLING_TYPE_R] = p1.fPercents [(int)Polling.PollingType.POLLING_TYPE_R] / s;
		temp.fPercents [(int)Polling.PollingType.POLLING_TYPE_I] = p1.fPercents [(int)Polling.PollingType.POLLING_TYPE_I] / s;
		return temp;
	}

	/// <summary>
	/// Also I like multiplication, just in case.
	/// </summary>
	/// <param name="p1">P1.</param>
	/// <param name="s">S.</param>
	public static PollingData operator *(PollingData p1, float s) {
		PollingData temp = new PollingData ();
		temp.fPercents [(int)Polling.PollingType.POLLING_TYPE_D] = p1.fPercents [(int)Polling.PollingType.POLLING_TYPE_D] * s;
		temp.fPercents [(int)Polling.PollingType.POLLING_TYPE_R] = p1.fPercents [(int)Polling.PollingType.POLLING_TYPE_R] * s;
		temp.fPercents [(int)Polling.PollingType.POLLING_TYPE_I] = p1.fPercents [(int)Polling.PollingType.POLLING_TYPE_I] * s;
		return temp;
	}

	/// <summary>
	/// An access override...for..access...
	/// </summary>
	/// <value>The <see cref="PollingData"/>.</value>
	/// <param name="key">Key.</param>
	public float this[int key] {
		// Goes straight to the array. Keys outside 0..2 throw IndexOutOfRangeException.
		get{ return fPercents[key];}
		set{fPercents[key] = value;}
	}

	/// <summary>
	/// Returns the sum of each value positively. Should be capped at 200(R+D+I)
	/// </summary>
	/// <param name="bCap">If set to <c>true</c> b cap.</param>
	public float GetOverallImportance(bool bCap = true) {
        // Sums absolute values, so negative shares add weight instead of cancelling it out.
        // Example: D=-30, R=50, I=10 gives 90. With bCap the sum is held to 0..200.
        var fReturn = Mathf.Abs(fPercents[(int)Polling.PollingType.POLLING_TYPE_D]) + Mathf.Abs(fPercents[(int)Polling.PollingType.POLLING_TYPE_R]) + Mathf.Abs(fPercents[(int)Polling.PollingType.POLLING_TYPE_I]);
		//Capping this. I don't know if this will be needed but I feel like going over 200 could be a problem.
		if (bCap) {
            fReturn = Mathf.Clamp(fReturn, 0f, 200f);
        }
		return fReturn;
	}

	/// <summary>
	/// Returns the sum of the total value for each party 
	/// </summary>
	/// <param name="bCap">If set to <c>true</c> b cap.</param>
	public float GetTotalValue(bool bCap = true) {
        // Computes exactly the same value as GetOverallImportance.
        var fReturn = Mathf.Abs(fPercents[(int)Polling.PollingType.POLLING_TYPE_D]) + Mathf.Abs(fPercents[(int)Polling.PollingType.POLLING_TYPE_R]) + Mathf.Abs(fPercents[(int)Polling.PollingType.POLLING_TYPE_I]);
		//Capping this. I don't know if this will be needed but I feel like going over 200 could be a problem.
		if (bCap) {
            fReturn = Mathf.Clamp(fReturn, 0f, 200f);
        }
		return fReturn;
	}

	/// <summary>
	/// Gets the majority party as an integer index.
	/// </summary>
	/// <returns>The majority party.</returns>
	public int GetMajorityParty() {
        // MAX_POLLING_TYPES doubles as the "no single majority" answer.
        var ret = (int)Polling.PollingType.MAX_POLLING_TYPES;
        // Starting at -1 lets a zero share still win when it is the largest.
        var fMajority = -1.0f;
		for (int i = 0; i < (int)Polling.PollingType.MAX_POLLING_TYPES; ++i) {
			if (fPercents [i] > fMajority) {
				fMajority = fPercents [i];
				ret = i;
			}
			else if (fPercents [i] == fMajority) {
				ret = (int)Polling.PollingType.MAX_POLLING_TYPES;
			}
		}
		return ret;
	}

	/// <summary>
	/// Gets the majority party's score.
	/// </summary>
	/// <returns>The majority value.</returns>
	public float GetMajorityValue() {
        var ret = GetMajorityParty();
        var fReturn = 0.0f;
		// A tie result would be past the end of the array, so 0 is returned instead.
		if ((int)Polling.PollingType.MAX_POLLING_TYPES > ret) {
			fReturn = fPercents [ret];
		}
		return fReturn;
	}

	/// <summary>
	/// Gets rid of the independants and folds their percentages into the other two based on their margin.
	/// </summary>
	public void SeparateIndependents() {
		//takes in the % of the Independants based on the margin between the other two
		//Step 1: Find Margin
        var fMargin = (fPercents [(int)Polling.PollingType.POLLING_TYPE_D] + fPercents [(int)Polling.PollingType.POLLING_TYPE_R]);

        // With D+R at zero there is no ratio to split by, so all three shares are left as they
        // are.
        if (0 == fMargin) {
			//this should only happen if fPercents[POLLING_TYPE_I] exists but fPercents[POLLING_TYPE_D] and 
			//fPercents[POLLING_TYPE_R] do not
			//Do not divide by zero!
			return;
		}

        var fTemp = (fPercents [(int)Polling.PollingType.POLLING_TYPE_D] / fMargin) * fPercents [(int)Polling.PollingType.POLLING_TYPE_I];
        var fTemp2 = fPercents [(int)Polling.PollingType.POLLING_TYPE_I] - fTemp;
		fPercents [(int)Polling.PollingType.POLLING_TYPE_D] += fTemp;
		fPercents [(int)Polling.PollingType.POLLING_TYPE_R] += fTemp2;
		fPercents [(int)Polling.PollingType.POLLING_TYPE_I] = 0.0f;
	}

    /// <summary>
    /// An issue name paired with its poll shares.
    /// </summary>
    public struct ExitPollData
    {
        public string strIssue;
        public PollingData polls;
    }

    public class ExitPollSortPredicate : IComparer<ExitPollData>
    {
        public int Compare(ExitPollData left, ExitPollData right)
        {
            float lhsValue = (float) left.polls.fPercents[(int)Polling.PollingType.POLLING_TYPE_I];
            float rhsValue = (float) right.polls.fPercents[(int)Polling.PollingType.POLLING_TYPE_I];

            // Orders by independent share. Differences under 0.5 round to 0 and count as equal.
            return Mathf.RoundToInt(lhsValue - rhsValue);
        }
    }
}
