using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Opens the host's scene in a fresh save folder and plays it frame by frame, pressing the buttons
/// as a player would.
/// </summary>
public class Play
{
	public readonly string Folder = Directory.CreateTempSubdirectory("game").FullName;
	public GameScene Scene;

	public Play(Action<GameDb> saved = null, string analyticsUrl = null)
	{
		if (saved != null)
		{
			GameDb gameDb = new GameDb();
			saved(gameDb);
			File.WriteAllText(Path.Combine(Folder, "GameDb.json"), JsonUtility.ToJson(gameDb));
		}
		Reopen(analyticsUrl);
	}

	public GameDb GameDb => TechMgr.Datastore.GameDb;
	public GameDb SavedGameDb => JsonUtility.FromJson<GameDb>(File.ReadAllText(Path.Combine(Folder, "GameDb.json")));

	public void Reopen(string analyticsUrl = null)
	{
		Scene = Host.Open(Folder, analyticsUrl);
	}

	public bool RunUntil(Func<bool> done, float seconds = 30f)
	{
		for (float end = Time.time + seconds; !done(); Engine.Step(1f / 60f))
		{
			if (Time.time >= end)
			{
				return false;
			}
		}
		return true;
	}

	public void Run(float seconds)
	{
		RunUntil(() => false, seconds);
	}

	/// <summary>
	/// Returns every ball on its side as soon as it can be hit, until done.
	/// </summary>
	public bool ReturnBallsUntil(Func<bool> done, float seconds = 60f)
	{
		return RunUntil(() =>
		{
			if (Scene.IsAbleToHitBack && !Scene.IsSwing && !Scene.IsHitBack)
			{
				if (Scene.IsBallFromLeft)
				{
					Scene.GoLeft();
				}
				else
				{
					Scene.GoRight();
				}
			}
			return done();
		}, seconds);
	}

	/// <summary>
	/// Starts the stage and lets the serve go by, pressing the button named, if any, before the
	/// ball can be hit. Runs until the reason for the miss is shown.
	/// </summary>
	public void LoseServe(string press = null)
	{
		Scene.OnClick();
		Run(0.9f);
		if (press != null)
		{
			typeof(GameScene).GetMethod(press).Invoke(Scene, null);
		}
		Assert.True(RunUntil(() => Scene.MissNotificationText.enabled && Scene.MissNotificationText.text == "missed!"));
		Assert.True(RunUntil(() => Scene.MissNotificationText.text != "missed!"));
	}
}
