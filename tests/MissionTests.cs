/*
 * Scripted gameplay checks for the camera-shot mission of level 1, the two-missile mission of
 * level 2 and the result screen. Each test enters a level through StartLevel, then moves, waits,
 * clicks and presses handlers by command. Range drives both missions: putting the player at z 50
 * brings the targets in, and z 0 takes them out again. The tests read this as the shot cross or
 * the lock crosshairs appearing and vanishing.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Gameplay start, the camera-shot and missile missions, and the result screen.</summary>
public class MissionTests : Session
{
	/// <summary>
	/// Projects a target to screen pixels through the main camera and formats a 100 by 100
	/// rectangle centred on it, in the same text that show prints. A target at screen point (400,
	/// 240) gives x:350.00, y:190.00.
	/// </summary>
	static string Inset(string target)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Host.Find(target).transform.position);
		return string.Format("pixelInset=(x:{0:F2}, y:{1:F2}, width:100.00, height:100.00)", p.x - 50, p.y - 50);
	}

	[Fact]
	public void GameplayStartSpawnsTheLevelAndPicksTheMission()
	{
		// Level 1 runs the locater with multitargeting disabled, plays the tutorial trigger and
		// saves Mission Type 0 with the tutorial flag set.
		string first = StartLevel(1) + Run("show Level 1(Clone)", "show Enemy Survillance", "show Enemy Multi-Targeting System", "show Trigger Cube", "prefs");
		Assert.Contains("Target A active", first);
		Assert.EndsWith("| Enemy_Locater", Line(first, "Enemy Survillance"));
		Assert.EndsWith("| Multitargeting(disabled)", Line(first, "Enemy Multi-Targeting System"));
		Assert.Contains("Toutorial Trigger(playing", first);
		Assert.Contains("Mission Type=0, Toutorial=1", first);
		// Restart and then Next move to level 2. That level shows Target B, swaps the locater for
		// multitargeting and leaves the tutorial stopped.
		string next = Run("press Gamemanager OnRestart", "press Gamemanager OnNext", "show Level 2(Clone)", "show Enemy Survillance",
		                  "show Enemy Multi-Targeting System", "show Trigger Cube");
		Assert.Contains("Target B active", next);
		Assert.EndsWith("| Enemy_Locater(disabled)", Line(next, "Enemy Survillance"));
		Assert.EndsWith("| Multitargeting", Line(next, "Enemy Multi-Targeting System"));
		Assert.Contains("Toutorial Trigger(stopped", next);
	}

	[Fact]
	public void CameraShotMissionCapturesTheTargetInRange()
	{
		StartLevel(1);
		// Right after the level starts the player is out of range, so no shot cross exists.
		Run("wait 0.1");
		Assert.Null(Host.Find("Camera Shot Cross(Clone)"));
		string near = Run("move Player 0 1 50", "wait 0.1", "show Camera Shot Cross(Clone)");
		Assert.Contains(Inset("Target A"), near);
		Run("move Player 0 1 0", "wait 0.1");
		Assert.Null(Host.Find("Camera Shot Cross(Clone)"));
		// Clicking the target and then its cross must capture exactly one 1.png in persistent
		// storage. During the capture the main camera gains grayscale and noise effects, and two
		// cameras report a culling mask of 0.
		string shot = TakeShot() + Run("click Camera Shot Cross(Clone)", "show Main Camera", "show Shot Camera", "show Map-Camera");
		Assert.Equal(1, Count(shot, "CaptureScreenshot: " + Persistent("1.png")));
		Assert.True(File.Exists(Persistent("1.png")));
		Assert.EndsWith("| Grayscale | NoiseAndGrain", Line(shot, "Main Camera"));
		Assert.Equal(2, Count(shot, "cullingMask=0,"));
		// After 0.2 seconds the effects are off and the masks 256 and 512 (layer bits 8 and 9)
		// return. The win is reported only after a further second.
		string restored = Run("wait 0.2", "show Main Camera", "show Shot Camera", "show Map-Camera");
		Assert.EndsWith("| Grayscale(disabled) | NoiseAndGrain(disabled)", Line(restored, "Main Camera"));
		Assert.Contains("cullingMask=256,", restored);
		Assert.Contains("cullingMask=512,", restored);
		Assert.DoesNotContain("Game Win", restored);
		Assert.Contains("AddsHandler.AnalyticsCalls(Game Win1)", Run("wait 1"));
	}

	[Fact]
	public void MissilesDestroyBothTargetsForTheWin()
	{
		StartLevel(2);
		// Coming in range plays the lock sound once and places one crosshair on each target, in
		// target order.
		string locked = Run("move Player 0 1 50", "wait 0.1", "show Enemy Multi-Targeting System");
		Assert.Contains("oneShot=Lock)", locked);
		Assert.Equal(new[] { Inset("Target A"), Inset("Target B") }, Host.FindAll("Cross Hair(Clone)").Select(c => "pixelInset=" + c.GetComponent<GUITexture>().pixelInset));
		// Leaving range plays the unlock sound and removes every crosshair.
		string lost = Run("move Player 0 1 0", "wait 0.1", "show Enemy Multi-Targeting System");
		Assert.Contains("oneShot=Unlock)", lost);
		Assert.Empty(Host.FindAll("Cross Hair(Clone)"));
		// After locking again, selecting Target A and firing spawns Missile#1 with a rigidbody,
		// and the ammo image drops to one.
		string fired = Run("move Player 0 1 50", "wait 0.1", "click Target A", "press Gamemanager _fireMissile", "show Missiles", "show Missile#1");
		Assert.Contains("RawImage(texture=One Missile)", fired);
		Assert.Contains("| Rigidbody(", Line(fired, "Missile#1"));
		// Within two seconds the missile has hit. It is gone, time runs at 0.3, the destruction
		// camera shows, debris starts with zero x velocity and only Target B keeps a crosshair.
		string hit = Run("wait 2", "prefs", "show Target A");
		Assert.Null(Host.Find("Missile#1"));
		Assert.Contains("timeScale=0.3", hit);
		Assert.Contains("Destruction Camera active", hit);
		Assert.Contains("velocity=(0.00, ", Line(hit, "Debris 1"));
		Assert.Single(Host.FindAll("Cross Hair(Clone)"));
		// Six seconds later time is back to 1 and the main camera fills the screen again.
		string viewed = Run("wait 6", "prefs", "show Target A", "show Main Camera");
		Assert.Contains("timeScale=1", viewed);
		Assert.Contains("Destruction Camera inactive", viewed);
		Assert.Contains("rect=(x:0.00, y:0.00, width:1.00, height:1.00)", viewed);
		// The second missile destroys Target B, reports the level 2 win and raises the unlock
		// count to 3.
		string win = Run("click Target B", "press Gamemanager _fireMissile", "show Missiles", "wait 8", "prefs", "show Win");
		Assert.Contains("RawImage(texture=No Missile)", win);
		Assert.Contains("AddsHandler.AnalyticsCalls(Game Win2)", win);
		Assert.Contains("Unlock Levels=3", win);
		Assert.Contains("Win active", win);
	}

	[Fact]
	public void FiringNeedsALockAndStopsAfterTwoMissiles()
	{
		StartLevel(2);
		// Without a lock, firing spends no ammo and spawns no missile.
		string unlocked = Run("press Gamemanager _fireMissile", "show Missiles", "show Missile#1");
		Assert.Contains("RawImage(texture=Two Missiles)", unlocked);
		Assert.DoesNotContain("Rigidbody", unlocked);
		// Three presses with a lock empty the ammo, and the third press throws nothing.
		string third = Run("move Player 0 1 50", "wait 0.1", "click Target A", "press Gamemanager _fireMissile", "press Gamemanager _fireMissile",
		                   "press Gamemanager _fireMissile", "show Missiles");
		Assert.Contains("RawImage(texture=No Missile)", third);
		Assert.DoesNotContain("Exception", third);
		// Both missiles went to Target A, so moving the player to (-10, 1, 100) and waiting ends
		// in a loss. Exactly one leftover count is printed, and no win.
		string both = Run("wait 2", "move Player -10 1 100", "wait 12", "show Result Content");
		Assert.Equal(1, Count(both, "Left over Targets="));
		Assert.DoesNotContain("Game Win", both);
		Assert.DoesNotContain("Exception", both);
		Assert.Contains("Lose active", both);
	}

	[Fact]
	public void GuidedMissileHitsAMovingTarget()
	{
		StartLevel(2);
		Run("move Player 0 1 50", "wait 0.1", "click Target A", "press Gamemanager _fireMissile");
		// Target A moves 0.1 units per frame of about 1/60 second, from x -9.9 to 5.0 over 150
		// steps, or about 2.5 seconds. The guided missile must still reach it.
		for (int i = 1; i <= 150; i++)
			Run("move Target A " + (-10 + i * 0.1f).ToString(CultureInfo.InvariantCulture) + " 2 100", "wait 0.0167");
		Assert.Contains("Destruction Camera active", Run("show Target A"));
	}

	[Fact]
	public void WinShowsOneResultAndUnlocksTheNextLevel()
	{
		StartLevel(1);
		// Taking the shot leads, within 1.5 seconds, to a single Win result with the player and
		// the main camera deactivated and Unlock Levels=2.
		string result = TakeShot() + Run("wait 1.5", "show DestructionsObjects", "show Player", "show Main Camera", "prefs");
		Assert.DoesNotContain("Exception", result);
		Assert.Contains("  Result Panel active", result);
		Assert.Contains("      Win active", result);
		Assert.Contains("        Mission active", result);
		Assert.Contains("      Lose inactive", result);
		Assert.Contains("Player inactive", result);
		Assert.Contains("Main Camera inactive", result);
		Assert.Contains("Unlock Levels=2", result);
		// After another 0.3 seconds the result panel shows the 800x480 shot.
		Assert.Contains("RawImage(texture=800x480)", Line(Run("wait 0.3", "show Result Panel"), "Result Panel"));
		// Evaluating status 1 again must neither turn the result into a loss nor throw.
		string again = Run("press Gamemanager GameStatusEvaluater 1", "show Result Content");
		Assert.Contains("Lose inactive", again);
		Assert.DoesNotContain("Exception", again);
		// Back in the menu, level 2 is now playable and level 3 still locked.
		string menu = Run("press Gamemanager OnMainMenu", "show Level Buttons");
		Assert.EndsWith("Button(interactable=True)", Line(menu, "Level 2"));
		Assert.EndsWith("Button(interactable=False)", Line(menu, "Level 3"));
	}

	[Fact]
	public void LevelTenResultHidesNext()
	{
		StartLevel(10);
		// On level 10 the result hides the Next button, here after a loss.
		string result = Run("move Player -10 1 100", "wait 1.2", "show Result Panel");
		Assert.Contains("Lose active", result);
		Assert.Contains("Next inactive", result);
	}
}
