using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the program, driven by the example's own commands, with saved preferences of its own.
public sealed class Play : IDisposable
{
	readonly Program program = new Program();
	readonly string folder = Path.Combine(Path.GetTempPath(), "race-tests", Guid.NewGuid().ToString("N"));
	public string Screen;

	public Play(int seed = 1)
	{
		Directory.CreateDirectory(folder);
		PlayerPrefs.FilePath = Path.Combine(folder, "prefs.txt");
		Engine.Reset();
		AdManager.Requests.Clear();
		UnityEngine.Random.InitState(seed);
		// A new launch of the program: the intro has not been shown yet.
		Menupage.Isstarted = false;
		Screen = program.Start();
	}

	// Runs the commands, one a line, and keeps what they printed.
	public string Do(string commands)
	{
		Screen = string.Concat(commands.Split('\n').Select(l => l.Trim()).Where(l => l != "").Select(program.Command));
		return Screen;
	}

	// Drives on as a player would: throttle held, tilting toward a lane when given one, and the
	// video watched whenever the resume offer shows, until done or the time is up.
	public bool DriveUntil(Func<bool> done, float seconds, Func<float> lane = null)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
		{
			if (UIcontrol.Obj.Resumpageset.activeSelf) Do("UIcontrol watchvideobuttonclicked");
			if (lane != null) Input.acceleration = new Vector3((lane() - Gamecontrol.Obj.transform.position.x) / 6, 0, 0);
			Do("UIcontrol Accelnow\nwait 0.5");
		}
		return done();
	}

	public static GameObject Find(string name) => Engine.Find(name);

	// Leaves a race the way the results page does, so the next run starts clean.
	public void Dispose()
	{
		if (Engine.CurrentScene == "Game" && UIcontrol.Obj) UIcontrol.Obj.Nextbuttonclicked();
		Directory.Delete(folder, true);
	}

	public const string ToModes = "wait 2.6";
	public const string FreeRide = "wait 2.6\nModeselectionpage ShowDayNightmodeselection\nDaynightmodeselection Onewayclicked false\nwait 1.5\nUpgradepage Playbuttonclicked";
	public const string Multiplayer = "wait 2.6\nModeselectionpage Multiplayerbuttonclick\nwait 1.5\nUpgradepage Playbuttonclicked";
	public static string Challenge(int n) => "wait 2.6\nModeselectionpage ShowChallengeselection\nwait 1.5\nMissionselectionpage Challengeclicked " + n + "\nwait 1.5\nUpgradepage Playbuttonclicked";
}
