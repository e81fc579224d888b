/*
 * Runs one ping-pong stage. Coroutines step the ball through sprite sequences one frame at a time.
 * The wait between frames is held in BallTrailAnimDelay, and tweens re-create it at key frames.
 * Taps go to GoLeft or GoRight, which start ManASwingAnim; a swing inside the hit window on the
 * ball's side flags the hit and jumps the ball to the end of the window. Play runs Reset, then
 * StartGame, BManStartAnim, the StartBallAnim serve and the BallTrailAnim rally. A miss ends in
 * PlayerLoseAnim; clearing RemainGoal runs EnemyLoseAnim, then ChangeMainImageAnim swaps stages.
 * Frame speed comes from a rubber-band pivot or a per-user bias stored in GameDb, and each
 * attempt's analytics record is appended there.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scene controller built on BaseScene's enable and disable hooks. It holds all mutable play state
/// in fields that the coroutines below share, so they communicate only through those fields.
/// </summary>
public class GameScene : BaseScene
{
	#region SceneReference
	/// <summary>
	/// GameDb and OGStats are replaced from TechMgr in OnViewEnable, so any values assigned in the
	/// Inspector do not survive enabling.
	/// </summary>
	public GameDb GameDb;
	public OGStats OGStats;
	public OnScreenTuner OnScreenTuner;
	public GameSceneUI GameSceneUI;
	#endregion

	#region Object
	/// <summary>
	/// Left/Right and the two touch-ground notifications are rebound by ChangeMainImage to children
	/// of the active main image. The two ManB ground notifications are never rebound.
	/// </summary>
	public TouchTableNotification RightNotification;
	public TouchTableNotification LeftNotification;
	public TouchTableNotification RightTouchGroundNotification;
	public TouchTableNotification LeftTouchGroundNotification;
	public TouchTableNotification ManBRightTouchGroundNotification;
	public TouchTableNotification ManBLeftTouchGroundNotification;
	public GameObject SweetSpotGroup;
	#endregion

	#region BallSprite
	/// <summary>
	/// Frame sequences. The key-frame constants further down are indices into these arrays, so each
	/// array must hold at least as many frames as the largest index used for its direction and
	/// speed.
	/// </summary>
	public Sprite[] Stage_SlowBallL;
	public Sprite[] Stage_SlowBallR;
	public Sprite[] Stage_FastBallL;
	public Sprite[] Stage_FastBallR;
	public Sprite[] Stage_ManASwing;
	public Sprite[] Stage_ManBSwing;
	public Sprite[] Stage_ManALoseR;
	public Sprite[] Stage_ManALoseL;
	public Sprite[] Stage_ManBLoseR;
	public Sprite[] Stage_ManBLoseL;
	public Sprite[] Stage_StartBall;
	public Sprite[] StageStartManB;
	public Sprite[] ManBFastStartBall;
	/// <summary>
	/// The next three arrays are reassigned each round by SetCurRoundDirection, or by StartBallAnim
	/// on a missed serve, to point at the sequence matching the ball's direction and speed.
	/// </summary>
	public Sprite[] BallTrailSequenceTmp;
	public Sprite[] PlayerLoseBallSequence;
	public Sprite[] EnemyLoseBallSequence;
	/// <summary>
	/// Indexed with the same loop counter as Stage_ManASwing and Stage_ManBSwing when the
	/// background is black, so it needs at least as many frames as the longer of those two.
	/// </summary>
	public Sprite[] ManSwingBlackSequence;
	public Sprite NothingSprite;
	public Sprite ManBlack;
	public Sprite TableNormal;
	public Sprite TableBlack;
	public Sprite GameStartSprite;
	public Sprite ManWinImage;
	public Sprite ManLoseImage;
	public Sprite ManWinBlackImage;
	public Sprite ManLoseBlackImage;
	#endregion

	#region Image
	public Image BgImage;
	public Image ManBWinLoseImage;
	public Image ManAWinLoseImage;
	public Image ControlPanelImage;
	public Image MainImageTmp;
	public Image MainImage1;
	public Image MainImage2;
	/// <summary>
	/// Background palette picked by stage block: index = (CurStageOrder / 5) % 5 with integer
	/// division. Stage 12 gives 12/5 = 2, 2 % 5 = 2, the third entry; stage 27 gives 5 % 5 = 0, the
	/// first entry again.
	/// </summary>
	private string[] colorList = new string[] { "FFCB39", "2EEDC8", "FF7DA8","64A3FF", "69DEF9",};
	public Image ManBImage;
	public Image ManBSurpriseImage;
	public Image ManAImage;
	public Image ManASurpriseImage;

	public Image BallTrailImage;
	public Image LeftFastBallTrailImage;
	public Image LeftSlowBallTrailImage;
	public Image LeftManALoseImage;
	public Image RightFastBallTrailImage;
	public Image RightSlowBallTrailImage;
	public Image RightManALoseImage;
	public Image TossBallTrailImage;
	public Image FirstBallTrailImage;
	public Image ManBLeftLoseImage;
	public Image ManBRightLoseImage;
	/// <summary>
	/// The flight trail image chosen for the current round. ManASwingAnim switches back to it on a
	/// hit, after ChangeTrailImage may have moved to a lose-trail image.
	/// </summary>
	private Image CurTailMovementTmp;
	public Image TableImage;

	public Image DirectionReminderDialogImage;
	public Image LeftLastBallManLeftImage;
	public Image RightLastBallManRightImage;
	public Image LeftLastBallManRightImage;
	public Image RightLastBallManLeftImage;
	#endregion

	#region Text
	public Text HitNowText;
	public Text DirectionReminderText;
	public Text MissNotificationText;
	public Text StageOrderText;
	public Text CurSetText;
	public Text LevelText;
	public Text ManBNameText;
	#endregion

	#region var
	/// <summary>
	/// CurStageOrder is a local copy of GameMgr's stage, refreshed by OnViewEnable and StagePass.
	/// ManHitIndex is the frame at which the player's successful swing landed.
	/// </summary>
	public int CurStageOrder;
	public int ManHitIndex;
	/// <summary>
	/// IsSwing blocks new swings until ManASwingAnim finishes. IsHitBack is set by a good swing and
	/// consumed and cleared at PlayerHitBackEndFrame. IsAbleToHitBack is true only between the
	/// hit-window start and end frames.
	/// </summary>
	public bool IsSwing;
	public bool IsHitBack;
	public bool IsPlayerAtLeft;
	public bool IsBallFromLeft;
	public bool IsAbleToHitBack;
	/// <summary>
	/// IsBlackBackGround switches the swing animations to the black sequence after a loss.
	/// isThisStageRetry is true after a loss and false after a win.
	/// </summary>
	public bool IsBlackBackGround;
	public bool isThisStageRetry;

	private bool isGameStart;
	private bool isLose;
	/// <summary>
	/// sweetSpotFactor is the hit position within the window as a 0-to-1 fraction. startTime and
	/// endTime come from OGStats app time and give the analytics duration.
	/// </summary>
	private float sweetSpotFactor;
	private float startTime;
	private float endTime;
	/// <summary>
	/// Frame counters for the lose sequence and the serve. ManASwingAnim adds them to
	/// CurSpriteIndex to report HitFrame.
	/// </summary>
	public int LoseFrameIndex;
	public int FirstBallFrameIndex;

	/// <summary>
	/// Seconds per frame for the three parts of the flight: the middle of the table, the player's
	/// half and the enemy's half. Each round they reload from the tuner and are then adjusted.
	/// </summary>
	public float MiddleFrameInterval;
	public float PlayerSideFrameInterval;
	public float EnemySideFrameInterval;
	/// <summary>
	/// Number of sweet-spot returns in this attempt. Reset clears it, and it is reported to
	/// analytics at the end of the stage.
	/// </summary>
	private int sweetSpotCount;

	/// <summary>
	/// Key frames of the current round, copied from the per-direction and per-speed constants below
	/// by SetCurRoundDirection.
	/// </summary>
	[Header("KeyFrame")]
	private int PlayerHitBackStartFrame;
	private int PlayerHitBackEndFrame;
	private int TouchTableFrame;
	private int TouchEnemyTableFrame;
	#endregion


	#region Key Frame
	/// <summary>
	/// CurSpriteIndex is the frame of BallTrailSequenceTmp being shown. RemainGoal counts the
	/// returns still needed to win. IsDidntSwing stays true for the analytics record until the
	/// player swings in the current round.
	/// </summary>
	public int CurSpriteIndex = 5;
	public int RemainGoal = 10;
	public bool IsDidntSwing = true;
	/// <summary>
	/// Hit windows as inclusive start and end frames. For a fast ball from the left, the player can
	/// hit while frames 8 to 19 are shown. The end frame is also where a hit or a loss is decided.
	/// </summary>
	private int LeftFastPlayerHitBackStartFrame = 8;
	private int LeftFastPlayerHitBackEndFrame = 19;
	private int RightFastPlayerHitBackStartFrame = 8;
	private int RightFastPlayerHitBackEndFrame = 21;
	private int LeftSlowPlayerHitBackStartFrame = 17;
	private int LeftSlowPlayerHitBackEndFrame = 27;
	private int RightSlowPlayerHitBackStartFrame = 20;
	private int RightSlowPlayerHitBackEndFrame = 35;

	/// <summary>
	/// Frame where the ball bounces on the player's side. BallTrailAnim plays the touch
	/// notification there and tweens the delay toward PlayerSideFrameInterval. For fast balls it
	/// coincides with the hit-window start.
	/// </summary>
	private int LeftFastTouchTableFrame = 8;
	private int LeftSlowTouchTableFrame = 14;
	private int RightFastTouchTableFrame = 8;
	private int RightSlowTouchTableFrame = 18;

	/// <summary>
	/// Frame where a returned ball lands on the enemy's side. BallTrailAnim switches to
	/// EnemySideFrameInterval there and may start ManB's lunge.
	/// </summary>
	private int LeftFastTouchEnemyTableFrame = 24;
	private int LeftSlowTouchEnemyTableFrame = 32;
	private int RightFastTouchEnemyTableFrame = 25;
	private int RightSlowTouchEnemyTableFrame = 39;
	#endregion

	#region CurStageData
	/// <summary>
	/// CurRound is reset to 0 by Reset. Round 0 is the return of the serve and does not count
	/// toward RemainGoal; each later round is one rally exchange.
	/// </summary>
	[Header("CurStageData")]
	public int CurRound = 1;
	/// <summary>
	/// CurRoundData is replaced each round by the tuner's data for CurRound. NextRoundData is only
	/// peeked, to decide which ManB swing animation announces the next ball.
	/// </summary>
	public RoundData CurRoundData = new RoundData();
	public RoundData NextRoundData = new RoundData();
	public MovementType CurMovementType = MovementType.Normal;
	public MovementType NextMovementType = MovementType.Normal;
	#endregion

	/// <summary>
	/// Rebuilt by Reset for each attempt. PlayerLoseAnim and EnemyLoseAnim append the finished
	/// record to GameDb.StageModeAnalyticsDataList.
	/// </summary>
	private StageModeAnalyticData analyticsData = new StageModeAnalyticData();
	/// <summary>
	/// Flipped after each player loss, so losses alternate between posting to the analytics server
	/// (while true) and saving GameDb to disk (while false). Starting from true, the first loss
	/// posts, the second saves, and so on.
	/// </summary>
	public bool PostToAnalyticOrSaveGameDb = true;

	#region AnimDelay
	/// <summary>
	/// A WaitForSeconds keeps the duration it was built with. To change speed, the code assigns a
	/// new object, which a coroutine picks up at its next yield.
	/// </summary>
	WaitForSeconds BallTrailAnimDelay = new WaitForSeconds(0.065f);
	WaitForSeconds ManBSwingAnimDelay = new WaitForSeconds(0.04f);
	WaitForSeconds ManASwingAnimDelay = new WaitForSeconds(0.034f);
	WaitForSeconds PlayerLoseAnimDelay = new WaitForSeconds(0.07f);
	WaitForSeconds ManBLoseDelay = new WaitForSeconds(0.04f);
	#endregion

	#region RubberBandingLimit
	/// <summary>
	/// Fixed frame delays. MiddleFrameRate is the delay applied right after a successful hit; the
	/// other two are used only by the animation sandbox.
	/// </summary>
	public float MiddleFrameRate = 0.02f;
	public float PlayerSideFrameRate = 0.05f;
	public float EnemySideFrameRate = 0.05f;

	/// <summary>
	/// Upper and lower frame-interval bounds that interpolation works between. RubberBanding or
	/// SetUserSpeedByBiasPercentage overwrites them for the current stage before using them.
	/// </summary>
	private float EnemySide_FrameIntervalUpperBound = 0.067f;
	private float EnemySide_FrameIntervalLowerBound = 0.028f;
	private float Middle_FrameIntervalUpperBound = 0.04f;
	private float Middle_FrameIntervalLowerBound = 0.02f;
	private float PlayerSide_FrameIntervalUpperBound = 0.067f;
	private float PlayerSide_FrameIntervalLowerBound = 0.027f;
	#endregion

	#region SandBoxAnimation
	/// <summary>
	/// Separate delay for the sandbox loop, so it never disturbs BallTrailAnimDelay.
	/// </summary>
	WaitForSeconds BallTrailAnimDelay_SandBox = new WaitForSeconds(0.023f);
	#endregion
	/// <summary>
	/// Blend fraction chosen by RubberBanding from the pivot. Positive values move intervals toward
	/// the upper bound and negative values move them toward the lower bound.
	/// </summary>
	float FrameIntervalFactor;

	#region Initial
	/// <summary>
	/// Order matters. ChangeMainImage must run before Reset, because Reset writes to ManBImage,
	/// StageOrderText, LevelText and the notifications that ChangeMainImage binds to the active
	/// main image.
	/// </summary>
	protected override void OnViewEnable()
	{
		CurStageOrder = GameMgr.Instance.CurStageOrder;
		GameDb = TechMgr.Datastore.GameDb;
		OGStats = TechMgr.Stats;

		GameSceneUI.Home_TitleAnimation();
		ChangeMainImage();
		Reset();
	}

	protected override void OnViewDisable()
	{
	}

	/// <summary>
	/// Restores the scene for a new attempt, whether a first start, a retry or the next stage, and
	/// loads round 0 of a freshly rebuilt level sequence.
	/// </summary>
	public void Reset()
	{
		// Tuner.Level_Goal() also seeds analyticsData.Goal. It is read again when a stage ends to
		// compute AlreadyHitCount.
		RemainGoal = GameMgr.Instance.Tuner.Level_Goal();

		MainImage1.sprite = GameStartSprite;
		MainImage2.sprite = GameStartSprite;
		CurSpriteIndex = 0;
		CurRound = 0;
		LoseFrameIndex = 0;
		FirstBallFrameIndex = 0;
		sweetSpotCount = 0;
		ManBImage.sprite = Stage_ManBSwing[0];

		analyticsData = new StageModeAnalyticData();
		analyticsData.Goal = GameMgr.Instance.Tuner.Level_Goal();

		// The sequence must be rebuilt before SetCurRoundMovement pulls round 0 from it.
		// SetCurRoundMovement must run before SetCurRoundDirection, because the latter reads
		// CurRoundData and CurMovementType.
		GameMgr.Instance.Tuner.RemakeLevelGroupSequence();
		SetCurRoundMovement();
		SetCurRoundDirection();

		isLose = false;
		isGameStart = false;
		IsPlayerAtLeft = true;
		IsBlackBackGround = false;

		ManAImage.sprite = Stage_ManASwing[0];
		ManBImage.sprite = Stage_ManBSwing[0];
		// Puts the player back at the left-side position, x = -387.6, the same x that GoLeft,
		// OnClick and ChangeMainImageAnim tween to, and restores the size a loss on stages 1 to 10
		// enlarges.
		ManAImage.rectTransform.sizeDelta = new Vector2(410, 410);
		ManAImage.gameObject.transform.localPosition = new Vector3(-387.6f, -243f, 0f);

		MissNotificationText.enabled = false;

		ManAImage.enabled = true;
		ManBImage.enabled = true;
		ManAWinLoseImage.enabled = false;
		ManBWinLoseImage.enabled = false;
		LeftLastBallManLeftImage.gameObject.SetActive(false);
		RightLastBallManRightImage.gameObject.SetActive(false);
		LeftLastBallManRightImage.gameObject.SetActive(false);
		RightLastBallManLeftImage.gameObject.SetActive(false);
		TableImage.sprite = TableNormal;
		// Undoes the zoomed table layout that PlayerLoseAnim uses on stages 1 to 10.
		TableImage.gameObject.transform.localPosition = new Vector3(0f, 105f, 0f);
		TableImage.rectTransform.sizeDelta = new Vector2(483, 554);
		LevelText.color = OGGameUtil.HexToColor("161616FF");
		StageOrderText.enabled = true;
		StageOrderText.color = OGGameUtil.HexToColor("161616FF");

		ChangeTailImageColor(OGGameUtil.HexToColor("161616FF"));
		MissNotificationText.text = string.Empty;

		// Same palette index as colorList's example. The two ManB ground masks below get the same
		// colour so they blend into the background.
		BgImage.color = OGGameUtil.HexToColor(colorList[((CurStageOrder / 5) % 5)]);

		ManBLeftTouchGroundNotification.SetMaskColor(OGGameUtil.HexToColor(colorList[((CurStageOrder / 5) % 5)]));
		ManBRightTouchGroundNotification.SetMaskColor(OGGameUtil.HexToColor(colorList[((CurStageOrder / 5) % 5)]));

		GameSceneUI.HideFingerTouch();
	}

	/// <summary>
	/// Toggles between the two main images by GameObject name. The first call picks MainImage1,
	/// then each call alternates. It then rebinds every per-image reference by child name, so both
	/// images must contain each named child; otherwise Find returns null and the chained
	/// GetComponent call throws.
	/// </summary>
	public void ChangeMainImage()
	{
		if (MainImageTmp == null)
		{
			MainImageTmp = MainImage1;
		}
		else if (MainImageTmp.gameObject.name == "Main1 Image")
		{
			MainImageTmp = MainImage2;
		}
		else
		{
			MainImageTmp = MainImage1;
		}

        
		ManBImage = MainImageTmp.transform.Find("ManB Image").GetComponent<Image>();
		LeftNotification = MainImageTmp.transform.Find("LeftTouch Mask").GetComponent<TouchTableNotification>();
		RightNotification = MainImageTmp.transform.Find("RightTouch Mask").GetComponent<TouchTableNotification>();
		LeftTouchGroundNotification = MainImageTmp.transform.Find("LeftTouchGround Mask").GetComponent<TouchTableNotification>();
		RightTouchGroundNotification = MainImageTmp.transform.Find("RightTouchGround Mask").GetComponent<TouchTableNotification>();
		StageOrderText = MainImageTmp.transform.Find("StageOrder Text").GetComponent<Text>();
		ManBWinLoseImage = MainImageTmp.transform.Find("ManBWinLose Image").GetComponent<Image>();
		LevelText = MainImageTmp.transform.Find("Level Text").GetComponent<Text>();
		ManBNameText = ManBImage.transform.Find("ManBName Text").GetComponent<Text>();
		DirectionReminderDialogImage = MainImageTmp.transform.Find("DirectionReminderDialog Image").GetComponent<Image>();
		DirectionReminderText = DirectionReminderDialogImage.gameObject.transform.Find("DirectionReminder Text").GetComponent<Text>();
		ManBSurpriseImage = ManBImage.gameObject.transform.Find("ManBSurprise Image").GetComponent<Image>();

	}

	/// <summary>
	/// Advances to the round given by CurRound. The previous ball's description is written from the
	/// old CurRoundData before it is replaced, so PrevBallType describes the round just played.
	/// </summary>
	public void SetCurRoundMovement()
	{
		if (CurRoundData.IsFromLeft)
		{
			// Descriptions take the form side, movement, then speed type, built from the enum
			// names, for example "Left Slow" followed by the speed type's name.
			analyticsData.PrevBallType = "Left " + CurRoundData.MovementType.ToString() + " " + CurRoundData.SpeedType.ToString();
		}
		else
		{
			analyticsData.PrevBallType = "Right " + CurRoundData.MovementType.ToString() + " " + CurRoundData.SpeedType.ToString();
		}
		// Both movement types reset to Normal first. If the tuner has no next round (NextRoundData
		// is null), NextMovementType stays Normal.
		CurMovementType = MovementType.Normal;
		NextMovementType = MovementType.Normal;
		// The fetched round is deleted from the tuner's sequence, so each round's data can be
		// taken only once per rebuilt sequence.
		CurRoundData = GameMgr.Instance.Tuner.Level_GetRoundDataAndDelete(CurRound);
		NextRoundData = GameMgr.Instance.Tuner.Level_GetNextRoundData();
		CurMovementType = CurRoundData.MovementType;
		if (CurRoundData.IsFromLeft)
		{
			analyticsData.CurBallType = "Left " + CurRoundData.MovementType.ToString() + " " + CurRoundData.SpeedType.ToString();
		}
		else
		{
			analyticsData.CurBallType = "Right " + CurRoundData.MovementType.ToString() + " " + CurRoundData.SpeedType.ToString();
		}
		if (NextRoundData != null)
		{
			NextMovementType = NextRoundData.MovementType;
		}
	}

	/// <summary>
	/// Configures the current round: the base speed, the sprite sequences, the key frames, the
	/// trail image and the start-of-flight delay tweens, all chosen from ball direction and
	/// movement type.
	/// </summary>
	public void SetCurRoundDirection()
	{

		IsBallFromLeft = CurRoundData.IsFromLeft;

		// The intervals reload from the tuner every round. Speed-ups applied during the previous
		// round, such as the ×0.7 sweet-spot factor, therefore do not carry over.
		MiddleFrameInterval = GameMgr.Instance.Tuner.middleFrameInterval;
		PlayerSideFrameInterval = GameMgr.Instance.Tuner.playerSideFrameInterval;
		EnemySideFrameInterval = GameMgr.Instance.Tuner.enemySideFrameInterval;

		// Tuning set 100 uses the persisted rubber-band pivot. RubberBanding(0) reapplies it with
		// no change except clamping. Every other set maps the user's bias percentage onto fixed
		// bounds.
		if (TechMgr.Datastore.GameDb.TuningSetNumber == 100)
		{
			RubberBanding(0);
		}
		else
		{
			SetUserSpeedByBiasPercentage();
		}

		if (IsBallFromLeft)
		{
			PlayerLoseBallSequence = Stage_ManALoseL;
			EnemyLoseBallSequence = Stage_ManBLoseL;
			if (CurMovementType == MovementType.Slow)
			{
				BallTrailSequenceTmp = Stage_SlowBallL;
				PlayerHitBackStartFrame = LeftSlowPlayerHitBackStartFrame;
				PlayerHitBackEndFrame = LeftSlowPlayerHitBackEndFrame;
				TouchTableFrame = LeftSlowTouchTableFrame;
				LeftSlowBallTrailImage.gameObject.SetActive(true);
				BallTrailImage = LeftSlowBallTrailImage;
				CurTailMovementTmp = LeftSlowBallTrailImage;
				TouchEnemyTableFrame = LeftSlowTouchEnemyTableFrame;
				if (CurMovementType == MovementType.Slow)
				{
					// Slow ball from the left. The delay eases from 0.4× to 1× MiddleFrameInterval
					// over 6× that interval in seconds, then to 0.024 s over 5×. With Middle =
					// 0.03: 0.012 to 0.03 s over 0.18 s, then to 0.024 s over 0.15 s. Each tween
					// update replaces BallTrailAnimDelay.
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay = new WaitForSeconds(obj);
					}, MiddleFrameInterval * 0.4f, MiddleFrameInterval, MiddleFrameInterval * 6f).setOnComplete(() =>
					{
						LeanTween.value(gameObject, (obj) =>
						{
							BallTrailAnimDelay = new WaitForSeconds(obj);
						}, MiddleFrameInterval, 0.024f, MiddleFrameInterval * 5f);
					});
				}
				else
				{
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay = new WaitForSeconds(obj);
					}, (0.026f * 0.6f), (0.026f * 1.5f), 0.1560000053f * 1.5f).setOnComplete(() =>
					{
						LeanTween.value(gameObject, (obj) =>
						{
							BallTrailAnimDelay = new WaitForSeconds(obj);
						}, (0.026f * 1.5f), 0.024f, 0.1560000053f * 1.25f);
					});
				}
			}
			else// fast
			{
				// Fast ball from the left flies at a constant MiddleFrameInterval until the
				// touch-table frame retunes it.
				BallTrailSequenceTmp = Stage_FastBallL;
				PlayerHitBackStartFrame = LeftFastPlayerHitBackStartFrame;
				PlayerHitBackEndFrame = LeftFastPlayerHitBackEndFrame;
				TouchTableFrame = LeftFastTouchTableFrame;
				LeftFastBallTrailImage.gameObject.SetActive(true);
				BallTrailImage = LeftFastBallTrailImage;
				BallTrailImage.enabled = true;
				CurTailMovementTmp = LeftFastBallTrailImage;
				TouchEnemyTableFrame = LeftFastTouchEnemyTableFrame;
				BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval);
			}
		}
		else
		{
			PlayerLoseBallSequence = Stage_ManALoseR;
			EnemyLoseBallSequence = Stage_ManBLoseR;
			if (CurMovementType == MovementType.Slow)
			{
				BallTrailSequenceTmp = Stage_SlowBallR;
				PlayerHitBackStartFrame = RightSlowPlayerHitBackStartFrame;
				PlayerHitBackEndFrame = RightSlowPlayerHitBackEndFrame;
				TouchTableFrame = RightSlowTouchTableFrame;
				RightSlowBallTrailImage.gameObject.SetActive(true);
				BallTrailImage = RightSlowBallTrailImage;
				CurTailMovementTmp = RightSlowBallTrailImage;
				TouchEnemyTableFrame = RightSlowTouchEnemyTableFrame;
				if (CurMovementType == MovementType.Slow)
				{
					// Slow ball from the right. The delay goes from 0.5× to 1.2× Middle over 7×
					// Middle, then to 0.015 s over 11× Middle. With Middle = 0.03: 0.015 to 0.036
					// s over 0.21 s, then to 0.015 s over 0.33 s.
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay = new WaitForSeconds(obj);
					}, MiddleFrameInterval * 0.5f, MiddleFrameInterval * 1.2f, MiddleFrameInterval * 7f).setOnComplete(() =>
					{
						LeanTween.value(gameObject, (obj) =>
						{
							BallTrailAnimDelay = new WaitForSeconds(obj);
						}, MiddleFrameInterval * 1.2f, 0.015f, MiddleFrameInterval * 11f);
					});
				}
				else
				{
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay = new WaitForSeconds(obj);
					}, 0.0195f, 0.0195f * 2.4f, 0.273f).setOnComplete(() =>
					{
						LeanTween.value(gameObject, (obj) =>
						{
							BallTrailAnimDelay = new WaitForSeconds(obj);
						}, (0.0195f * 2.4f), 0.015f, 0.429f);
					});
				}
			}
			else// fast
			{
				BallTrailSequenceTmp = Stage_FastBallR;
				PlayerHitBackStartFrame = RightFastPlayerHitBackStartFrame;
				PlayerHitBackEndFrame = RightFastPlayerHitBackEndFrame;
				TouchTableFrame = RightFastTouchTableFrame;
				RightFastBallTrailImage.gameObject.SetActive(true);
				BallTrailImage = RightFastBallTrailImage;
				CurTailMovementTmp = RightFastBallTrailImage;
				TouchEnemyTableFrame = RightFastTouchEnemyTableFrame;
				// Fast ball from the right flies at 1.1× MiddleFrameInterval, a little slower than
				// from the left.
				BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 1.1f);
			}
			// Only balls from the right flash the direction reminder, shown for 0.4 s.
			DirectionReminderDialogImage.gameObject.SetActive(true);
			LeanTween.delayedCall(0.4f, () =>
			{
				DirectionReminderDialogImage.gameObject.SetActive(false);
			});
		}

		// An ImpulseEaseOut serve starts faster by stage band and shortens the player-side
		// interval. Bands are 1–10 (0.4×, player 0.7×), 11–20 (0.3×, 0.7×), 21–49 (0.27×, 0.6×)
		// and 50 and up (0.24×, 0.59×). At stage 15 with Middle = 0.03 the delay becomes 0.009 s.
		if (CurRoundData.SpeedType == SpeedType.ImpulseEaseOut)
		{
			if (CurStageOrder <= 10)
			{
				BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.4f);
				PlayerSideFrameInterval = PlayerSideFrameInterval * 0.7f;
			}
			else if (CurStageOrder > 10 && CurStageOrder <= 20)
			{
				BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.3f);
				PlayerSideFrameInterval = PlayerSideFrameInterval * 0.7f;
			}
			else if (CurStageOrder > 20 && CurStageOrder <= 49)
			{
				BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.27f);
				PlayerSideFrameInterval = PlayerSideFrameInterval * 0.6f;
			}
			else if (CurStageOrder > 49)
			{
				BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.24f);
				PlayerSideFrameInterval = PlayerSideFrameInterval * 0.59f;
			}
		}

		// Analytics report the window of this round. HitFrame is cleared until ManASwingAnim
		// records a swing.
		analyticsData.HitFrame = 0;
		analyticsData.HitStartFrame = PlayerHitBackStartFrame;
		analyticsData.HitEndFrame = PlayerHitBackEndFrame;
	}

	/// <summary>
	/// GameMgr advances its stage, and the local copy is re-read so the Reset that follows uses the
	/// new stage.
	/// </summary>
	public void StagePass()
	{
		GameMgr.Instance.UnLockNextStage();
		CurStageOrder = GameMgr.Instance.CurStageOrder;
	}
	#endregion

	#region Animation
	/// <summary>
	/// Rally loop, one iteration per frame: show the frame, fire any key-frame events, advance the
	/// index, wait. It ends with break on a player loss or after the winning return. StartCoroutine
	/// runs it up to its first yield before returning, so a caller that changes CurSpriteIndex
	/// right after starting it affects the second frame.
	/// </summary>
	IEnumerator BallTrailAnim()
	{
		// Reapplies the round setup on entry, because the loop is started from the serve and the
		// round may already have been configured by Reset.
		SetCurRoundDirection();
		while (true)
		{
			ChangeTrailImage();
			BallTrailImage.enabled = true;
			// Frames are indexed from 0 to Length-1. CurSpriteIndex must stay inside the current
			// sequence, including when a hit jumps it to PlayerHitBackEndFrame.
			BallTrailImage.sprite = BallTrailSequenceTmp[CurSpriteIndex];
			// On the last frame of a round, with the stage not yet won, a slow next ball is
			// announced with ManB's normal swing. A ball that is not slow got ManBSwingSlowAnim at
			// the enemy table frame.
			if (CurSpriteIndex == BallTrailSequenceTmp.Length - 1 && RemainGoal > 0)
			{
				if (NextMovementType == MovementType.Slow)
				{
					StartCoroutine("ManBSwingAnim");
				}
			}
			if (CurSpriteIndex == TouchTableFrame)
			{
				if (IsBallFromLeft)
				{
					LeftNotification.PlayAnim();
				}
				else
				{
					RightNotification.PlayAnim();
				}

				// Slow balls play the enemy paddle sound at the bounce and ease from 0.1× Middle;
				// others ease from Middle. Both reach PlayerSideFrameInterval in 0.06 s.
				if (CurMovementType == MovementType.Slow)
				{
					GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongEnemy);
				}

				if (CurMovementType == MovementType.Slow)
				{
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay = new WaitForSeconds(obj);
					}, MiddleFrameInterval * 0.1f, PlayerSideFrameInterval, 0.06f);
				}
				else
				{
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay = new WaitForSeconds(obj);
					}, MiddleFrameInterval, PlayerSideFrameInterval, 0.06f);
				}
			}
			// Opens the hit window. On stages 1 and 2 the hint text shows while it is open. Start
			// and end frames differ, so the else-if never skips a close.
			if (CurSpriteIndex == PlayerHitBackStartFrame)
			{
				IsAbleToHitBack = true;
				if (CurStageOrder <= 2)
				{
					HitNowText.gameObject.SetActive(true);
				}

			}
			else if (CurSpriteIndex == PlayerHitBackEndFrame)
			{
				IsAbleToHitBack = false;
				if (GameMgr.Instance.CurStageOrder <= 2)
				{
					HitNowText.gameObject.SetActive(false);
				}

				// Checked before this round's decrement, so it fires when the return now being
				// judged is the final one. The delay drops to 0.7× Middle, then after 8× Middle
				// seconds changes to EnemySideFrameInterval.
				if (RemainGoal == 1)
				{
					BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.7f);
					LeanTween.delayedCall(MiddleFrameInterval * 8f, () =>
					{
						BallTrailAnimDelay = new WaitForSeconds(EnemySideFrameInterval);
					});
				}

				// No hit by the end frame: the background goes to the fixed dark hex colour, the
				// round is recorded as the death point, the lose animation starts, and break ends
				// this coroutine.
				if (IsHitBack == false)
				{
					BgImage.color = OGGameUtil.HexToColor("161616FF");
					analyticsData.DeadAt = CurRound.ToString();
					StartCoroutine("PlayerLoseAnim");
					break;
				}
				else
				{
					// The serve return (round 0) does not count. With a goal of 10, rounds 1 to 10
					// each subtract one, so 11 successful returns in total win the stage.
					if (CurRound != 0)
					{
						RemainGoal--;
					}

					// Winning return: the ball speeds to 0.25× Middle, the enemy side to 0.3×, and
					// the force sound and sweet-spot burst play, followed by the paddle and lose
					// sounds at 0.1 s and 0.4 s.
					if (RemainGoal == 0)
					{
						BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.25f);
						EnemySideFrameInterval = EnemySideFrameInterval * 0.3f;
						GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.ManAUseForce);
						SweetSpotGroup.SetActive(true);
						LeanTween.delayedCall(0.1f, () =>
						{
							SweetSpotGroup.SetActive(false);
						});


						LeanTween.delayedCall(0.1f, () =>
						{
							GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongEnemy);
						});

						LeanTween.delayedCall(0.4f, () =>
						{
							GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.Lose);
						});
					}

					// Only counted returns that do not end the stage are scored. The numerator is
					// cast to float so the division is not integer. Left fast window 8–19, hit at
					// frame 11: (11 − 8) / 11 ≈ 0.27, below 0.4, so it is a sweet spot. That
					// speeds the ball to 0.25× Middle and the enemy side to 0.7×, for this round
					// only.
					if (CurRound != 0 && RemainGoal > 0)
					{
						sweetSpotFactor = ((ManHitIndex - (float)PlayerHitBackStartFrame) / (PlayerHitBackEndFrame - PlayerHitBackStartFrame));
						if (sweetSpotFactor < 0.4f)
						{

							sweetSpotCount += 1;


							if (CurStageOrder < 10)
							{
								BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.25f);
								EnemySideFrameInterval = EnemySideFrameInterval * 0.7f;
							}
							else
							{
								BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.25f);
								EnemySideFrameInterval = EnemySideFrameInterval * 0.7f;
							}
						}
						// Slow sweet spots get the force sound and burst. In every other case a
						// 1-in-5 roll (Range(0,5) returns 0 to 4; 3 wins) gives the same effect
						// and speed-up. A fast sweet spot that also wins the roll multiplies the
						// enemy side by 0.7 twice, to 0.49×.
						if (sweetSpotFactor < 0.4f && CurMovementType == MovementType.Slow)
						{
							GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.ManAUseForce);
							SweetSpotGroup.SetActive(true);
							LeanTween.delayedCall(0.1f, () =>
							{
								SweetSpotGroup.SetActive(false);
							});
						}
						else
						{
							{
								int playAudio = UnityEngine.Random.Range(0, 5);
								if (playAudio == 3)
								{
									GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.ManAUseForce);
									SweetSpotGroup.SetActive(true);
									LeanTween.delayedCall(0.1f, () =>
									{
										SweetSpotGroup.SetActive(false);
									});

									BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 0.25f);
									EnemySideFrameInterval = EnemySideFrameInterval * 0.7f;
								}
							}
						}

					}

					// Cleared so the next round needs a fresh swing.
					IsHitBack = false;
				}
			}
			// The ball lands on the enemy's side. From here the enemy-side interval applies until
			// the next round's setup.
			if (CurSpriteIndex == TouchEnemyTableFrame)
			{
				BallTrailAnimDelay = new WaitForSeconds(EnemySideFrameInterval);
				if (NextMovementType != MovementType.Slow && RemainGoal > 0)
				{
					StartCoroutine("ManBSwingSlowAnim");
				}
			}
			// End of the sequence: wrap to frame 0, count the round, hold the last frame one more
			// delay, hide all trails and load the next round, unless the stage is won.
			if (CurSpriteIndex == BallTrailSequenceTmp.Length - 1)
			{
				CurSpriteIndex = 0;
				CurRound++;
				yield return BallTrailAnimDelay;
				TurnOnTrailImage();
				// When the stage is won, round data is not advanced. EnemyLoseAnim then uses this
				// round's direction and EnemyLoseBallSequence.
				if (RemainGoal != 0)
				{
					SetCurRoundMovement();
					SetCurRoundDirection();
				}
				IsDidntSwing = true;
				BallTrailImage.enabled = true;
				MissNotificationText.text = string.Empty;
				if (RemainGoal == 0)
				{
					StartCoroutine("EnemyLoseAnim");
					// ManB plays the first 6 swing frames alongside EnemyLoseAnim, so
					// Stage_ManBSwing needs at least 6 frames.
					for (int i = 0; i < 6; i++)
					{
						ManBImage.sprite = Stage_ManBSwing[i];
						yield return ManBSwingAnimDelay;
					}
					break;
				}
			}
			else
			{
				CurSpriteIndex++;
			}
			// Reads whatever delay the tweens and events above last assigned.
			yield return BallTrailAnimDelay;
		}
	}

	/// <summary>
	/// ManB's normal swing: one pass through the swing frames, then back to frame 0, using the
	/// black sequence after a player loss. No hit sound once the stage is won.
	/// </summary>
	IEnumerator ManBSwingAnim()
	{
		if (RemainGoal != 0)
		{
			GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongEnemy);
		}
		for (int i = 0; i < Stage_ManBSwing.Length; i++)
		{
			if (!IsBlackBackGround)
			{
				ManBImage.sprite = Stage_ManBSwing[i];
			}
			else
			{
				ManBImage.sprite = ManSwingBlackSequence[i];
			}
			yield return ManBSwingAnimDelay;
		}
		if (!IsBlackBackGround)
		{
			ManBImage.sprite = Stage_ManBSwing[0];
		}
		else
		{
			ManBImage.sprite = ManSwingBlackSequence[0];
		}

	}

	/// <summary>
	/// ManB's lunge: moves by (200, −70) with easeOutBack over 1.5× the enemy-side interval, waits
	/// 4× it, then returns to the captured position and resets the z rotation while swinging. It
	/// slows the shared ManBSwingAnimDelay to 1.2× Middle during the swing and restores 0.04 s
	/// afterwards, which also affects any ManBSwingAnim running meanwhile.
	/// </summary>
	IEnumerator ManBSwingSlowAnim()
	{
		Vector3 manBPosTmp = ManBImage.gameObject.transform.localPosition;
		LeanTween.moveLocal(ManBImage.gameObject, manBPosTmp + new Vector3(200f, -70f, 0f), (EnemySideFrameInterval * 1.5f)).setEase(LeanTweenType.easeOutBack);

		yield return new WaitForSeconds((EnemySideFrameInterval) * 4f);
		ManBSwingAnimDelay = new WaitForSeconds(MiddleFrameInterval * 1.2f);
		LeanTween.rotateZ(ManBImage.gameObject, 0f, (EnemySideFrameInterval)).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveLocal(ManBImage.gameObject, manBPosTmp, (EnemySideFrameInterval)).setEase(LeanTweenType.easeOutBack);

		if (RemainGoal != 0)
		{
			GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongEnemy);
		}


		for (int i = 0; i < Stage_ManBSwing.Length; i++)
		{
			ManBImage.sprite = Stage_ManBSwing[i];
			yield return ManBSwingAnimDelay;
		}
		ManBImage.sprite = Stage_ManBSwing[0];
		ManBSwingAnimDelay = new WaitForSeconds(0.04f);
	}

	/// <summary>
	/// Player swing. It logs the swing frame, and if the hit window is open on the ball's side it
	/// registers the hit, then plays the swing frames.
	/// </summary>
	IEnumerator ManASwingAnim()
	{
		analyticsData.HitFrame = FirstBallFrameIndex + CurSpriteIndex + LoseFrameIndex;
		// On the serve, a valid hit stops StartBallAnim and starts the rally loop. The serve's
		// window is the fixed frames 10–20 of the serve sequence, so analytics report those
		// instead of the round's constants.
		if (CurRound == 0)
		{
			if (IsAbleToHitBack && IsBallFromLeft == IsPlayerAtLeft)
			{
				FirstBallFrameIndex = 0;
				StopCoroutine("StartBallAnim");
				StartCoroutine("BallTrailAnim");
			}
			// The serve reports its fixed hit window of frames 10 to 20.
			analyticsData.HitStartFrame = 10f;
			analyticsData.HitEndFrame = 20f;
		}
		// Jumping to PlayerHitBackEndFrame makes BallTrailAnim judge the hit on its next frame.
		// MiddleFrameRate gives the quick first frames of the return.
		if (IsAbleToHitBack && IsBallFromLeft == IsPlayerAtLeft)
		{
			IsHitBack = true;
			ManHitIndex = CurSpriteIndex;
			CurSpriteIndex = PlayerHitBackEndFrame;
			TurnOnTrailImage(CurTailMovementTmp);
			BallTrailAnimDelay = new WaitForSeconds(MiddleFrameRate);
			GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongPlayer);
		}
		// A swing on the correct side before the window opens only sets the text. PlayerLoseAnim
		// shows it if the round is then lost, and the end of each round clears it.
		if (isLose == false && CurSpriteIndex >= 0 && IsPlayerAtLeft == IsBallFromLeft && IsAbleToHitBack == false && CurSpriteIndex <= PlayerHitBackStartFrame)
		{
			MissNotificationText.text = "too early!";
		}
		for (int i = 0; i < Stage_ManASwing.Length; i++)
		{
			if (!IsBlackBackGround)
			{
				ManAImage.sprite = Stage_ManASwing[i];
			}
			else
			{
				ManAImage.sprite = ManSwingBlackSequence[i];
			}

			yield return ManASwingAnimDelay;
		}
		if (!IsBlackBackGround)
		{
			ManAImage.sprite = Stage_ManASwing[0];
		}
		else
		{
			ManAImage.sprite = ManSwingBlackSequence[0];
		}
		// Cleared only after the whole animation, so taps during a swing do not start another.
		IsSwing = false;
		ManASwingAnimDelay = new WaitForSeconds(0.034f);
	}

	/// <summary>
	/// Player missed. The scene switches to the black look, the ball drops through the lose
	/// sequence, and the win/lose figures show, using a zoomed table layout on stages 1 to 10. The
	/// code then records the retry, applies rubber-band −2 on set 100, re-enables input for a
	/// retry, shows the miss reason and stores the analytics record.
	/// </summary>
	IEnumerator PlayerLoseAnim()
	{
		isThisStageRetry = true;
		IsBlackBackGround = true;
		LeftNotification.Reset();
		RightNotification.Reset();
		ManAImage.sprite = ManBlack;
		ManBImage.sprite = ManBlack;
		TableImage.sprite = TableBlack;
		LevelText.color = Color.white;
		StageOrderText.color = Color.white;
		LevelText.enabled = true;
		LevelText.text = "OF 50";
		StageOrderText.enabled = true;
		GameSceneUI.GameScene_HideRightLeftBtnImmidiatly();
		ChangeTailImageColor(Color.white);

		GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.Lose);
		ManASurpriseImage.enabled = true;
		if (CurStageOrder > 10)
		{
			OGAnimation.Instance.Shake(StageOrderText.gameObject, 0.2f, 0.4f, false);
			LeanTween.scale(ManASurpriseImage.gameObject, new Vector3(3f, 2.4f, 0f), 0.2f).setEase(LeanTweenType.easeOutBounce);
		}
		else
		{
			LeanTween.scale(ManASurpriseImage.gameObject, new Vector3(3f, 2.4f, 0f), 0.3f).setEase(LeanTweenType.easeOutBounce);
		}


		// Counted per frame, so a swing during the fall reports a HitFrame that includes these
		// frames.
		LoseFrameIndex = 0;

		for (int i = 0; i < PlayerLoseBallSequence.Length; i++)
		{
			LoseFrameIndex += 1;
			BallTrailImage.sprite = PlayerLoseBallSequence[i];
			// The ground-hit notification fires on frame 0 for balls from the left and on frame 1
			// for balls from the right.
			if (IsBallFromLeft && i == 0)
			{
				LeftTouchGroundNotification.PlayAnim();
			}
			else if (!IsBallFromLeft && i == 1)
			{
				RightTouchGroundNotification.PlayAnim();
			}
			yield return PlayerLoseAnimDelay;
		}
		GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.AfterLose);
		GameSceneUI.BlockTouch();

		yield return new WaitForSeconds(0.2f);
		if (CurStageOrder > 10)
		{
			if (IsPlayerAtLeft)
			{
				ManAWinLoseImage.transform.localPosition = new Vector3(-331f, -424.5f, 0f);
			}
			else
			{
				ManAWinLoseImage.transform.localPosition = new Vector3(0f, -424.5f, 0f);
			}
			LeanTween.textAlpha(LevelText.rectTransform, 1f, 0.2f);
			ManASurpriseImage.enabled = false;
			ManASurpriseImage.rectTransform.localScale = Vector3.one;
			ManAImage.enabled = false;
			ManBImage.enabled = false;
			ManAWinLoseImage.sprite = ManLoseBlackImage;
			ManBWinLoseImage.sprite = ManWinBlackImage;
			ManBWinLoseImage.SetNativeSize();
			ManAWinLoseImage.SetNativeSize();
			ManAWinLoseImage.enabled = true;
			ManBWinLoseImage.enabled = true;
			LeanTween.moveLocalY(ManBWinLoseImage.gameObject, ManBWinLoseImage.rectTransform.localPosition.y + 50f, 0.07f)
				.setLoopPingPong(2);

			yield return new WaitForSeconds(0.2f);
			MissNotificationText.rectTransform.localPosition = new Vector3(-313f, -36f, 0f);
			// Reason text: "wrong side!" when the player stood on the other side from the ball,
			// otherwise any "too early!" already set, otherwise "too late!". Wrong side is also
			// flagged in analytics.
			if (MissNotificationText.text == string.Empty)
			{
				MissNotificationText.text = "too late!";
			}
			if (IsPlayerAtLeft != IsBallFromLeft)
			{
				MissNotificationText.text = "wrong side!";
				analyticsData.IsWrongSide = true;
			}
		}
		else
		{
			if (IsPlayerAtLeft)
			{
				ManAWinLoseImage.transform.localPosition = new Vector3(-290f, -604f, 0f);
			}
			else
			{
				ManAWinLoseImage.transform.localPosition = new Vector3(0f, -604f, 0f);
			}
			yield return new WaitForSeconds(0.15f);

			LeanTween.textAlpha(LevelText.rectTransform, 1f, 0.2f);
			ManASurpriseImage.enabled = false;
			ManASurpriseImage.rectTransform.localScale = Vector3.one;
			yield return new WaitForSeconds(0.1f);

			// Stages 1 to 10 zoom in. The table is enlarged and placed by the player's side, and
			// the player and ManB figures are repositioned, with the last-ball image chosen by
			// player side and ball side.
			TableImage.rectTransform.sizeDelta = new Vector2(996, 1109);
			BallTrailImage.enabled = false;
			ManBImage.rectTransform.localPosition = new Vector3(1031f, 1148f, 0f);
			if (IsPlayerAtLeft)
			{
				TableImage.gameObject.transform.localPosition = new Vector3(726, 838, 0);
				LeanTween.moveLocal(TableImage.gameObject, new Vector3(726, 838, 0), 0.2f);
				LeanTween.moveLocal(ManAWinLoseImage.gameObject, new Vector3(-31f, -224f, 0f), 0.08f);
				LeanTween.moveLocal(ManAImage.gameObject, new Vector3(-35f, 48f, 0f), 0.08f);
				if (IsBallFromLeft)
				{
					LeftLastBallManLeftImage.gameObject.SetActive(true);
				}
				else
				{
					RightLastBallManLeftImage.gameObject.SetActive(true);
				}
			}
			else
			{
				TableImage.gameObject.transform.localPosition = new Vector3(-61, 838, 0);
				LeanTween.moveLocal(ManAWinLoseImage.gameObject, new Vector3(-31f, -224f, 0f), 0.097f);
				LeanTween.moveLocal(ManAImage.gameObject, new Vector3(-35f, 48f, 0f), 0.08f);
				if (IsBallFromLeft)
				{
					LeftLastBallManRightImage.gameObject.SetActive(true);
				}
				else
				{
					RightLastBallManRightImage.gameObject.SetActive(true);
				}
			}

			LeanTween.value(TableImage.gameObject, (Vector2 obj) =>
			{
				TableImage.rectTransform.sizeDelta = obj;
			}, TableImage.rectTransform.sizeDelta, new Vector2(996, 1109), 0.2f);

			LeanTween.value(ManAWinLoseImage.gameObject, (Vector2 obj) =>
			{
				ManAWinLoseImage.rectTransform.sizeDelta = obj;
			}, ManAWinLoseImage.rectTransform.sizeDelta, new Vector2(404, 318), 0.08f);

			LeanTween.value(ManAImage.gameObject, (Vector2 obj) =>
			{
				ManAImage.rectTransform.sizeDelta = obj;
			}, ManAImage.rectTransform.sizeDelta, new Vector2(602.15f, 602.15f), 0.08f);

			LeanTween.delayedCall(0.6f, () =>
			{
				OGAnimation.Instance.Shake(StageOrderText.gameObject, 0.2f, 0.4f, false);
			});

			ManAImage.enabled = false;
			ManAWinLoseImage.sprite = ManLoseBlackImage;
			ManAWinLoseImage.enabled = true;
			yield return new WaitForSeconds(0.5f);

			ManBImage.enabled = false;
			ManBImage.rectTransform.localPosition = new Vector3(543.93f, 489.1f, 0f);
			if (MissNotificationText.text == string.Empty)
			{
				MissNotificationText.text = "too late!";
			}
			if (IsPlayerAtLeft != IsBallFromLeft)
			{
				MissNotificationText.text = "wrong side!";
				analyticsData.IsWrongSide = true;
			}
		}
		// Releases both button visuals in case a button was held when the ball was lost.
		OnLeftBtnClickUp();
		OnRightBtnClickUp();
		// Retries are stored per stage at index CurStageOrder − 1, so stage 1 is index 0. The bias
		// classifiers read indices 0 and 1.
		TechMgr.Datastore.GameDb.StageRetryCount[CurStageOrder - 1]++;
		if (TechMgr.Datastore.GameDb.TuningSetNumber == 100)
		{
			// With a positive pivot, RubberBanding applies only −1 for this −2, so pivot 3 becomes
			// 2; at 0 or below the full −2 applies.
			RubberBanding(-2);
		}
		// isLose lets the next OnClick restart the stage.
		isLose = true;
		ControlPanelImage.raycastTarget = true;
		GameSceneUI.EnableTouch();
		GameSceneUI.ShowFingerTouch();

		yield return new WaitForSeconds(0.6f);
		if (isLose)
		{
			MissNotificationText.enabled = true;
		}

		// Shows "missed!" first: fade in over 0.2 s, hold 0.5 s, fade out over 0.3 s, then swap
		// back to the saved reason and fade it in over 0.3 s.
		string MissNotificationTmp = MissNotificationText.text;
		MissNotificationText.text = "missed!";

		LeanTween.textAlpha(MissNotificationText.rectTransform, 1f, 0.2f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
		{
			LeanTween.delayedCall(0.5f, () =>
			{
				LeanTween.textAlpha(MissNotificationText.rectTransform, 0f, 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
				{
					MissNotificationText.text = MissNotificationTmp;
					LeanTween.textAlpha(MissNotificationText.rectTransform, 1f, 0.3f).setEase(LeanTweenType.easeOutSine);
				});
			});
		});

		endTime = OGStats.AppTimeInSeconds;
		analyticsData.Level = GameMgr.Instance.CurStageOrder;
		analyticsData.DeadAt = CurRound.ToString();
		analyticsData.Time = endTime - startTime;
		analyticsData.IsDidntSwing = IsDidntSwing;
		analyticsData.SweetSpotCount = sweetSpotCount;
		// Returns achieved before the miss, for example a goal of 10 with 4 remaining gives 6.
		analyticsData.AlreadyHitCount = GameMgr.Instance.Tuner.Level_Goal() - RemainGoal;

		GameDb.StageModeAnalyticsDataList.Add(analyticsData);
		if (!PostToAnalyticOrSaveGameDb)
		{
			TechMgr.Datastore.SaveGameDbToDisk();
		}
		else
		{
			TechMgr.AnalyticsServer.PostDataToServer();
		}

		// Collection runs after the frame has rendered, so the pause does not land in the middle
		// of the lose visuals.
		yield return new WaitForEndOfFrame();
		GC.Collect();

		PostToAnalyticOrSaveGameDb = !PostToAnalyticOrSaveGameDb;
	}

	/// <summary>
	/// Player won the stage. ManB's miss plays, the win/lose figures show, the pivot is nudged up
	/// on set 100, the analytics record is completed, and the user bias is reclassified after stage
	/// 1 or 2 and re-derived. Then the next stage is brought in.
	/// </summary>
	IEnumerator EnemyLoseAnim()
	{
		isThisStageRetry = false;
		endTime = OGStats.AppTimeInSeconds;
		ManBSurpriseImage.enabled = true;

		if (IsBallFromLeft)
		{
			TurnOnTrailImage(ManBLeftLoseImage);
		}
		else
		{
			TurnOnTrailImage(ManBRightLoseImage);
		}

		for (int i = 0; i < EnemyLoseBallSequence.Length; i++)
		{
			BallTrailImage.sprite = EnemyLoseBallSequence[i];
			// The ground-hit notification for ManB's miss fires on frame 5 of the lose sequence.
			if (i == 5)
			{
				if (IsBallFromLeft)
				{
					ManBLeftTouchGroundNotification.PlayAnim();
				}
				else
				{
					ManBRightTouchGroundNotification.PlayAnim();
				}
			}
			yield return ManBLoseDelay;
		}



		if (IsPlayerAtLeft)
		{
			ManAWinLoseImage.transform.localPosition = new Vector3(-290f, -424.7f, 0f);
		}
		else
		{
			ManAWinLoseImage.transform.localPosition = new Vector3(0f, -424.7f, 0f);
		}
		yield return new WaitForSeconds(0.2f);

		ManBSurpriseImage.enabled = false;
		ManAImage.enabled = false;
		ManBImage.enabled = false;
		ManAWinLoseImage.enabled = true;
		ManBWinLoseImage.enabled = true;
		ManAWinLoseImage.sprite = ManWinImage;
		ManBWinLoseImage.sprite = ManLoseImage;
		LeanTween.moveLocalY(ManAWinLoseImage.gameObject, ManAWinLoseImage.gameObject.transform.localPosition.y + 50f, 0.15f)
			.setLoopPingPong(1);
		ManAWinLoseImage.SetNativeSize();
		ManBWinLoseImage.SetNativeSize();

		if (TechMgr.Datastore.GameDb.TuningSetNumber == 100)
		{
			// A struggling early player (stage below 5 with pivot at or below −2) recovers two
			// steps, for example −4 to −2. Otherwise the pivot rises by one, subject to the
			// stage's clamp.
			if (CurStageOrder < 5 && TechMgr.Datastore.GameDb.RubberBandPivot <= -2)
			{
				RubberBanding(2);
			}
			else
			{
				RubberBanding(1);
			}
		}

		yield return new WaitForSeconds(0.15f);

		analyticsData.Level = GameMgr.Instance.CurStageOrder;
		analyticsData.DeadAt = "Pass";
		analyticsData.Time = endTime - startTime;
		analyticsData.SweetSpotCount = sweetSpotCount;
		analyticsData.AlreadyHitCount = GameMgr.Instance.Tuner.Level_Goal();

		if (CurStageOrder == 50)
		{
			TechMgr.Datastore.GameDb.isAllLevelComplete = true;
		}
		// Snapshot of the pivot reached at this stage, indexed CurStageOrder − 1.
		GameDb.RubberBandPivotEveryStage[CurStageOrder - 1] = GameDb.RubberBandPivot;
		GameDb.StageModeAnalyticsDataList.Add(analyticsData);

		// User speed classification runs once per tuning group: after stage 2 for sets 6–10 and
		// after stage 1 for sets 1–5.
		if (CurStageOrder == 2)
		{
			if (TechMgr.Datastore.GameDb.TuningSetNumber >= 6 && TechMgr.Datastore.GameDb.TuningSetNumber <= 10)
			{
				SetUserBiasPercentage_WithL2();
			}

		}
		else if (CurStageOrder == 1)
		{
			if (TechMgr.Datastore.GameDb.TuningSetNumber >= 1 && TechMgr.Datastore.GameDb.TuningSetNumber <= 5)
			{
				SetUserBiasPercentage_WithT();
			}
		}
		TechMgr.AnalyticsServer.PostDataToServer();

		// Re-derives the bias for the stage just finished from the user's level type.
		// SetCurRoundDirection uses the new value on the next stage.
		ChangeUserBiasPercentage();

		yield return new WaitForEndOfFrame();
		GC.Collect();

		yield return new WaitForSeconds(0.5f);
		OnLeftBtnClickUp();
		OnRightBtnClickUp();
		ChangeEnemyAfterWin();
	}

	public void ChangeEnemyAfterWin()
	{
		StartCoroutine("ChangeMainImageAnim");
	}

	/// <summary>
	/// Swaps stages. The old main image slides off to x −2000 and is then parked at x 2000 to enter
	/// next time, while the other image becomes active and is placed first among its siblings.
	/// After stage 50 it shows the end group and returns to stage 1; otherwise it advances the
	/// stage, resets, slides the new image in and auto-starts via OnClick.
	/// </summary>
	IEnumerator ChangeMainImageAnim()
	{
		yield return new WaitForSeconds(0.5f);

		BallTrailImage.sprite = NothingSprite;
		// Captured before ChangeMainImage switches MainImageTmp, so the completion callback parks
		// the old image and not the new one.
		GameObject tmp = MainImageTmp.gameObject;
		LeanTween.moveLocalX(tmp, -2000f, 0.7f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
		{
			tmp.transform.localPosition = new Vector3(2000f, 161f, 0f);
		});

		ChangeMainImage();

		MainImageTmp.transform.SetSiblingIndex(0);
		GameSceneUI.GameScene_HideRightLeftBtnManually();
		yield return new WaitForSeconds(0.5f);
		ManAImage.enabled = true;
		ManBImage.enabled = true;
		ManAWinLoseImage.enabled = false;
		ManBWinLoseImage.enabled = false;
		ManAImage.sprite = Stage_ManASwing[0];
		ManBImage.sprite = Stage_ManBSwing[0];

		LevelText.enabled = true;
		LevelText.text = "LEVEL";

		if (CurStageOrder == 50)
		{
			TechMgr.Datastore.GameDb.HighestStageReached = 1;
			GameSceneUI.ShowEndGroup();
			GameMgr.Instance.CurStageOrder = 1;

			TechMgr.Datastore.SaveGameDbToDisk();
		}
		else
		{
			StagePass();
			Reset();
			LeanTween.moveLocalX(MainImageTmp.gameObject, 0f, 0.7f).setEase(LeanTweenType.easeOutBack);
			LeanTween.moveLocalX(ManAImage.gameObject, -387.6f, 0.05f).setEase(LeanTweenType.easeOutBack);

			if (GameMgr.Instance.Tuner.EnemyName != string.Empty)
			{
				// Name caption such as "#12" followed by a line break and the enemy name, faded
				// out after 2 s.
				ManBNameText.text = "#" + CurStageOrder + "\n" + GameMgr.Instance.Tuner.EnemyName;
				ManBNameText.color = OGGameUtil.HexToColor("161616FF");
				LeanTween.delayedCall(2f, () =>
				{
					LeanTween.textAlpha(ManBNameText.rectTransform, 0f, 0.3f);
				});
			}
			else
			{
				ManBNameText.color = OGGameUtil.HexToColor("16161600");
			}

			StageOrderText.text = GameMgr.Instance.CurStageOrder + string.Empty;
			BgImage.color = OGGameUtil.HexToColor(colorList[((CurStageOrder / 5) % 5)]);

			yield return new WaitForSeconds(1f);
			// After Reset, isGameStart is false, so OnClick takes its not-started branch.
			OnClick();
		}
	}

	/// <summary>
	/// The serve. The ball is tossed at 0.04 s per frame, ManB swings, and the ball flies through
	/// ManBFastStartBall from the left with a hit window on frames 10–20. The initial delay is
	/// Middle × 10/8, so Middle = 0.032 gives 0.04 s.
	/// </summary>
	IEnumerator StartBallAnim()
	{
		startTime = OGStats.AppTimeInSeconds;
		TurnOnTrailImage(TossBallTrailImage);
		for (int i = 0; i < Stage_StartBall.Length; i++)
		{
			BallTrailImage.sprite = Stage_StartBall[i];
			yield return new WaitForSeconds(0.04f);
		}
		StartCoroutine("ManBSwingAnim");
		TurnOnTrailImage(FirstBallTrailImage);
		FirstBallFrameIndex = 0;
		BallTrailAnimDelay = new WaitForSeconds(MiddleFrameInterval * 10f / 8f);
		for (int i = 0; i < ManBFastStartBall.Length; i++)
		{
			FirstBallFrameIndex += 1;
			// At frame 19 the trail switches to the image for the ball passing the player.
			if (i == 19)
			{
				TurnOnTrailImage(LeftManALoseImage);
			}
			BallTrailImage.sprite = ManBFastStartBall[i];
			if (i == 10)
			{
				// Window opens with the left bounce notification and a 0.06 s ease to the
				// player-side interval.
				IsAbleToHitBack = true;
				if (GameMgr.Instance.CurStageOrder <= 2)
				{
					HitNowText.gameObject.SetActive(true);
				}
				LeftNotification.PlayAnim();
				LeanTween.value(gameObject, (obj) =>
				{
					BallTrailAnimDelay = new WaitForSeconds(obj);
				}, MiddleFrameInterval * 10f / 8f, PlayerSideFrameInterval, 0.06f);
			}
			if (i == 20)
			{
				IsAbleToHitBack = false;
				if (GameMgr.Instance.CurStageOrder <= 2)
				{
					HitNowText.gameObject.SetActive(false);
				}

			}
			// If a hit is already flagged, the rally loop takes over at the hit-back end frame and
			// this serve loop is stopped.
			if (IsHitBack == true)
			{
				CurSpriteIndex = PlayerHitBackEndFrame;
				StartCoroutine("BallTrailAnim");
				StopCoroutine("StartBallAnim");
			}
			yield return BallTrailAnimDelay;
		}
		// The serve ran out without a hit. The miss is recorded as a left fast ball with no
		// previous ball, and the left lose sequence is used.
		if (IsHitBack == false)
		{
			analyticsData.PrevBallType = string.Empty;
			PlayerLoseBallSequence = Stage_ManALoseL;
			BgImage.color = OGGameUtil.HexToColor("161616FF");
			analyticsData.CurBallType = "Left Fast Nothing";
			StartCoroutine("PlayerLoseAnim");
		}
	}

	/// <summary>
	/// ManB's wind-up at 0.05 s per frame. The serve starts after the last frame's wait.
	/// </summary>
	IEnumerator BManStartAnim()
	{
		for (int i = 0; i < StageStartManB.Length; i++)
		{
			ManBImage.sprite = StageStartManB[i];
			yield return new WaitForSeconds(0.05f);
			if (i == StageStartManB.Length - 1)
			{
				StartCoroutine("StartBallAnim");
			}
		}
	}
	#endregion
	/// <summary>
	/// Ignored once started until Reset clears isGameStart. It places the main image at sibling
	/// index 3, starts ManB's wind-up and disables the control panel's raycasts.
	/// </summary>
	public void StartGame()
	{
		if (isGameStart == false)
		{
			MainImageTmp.transform.SetSiblingIndex(3);
			isGameStart = true;
			ManAImage.enabled = true;
			StartCoroutine("BManStartAnim");
			ControlPanelImage.raycastTarget = false;
			// Fades the level and stage texts out, disables them, then restores alpha to 1 with a
			// zero-length tween, so they are opaque the next time they are enabled.
			LeanTween.textAlpha(LevelText.rectTransform, 0f, 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
			{
				LevelText.enabled = false;
				LeanTween.textAlpha(LevelText.rectTransform, 1f, 0);
			});

			LeanTween.textAlpha(StageOrderText.rectTransform, 0f, 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(() =>
			{
				StageOrderText.enabled = false;
				LeanTween.textAlpha(StageOrderText.rectTransform, 1f, 0);
			});

			GameSceneUI.GameScene_ShowRightLeftBtn(1f);
		}
	}

	/// <summary>
	/// Switches to the lose-trail image at the frame where the ball passes the player: frame 25 for
	/// slow and 17 for other movement from the left, frame 33 for slow and 19 for other movement
	/// from the right.
	/// </summary>
	public void ChangeTrailImage()
	{
		if (IsBallFromLeft & CurMovementType == MovementType.Slow)
		{
			if (CurSpriteIndex == 25)
			{
				TurnOnTrailImage(LeftManALoseImage);
			}
		}
		else if (IsBallFromLeft & CurMovementType != MovementType.Slow)
		{
			if (CurSpriteIndex == 17)
			{
				TurnOnTrailImage(LeftManALoseImage);
			}
		}
		else if (!IsBallFromLeft & CurMovementType == MovementType.Slow)
		{
			if (CurSpriteIndex == 33)
			{
				TurnOnTrailImage(RightManALoseImage);
			}
		}
		else if (!IsBallFromLeft & CurMovementType != MovementType.Slow)
		{
			if (CurSpriteIndex == 19)
			{
				TurnOnTrailImage(RightManALoseImage);
			}
		}
	}

	/// <summary>
	/// Blanks the current sprite, then disables and deactivates all ten trail images. With an
	/// argument, it activates that image and makes it BallTrailImage; with none, BallTrailImage
	/// keeps pointing at a now-inactive image.
	/// </summary>
	public void TurnOnTrailImage(Image trailImage = null)
	{
		if (BallTrailImage != null)
		{
			BallTrailImage.sprite = NothingSprite;
		}
		LeftFastBallTrailImage.enabled = false;
		LeftSlowBallTrailImage.enabled = false;
		LeftManALoseImage.enabled = false;
		RightFastBallTrailImage.enabled = false;
		RightSlowBallTrailImage.enabled = false;
		RightManALoseImage.enabled = false;
		TossBallTrailImage.enabled = false;
		FirstBallTrailImage.enabled = false;
		ManBLeftLoseImage.enabled = false;
		ManBRightLoseImage.enabled = false;

		LeftFastBallTrailImage.gameObject.SetActive(false);
		LeftSlowBallTrailImage.gameObject.SetActive(false);
		LeftManALoseImage.gameObject.SetActive(false);
		RightFastBallTrailImage.gameObject.SetActive(false);
		RightSlowBallTrailImage.gameObject.SetActive(false);
		RightManALoseImage.gameObject.SetActive(false);
		TossBallTrailImage.gameObject.SetActive(false);
		FirstBallTrailImage.gameObject.SetActive(false);
		ManBLeftLoseImage.gameObject.SetActive(false);
		ManBRightLoseImage.gameObject.SetActive(false);
		if (trailImage != null)
		{
			trailImage.gameObject.SetActive(true);
			BallTrailImage = trailImage;
			BallTrailImage.enabled = true;
		}
	}

	/// <summary>
	/// Tints all ten trail images, covering the same set TurnOnTrailImage manages.
	/// </summary>
	public void ChangeTailImageColor(Color color)
	{
		LeftFastBallTrailImage.color = color;
		LeftSlowBallTrailImage.color = color;
		LeftManALoseImage.color = color;
		RightFastBallTrailImage.color = color;
		RightSlowBallTrailImage.color = color;
		RightManALoseImage.color = color;
		TossBallTrailImage.color = color;
		FirstBallTrailImage.color = color;
		ManBLeftLoseImage.color = color;
		ManBRightLoseImage.color = color;
	}

	/// <summary>
	/// Adjusts the persisted pivot by _pivot, sets frame bounds by stage band, clamps the pivot by
	/// stage band, then moves the three intervals toward a bound. A negative pivot moves them
	/// toward the upper bound, giving longer frames and a slower ball; a positive pivot moves them
	/// toward the lower bound.
	/// </summary>
	public void RubberBanding(int _pivot)
	{
		// While the pivot is positive, any negative step removes just 1. Pivot 4 with −2 gives 3;
		// pivot 0 with −2 gives −2.
		if(TechMgr.Datastore.GameDb.RubberBandPivot>0&& _pivot<0)
			TechMgr.Datastore.GameDb.RubberBandPivot += (-1);
		else
			TechMgr.Datastore.GameDb.RubberBandPivot += _pivot;

		if (CurStageOrder <= 10)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.040f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.02f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.027f;
		}
		else if (CurStageOrder > 10 && CurStageOrder <= 20)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.032f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.02f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.027f;
		}
		else if (CurStageOrder > 20 && CurStageOrder <= 30)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
		}
		else if (CurStageOrder > 30 && CurStageOrder <= 39)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
		}
		else if (CurStageOrder > 39)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.030994f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.019035f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.0282893f;
		}

		#region Rubber_Banding_Limit
		// Clamp ranges: stages 1–5 allow −10..3, 6–20 allow −7..6, 21–39 allow −3..6, 40–49 allow
		// 0..6, and 50 and up force exactly 6. Every clamped value has a case in the switches
		// below.
		if (CurStageOrder <= 5)
		{
			if (TechMgr.Datastore.GameDb.RubberBandPivot > 3)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 3;
			}
			else if (TechMgr.Datastore.GameDb.RubberBandPivot < -10)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = -10;
			}
		}
		else if (CurStageOrder > 5 && CurStageOrder <= 20)
		{
			if (TechMgr.Datastore.GameDb.RubberBandPivot > 6)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 6;
			}
			else if (TechMgr.Datastore.GameDb.RubberBandPivot < -7)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = -7;
			}
		}
		else if (CurStageOrder > 20 && CurStageOrder <= 39)
		{
			if (TechMgr.Datastore.GameDb.RubberBandPivot > 6)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 6;
			}
			else if (TechMgr.Datastore.GameDb.RubberBandPivot < -3)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = -3;
			}
		}
		else if (CurStageOrder > 39 && CurStageOrder <= 49)
		{
			if (TechMgr.Datastore.GameDb.RubberBandPivot > 6)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 6;
			}
			else if (TechMgr.Datastore.GameDb.RubberBandPivot < 0)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 0;
			}
		}
		else if (CurStageOrder > 49)
		{
			if (TechMgr.Datastore.GameDb.RubberBandPivot > 6)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 6;
			}
			else if (TechMgr.Datastore.GameDb.RubberBandPivot < 6)
			{
				TechMgr.Datastore.GameDb.RubberBandPivot = 6;
			}
		}
		#endregion



		if (TechMgr.Datastore.GameDb.RubberBandPivot < 0)
		{
			switch (TechMgr.Datastore.GameDb.RubberBandPivot)
			{
				case -1:
					FrameIntervalFactor = 0.10f;
					break;
				case -2:
					FrameIntervalFactor = 0.40f;
					break;
				case -3:
					FrameIntervalFactor = 0.43f;
					break;
				case -4:
					FrameIntervalFactor = 0.60f;
					break;
				case -5:
					FrameIntervalFactor = 0.60f;
					break;
				case -6:
					FrameIntervalFactor = 0.85f;
					break;
				case -7:
					FrameIntervalFactor = 0.85f;
					break;
				case -8:
					FrameIntervalFactor = 0.95f;
					break;
				case -9:
					FrameIntervalFactor = 0.95f;
					break;
				case -10:
					FrameIntervalFactor = 1.00f;
					break;
			}
			// Moves each interval toward its upper bound by the factor. EnemySide 0.05 with upper
			// 0.067 at pivot −2 (factor 0.40) gives 0.05 + 0.017 × 0.4 = 0.0568 s.
			EnemySideFrameInterval = EnemySideFrameInterval + (EnemySide_FrameIntervalUpperBound - EnemySideFrameInterval) * FrameIntervalFactor;
			PlayerSideFrameInterval = PlayerSideFrameInterval + (PlayerSide_FrameIntervalUpperBound - PlayerSideFrameInterval) * FrameIntervalFactor;
			MiddleFrameInterval = MiddleFrameInterval + (Middle_FrameIntervalUpperBound - MiddleFrameInterval) * FrameIntervalFactor;
		}
		else if (TechMgr.Datastore.GameDb.RubberBandPivot > 0)
		{
			switch (TechMgr.Datastore.GameDb.RubberBandPivot)
			{
				case 1:
					if (CurStageOrder < 10)
					{
						FrameIntervalFactor = -0.32f;
					}
					else
					{
						FrameIntervalFactor = -0.40f;
					}
					break;
				case 2:
					if (CurStageOrder < 10)
					{
						FrameIntervalFactor = -0.48f;
					}
					else
					{
						FrameIntervalFactor = -0.60f;
					}
					break;
				case 3:
					if (CurStageOrder < 10)
					{
						FrameIntervalFactor = -0.60f;
					}
					else
					{
						FrameIntervalFactor = -0.75f;
					}
					break;
				case 4:
					if (CurStageOrder < 10)
					{
						FrameIntervalFactor = -0.64f;
					}
					else
					{
						FrameIntervalFactor = -0.80f;
					}
					break;
				case 5:
					if (CurStageOrder < 10)
					{
						FrameIntervalFactor = -0.76f;
					}
					else
					{
						FrameIntervalFactor = -0.95f;
					}
					break;
				case 6:
					if (CurStageOrder < 10)
					{
						FrameIntervalFactor = -0.80f;
					}
					else
					{
						FrameIntervalFactor = -1.00f;
					}
					break;
			}
			// The negative factor pulls each interval toward its lower bound. Middle 0.03, lower
			// 0.02, pivot 2 at stage 15 (factor −0.60) gives 0.03 − 0.01 × 0.6 = 0.024 s. A factor
			// of −1.00 lands exactly on the bound.
			EnemySideFrameInterval = EnemySideFrameInterval + (EnemySideFrameInterval - EnemySide_FrameIntervalLowerBound) * FrameIntervalFactor;
			PlayerSideFrameInterval = PlayerSideFrameInterval + (PlayerSideFrameInterval - PlayerSide_FrameIntervalLowerBound) * FrameIntervalFactor;
			MiddleFrameInterval = MiddleFrameInterval + (MiddleFrameInterval - Middle_FrameIntervalLowerBound) * FrameIntervalFactor;
		}
		else if (TechMgr.Datastore.GameDb.RubberBandPivot == 0)
		{
			FrameIntervalFactor = 0f;
			EnemySideFrameInterval = EnemySideFrameInterval;
			PlayerSideFrameInterval = PlayerSideFrameInterval;
			MiddleFrameInterval = MiddleFrameInterval;
		}
	}

    /// <summary>
    /// Replaces the tuner intervals with a linear blend between fixed bounds: lower + (upper −
    /// lower) × UserBiasPercentage. All five stage bands set the same bounds. A bias of 0.5 gives
    /// Middle = 0.017 + 0.023 × 0.5 = 0.0285 s; lower bias means a faster ball.
    /// </summary>
    public void SetUserSpeedByBiasPercentage()
	{
        if (CurStageOrder <= 10)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
        }
		else if (CurStageOrder > 10 && CurStageOrder <= 20)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
		}
		else if (CurStageOrder > 20 && CurStageOrder <= 30)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
		}
		else if (CurStageOrder > 30 && CurStageOrder <= 39)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
		}
		else if (CurStageOrder > 39)
		{
			EnemySide_FrameIntervalUpperBound = 0.067f;
			EnemySide_FrameIntervalLowerBound = 0.024f;
			Middle_FrameIntervalUpperBound = 0.040f;
			Middle_FrameIntervalLowerBound = 0.017f;
			PlayerSide_FrameIntervalUpperBound = 0.067f;
			PlayerSide_FrameIntervalLowerBound = 0.022f;
		}

        EnemySideFrameInterval =
			EnemySide_FrameIntervalLowerBound + (EnemySide_FrameIntervalUpperBound - EnemySide_FrameIntervalLowerBound) * TechMgr.Datastore.GameDb.UserBiasPercentage;

        MiddleFrameInterval =
			Middle_FrameIntervalLowerBound + (Middle_FrameIntervalUpperBound - Middle_FrameIntervalLowerBound) * TechMgr.Datastore.GameDb.UserBiasPercentage;

        PlayerSideFrameInterval =
			PlayerSide_FrameIntervalLowerBound + (PlayerSide_FrameIntervalUpperBound - PlayerSide_FrameIntervalLowerBound) * TechMgr.Datastore.GameDb.UserBiasPercentage;
    }

	/// <summary>
	/// Derives the bias from the user's level type, lowered per stage with integer division. Type 2
	/// at stage 7 gives Middle_BiasPercentage − (7/2) × 0.03 = −0.09 from the base. Type 0 is
	/// promoted to 2 once HighestStageReached exceeds 2; a remaining type 0 leaves the bias
	/// unchanged apart from the floor.
	/// </summary>
	public void ChangeUserBiasPercentage()
	{
		if (TechMgr.Datastore.GameDb.HighestStageReached > 2 && TechMgr.Datastore.GameDb.UserLevelType == 0)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 2;
		}

		if (TechMgr.Datastore.GameDb.UserLevelType == 1)
		{
			TechMgr.Datastore.GameDb.UserBiasPercentage = TechMgr.Datastore.GameDb.Fast_BiasPercentage - ((CurStageOrder / 3) * 0.04f);
		}
		else if (TechMgr.Datastore.GameDb.UserLevelType == 2)
		{
			TechMgr.Datastore.GameDb.UserBiasPercentage = TechMgr.Datastore.GameDb.Middle_BiasPercentage - ((CurStageOrder / 2) * 0.03f);
		}
		else if (TechMgr.Datastore.GameDb.UserLevelType == 3)
		{
			TechMgr.Datastore.GameDb.UserBiasPercentage = TechMgr.Datastore.GameDb.Slow_BiasPercentage - ((CurStageOrder / 2) * 0.025f);
		}

		//clamp lower bound of BiasPercentage to 0.0132f
		if (TechMgr.Datastore.GameDb.UserBiasPercentage < 0.0132f)
		{
			TechMgr.Datastore.GameDb.UserBiasPercentage = 0.0132f;
		}
	}

	/// <summary>
	/// Classifies the user from the mean of tutorial retries and stage-1 retries: up to 0.5 is type
	/// 1 (fast bias), up to 1.5 is type 2 (middle bias), above is type 3 (slow bias). For example,
	/// 1 and 2 retries average 1.5, giving type 2. The result is saved to disk.
	/// </summary>
	public void SetUserBiasPercentage_WithT()
	{
		float _avgNum = (TechMgr.Datastore.GameDb.Tutorial_RetryCount + TechMgr.Datastore.GameDb.StageRetryCount[0]) / 2.0f;

		if (_avgNum <= 0.5)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 1;
			TechMgr.Datastore.GameDb.UserBiasPercentage =
				TechMgr.Datastore.GameDb.Fast_BiasPercentage;
		}

		else if (_avgNum > 0.5f && _avgNum <= 1.5f)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 2;
			TechMgr.Datastore.GameDb.UserBiasPercentage =
				TechMgr.Datastore.GameDb.Middle_BiasPercentage;
		}

		else if (_avgNum > 1.5)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 3;
			TechMgr.Datastore.GameDb.UserBiasPercentage =
				TechMgr.Datastore.GameDb.Slow_BiasPercentage;
		}
		TechMgr.Datastore.SaveGameDbToDisk();
	}

	/// <summary>
	/// Same classification over three counts, tutorial plus stages 1 and 2, with a 0.6 first
	/// threshold. Retries 0, 1 and 1 average about 0.667, giving type 2.
	/// </summary>
	public void SetUserBiasPercentage_WithL2()
	{
		float _avgNum = (TechMgr.Datastore.GameDb.Tutorial_RetryCount +
			TechMgr.Datastore.GameDb.StageRetryCount[0] +
			TechMgr.Datastore.GameDb.StageRetryCount[1]) / 3.0f;

		if (_avgNum <= 0.6f)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 1;
			TechMgr.Datastore.GameDb.UserBiasPercentage =
				TechMgr.Datastore.GameDb.Fast_BiasPercentage;
		}

		else if (_avgNum > 0.6f && _avgNum <= 1.5f)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 2;
			TechMgr.Datastore.GameDb.UserBiasPercentage =
				TechMgr.Datastore.GameDb.Middle_BiasPercentage;
		}

		else if (_avgNum > 1.5f)
		{
			TechMgr.Datastore.GameDb.UserLevelType = 3;
			TechMgr.Datastore.GameDb.UserBiasPercentage =
				TechMgr.Datastore.GameDb.Slow_BiasPercentage;
		}
		TechMgr.Datastore.SaveGameDbToDisk();
	}

	#region PlayerControl_Btn_Event
	/// <summary>
	/// Before a stage starts it forwards to GameSceneUI.Retry. After a loss it clears the miss text
	/// and its tweens, returns the player to the left, hides all trails and resets before calling
	/// Retry.
	/// </summary>
	public void OnClick()
	{
		if (isGameStart == false)
		{
			GameSceneUI.Retry();
		}
		if (isLose)
		{
			LeanTween.cancel(MissNotificationText.gameObject);
			LeanTween.moveLocalX(ManAImage.gameObject, -387.6f, 0.05f).setEase(LeanTweenType.easeOutBack);
			LeanTween.textAlpha(MissNotificationText.rectTransform, 0f, 0f).setEase(LeanTweenType.easeOutSine);
			IsPlayerAtLeft = true;
			ControlPanelImage.raycastTarget = false;
			TurnOnTrailImage();
			Reset();
			GameSceneUI.Retry();
		}
	}

	/// <summary>
	/// Swing input for the left side. A tap during a running swing is ignored except for the button
	/// visuals. If the player was on the right, they slide left in 0.05 s before swinging.
	/// IsPlayerAtLeft changes at once, so the hit check sees the new side.
	/// </summary>
	public void GoLeft()
	{
		if (IsSwing == false)
		{
			IsSwing = true;
			IsDidntSwing = false;
			if (IsPlayerAtLeft == false)
			{
				LeanTween.moveLocalX(ManAImage.gameObject, -387.6f, 0.05f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
				{
					StartCoroutine("ManASwingAnim");
				});
				IsPlayerAtLeft = true;
			}
			else
			{
				StartCoroutine("ManASwingAnim");
			}
		}

		// On stages 1 to 4 the button image dips 30 units. Any previous dip tween is cancelled
		// first, so repeated taps do not stack offsets.
		if (CurStageOrder < 5)
		{
			LeanTween.cancel(GameSceneUI.leantweenLeftBtnClickID);
			GameSceneUI.leantweenLeftBtnClickID = LeanTween.moveLocalY(GameSceneUI.HitLeftBtnImage.gameObject, GameSceneUI.HitLeftBtnImage.rectTransform.localPosition.y - 30f, 0.05f).id;
		}

		GameSceneUI.GameScene_OnHitLeftBtnClick();
	}

	/// <summary>
	/// Mirror of GoLeft. The slide right takes 2× MiddleFrameInterval, for example 0.06 s at Middle
	/// = 0.03, so it slows with the ball.
	/// </summary>
	public void GoRight()
	{
		if (IsSwing == false)
		{
			IsSwing = true;
			IsDidntSwing = false;
			if (IsPlayerAtLeft == true)
			{
				LeanTween.moveLocalX(ManAImage.gameObject, 0f, MiddleFrameInterval * 2f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
				{
					StartCoroutine("ManASwingAnim");
				});
				IsPlayerAtLeft = false;
			}
			else
			{
				StartCoroutine("ManASwingAnim");
			}
		}

		if (CurStageOrder < 5)
		{
			LeanTween.cancel(GameSceneUI.leantweenRightBtnClickID);
			GameSceneUI.leantweenRightBtnClickID = LeanTween.moveLocalY(GameSceneUI.HitRightBtnImage.gameObject, GameSceneUI.HitRightBtnImage.rectTransform.localPosition.y - 30f, 0.05f).id;
		}

		GameSceneUI.GameScene_OnHitRightBtnClick();
	}

	public void OnLeftBtnClickUp()
	{
		GameSceneUI.GameScene_OnHitLeftBtnUp();
	}

	public void OnRightBtnClickUp()
	{
		GameSceneUI.GameScene_OnHitRightBtnUp();
	}
	#endregion

	/// <summary>
	/// Restarts at whatever stage CurStageOrder currently holds.
	/// </summary>
	public void GoToSpecificStage()
	{

		Reset();
	}

	/// <summary>
	/// Cycles the tuning set, wrapping 5 back to 1 and incrementing any other value. It then
	/// reclassifies the user and shows the resulting bias, fading in and then out over 1.5 s each.
	/// </summary>
	public void TestFunction_ChangeSet()
	{
		if (TechMgr.Datastore.GameDb.TuningSetNumber == 5)
		{
			TechMgr.Datastore.GameDb.TuningSetNumber = 1;
		}
		else
		{
			TechMgr.Datastore.GameDb.TuningSetNumber++;
		}
		GameMgr.Instance.Tuner.SetWhichOneToUse(TechMgr.Datastore.GameDb.TuningSetNumber);
		SetUserBiasPercentage_WithT();
		ChangeUserBiasPercentage();

		CurSetText.text = TechMgr.Datastore.GameDb.UserBiasPercentage + "";
		Debug.Log(TechMgr.Datastore.GameDb.UserBiasPercentage);

		LeanTween.cancel(CurSetText.gameObject);
		LeanTween.textAlpha(CurSetText.rectTransform, 1f, 1.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(() =>
		{
			LeanTween.textAlpha(CurSetText.rectTransform, 0f, 1.5f).setEase(LeanTweenType.easeOutQuint);
		});
	}

	public void TunerSwitch()
	{
		OnScreenTuner.gameObject.SetActive(!OnScreenTuner.gameObject.activeSelf);
	}



	#region Animation_SandBox
	/// <summary>
	/// Stops the normal loops and runs an endless rally loop for previewing animation timing.
	/// </summary>
	public void TestFunction_AnimationSandBox()
	{
		StopCoroutine("BallTrailAnim");
		StopCoroutine("BManStartAnim");
		StartCoroutine("AnimationSandBox");
	}

	/// <summary>
	/// Forces a fast ball from the left and re-flags a hit at every end frame, so the rally never
	/// fails. It reuses the sequence and key frames from the last SetCurRoundDirection and runs on
	/// the *FrameRate fields with its own delay.
	/// </summary>
	IEnumerator AnimationSandBox()
	{
		IsHitBack = true;
		IsBallFromLeft = true;
		CurMovementType = MovementType.Fast;
		while (true)
		{
			ChangeTrailImage_AnimationSandBox();
			BallTrailImage.enabled = true;
			BallTrailImage.sprite = BallTrailSequenceTmp[CurSpriteIndex];
			if (CurSpriteIndex == PlayerHitBackEndFrame + 2)
			{
				if (NextMovementType == MovementType.Slow)
				{
					StartCoroutine("ManBSwingSlowAnim");
				}
			}
			if (CurSpriteIndex == BallTrailSequenceTmp.Length - 1 && RemainGoal > 0)
			{
				if (NextMovementType != MovementType.Slow)
				{
					StartCoroutine("ManBSwingAnim");
				}
			}
			if (CurSpriteIndex == TouchTableFrame)
			{
				if (IsBallFromLeft)
				{
					LeftNotification.PlayAnim();
				}
				else
				{
					RightNotification.PlayAnim();
				}

				if (CurMovementType == MovementType.Slow)
				{
					GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongEnemy);
				}

				LeanTween.value(gameObject, (obj) =>
				{
					BallTrailAnimDelay_SandBox = new WaitForSeconds(obj);
				}, MiddleFrameRate, PlayerSideFrameRate, 0.06f);
			}
			if (CurSpriteIndex == PlayerHitBackStartFrame)
			{
				IsAbleToHitBack = true;
				if (CurStageOrder <= 2)
				{
					HitNowText.gameObject.SetActive(true);
				}

			}
			else if (CurSpriteIndex == PlayerHitBackEndFrame)
			{
				IsAbleToHitBack = false;

				if (IsHitBack == false)
				{
					BgImage.color = OGGameUtil.HexToColor("161616FF");
					analyticsData.DeadAt = CurRound.ToString();
					StartCoroutine("PlayerLoseAnim");
					break;
				}
				else
				{
					if (CurRound != 0)
					{
						RemainGoal--;
					}
					if (RemainGoal == 0)
					{
						LeanTween.delayedCall(0.1f, () =>
						{
							GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.PingPongEnemy);
						});

						LeanTween.delayedCall(0.4f, () =>
						{
							GameMgr.Instance.Audios.PlaySfx(GameMgr.Instance.Audios.Lose);
						});
					}
					HitBackTrailImage_AnimationSandBox();
					IsHitBack = true;
					BallTrailAnimDelay_SandBox = new WaitForSeconds(MiddleFrameRate);
				}
			}
			if (CurSpriteIndex == BallTrailSequenceTmp.Length - 1)
			{
				CurSpriteIndex = 0;
				CurRound++;
				yield return BallTrailAnimDelay_SandBox;
				BallTrailAnimDelay_SandBox = new WaitForSeconds(MiddleFrameRate);
			}
			else
			{
				CurSpriteIndex++;
				// From frame 23 onward, each frame starts a new 0.06 s tween from MiddleFrameRate
				// toward EnemySideFrameRate.
				if (CurSpriteIndex >= 23)
				{
					LeanTween.value(gameObject, (obj) =>
					{
						BallTrailAnimDelay_SandBox = new WaitForSeconds(obj);
					}, MiddleFrameRate, EnemySideFrameRate, 0.06f);
				}
			}
			yield return BallTrailAnimDelay_SandBox;
		}
	}
	/// <summary>
	/// Sandbox version of ChangeTrailImage. The right-side switch frames differ: 31 for slow and 10
	/// for other movement.
	/// </summary>
	private void ChangeTrailImage_AnimationSandBox()
	{
		if (IsBallFromLeft & CurMovementType == MovementType.Slow)
		{
			if (CurSpriteIndex == 25)
			{
				TurnOnTrailImage(LeftManALoseImage);
			}
		}
		else if (IsBallFromLeft & CurMovementType != MovementType.Slow)
		{
			if (CurSpriteIndex == 17)
			{
				TurnOnTrailImage(LeftManALoseImage);
			}
		}
		else if (!IsBallFromLeft & CurMovementType == MovementType.Slow)
		{
			if (CurSpriteIndex == 31)
			{
				TurnOnTrailImage(RightManALoseImage);
			}
		}
		else if (!IsBallFromLeft & CurMovementType != MovementType.Slow)
		{
			if (CurSpriteIndex == 10)
			{
				TurnOnTrailImage(RightManALoseImage);
			}
		}
	}
	/// <summary>
	/// Restores the flight trail matching the current direction and movement, as ManASwingAnim does
	/// with CurTailMovementTmp.
	/// </summary>
	private void HitBackTrailImage_AnimationSandBox()
	{
		if (IsBallFromLeft & CurMovementType == MovementType.Slow)
		{
			TurnOnTrailImage(LeftSlowBallTrailImage);
		}
		else if (IsBallFromLeft & CurMovementType != MovementType.Slow)
		{
			TurnOnTrailImage(LeftFastBallTrailImage);
		}
		else if (!IsBallFromLeft & CurMovementType == MovementType.Slow)
		{
			TurnOnTrailImage(RightSlowBallTrailImage);
		}
		else if (!IsBallFromLeft & CurMovementType != MovementType.Slow)
		{
			TurnOnTrailImage(RightFastBallTrailImage);
		}
	}
	#endregion
}
