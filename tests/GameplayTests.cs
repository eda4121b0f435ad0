/*
 * Each test starts level 1, drives it through Run with command strings (move, wait, press, tilt,
 * show, prefs) and checks the text that comes back. Object lines follow the form Host.Describe
 * builds: two spaces of indent for each level below the shown object, the name, active or
 * inactive, and the components after " | ". Several expected times include the extra frame that a
 * press runs after its call.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Crash, pause menu, tilt recalibration, the debug capture and the map pointer.</summary>
public class GameplayTests : Session
{
	[Fact]
	public void CrashBreaksTheDroneAndLosesTheLevel()
	{
		StartLevel(1);
		Assert.Contains("Player active", Run("wait 0.5", "show Player"));
		string crash = Run("move Player -10 1 100", "wait 0.1", "show Player", "show Rubble");
		Assert.Contains("Player inactive", crash);
		// EndsWith also requires the ParticleSystem to be the last component on the Explosion
		// line.
		Assert.EndsWith("| ParticleSystem(isPlaying=True)", Line(crash, "Explosion"));
		Assert.Contains("MeshRenderer(material=RGBA(0.0, 0.0, 0.0, 1.0))", Line(crash, "Piece 1"));
		Assert.Contains("isKinematic=False, useGravity=True", Line(crash, "Rubble"));
		// Searching only after "Rubble active" and requiring a two-space indent places Drone Body
		// as a direct child of Rubble.
		Assert.Contains("  Drone Body active", crash.Substring(crash.IndexOf("Rubble active")));
		Assert.Contains("Lose inactive", Run("wait 0.8", "show Result Content"));
		string lost = Run("wait 0.2", "show DestructionsObjects", "prefs");
		// Six spaces put Lose three levels below DestructionsObjects.
		Assert.Contains("      Lose active", lost);
		Assert.Contains("  Result Background active", lost);
		Assert.DoesNotContain("Unlock Levels", lost);
	}

	[Fact]
	public void PauseMenuStopsTimeAndItsButtonsWork()
	{
		StartLevel(1);
		string paused = Run("press Gamemanager OnPause Pause Dialog", "wait 0.8", "show Dialogs", "prefs");
		Assert.Contains("timeScale=0 quality=0 listener pause=True", paused);
		Assert.Contains("Dialog Background active", paused);
		// 0.82 fits the 0.8 s wait plus one 1/60 s frame run by the press.
		Assert.Contains("Pause Dialog(playing, time 0.82, normalized 1.63)", paused);
		string resumed = Run("press Gamemanager OnResume Pause Dialog", "show Dialogs", "prefs");
		Assert.Contains("timeScale=1 quality=0 listener pause=False", resumed);
		Assert.Contains("Pause Dialog inactive", resumed);
		Host.Find("Pause Dialog").GetComponent<AnimationPlayer>()._animationType = AnimationPlayer.AnimationType.Loop;
		// Looping wraps the same playback back by one whole cycle, so normalized 1.63 becomes
		// 0.63.
		Assert.Contains("Pause Dialog(playing, time 0.32, normalized 0.63)", Run("press Gamemanager OnPause Pause Dialog", "wait 0.8", "show Pause Dialog"));
		Host.Find("Pause Dialog").GetComponent<AnimationPlayer>()._animationDirection = AnimationPlayer.AnimationDirection.Reverse;
		// Reversed, the same playback leaves normalized 1 - 0.63 = 0.37.
		Assert.Contains("Pause Dialog(playing, time 0.18, normalized 0.37)", Run("press Gamemanager OnResume Pause Dialog", "press Gamemanager OnPause Pause Dialog", "wait 0.8", "show Pause Dialog"));
		string restart = Run("press Gamemanager OnRestart", "prefs");
		Assert.Contains("Scene loaded: Gameplay", restart);
		Assert.Contains("timeScale=1", restart);
		string menu = Run("press Gamemanager OnPause Pause Dialog", "press Gamemanager OnMainMenu", "prefs");
		Assert.Contains("Scene loaded: Main Menu", menu);
		Assert.Contains("timeScale=1", menu);
		string next = Run("press User Interface OnLevelSelection 1", "wait 1.1", "press Gamemanager OnNext", "prefs");
		// The substring makes the check pass only if the Gameplay load is logged after "Level Next
		// Started::2".
		Assert.Contains("Scene loaded: Gameplay", next.Substring(next.IndexOf("Level Next Started::2")));
		Assert.Contains("Level=2, Mission Type=1", next);
	}

	[Fact]
	public void RecalibrationTakesTheCurrentTiltAsNeutral()
	{
		StartLevel(1);
		string tilt = Run("tilt 0 -0.6 -0.8", "press Gamemanager reset_PositionAngle Tilt Control", "show Tilt Control");
		// 53.13 degrees matches atan(0.8 / 0.6), the angle of the tilt's y and z parts of -0.6 and
		// -0.8.
		Assert.Contains("TiltInput(centreAngleOffset=53.13)", tilt);
	}

	[Fact]
	public void CaptureShotWritesAGreyscaleCaptureAndRestoresTheCamera()
	{
		StartLevel(1);
		string capture = Run("press Shot Camera Capture_Shot", "show Main Camera", "show Shot Camera");
		Assert.True(File.Exists(Persistent("CameraShots.png")));
		// The newline after the path shows that the path ends the "CaptureScreenshot: " line.
		Assert.Contains(Persistent("CameraShots.png") + "\n", capture);
		Assert.EndsWith("| Grayscale | NoiseAndGrain", Line(capture, "Main Camera"));
		Assert.Contains("cullingMask=0,", capture);
		string restored = Run("wait 0.1", "show Main Camera", "show Shot Camera");
		Assert.EndsWith("| Grayscale(disabled) | NoiseAndGrain(disabled)", Line(restored, "Main Camera"));
		Assert.Contains("cullingMask=256,", restored);
	}

	[Fact]
	public void MapPointerFollowsThePlayerAtItsHeight()
	{
		StartLevel(1);
		// A 0.02 s wait is one fixed step of 0.02 s. The pointer keeps the player's x of 5 and z
		// of 20 but has its own height of 360.07.
		Assert.Contains("Map Pointer active (5.00, 360.07, 20.00)", Run("move Player 5 1 20", "wait 0.02", "show Map Pointer"));
	}
}
