/*
 * One analytics entry. Entries collect in GameDb's list, are saved with it as JSON, and leave it
 * only after a successful post.
 */
using System;

[Serializable]
public class StageModeAnalyticData
{
	public int Level;
	public int Goal;
	public string PrevBallType;
	public string CurBallType;
	public int HitFrame;
	public float HitStartFrame;
	public float HitEndFrame;
	public string DeadAt;
	public bool IsWrongSide;
	public bool IsDidntSwing;
	public float Time;
	public int SweetSpotCount;
	public int AlreadyHitCount;
}
