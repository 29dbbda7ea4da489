/*
 * A MonoBehaviour whose Start and Update hooks are both empty.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InitGameData : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
}
