/*
 * Drives the game scene end to end through the Play helper. Each test opens the scene in a fresh
 * save folder, seeding a GameDb on disk first when needed, then taps or presses the side buttons
 * and steps frames until a condition holds. It then checks the scene's fields, the live GameDb and
 * the GameDb read back from GameDb.json. Tests run one at a time, which matters because they read
 * shared static state such as TechMgr.Datastore and GameMgr.Instance.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class JobTests
{
	/// <summary>
	/// The first ball of a stage as these tests expect it: from the left, fast, with no speed
	/// change. Each read builds a new instance, so it is compared by value with Assert.Equivalent.
	/// </summary>
	private static RoundData Serve => new RoundData { IsFromLeft = true, MovementType = MovementType.Fast, SpeedType = SpeedType.Nothing };

	[Fact]
	public void OpensAtTheSavedStageAndResetsIt()
	{
		// Seeding HighestStageReached with 12 makes the scene open at stage 12 instead of stage 1.
		Play play = new Play(gameDb => gameDb.HighestStageReached = 12);

		Assert.Equal(12, play.Scene.CurStageOrder);
		Assert.Equal(4, play.Scene.RemainGoal);
		Assert.Equal(OGGameUtil.HexToColor("FF7DA8"), play.Scene.BgImage.color);
		Assert.Equivalent(Serve, play.Scene.CurRoundData);
		Assert.True(play.Scene.GameSceneUI.Title.activeSelf);
	}

	[Fact]
	public void ATapStartsTheOpponentAndTheServe()
	{
		Play play = new Play();
		play.Scene.OnClick();

		// The tap alone starts the rally: stepping at 60 frames per second, the hit window must
		// open within 3 seconds without any button press.
		Assert.True(play.RunUntil(() => play.Scene.IsAbleToHitBack, 3f));
		Assert.Equal(11, play.Scene.FirstBallFrameIndex);
		Assert.True(play.Scene.HitNowText.gameObject.activeSelf);
	}

	[Fact]
	public void TheServeIsReturnedOnItsSideInsideItsWindow()
	{
		Play play = new Play();
		play.Scene.OnClick();

		// ReturnBallsUntil presses GoLeft or GoRight to match IsBallFromLeft as soon as the ball
		// can be hit, so a correct return moves on to round 1 with no miss shown.
		Assert.True(play.ReturnBallsUntil(() => play.Scene.CurRound == 1, 5f));
		Assert.Equal(3, play.Scene.RemainGoal);
		Assert.False(play.Scene.MissNotificationText.enabled);
	}

	[Fact]
	public void TheRallyFollowsTheTunersSequenceAndSweetSpotsCount()
	{
		// A fixed random seed makes the stage 21 sequence repeatable, so the checks that balls
		// come from both sides and that one is slow hold on every run.
		UnityEngine.Random.InitState(3);
		Play play = new Play(gameDb => gameDb.HighestStageReached = 21);
		play.Scene.OnClick();
		RoundData expected = null;
		int round = 0;
		bool fromLeft = false, fromRight = false, slow = false;
		Assert.True(play.ReturnBallsUntil(() =>
		{
			// On the first hittable frame of each new round, the round's data must be the same
			// object that NextRoundData held during the previous window. This shows the scene
			// takes rounds from the tuner's sequence in order.
			if (play.Scene.IsAbleToHitBack && play.Scene.CurRound > round)
			{
				round = play.Scene.CurRound;
				Assert.Same(expected, play.Scene.CurRoundData);
				fromLeft |= play.Scene.IsBallFromLeft;
				fromRight |= !play.Scene.IsBallFromLeft;
				slow |= play.Scene.CurMovementType == MovementType.Slow;
			}
			if (play.Scene.IsAbleToHitBack)
			{
				// Updated on every hittable frame, so it holds the last lookahead seen before the
				// round advances.
				expected = play.Scene.NextRoundData;
			}
			// The stage ends once an analytics entry is logged, and a cleared stage logs DeadAt as
			// "Pass".
			return play.GameDb.StageModeAnalyticsDataList.Count > 0;
		}));

		Assert.True(fromLeft && fromRight && slow);
		Assert.Equal(0, play.Scene.RemainGoal);
		Assert.Equal("Pass", play.GameDb.StageModeAnalyticsDataList[0].DeadAt);
		Assert.Equal(4, play.GameDb.StageModeAnalyticsDataList[0].SweetSpotCount);
	}

	[Fact]
	public void AWinUnlocksSavesAndStartsTheNextStage()
	{
		Play play = new Play();
		play.Scene.OnClick();

		// Winning stage 1 writes 2 as the highest stage to disk, logs a "Pass" entry, switches
		// MainImageTmp to the second opponent image and shows stage 2's opponent name.
		Assert.True(play.ReturnBallsUntil(() => play.Scene.CurStageOrder == 2));
		Assert.Equal(2, play.SavedGameDb.HighestStageReached);
		Assert.Equal("Pass", play.GameDb.StageModeAnalyticsDataList[0].DeadAt);
		Assert.Same(play.Scene.MainImage2, play.Scene.MainImageTmp);
		Assert.Equal("#2\nPaddle Pete", play.Scene.ManBNameText.text);
		// The next stage reaches a hit window with no further tap.
		Assert.True(play.RunUntil(() => play.Scene.IsAbleToHitBack, 5f));
	}

	/// <summary>
	/// The press decides the reason shown after "missed!": no press lets the ball go by, GoLeft
	/// before the window is early on the serve's own side, and GoRight is the wrong side.
	/// </summary>
	[Theory]
	[InlineData(null, "too late!")]
	[InlineData("GoLeft", "too early!")]
	[InlineData("GoRight", "wrong side!")]
	public void ALossShowsMissedThenItsReason(string press, string reason)
	{
		Play play = new Play();
		play.LoseServe(press);

		Assert.Equal(reason, play.Scene.MissNotificationText.text);
		// Retries are counted per stage, with index 0 for stage 1. The entry's DeadAt is the round
		// lost, "0" for the serve, and CurBallType joins the serve's side, movement and speed with
		// spaces.
		Assert.Equal(1, play.GameDb.StageRetryCount[0]);
		StageModeAnalyticData entry = Assert.Single(play.GameDb.StageModeAnalyticsDataList);
		Assert.Equal("0", entry.DeadAt);
		Assert.Equal(press == "GoRight", entry.IsWrongSide);
		Assert.Equal("Left Fast Nothing", entry.CurBallType);
		if (press != null)
		{
			// Any press records the hit window's start and end frames, here 10 and 20.
			Assert.Equal((10f, 20f), (entry.HitStartFrame, entry.HitEndFrame));
		}
	}

	[Fact]
	public void ATapRetriesAfterALoss()
	{
		Play play = new Play();
		play.LoseServe();
		play.Scene.OnClick();

		Assert.False(play.Scene.MissNotificationText.enabled);
		Assert.True(play.ReturnBallsUntil(() => play.Scene.CurRound == 1, 5f));
	}

	[Fact]
	public void ClearingStage50CompletesTheGameAndGoesBackToStage1()
	{
		Play play = new Play(gameDb => gameDb.HighestStageReached = 50);
		play.Scene.OnClick();

		// Clearing stage 50 shows the end group, saves the all-complete flag and sets stage 1 as
		// the next to play. The time limit is 120 seconds because the whole stage must be played.
		Assert.True(play.ReturnBallsUntil(() => play.Scene.GameSceneUI.EndGroup.activeSelf, 120f));
		Assert.True(play.SavedGameDb.isAllLevelComplete);
		Assert.Equal(1, play.SavedGameDb.HighestStageReached);
		Assert.Equal(1, GameMgr.Instance.CurStageOrder);
	}

	[Fact]
	public void Set100RubberBandsOnWinsAndLosses()
	{
		// Tuning set 100 turns on rubber banding: the win raises the pivot to 1 and stores it for
		// stage 1. No presses follow, so stage 2's serve is lost and the pivot goes back to 0.
		Play play = new Play(gameDb => gameDb.TuningSetNumber = 100);
		play.Scene.OnClick();
		Assert.True(play.ReturnBallsUntil(() => play.Scene.CurStageOrder == 2));
		Assert.Equal(1, play.GameDb.RubberBandPivot);
		Assert.Equal(1, play.GameDb.RubberBandPivotEveryStage[0]);

		Assert.True(play.RunUntil(() => play.Scene.MissNotificationText.enabled));
		Assert.Equal(0, play.GameDb.RubberBandPivot);
	}

	[Fact]
	public void Stage1GradesTheBiasThatSetsTheSpeed()
	{
		Play play = new Play();
		play.Scene.OnClick();
		Assert.True(play.ReturnBallsUntil(() => play.Scene.CurStageOrder == 2));

		// A clean stage 1 grades the player as level 1, with bias 0.3, so the middle interval
		// becomes 0.017 + 0.023 × 0.3 = 0.0239.
		Assert.Equal(1, play.GameDb.UserLevelType);
		Assert.Equal(0.3f, play.GameDb.UserBiasPercentage);
		Assert.Equal(0.017f + 0.023f * 0.3f, play.Scene.MiddleFrameInterval, 5);
	}

	[Fact]
	public void GoToSpecificStageRestartsTheStage()
	{
		Play play = new Play();
		play.LoseServe();
		// Restarting after a loss resets the goal and hides the miss text, but a tap is still
		// needed before the serve.
		play.Scene.GoToSpecificStage();

		Assert.Equal(3, play.Scene.RemainGoal);
		Assert.False(play.Scene.MissNotificationText.enabled);
		play.Scene.OnClick();
		Assert.True(play.RunUntil(() => play.Scene.IsAbleToHitBack, 3f));
	}

	[Fact]
	public void ChangeSetCyclesSets1To5AndShowsTheBias()
	{
		Play play = new Play(gameDb => gameDb.TuningSetNumber = 5);
		// Set 5 wraps to set 1. Each change is saved, and CurSetText shows that set's bias: 0.3
		// for set 1 and 0.25 for set 2.
		play.Scene.TestFunction_ChangeSet();
		Assert.Equal(1, play.GameDb.TuningSetNumber);
		Assert.Equal("0.3", play.Scene.CurSetText.text);

		play.Scene.TestFunction_ChangeSet();
		Assert.Equal(2, play.SavedGameDb.TuningSetNumber);
		Assert.Equal("0.25", play.Scene.CurSetText.text);
	}

	[Fact]
	public void TunerSwitchShowsAndHidesTheTuner()
	{
		Play play = new Play();
		play.Scene.TunerSwitch();
		Assert.True(play.Scene.OnScreenTuner.gameObject.activeSelf);
		play.Scene.TunerSwitch();
		Assert.False(play.Scene.OnScreenTuner.gameObject.activeSelf);
	}

	[Fact]
	public void TheSandboxLoopsTheBallWithoutALoss()
	{
		Play play = new Play();
		// With no presses the sandbox keeps the rally going: after 5 seconds at least two rounds
		// have passed and no miss is shown.
		play.Scene.TestFunction_AnimationSandBox();
		play.Run(5f);

		Assert.True(play.Scene.CurRound >= 2);
		Assert.True(play.Scene.RemainGoal < 3);
		Assert.False(play.Scene.MissNotificationText.enabled);
	}

	[Fact]
	public void ProgressIsSavedAndReadBackAtTheNextStart()
	{
		Play play = new Play();
		play.LoseServe();
		play.Scene.OnClick();
		play.LoseServe();
		// Reopening loads GameDb.json from the same folder, so both losses' retries and analytics
		// entries survive the restart.
		play.Reopen();

		Assert.Equal(2, play.GameDb.StageRetryCount[0]);
		Assert.Equal(2, play.GameDb.StageModeAnalyticsDataList.Count);
	}

	[Fact]
	public void AnalyticsReachTheServer()
	{
		// A local listener on a free port writes each post to analytics.jsonl. After the loss the
		// entry is in that file and the saved list is empty, so posted entries are removed.
		int port = AnalyticsStandIn.FreePort();
		string received = Directory.CreateTempSubdirectory("analytics").FullName;
		new AnalyticsStandIn(port, received, line => { });
		Play play = new Play(analyticsUrl: $"http://127.0.0.1:{port}/");
		play.LoseServe();

		Assert.Contains("\"DeadAt\":\"0\"", File.ReadAllText(Path.Combine(received, "analytics.jsonl")));
		Assert.Empty(play.SavedGameDb.StageModeAnalyticsDataList);
	}
}
