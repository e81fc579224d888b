/*
 * Progress and tuning state, saved whole as JSON by Datastore. The two per-stage arrays have 50
 * slots. The bias percentages are copied in from the chosen tuning set, and analytics entries wait
 * here until posted.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameDb
{
	public int HighestStageReached = 1;
	public bool isAllLevelComplete;
	public int Tutorial_RetryCount;
	public int[] StageRetryCount = new int[50];

	#region Tuning
	public int TuningSetNumber = 1;
	public int UserLevelType;
	public float UserBiasPercentage = 0.5f;
	public float Fast_BiasPercentage;
	public float Middle_BiasPercentage;
	public float Slow_BiasPercentage;
	public int RubberBandPivot;
	public int[] RubberBandPivotEveryStage = new int[50];
	#endregion

	public List<StageModeAnalyticData> StageModeAnalyticsDataList = new List<StageModeAnalyticData>();
}
