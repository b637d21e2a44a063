using System;
using UnityEngine;

[Serializable]
public class ACInput : MonoBehaviour
{
	// True on the frame that the Escape key, Android's back button, goes down.
	public bool GetPause()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}
}
