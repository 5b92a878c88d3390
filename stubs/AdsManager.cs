// A stand-in for the game's ad service, which can't be reached here: it only prints which ad a
// phone would show.
using System;

public class AdsManager
{
	public static AdsManager Instance { get; } = new AdsManager();

	public void ShowBanner()
	{
		Console.WriteLine("ad: banner");
	}

	public void ShowInterstitial()
	{
		Console.WriteLine("ad: interstitial");
	}
}
