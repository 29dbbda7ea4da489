/*
 * Holds a label Text and a value Text, with the same fields as State_Issue_Stat.
 */
using UnityEngine;
using UnityEngine.UI;

public class State_Issue_Stat_List : MonoBehaviour
{
	public Text Label;
	public Text Value;
}
