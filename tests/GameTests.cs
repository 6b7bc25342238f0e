using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameTests
{
	[Fact]
	public void StartSetsUpAdsArtBikeAndCamera()
	{
		string output = Play.Game("screen");
		Assert.Contains("[ad] AdMob CreateBanner BANNER\n[ad] AdMob RequestAd", output);
		Assert.Contains("[ad] Chartboost init", output);
		Assert.Contains("texture SpeedMeter at 38,468 200x200", output);
		Assert.Contains("camera at (0.0, 5.0, -10.0) looking at (0.0, 0.0, 0.0)", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void HudShowsScoreButtonsBoostPanelAndSpeedometer()
	{
		string screen = Play.Game("speed 100; screen");
		Assert.Contains("label \"0\" at 88,94", screen);
		// Taps in other tests rely on these rectangles: 1190,71 falls inside the Pause button (x
		// 1126 to 1254, y 7 to 135), and 269,71 falls inside the Camera button (x 205 to 333).
		Assert.Contains("button Pause at 1126,7 128x128", screen);
		Assert.Contains("button Camera at 205,7 128x128", screen);
		Assert.Contains("label \"0x\" at 1075,611", screen);
		Assert.Contains("texture Boost at 1075,483", screen);
		Assert.Equal(6, Regex.Matches(screen, "texture BoostDot at").Count);
		Assert.Contains("texture Needle at 132,493 12x80 turned -62", screen);
	}

	[Fact]
	public void BoostHeldDrainsABarAndReleaseClearsIt()
	{
		// The touch command takes GUI coordinates with the origin at the top left, so the host
		// stores y as 720 − 550 = 170 in Input.touches. It keeps the touch Stationary every frame
		// until release ends it.
		string[] screens = Play.Screens(Play.Game("coin 4; touch 1100 550; screen; wait 2; screen; release; screen"));
		Assert.Contains("texture BoostSelected", screens[0]);
		Assert.Contains("label \"1x\"", screens[0]);
		Assert.Contains("texture BoostDot1 ", screens[0]);
		Assert.Contains("texture BoostSelected", screens[1]);
		Assert.Contains("label \"0x\"", screens[1]);
		Assert.DoesNotContain("texture BoostDot1 ", screens[1]);
		Assert.Contains("texture Boost at", screens[2]);
	}

	[Fact]
	public void BoostBarsFollowDollarsAndDrainPastSix()
	{
		string coins = "coin 3; coin 2; coin 3; screen" + string.Concat(new string[6].Select(_ => "; coin 4"));
		// Holding the touch for 1.7 s drains one bar, just as the 2 s hold in the previous test
		// drains the only one.
		string[] screens = Play.Screens(Play.Game("touch 600 300; screen; release; " + coins + "; screen; touch 1100 550; wait 1.7; screen"));
		// A touch outside the panel does not boost.
		Assert.Contains("texture Boost at", screens[0]);
		// 3 and 2 dollars earn a bar and drop the dollar over; 3 more earn none.
		Assert.Contains("label \"1x\"", screens[1]);
		Assert.Contains("texture BoostDot1 ", screens[1]);
		Assert.DoesNotContain("texture BoostDot2 ", screens[1]);
		// The seventh bar reads 2x and wraps the dots; a drain then lights all six again.
		Assert.Contains("label \"2x\"", screens[2]);
		Assert.Equal(6, Regex.Matches(screens[2], "texture BoostDot at").Count);
		Assert.Contains("label \"1x\"", screens[3]);
		Assert.Contains("texture BoostDot6 ", screens[3]);
	}

	[Fact]
	public void CoinPopupRisesAndFades()
	{
		// 640,360 is the centre of the 1280x720 screen. After 15 frames the popup has risen, but
		// not above y 217. After 33 frames it is gone, and the HUD score counts the pickup as one
		// point.
		string[] screens = Play.Screens(Play.Game("coin 3; screen; wait 0.5; screen; wait 0.6; screen"));
		Assert.Contains("label \"+3$\" at 640,360", screens[0]);
		Match risen = Regex.Match(screens[1], "label \"\\+3\\$\" at 640,(\\d+)");
		Assert.InRange(int.Parse(risen.Groups[1].Value), 217, 359);
		Assert.DoesNotContain("+3$", screens[2]);
		Assert.Contains("label \"1\" at 88,94", screens[2]);
	}

	[Fact]
	public void BonusesArePaidAtExactScores()
	{
		string coins = string.Concat(new string[100].Select(_ => "coin 1; wait 1.1; "));
		string screen = Play.Game("offline; " + coins + Play.Rest + "; screen");
		// 100 coins and the bonuses at 20, 30, 50, 70 and 100, once each.
		Assert.Contains("label \"215\" at 640,226", screen);
		Assert.Contains("label \"100\" at 698,283", screen);
	}

	[Fact]
	public void CameraSwitchesViewsButNotAfterCrash()
	{
		// Each piece from Play.Screens starts with the camera position of the screen before it. So
		// screens[1] holds the first screen's close view, at height 3.5 and distance -0.5 and
		// looking 50 ahead. A second tap returns to the chase view, and after a crash the tap
		// leaves the view as it is.
		string[] screens = Play.Screens(Play.Game("tap 269 71; wait 0.1; screen; tap 269 71; wait 0.1; screen; crash; tap 269 71; wait 0.1; screen"));
		Assert.StartsWith(" (0.0, 3.5, 0.5) looking at (0.0, 0.0, 50.0)", screens[1]);
		Assert.StartsWith(" (0.0, 5.0, -10.0) looking at (0.0, 0.0, 0.0)", screens[2]);
		Assert.StartsWith(" (0.0, 5.0, -10.0) looking at (0.0, 0.0, 0.0)", screens[3]);
		// The same tap on HarleyVRodRed gives a different close view, at (0, 3.2, 0.1).
		Assert.Contains("camera at (0.0, 3.2, 0.1) looking at (0.0, 0.0, 50.0)", Play.Game("tap 269 71; wait 0.1; screen", bike: "HarleyVRodRed"));
	}

	[Fact]
	public void PauseStopsTimeAndResumes()
	{
		// The "+1$" popup is gone after 1.1 s of play, so finding it still drawn after 2 s shows
		// that game time stopped while paused. The tap at 707,254 resumes.
		string[] screens = Play.Screens(Play.Game("coin 1; tap 1190 71; wait 2; screen; tap 707 254; wait 0.1; screen"));
		Assert.Contains("texture PauseDlgBg", screens[0]);
		Assert.Contains("+1$", screens[0]);
		Assert.DoesNotContain("button Pause", screens[0]);
		Assert.DoesNotContain("PauseDlgBg", screens[1]);
		Assert.Contains("button Pause", screens[1]);
	}

	[Fact]
	public void PauseMenuAndRestartLoadTheirLevels()
	{
		// Host.Run ends the run on any level but 2, so "Level 1 loaded" is the last line printed,
		// which is why the pattern ends in $. An ad is logged before the menu loads.
		string menu = Play.Game("tap 1190 71; wait 0.1; tap 707 374; screen");
		Assert.Matches(Play.Ad + ".*\nLevel 1 loaded\n$", menu);
		// Level 2 makes the host rebuild the scene and keep running, so the HUD score reads 0
		// again and no ad is logged.
		string restart = Play.Game("coin 1; tap 1190 71; wait 0.1; tap 707 495; screen");
		Assert.Contains("Level 2 loaded", restart);
		Assert.Contains("label \"0\" at 88,94", restart);
		Assert.DoesNotMatch(Play.Ad, restart);
	}

	[Fact]
	public void CrashShowsOneAdAndTheDialogAfterRestOrTenSeconds()
	{
		// After ragdoll 0 stops the ragdoll, the dialog appears between 1.9 and 2.1 s later. In
		// the second run the ragdoll keeps the bike's speed of 30, and the dialog appears between
		// 9.8 and 10.2 s after the crash. Only one ad is logged in either case.
		string[] screens = Play.Screens(Play.Game("offline; speed 30; crash; ragdoll 0; wait 1.9; screen; wait 0.2; screen"));
		Assert.Single(Regex.Matches(string.Join("", screens), Play.Ad));
		Assert.DoesNotContain("GameOverBg", screens[0]);
		Assert.Contains("texture GameOverBg", screens[1]);
		screens = Play.Screens(Play.Game("offline; speed 30; crash; wait 9.8; screen; wait 0.4; screen"));
		Assert.DoesNotContain("GameOverBg", screens[0]);
		Assert.Contains("texture GameOverBg", screens[1]);
	}

	[Fact]
	public void ResultDialogKeepsTheBestAndRestartsOrLeaves()
	{
		// The labels read as follows: 640,226 shows the dollars (6, from two coins of 3), 698,283
		// shows the pickups (2), and 653,347 shows the best. The best stays 2 after the second
		// game's single pickup.
		string[] screens = Play.Screens(Play.Game("offline; coin 3; coin 3; " + Play.Rest + "; screen; " + Play.TryAgain + "; coin 1; " + Play.Rest + "; screen; " + Play.Menu));
		Assert.Contains("label \"6\" at 640,226", screens[0]);
		Assert.Contains("label \"2\" at 698,283", screens[0]);
		Assert.Contains("label \"2\" at 653,347", screens[0]);
		Assert.Contains("label \"0\" at 627,450", screens[0]);
		Assert.Contains("Level 2 loaded", screens[1]);
		Assert.Contains("label \"1\" at 640,226", screens[1]);
		Assert.Contains("label \"1\" at 698,283", screens[1]);
		Assert.Contains("label \"2\" at 653,347", screens[1]);
		Assert.Matches(Play.Ad + ".*\nLevel 0 loaded\n$", screens[2]);
	}

	[Fact]
	public void AfterSkipMenuAndTryAgainWork()
	{
		// Both endings come after the skip button on the result dialog. Level 0 ends the run, as
		// every level other than 2 does.
		Assert.EndsWith("Level 0 loaded\n", Play.Game(Play.Rest + "; " + Play.Skip + "; " + Play.Menu));
		string tryAgain = Play.Game(Play.Rest + "; " + Play.Skip + "; " + Play.TryAgain);
		Assert.Contains("Level 2 loaded", tryAgain);
	}

	[Fact]
	public void ShowAdShowsOneOfSevenAndTheBannerShowsAndHides()
	{
		// AdsManager is called directly here. Debug.Log writes to Console, so the output is
		// captured and the console is restored before any assertion runs.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Host.BuildScene();
		AdsManager.GetInstance().InitiateAds();
		for (int i = 0; i < 300; i++)
			AdsManager.ShowAd();
		AdsManager.ShowBannerAd();
		AdsManager.HideBannerAd();
		Console.SetOut(console);
		string text = output.ToString();
		// Each ShowAd call logs exactly one line that matches Play.Ad, and over 300 calls all
		// seven kinds of ad appear.
		Assert.Equal(300, Regex.Matches(text, Play.Ad).Count);
		foreach (string ad in new[] { "ShowAlertAd", "ShowOfferWallAd", "PlayAudioAd", "PlayInterstitialAd", "showInterstitial", "showMoreApps", "startAirSmartWallAd" })
			Assert.Contains(ad, text);
		Assert.EndsWith("[ad] AdMob ShowBanner\n[ad] AdMob HideBanner\n", text);
	}
}
