/*
 * Drives the pause menu through Program, the same way the console example does: each test feeds
 * input lines to Program.Step and then reads the results. The constructor gives every test a fresh
 * start: an empty prefs file, captured console output, the default screen size and a newly loaded
 * scene. Shown reads what the last frame drew, Count reads what has been printed so far, and
 * PlayerPrefs reads what was saved to the file.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The jobs of the pause menu, run through the example's scene and frames. The engine's state is static,
// as Unity's is, so the tests stay in this one class, which xunit runs one test at a time.
public class pauseMenuTests
{
	private StringWriter output = new StringWriter();

	public pauseMenuTests()
	{
		// Removing the file sets every pref back to 0, since GetInt gives the default for a
		// missing key.
		File.Delete("PlayerPrefs.txt");
		Console.SetOut(output);
		// Screen is static and MenusScaleWithTheScreenWidth changes it, so the size is reset here.
		Screen.width = 960;
		Screen.height = 640;
		Program.Load();
	}

	private static string Shown()
	{
		return string.Join("\n", GUI.drawn);
	}

	private static void Steps(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Step(line);
		}
	}

	private int Count(string text)
	{
		// Splitting on the text gives one more piece than there are matches, so "a x a" split on
		// "a" gives 3 pieces, 2 matches.
		return output.ToString().Split(text).Length - 1;
	}

	[Fact]
	public void PauseKeyOpensTheMenuOnceAndClosesIt()
	{
		// No player car in the scene yet: the pause key works all the same.
		Program.player.gameObject.tag = "Untagged";
		Program.Step("esc");
		Assert.True(Program.menu.IsActive());
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[main menu]", Shown());
		Assert.Contains("[restart]", Shown());
		Assert.Contains("[resume]", Shown());
		// One more paused frame still counts a single banner request, so the menu does not ask
		// again on every frame.
		Program.Step("");
		Assert.Equal(1, Count("ads: show banner"));
		Program.Step("esc");
		Assert.False(Program.menu.IsActive());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("", Shown());
	}

	[Fact]
	public void BackgroundingOpensTheMenuButNotOverTheRaceOverScreen()
	{
		Program.Step("background");
		Assert.True(Program.menu.IsActive());
		// Escape closes the menu, then three finishes move the lap from 1 to 4 and end the race.
		Steps("esc", "finish", "finish", "finish");
		Program.menu.OnApplicationPause(true);
		Assert.False(Program.menu.IsActive());
	}

	[Fact]
	public void MainMenuLoadsLevelZero()
	{
		// At 960 wide the main menu button covers the point 240,400.
		Steps("esc", "click 240 400");
		Assert.False(Program.Step(""));
		Assert.Equal(0, Application.levelToLoad);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Count("ads: hide"));
	}

	[Fact]
	public void RestartClearsGoStaticAndLoadsTheLevelAgain()
	{
		staticscript.goStatic = true;
		pauseMenu menu = Program.menu;
		// Loading level 1 again rebuilds the scene, so Program.menu becomes a new object.
		Steps("esc", "click 450 400", "");
		Assert.False(staticscript.goStatic);
		Assert.NotSame(menu, Program.menu);
	}

	[Fact]
	public void ResumeClosesTheMenuAndTheNextPauseAsksForTheAdAgain()
	{
		Steps("esc", "click 680 400", "");
		Assert.False(Program.menu.IsActive());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Count("ads: hide"));
		Program.Step("esc");
		Assert.Equal(2, Count("ads: show banner"));
	}

	[Fact]
	public void ControlsScreenSetsSteerAndSavesIt()
	{
		// 450,536 opens the controls screen, and 410,195 moves the slider to 6.
		Steps("esc", "click 450 536", "click 410 195");
		Assert.Equal(6, pauseMenu.steer);
		Assert.Contains("slider 6 at", Shown());
		Assert.Equal(0f, Time.timeScale);
		Steps("click 410 275", "");
		Assert.Equal("", Shown());
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(6, PlayerPrefs.GetInt("pauseMenusteer"));
		Steps("esc", "click 450 536", "click 310 195", "click 410 315", "");
		Assert.True(Program.menu.IsActive());
		Assert.Equal(0, PlayerPrefs.GetInt("pauseMenusteer"));
	}

	[Fact]
	public void FinishingTheLastLapShowsTheRaceResult()
	{
		PlayerPrefs.SetInt("Bike unlock count", 4);
		PlayerPrefs.SetInt("Bike unlock XP 4", 2000);
		// Load runs Awake again, after the prefs above have been set.
		Program.Load();
		Steps("checkpoint", "checkpoint", "finish", "finish");
		Assert.False(Program.menu.IsGameOver());
		Program.Step("finish");
		Assert.True(Program.menu.IsGameOver());
		// The finish sound is printed right before the banner request.
		Assert.Contains("sound: finish sound" + Environment.NewLine + "ads: show banner", output.ToString());
		string shown = Shown();
		Assert.Contains("Race Finished", shown);
		// Two checkpoints at 100 each make 200, and first place adds 2000.
		// LeavingTheRaceOverScreenRecordsTheHighScore gets the same 2200 without the bike prefs.
		Assert.Contains("SCORE  2200", shown);
		Assert.Contains("HIGH SCORE  0", shown);
		Assert.Contains("YOU GOT A HIGH SCORE!", shown);
		Assert.Contains("YOU UNLOCKED A NEW BIKE!", shown);
		Assert.Contains("YOU UNLOCKED A NEW LEVEL!", shown);
		Assert.Contains("[main menu]", shown);
		Assert.Equal(2200, PlayerPrefs.GetInt("Player XP"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level unlock"));
		// A win with Level unlock already at 5 leaves it at 5, so it is never lowered.
		PlayerPrefs.SetInt("Level unlock", 5);
		Program.Load();
		Steps("finish", "finish", "finish");
		Assert.Equal(5, PlayerPrefs.GetInt("Level unlock"));
	}

	[Fact]
	public void SecondPlaceGetsSecondPlacePointsAndUnlocksNoLevel()
	{
		// The rival finishes first, so the player's 1100 is one checkpoint (100) plus 1000 for
		// second place.
		Steps("rival checkpoint", "rival checkpoint", "rival finish", "rival finish", "rival finish", "checkpoint", "finish", "finish", "finish");
		Assert.Contains("SCORE  1100", Shown());
		Assert.DoesNotContain("NEW LEVEL", Shown());
		Assert.Equal(0, PlayerPrefs.GetInt("Level unlock"));
	}

	[Fact]
	public void LeavingTheRaceOverScreenRecordsTheHighScore()
	{
		Steps("checkpoint", "checkpoint", "finish", "finish", "finish", "click 450 400");
		Assert.Equal(2200, PlayerPrefs.GetInt("Player Score"));
		Program.Load();
		Steps("checkpoint", "finish", "finish", "finish");
		Assert.Contains("HIGH SCORE  2200", Shown());
		Assert.DoesNotContain("YOU GOT A HIGH SCORE!", Shown());
		// 2200 from the first race plus 2100 (one checkpoint plus first place) from the second.
		Assert.Equal(4300, PlayerPrefs.GetInt("Player XP"));
	}

	[Fact]
	public void DeathEndsTheGameAfterDeathTimeOfRunningTime()
	{
		PlayerPrefs.SetInt("Player XP", 50);
		Program.Load();
		// The 300 frames at time scale 0 add no time, because deltaTime is then 0. Game over
		// therefore waits for the final 60 running frames.
		Steps("checkpoint", "crash", "frames 200", "esc", "frames 300", "esc");
		Assert.False(Program.menu.IsGameOver());
		Program.Step("frames 60");
		Assert.True(Program.menu.IsGameOver());
		Assert.Contains("ads: show full screen ad", output.ToString());
		string shown = Shown();
		Assert.Contains("GAME OVER", shown);
		Assert.Contains("SCORE  100", shown);
		Assert.Contains("HIGH SCORE  0", shown);
		// 50 XP from before plus the score of 100.
		Assert.Contains("EXPERIENCE  150", shown);
		Assert.Equal(150, PlayerPrefs.GetInt("Player XP"));
		Assert.Contains("[main menu]", shown);
		Assert.Contains("[restart]", shown);
	}

	[Fact]
	public void MenusScaleWithTheScreenWidth()
	{
		Screen.width = 1920;
		Screen.height = 1280;
		Program.Load();
		// With the scale doubled, 240,400 misses the button, which now covers 480,800.
		Steps("esc", "click 240 400");
		Assert.True(Program.Step(""));
		Program.Step("click 480 800");
		Assert.False(Program.Step(""));
	}

	[Fact]
	public void RankingPutsMoreLapsAheadThenMoreCheckpoints()
	{
		// One extra lap puts the rival ahead of two checkpoints. Once the laps are level, the
		// checkpoints decide.
		Steps("checkpoint", "checkpoint", "rival finish");
		Assert.Equal(1, Program.rival.posi);
		Assert.Equal(2, Program.player.posi);
		Program.Step("finish");
		Assert.Equal(1, Program.player.posi);
		Assert.Equal(2, Program.rival.posi);
	}
}
