using System;
using System.Linq;
using UnityEngine;

// The host's frame loop: starts the analytics stand-in, opens the scene, then runs frames of 1/60 s
// of game time, calling each "<seconds> <method>" line of stdin on GameScene when its time comes.
string dataFolder = "save";
for (int i = 0; i + 1 < args.Length; i++)
{
	if (args[i] == "--data")
	{
		dataFolder = args[i + 1];
	}
	else if (args[i] == "--seed")
	{
		UnityEngine.Random.InitState(int.Parse(args[i + 1]));
	}
}

int port = AnalyticsStandIn.FreePort();
new AnalyticsStandIn(port, dataFolder, Engine.Print);

var taps = Console.In.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
	.Where(line => !line.StartsWith('#'))
	.Select(line => line.Split(' ', 2))
	.Select(tap => (Time: float.Parse(tap[0], System.Globalization.CultureInfo.InvariantCulture), Method: tap[1]))
	.OrderBy(tap => tap.Time)
	.ToList();

GameScene scene = Host.Open(dataFolder, $"http://127.0.0.1:{port}/");
Engine.Print($"scene open at stage {scene.CurStageOrder}");
Host.PrintTexts();
float end = (taps.Count == 0 ? 0f : taps.Max(tap => tap.Time)) + 10f;
int next = 0;
while (Time.time < end)
{
	for (; next < taps.Count && taps[next].Time <= Time.time; next++)
	{
		Engine.Print("tap " + taps[next].Method);
		typeof(GameScene).GetMethod(taps[next].Method).Invoke(scene, null);
	}
	Engine.Step(1f / 60f);
	Host.PrintTexts();
}
