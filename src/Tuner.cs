/*
 * Supplies per-stage tuning read from the Tuner text resource. The level group covering the
 * current stage gives the goal, the enemy name, the frame intervals and a pool of rounds.
 * RemakeLevelGroupSequence must run before the round getters, which consume its list. Needs
 * GameMgr.Instance and TechMgr.Datastore to be set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Tuner
{
	[Serializable]
	public class TuningSet
	{
		public int Number;
		public float Fast_BiasPercentage;
		public float Middle_BiasPercentage;
		public float Slow_BiasPercentage;
	}

	[Serializable]
	public class LevelGroup
	{
		public int FirstStage;
		public int LastStage;
		public int Goal;
		public float MiddleFrameInterval;
		public float PlayerSideFrameInterval;
		public float EnemySideFrameInterval;
		public string[] EnemyNames;
		public RoundData[] RoundPool;
	}

	[Serializable]
	public class TunerData
	{
		public TuningSet[] TuningSets;
		public LevelGroup[] LevelGroups;
	}

	public string EnemyName = string.Empty;
	public float middleFrameInterval;
	public float playerSideFrameInterval;
	public float enemySideFrameInterval;
	private readonly TunerData tunerData = JsonUtility.FromJson<TunerData>(Resources.Load<TextAsset>("Tuner").text);
	private List<RoundData> levelGroupSequence = new List<RoundData>();

	/// <summary>
	/// Picks the first group whose LastStage is at least the current stage, so groups must be
	/// listed in ascending order. Example: with groups ending at 5 and 10, stage 7 picks the
	/// second. Beyond every group the result is null.
	/// </summary>
	private LevelGroup CurLevelGroup => Array.Find(tunerData.LevelGroups, group => GameMgr.Instance.CurStageOrder <= group.LastStage);

	public void SetWhichOneToUse(int tuningSetNumber)
	{
		// A number that matches no set leaves tuningSet null, and the next line throws. The copies
		// change GameDb in memory only.
		TuningSet tuningSet = Array.Find(tunerData.TuningSets, set => set.Number == tuningSetNumber);
		TechMgr.Datastore.GameDb.Fast_BiasPercentage = tuningSet.Fast_BiasPercentage;
		TechMgr.Datastore.GameDb.Middle_BiasPercentage = tuningSet.Middle_BiasPercentage;
		TechMgr.Datastore.GameDb.Slow_BiasPercentage = tuningSet.Slow_BiasPercentage;
	}

	public int Level_Goal()
	{
		return CurLevelGroup.Goal;
	}

	/// <summary>
	/// Round 0 is always the serve from the left; rounds 1 to the goal are drawn from the stage's pool.
	/// </summary>
	public void RemakeLevelGroupSequence()
	{
		LevelGroup levelGroup = CurLevelGroup;
		// Uses the stage's offset within its group: with FirstStage 6, stage 7 takes
		// EnemyNames[1].
		EnemyName = levelGroup.EnemyNames[GameMgr.Instance.CurStageOrder - levelGroup.FirstStage];
		middleFrameInterval = levelGroup.MiddleFrameInterval;
		playerSideFrameInterval = levelGroup.PlayerSideFrameInterval;
		enemySideFrameInterval = levelGroup.EnemySideFrameInterval;

		levelGroupSequence = new List<RoundData> { new RoundData { IsFromLeft = true, MovementType = MovementType.Fast, SpeedType = SpeedType.Nothing } };
		for (int round = 1; round <= levelGroup.Goal; round++)
		{
			// Range excludes its upper bound, so any pool entry can be drawn, repeats included. A
			// goal of 3 gives 4 entries in the list.
			levelGroupSequence.Add(levelGroup.RoundPool[UnityEngine.Random.Range(0, levelGroup.RoundPool.Length)]);
		}
	}

	public RoundData Level_GetRoundDataAndDelete(int round)
	{
		RoundData roundData = levelGroupSequence[round];
		// Setting the slot to null instead of removing it keeps list indices equal to round
		// numbers.
		levelGroupSequence[round] = null;
		return roundData;
	}

	public RoundData Level_GetNextRoundData()
	{
		// With rounds taken in order, this is the round after the last one taken, or null once all
		// are taken.
		return levelGroupSequence.Find(roundData => roundData != null);
	}
}
