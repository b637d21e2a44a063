using System;
using UnityEngine;

[Serializable]
public class playerCheckpoints : MonoBehaviour
{
	// The car's place in the race, set by ranking.
	public int posi;

	public int checkpoints;

	private int lap = 1;

	public void OnTriggerEnter(Collider other)
	{
		if (other.tag == "checkpoint")
		{
			checkpoints++;
		}
		else if (other.tag == "finish")
		{
			lap++;
		}
	}

	public int GetLap()
	{
		return lap;
	}
}
