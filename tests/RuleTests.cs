/*
 * Checks single game rules one call at a time: hex colour parsing, the tuner's round sequence,
 * grading the player from retries, the bias falling with the stage, rubber banding of the frame
 * intervals, and keeping analytics when a post fails. Most tests open a scene through Play only to
 * set up the managers and a seeded GameDb. They then call one scene or tuner method directly and
 * read the result live or from disk.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
	[Fact]
	public void HexToColorReadsRgbAndOptionalAlpha()
	{
		// Each hex pair is a channel byte divided by 255, so "CB" gives 203/255. Six digits give
		// alpha 1; with eight digits the last pair is alpha, and "00" gives 0.
		Assert.Equal(new Color(1f, 203f / 255f, 57f / 255f, 1f), OGGameUtil.HexToColor("FFCB39"));
		Assert.Equal(new Color(22f / 255f, 22f / 255f, 22f / 255f, 0f), OGGameUtil.HexToColor("16161600"));
	}

	[Fact]
	public void TheTunersSequenceServesFirstThenGivesGoalRoundsThenNull()
	{
		new Play();
		Tuner tuner = GameMgr.Instance.Tuner;
		// After the rebuild, index 0 is the serve, and each index from 1 up to the goal returns
		// what the peek showed just before. Past the goal the peek is null.
		tuner.RemakeLevelGroupSequence();

		Assert.Equivalent(new RoundData { IsFromLeft = true, MovementType = MovementType.Fast, SpeedType = SpeedType.Nothing }, tuner.Level_GetRoundDataAndDelete(0));
		for (int round = 1; round <= tuner.Level_Goal(); round++)
		{
			Assert.Same(tuner.Level_GetNextRoundData(), tuner.Level_GetRoundDataAndDelete(round));
		}
		Assert.Null(tuner.Level_GetNextRoundData());
		Assert.Equal("Rookie", tuner.EnemyName);
	}

	/// <summary>
	/// In these cases, more tutorial and stage 1 retries raise the level from 1 to 3. Levels 1, 2
	/// and 3 give biases 0.3, 0.5 and 0.7.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 1)]
	[InlineData(1, 1, 2)]
	[InlineData(2, 1, 2)]
	[InlineData(2, 2, 3)]
	public void TutorialAndStage1RetriesGradeThePlayer(int tutorialRetries, int stage1Retries, int levelType)
	{
		Play play = new Play(gameDb =>
		{
			gameDb.Tutorial_RetryCount = tutorialRetries;
			gameDb.StageRetryCount[0] = stage1Retries;
		});
		play.Scene.SetUserBiasPercentage_WithT();

		Assert.Equal(levelType, play.SavedGameDb.UserLevelType);
		Assert.Equal(new[] { 0.3f, 0.5f, 0.7f }[levelType - 1], play.GameDb.UserBiasPercentage);
	}

	[Theory]
	[InlineData(1, 0, 0, 1)]
	[InlineData(1, 1, 0, 2)]
	[InlineData(2, 1, 1, 2)]
	[InlineData(2, 2, 1, 3)]
	public void TwoStagesOfRetriesGradeThePlayer(int tutorialRetries, int stage1Retries, int stage2Retries, int levelType)
	{
		Play play = new Play(gameDb =>
		{
			gameDb.Tutorial_RetryCount = tutorialRetries;
			gameDb.StageRetryCount[0] = stage1Retries;
			gameDb.StageRetryCount[1] = stage2Retries;
		});
		// StageRetryCount[1] now also counts, and the level is checked from the saved file, so
		// grading writes it to disk.
		play.Scene.SetUserBiasPercentage_WithL2();

		Assert.Equal(levelType, play.SavedGameDb.UserLevelType);
	}

	[Fact]
	public void TheBiasFallsWithTheStageDownToItsFloor()
	{
		Play play = new Play(gameDb => gameDb.HighestStageReached = 9);
		play.Scene.ChangeUserBiasPercentage();
		Assert.Equal(2, play.GameDb.UserLevelType);
		// A level 2 player at stage 9 has bias 0.5 lowered by 0.03 four times, to 0.38.
		Assert.Equal(0.5f - 4 * 0.03f, play.GameDb.UserBiasPercentage, 5);

		play.GameDb.UserLevelType = 1;
		play.Scene.CurStageOrder = 30;
		play.Scene.ChangeUserBiasPercentage();
		// At stage 30 a level 1 bias comes out at 0.0132.
		Assert.Equal(0.0132f, play.GameDb.UserBiasPercentage);
	}

	[Fact]
	public void RubberBandingClampsThePivotAndScalesTheIntervals()
	{
		Play play = new Play();
		play.Scene.CurStageOrder = 3;
		play.GameDb.RubberBandPivot = 3;
		play.Scene.EnemySideFrameInterval = 0.05f;
		// At stage 3 a pivot already at 3 stays at 3 after +1, and the enemy interval 0.05 falls
		// by 0.01 × 0.6 to 0.044.
		play.Scene.RubberBanding(1);
		Assert.Equal(3, play.GameDb.RubberBandPivot);
		Assert.Equal(0.05f - 0.01f * 0.6f, play.Scene.EnemySideFrameInterval, 5);

		play.Scene.RubberBanding(-2);
		Assert.Equal(2, play.GameDb.RubberBandPivot);

		play.GameDb.RubberBandPivot = -11;
		play.Scene.MiddleFrameInterval = 0.03f;
		play.Scene.RubberBanding(0);
		// A pivot of -11 is clamped to -10, and the middle interval 0.03 rises to 0.04.
		Assert.Equal(-10, play.GameDb.RubberBandPivot);
		Assert.Equal(0.04f, play.Scene.MiddleFrameInterval, 5);

		play.Scene.CurStageOrder = 45;
		play.Scene.PlayerSideFrameInterval = 0.034f;
		play.Scene.RubberBanding(0);
		// At stage 45 the pivot is set to 0 and the player interval stays 0.034. At stage 50 the
		// pivot becomes 6 and the interval is about 0.02829.
		Assert.Equal(0, play.GameDb.RubberBandPivot);
		Assert.Equal(0.034f, play.Scene.PlayerSideFrameInterval);

		play.Scene.CurStageOrder = 50;
		play.Scene.RubberBanding(0);
		Assert.Equal(6, play.GameDb.RubberBandPivot);
		Assert.Equal(0.0282893f, play.Scene.PlayerSideFrameInterval, 5);
	}

	[Fact]
	public void AFailedPostKeepsItsEntries()
	{
		// Nothing listens on the free port, so the post fails and the queued entry stays in the
		// list.
		Play play = new Play(analyticsUrl: $"http://127.0.0.1:{AnalyticsStandIn.FreePort()}/");
		play.GameDb.StageModeAnalyticsDataList.Add(new StageModeAnalyticData { DeadAt = "3" });
		TechMgr.AnalyticsServer.PostDataToServer();

		Assert.Equal("3", Assert.Single(play.GameDb.StageModeAnalyticsDataList).DeadAt);
	}
}
