/*
 * Builds the object tree that GameScene expects and returns that GameScene, then reports on-screen
 * text as it changes. Open first resets the engine and sets the data folder. It then adds TechMgr
 * before GameMgr, because GameMgr's Awake reads TechMgr's Datastore. It fills GameScene's public
 * fields by reflection while the canvas is inactive, so no Awake or OnEnable on it runs until
 * every field and GameSceneUI are wired. Every Text that Add creates is recorded in shownTexts,
 * which PrintTexts compares against what it last printed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity does for the game and no more: it loads the managers and the scene that GameScene
/// expects, every field wired, with blank placeholder sprites, then activates the scene.
/// </summary>
public static class Host
{
	/// <summary>
	/// Maps each Text made by Add to the content last seen for it. Empty means hidden or blank, so
	/// the first non-empty content always prints.
	/// </summary>
	private static readonly Dictionary<Text, string> shownTexts = new Dictionary<Text, string>();

	public static GameScene Open(string dataFolder, string analyticsUrl)
	{
		// Clears behaviours and coroutines, sets time back to 0 and moves to a new world, so a
		// second Open starts with no leftover objects and a new tween runner.
		Engine.Reset();
		shownTexts.Clear();
		// Must be set before TechMgr is added, because its Awake builds the Datastore, whose file
		// path is fixed from this folder.
		Application.persistentDataPath = dataFolder;
		GameObject managers = new GameObject("Managers");
		managers.AddComponent<TechMgr>();
		// Set only after AddComponent, since TechMgr's Awake is what creates AnalyticsServer.
		TechMgr.AnalyticsServer.Url = analyticsUrl;
		Audios audios = managers.AddComponent<Audios>();
		audios.AudioSource = managers.AddComponent<AudioSource>();
		// Every public AudioClip field gets a clip named after the field, so a played sound prints
		// as that field's name.
		foreach (FieldInfo field in typeof(Audios).GetFields().Where(field => field.FieldType == typeof(AudioClip)))
		{
			field.SetValue(audios, new AudioClip { name = field.Name });
		}
		// GameMgr's Awake runs inside this AddComponent, before Audios is assigned.
		managers.AddComponent<GameMgr>().Audios = audios;

		GameObject canvas = new GameObject("Canvas");
		// While the canvas is inactive, components added to it get no Awake until SetActive(true)
		// below.
		canvas.SetActive(false);
		GameScene scene = canvas.AddComponent<GameScene>();
		foreach (FieldInfo field in typeof(GameScene).GetFields())
		{
			// Name matches are tried before the type rules. MainImageTmp and fields of any
			// unlisted type get null and stay as they are. Example: the Sprite[] field
			// Stage_SlowBallR gets 45 sprites, named Stage_SlowBallR0 to Stage_SlowBallR44.
			object value = field.Name switch
			{
				"MainImageTmp" => null,
				"MainImage1" => Panel("Main1 Image", canvas, 0f),
				"MainImage2" => Panel("Main2 Image", canvas, 2000f),
				"HitNowText" => Add<Text>(field.Name, canvas, "HIT NOW!", false),
				"SweetSpotGroup" => Add<Image>(field.Name, canvas, null, false).gameObject,
				"OnScreenTuner" => Tuner(canvas),
				_ when field.FieldType == typeof(Image) => Add<Image>(field.Name, canvas),
				_ when field.FieldType == typeof(Text) => Add<Text>(field.Name, canvas),
				_ when field.FieldType == typeof(TouchTableNotification) => Add<TouchTableNotification>(field.Name, canvas),
				_ when field.FieldType == typeof(Sprite) => new Sprite { name = field.Name, size = new Vector2(100f, 100f) },
				_ when field.FieldType == typeof(Sprite[]) => Enumerable.Range(0, Frames(field.Name)).Select(frame => new Sprite { name = field.Name + frame }).ToArray(),
				_ => null,
			};
			// Skipping null keeps the field's own initial value instead of overwriting it.
			if (value != null)
			{
				field.SetValue(scene, value);
			}
		}
		// GameSceneUI's Awake reads the two button images' Y positions, so it must not run before
		// they are assigned below; the inactive canvas holds it back.
		GameSceneUI ui = canvas.AddComponent<GameSceneUI>();
		ui.GameScene = scene;
		ui.HitLeftBtnImage = Add<Image>("HitLeftBtn Image", canvas);
		ui.HitRightBtnImage = Add<Image>("HitRightBtn Image", canvas);
		ui.FingerTouch = Add<Image>("FingerTouch Image", canvas, null, false).gameObject;
		ui.TouchBlocker = Add<Image>("TouchBlocker Image", canvas, null, false).gameObject;
		// The end and title texts start inactive. PrintTexts reports them only once ShowEndGroup
		// or Home_TitleAnimation activates them.
		ui.EndGroup = Add<Text>("End Text", canvas, "ALL LEVELS COMPLETE", false).gameObject;
		ui.Title = Add<Text>("Title Text", canvas, "PING PONG", false).gameObject;
		scene.GameSceneUI = ui;
		// Activation wakes GameScene and then GameSceneUI, in the order they were added, and sends
		// each OnEnable before the children are reached.
		canvas.SetActive(true);
		return scene;
	}

	/// <summary>
	/// Enough frames for every key frame GameScene uses on that sequence.
	/// </summary>
	private static int Frames(string sequence)
	{
		// Any sequence not listed gets 8 frames. Example: ManBFastStartBall gets 25, numbered 0 to
		// 24.
		return sequence switch
		{
			"Stage_SlowBallL" => 40,
			"Stage_SlowBallR" => 45,
			"Stage_FastBallL" or "Stage_FastBallR" => 30,
			"ManBFastStartBall" => 25,
			_ => 8,
		};
	}

	private static OnScreenTuner Tuner(GameObject canvas)
	{
		OnScreenTuner tuner = Add<OnScreenTuner>("OnScreenTuner", canvas, null, false);
		Add<Text>("Tuner Text", tuner.gameObject, "TUNER");
		return tuner;
	}

	/// <summary>
	/// Both panels get the same named children. x puts Main1 at 0 and Main2 at 2000, both at y 161.
	/// </summary>
	private static Image Panel(string name, GameObject canvas, float x)
	{
		Image panel = Add<Image>(name, canvas);
		panel.transform.localPosition = new Vector3(x, 161f, 0f);
		GameObject manB = Add<Image>("ManB Image", panel.gameObject).gameObject;
		Add<Text>("ManBName Text", manB);
		Add<Image>("ManBSurprise Image", manB);
		foreach (string mask in new[] { "LeftTouch Mask", "RightTouch Mask", "LeftTouchGround Mask", "RightTouchGround Mask" })
		{
			Add<TouchTableNotification>(mask, panel.gameObject);
		}
		Add<Text>("StageOrder Text", panel.gameObject);
		Add<Image>("ManBWinLose Image", panel.gameObject);
		Add<Text>("Level Text", panel.gameObject, "LEVEL");
		// The dialog starts inactive, so its text stays hidden and unprinted until the dialog is
		// shown.
		GameObject dialog = Add<Image>("DirectionReminderDialog Image", panel.gameObject, null, false).gameObject;
		Add<Text>("DirectionReminder Text", dialog, "FROM THE RIGHT");
		return panel;
	}

	/// <summary>
	/// When active is false, the new object is inactive, so a MonoBehaviour T added to it gets no
	/// Awake until it is activated.
	/// </summary>
	private static T Add<T>(string name, GameObject parent, string text = null, bool active = true) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(active);
		gameObject.transform.parent = parent.transform;
		// TouchTableNotification works through the Image on its own object. That Image is added
		// first and disabled so the mask starts hidden.
		if (typeof(T) == typeof(TouchTableNotification))
		{
			gameObject.AddComponent<Image>().enabled = false;
		}
		T component = gameObject.AddComponent<T>();
		if (component is Text label)
		{
			label.text = text ?? string.Empty;
			// Starting from an empty record makes the label print the first time it is visible
			// with content.
			shownTexts[label] = string.Empty;
		}
		return component;
	}

	/// <summary>
	/// The host's screen: one line for each visible Text whose content changes.
	/// </summary>
	public static void PrintTexts()
	{
		foreach (Text text in shownTexts.Keys.ToList())
		{
			// A disabled Text or one with an inactive ancestor counts as empty. So "LEVEL" hidden
			// and shown again prints again.
			string shown = text.enabled && text.gameObject.activeInHierarchy ? text.text : string.Empty;
			// Blank or unchanged content prints nothing, yet the record is still updated below.
			if (shown != shownTexts[text] && shown != string.Empty)
			{
				// The parent's name tells apart same-named texts, such as Level Text under Main1
				// Image and under Main2 Image. Line breaks become spaces to keep one output line
				// each.
				Engine.Print($"text {text.transform.parent.gameObject.name}/{text.gameObject.name}: {shown.Replace("\n", " ")}");
			}
			shownTexts[text] = shown;
		}
	}
}
