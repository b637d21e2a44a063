using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class ranking : MonoBehaviour
{
	public playerCheckpoints[] racers;

	public playerCheckpoints player;

	public int checkpointPoints = 100;

	public AudioSource finishAudio;

	// A racer's place is one more than the number of racers ahead of it: more laps, or as many laps
	// and more checkpoints.
	public void Update()
	{
		foreach (playerCheckpoints racer in racers)
		{
			racer.posi = 1 + racers.Count(other => other.GetLap() > racer.GetLap() || (other.GetLap() == racer.GetLap() && other.checkpoints > racer.checkpoints));
		}
	}

	public int GetPlayerScore()
	{
		return player.checkpoints * checkpointPoints;
	}

	public void playFinishAudio()
	{
		finishAudio.Play();
	}
}
