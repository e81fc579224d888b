/*
 * One serializable round: the side the ball comes from, plus its movement and speed types.
 */
using System;

[Serializable]
public class RoundData
{
	public bool IsFromLeft;
	public MovementType MovementType;
	public SpeedType SpeedType;
}
