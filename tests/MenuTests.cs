/*
 * Scripted checks of the main menu. Each test starts a fresh game through the inherited Start,
 * feeds command strings to Run, and asserts on the printed text or on live objects found through
 * Host. Timing rests on wait commands. The splash holds for two seconds, so most tests wait 2.1
 * before touching menu items. Panel state is read from indented show output, so the leading spaces
 * in expected strings are part of each check.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Splash, touch ring, settings, shots gallery and level selection.</summary>
public class MenuTests : Session
{
	/// <summary>
	/// The six ring buttons. When the ring is open, each must be active at a distinct position
	/// about one unit from the origin; when it is closed, all must be inactive.
	/// </summary>
	static readonly string[] _ring = { "Play", "Settings", "Shots", "moregames", "facebook", "Rate Us" };

	[Fact]
	public void SplashLoadsTheMainMenuAfterTwoSeconds()
	{
		string start = Start();
		// The three startup handler calls must appear next to each other and in this order.
		Assert.Contains("AddsHandler.SetSplashPreferences()\nAddsHandler.ScreenNeverSleep()\nAddsHandler.ChacheChartBoost()", start);
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		// At 1.9 seconds the menu scene has not loaded yet, although the splash art is already
		// inactive.
		string early = Run("wait 1.9", "show Splash Art");
		Assert.DoesNotContain("Main Menu", early);
		Assert.Contains("Splash Art inactive", early);
		// Another 0.2 seconds passes the two-second mark. The scene load must be followed directly
		// by an unlocked count of 1, as a fresh start has.
		string menu = Run("wait 0.2", "show Canvas-Dependent-Interface");
		Assert.Contains("Scene loaded: Main Menu\n1UnLocked Levels", menu);
		Assert.DoesNotContain("Exception", start + early + menu);
	}

	[Fact]
	public void CentralCoreOpensAndClosesTheRing()
	{
		Start();
		// Opening the ring and waiting a second ends the thumb hint animation and saves Thumb
		// Pointer=1.
		string opened = Run("wait 2.1", "touch Central Core", "wait 1", "show Thumb Animation", "prefs");
		Assert.Contains("Thumb Animation inactive", opened);
		Assert.Contains("Thumb Pointer=1", opened);
		Vector3[] points = _ring.Select(b => Host.Find(b).transform.position).ToArray();
		Assert.All(_ring, b => Assert.True(Host.Find(b).activeSelf));
		Assert.All(points, p => Assert.InRange(p.magnitude, 0.99f, 1.01f));
		// Positions are compared by their printed text, so two buttons closer than its precision
		// would count as one.
		Assert.Equal(6, points.Select(p => p.ToString()).Distinct().Count());
		// A second touch on the core closes the ring again.
		Run("touch Central Core", "wait 1");
		Assert.All(_ring, b => Assert.False(Host.Find(b).activeSelf));
	}

	[Fact]
	public void RingButtonsSwitchPanelsAndOpenLinks()
	{
		Start();
		// Touching Settings the moment the menu appears leaves the panel closed, while the same
		// touch a second later opens it.
		string closed = Run("wait 2.1", "touch Settings", "show Settings Panel");
		Assert.Contains("Settings Panel inactive", closed);
		string settings = Run("wait 1", "touch Settings", "show Canvas-Dependent-Interface");
		Assert.Contains("  Settings Panel active", settings);
		Assert.Contains("  Main Panel inactive", settings);
		// Each later button is reached by reopening the ring and waiting a second. Opening a panel
		// deactivates the one shown before.
		string shots = Run("touch Central Core", "wait 1", "touch Shots", "show Canvas-Dependent-Interface");
		Assert.Contains("  Shots Panel active", shots);
		Assert.Contains("  Settings Panel inactive", shots);
		string play = Run("touch Central Core", "wait 1", "touch Play", "show Canvas-Dependent-Interface");
		// Play shows an interstitial ad before level selection, and the two ad calls must be
		// adjacent.
		Assert.Contains("AdMediator.showInterstitial()\nAddsHandler.ShowInterstitial()", play);
		Assert.Contains("  Level Selection active", play);
		Assert.Contains("  Shots Panel inactive", play);
		// The three link buttons, each reached by reopening the ring, must open their addresses in
		// the order they were touched.
		string links = Run("touch Central Core", "wait 1", "touch facebook", "touch Central Core", "wait 1", "touch moregames",
		                   "touch Central Core", "wait 1", "touch Rate Us");
		Assert.Contains("OpenURL: https://example.com/facebook\nOpenURL: https://example.com/more-games\nOpenURL: https://example.com/rate-us", links);
		// OnBack on the main camera returns from level selection to the main panel.
		string back = Run("press Main Camera OnBack", "show Canvas-Dependent-Interface");
		Assert.Contains("  Main Panel active", back);
		Assert.Contains("  Level Selection inactive", back);
	}

	[Fact]
	public void QualityAndSoundSettingsAreSavedAndApplied()
	{
		Start();
		Run("wait 2.1");
		// Setting 3 gives quality 5 and reloads the menu exactly once, with the High toggle on and
		// Low off.
		string quality = Run("press User Interface QualitySetup 3", "show Quality Toggles", "prefs");
		Assert.Equal(1, Count(quality, "Scene loaded: Main Menu"));
		Assert.Contains("quality=5", quality);
		Assert.EndsWith("Toggle(isOn=True)", Line(quality, "High"));
		Assert.EndsWith("Toggle(isOn=False)", Line(quality, "Low"));
		// Choosing the setting already in use must not reload the scene.
		Assert.DoesNotContain("Scene loaded", Run("press User Interface QualitySetup 3"));
		// Muting both sounds and then choosing setting 1 gives quality 0, reloads the menu, pauses
		// the listener at volume 0 and shows both sound icons as off.
		string muted = Run("press User Interface OnGameSound", "press User Interface OnGamePlaySound", "press User Interface QualitySetup 1",
		                   "show Settings Options", "prefs");
		Assert.Contains("Scene loaded: Main Menu", muted);
		Assert.Contains("Game Sound=0, Gameplay Sound=0", muted);
		Assert.Contains("quality=0 listener pause=True volume=0", muted);
		Assert.EndsWith("Image(sprite=Sound Off)", Line(muted, "Game Sound"));
		Assert.EndsWith("Image(sprite=Sound Off)", Line(muted, "Gameplay Sound"));
		// Turning game sound back on unpauses the listener, yet volume still reads 0 while
		// gameplay sound stays muted.
		string sound = Run("press User Interface OnGameSound", "show Game Sound", "prefs");
		Assert.Contains("listener pause=False volume=0", sound);
		Assert.EndsWith("Image(sprite=Sound On)", Line(sound, "Game Sound"));
	}

	[Fact]
	public void ShotsGalleryShowsTheSavedShots()
	{
		StartLevel(1);
		TakeShot();
		// One shot is taken in level 1 before returning to the menu. Slot 1 then holds the 800x480
		// image loaded from disk, and slot 2 keeps the placeholder.
		string gallery = Run("press Gamemanager OnMainMenu", "touch Central Core", "wait 1", "touch Shots", "show Shots Panel");
		Assert.EndsWith("RawImage(texture=800x480) | LoadImage", Line(gallery, "Shot 1"));
		Assert.EndsWith("RawImage(texture=Shot Placeholder) | LoadImage", Line(gallery, "Shot 2"));
	}

	[Fact]
	public void LevelSelectionLoadsTheGameplay()
	{
		Start();
		string menu = Run("wait 2.1", "show Level Buttons");
		// A fresh start unlocks level 1 only.
		Assert.EndsWith("Button(interactable=True)", Line(menu, "Level 1"));
		Assert.EndsWith("Button(interactable=False)", Line(menu, "Level 2"));
		// Selecting a level shows the loading panel and saves Level=1 at once, but the gameplay
		// scene loads only after another second.
		string loading = Run("press User Interface OnLevelSelection 1", "show Loading Panel", "prefs");
		Assert.Contains("Loading Panel active", loading);
		Assert.Contains("Level=1", loading);
		Assert.DoesNotContain("Gameplay", loading);
		Assert.Contains("Scene loaded: Gameplay", Run("wait 1"));
	}
}
