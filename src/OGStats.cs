/*
 * Exposes Time.time, the game clock in seconds, as AppTimeInSeconds.
 */
using UnityEngine;

public class OGStats
{
	public float AppTimeInSeconds => Time.time;
}
