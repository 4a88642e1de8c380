// Plays the game through the example's calls, as a user would: start, tap, drag, key, wait, show.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// Every test starts from the engine's reset hook and a fixed seed, at the Home scene.
	public static void Begin(int seed = 7)
	{
		UnityEngine.Random.InitState(seed);
		Program.Start();
	}

	public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Command));

	// Enters level n from the picker, with it unlocked.
	public static void Level(int n)
	{
		if (n > CacheGame.GetMaxLevel())
			CacheGame.SetMaxLevel(n);
		Do("tap ButtonPlay", "tap Level" + n);
	}

	public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

	public static string Text(string name)
	{
		var go = Find(name);
		return go?.GetComponent<UILabel>()?.text ?? go?.GetComponent<tk2dTextMesh>()?.text;
	}

	public static string SpriteName(string name) => Find(name)?.GetComponent<UISprite>().spriteName;

	public static GameObject[] Tagged(string tag) => Engine.Objects.Where(o => o.tag == tag).ToArray();

	public static Transform Ship => Tagged("Player").FirstOrDefault()?.transform;

	// Drags the ship to world (x, y), pressing where it is drawn (100 pixels a unit from the centre).
	public static void MoveShipTo(float x, float y = -3.9f)
	{
		Vector3 p = Ship.position;
		Do(FormattableString.Invariant($"drag ReloadPlayer {270 + 100 * p.x} {480 + 100 * p.y} {270 + 100 * x} {480 + 100 * y}"));
	}

	// Plays level n (one enemy past level 1) from under its formation point until the win popup
	// shows, before its Start has run.
	public static void PlayToWin(int n)
	{
		Level(n);
		Do("wait 1");
		MoveShipTo(-2.25f);
		Assert.True(WaitUntil(() => Find("PopupGameWin") != null, 30));
	}

	// ... and on until its buttons open.
	public static void WinLevel(int n)
	{
		PlayToWin(n);
		Assert.True(WaitUntil(() => Find("ButtonNext").GetComponent<BoxCollider>().enabled, 10));
	}

	// Runs frames until the condition holds; false if it did not within the time.
	public static bool WaitUntil(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			if (condition())
				return true;
			Engine.Frame();
		}
		return condition();
	}
}
