// Stand-in for the two ad services (ConsoliAds and AdController): each call prints one line, and
// no ad is shown.
using System;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds ();

	public void showAdmobBanner () => Console.WriteLine ("ad: banner shown");

	public void hideAdmobBanner () => Console.WriteLine ("ad: banner hidden");

	public void LogScreen (string screen) => Console.WriteLine ("ad: screen " + screen);

	public void ShowAd (int sceneIndex) => Console.WriteLine ("ad: shown for place " + sceneIndex);
}

public static class AdController
{
	public const int TYPE_AUDIO = 0;
	public const int TYPE_DISPLAY = 1;

	public static void initAdWithSectionId (string sectionId, int type) => Console.WriteLine ($"ad: section {sectionId} of type {type}");

	public static void loadAudioAd () => Console.WriteLine ("ad: audio ad asked for");

	public static void loadAd () => Console.WriteLine ("ad: display ad asked for");
}
