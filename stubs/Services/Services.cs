// Stand-ins for the game's outside services: the analytics and push-notification services, the
// house-ad panel and the ad network (ADS_VIDEO=1: a rewarded video is ready). Each prints what
// it is asked to do.
using System;

namespace com.ralvetro.services.Analytics
{
	public static class AnalyticsService
	{
		public static void Report(string eventName) { Console.WriteLine("[analytics] " + eventName); }

		public static void ReportFortuneWheelWon(int value) { Console.WriteLine("[analytics] Fortune_Wheel_Won " + value); }
	}
}

namespace com.ralvetro.services.PushNotificationService
{
	public class PushNotification
	{
		public static readonly PushNotification Instance = new PushNotification();
		public static bool isNotificationPopUpOpen;

		public void HideNotification()
		{
			isNotificationPopUpOpen = false;
			Console.WriteLine("[push] notification closed");
		}
	}
}

namespace UnityApp.HouseAd
{
	public static class FeaturedAdUi
	{
		public static bool open;

		public static bool isOpen() { return open; }

		public static void Close()
		{
			open = false;
			Console.WriteLine("[house ad] closed");
		}
	}
}

public static class AdManager
{
	static bool adsRemoved;

	public static void Initialize(bool isRemoveAdPurchased)
	{
		adsRemoved = isRemoveAdPurchased;
		Console.WriteLine("[ads] " + (adsRemoved ? "off" : "on"));
	}

	public static void RemoveAds()
	{
		if (!adsRemoved)
		{
			adsRemoved = true;
			Console.WriteLine("[ads] removed");
		}
	}

	public static bool IsVideoReady() { return Environment.GetEnvironmentVariable("ADS_VIDEO") == "1"; }
}
