/*
 * Holds two UI Text references: one for a label and one for its value.
 */
using UnityEngine;
using UnityEngine.UI;

public class State_Issue_Stat : MonoBehaviour
{
	public Text Label;
	public Text Value;
}
