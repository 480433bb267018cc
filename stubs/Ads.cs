// Stand-in for the ad services (GoogleMobileAds.Api, UnityEngine.Advertisements): no ad server can be
// reached here, so no ad ever loads. A banner's LoadAd raises OnAdFailedToLoad; nothing is ever ready.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public BannerView(string adUnitId, AdSize size, AdPosition position) { }

		public void LoadAd(AdRequest request)
		{
			OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "no ad service here (stand-in)" });
		}

		public void Show() { }
		public void Hide() { }
		public void Destroy() { }
	}

	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { }
		public bool IsLoaded() { return false; }
		public void Show() { }
		public void Destroy() { }
	}
}

namespace UnityEngine.Advertisements
{
	using System;

	public static class Advertisement
	{
		public static bool IsReady()
		{
			Console.WriteLine("no ad is ready (stand-in)");
			return false;
		}
		public static void Show() { }
	}
}
