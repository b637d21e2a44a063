// A stand-in for the game's ad service, which is not in this project: it prints each request and
// shows no ad.
using System;

public class Globals
{
	public static void showAds()
	{
		Console.WriteLine("ads: show banner");
	}

	public static void hideAds()
	{
		Console.WriteLine("ads: hide");
	}

	public static void showFullScreenAd()
	{
		Console.WriteLine("ads: show full screen ad");
	}
}
