// Stand-in for the ad mediation and analytics services (AdMediator, AddsHandlerReference.AddsHandler):
// no ads or analytics are served; each call prints its name and arguments, nothing more.
using System;
using System.Runtime.CompilerServices;

public static class AdMediator
{
	public static void showInterstitial() { Console.WriteLine("AdMediator.showInterstitial()"); }
}

public sealed class AddsHandlerReference
{
	public static readonly AddsHandlerReference AddsHandler = new AddsHandlerReference();

	static void Say(string arguments = "", [CallerMemberName] string call = "")
	{
		Console.WriteLine("AddsHandler." + call + "(" + arguments + ")");
	}

	public void SetSplashPreferences() { Say(); }
	public void ScreenNeverSleep() { Say(); }
	public void ChacheChartBoost() { Say(); }
	public void ShowInterstitial() { Say(); }
	public void GameWinShowChartBoost() { Say(); }
	public void GameWinAddCircle() { Say(); }
	public void GamePauseAddsCircle() { Say(); }
	public void AnalyticsCalls(string eventName) { Say(eventName); }
}
