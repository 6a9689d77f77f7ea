// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): banners and interstitials load on the next
// frame and always fill; showing prints what would show. An interstitial shows once: the stand-in user closes it
// at once (opened, closing, closed on the next frame).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
		readonly string name;
		AdSize(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		readonly List<string> said = new List<string>();
		public override string ToString() { return string.Join(" ", said); }

		public class Builder
		{
			readonly AdRequest r = new AdRequest();
			Builder Add(string what) { r.said.Add(what); return this; }
			public Builder AddTestDevice(string deviceId) { return Add("testDevice=" + deviceId); }
			public Builder AddKeyword(string keyword) { return Add("keyword=" + keyword); }
			public Builder SetGender(Gender gender) { return Add("gender=" + gender); }
			public Builder SetBirthday(DateTime birthday) { return Add("birthday=" + birthday.ToString("yyyy-MM-dd")); }
			public Builder TagForChildDirectedTreatment(bool tag) { return Add("childDirected=" + tag); }
			public Builder AddExtra(string key, string value) { return Add(key + "=" + value); }
			public AdRequest Build() { return r; }
		}
	}

	/// <summary>What banners and interstitials share: the unit id, the events and loading.</summary>
	public abstract class AdBase
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected readonly string adUnitId;
		protected bool loaded, destroyed;
		protected AdBase(string adUnitId) { this.adUnitId = adUnitId; }
		protected void Log(string what) { Debug.Log("AdMob " + GetType().Name + " " + adUnitId + ": " + what); }

		public void LoadAd(AdRequest request)
		{
			Log("load (" + request + ")");
			// Loading always succeeds on the next frame and AdFailedToLoad is never raised here,
			// unlike the Google Mobile Ads SDK, which loads over the network and can fail, for
			// example when no ad fills.
			Engine.Later(() =>
			{
				if (destroyed) return;
				loaded = true;
				if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
			});
		}

		public void Destroy() { Log("destroy"); destroyed = true; loaded = false; }

		protected void Shown()
		{
			// The close events fire together on the next frame, as if the user dismissed the ad at
			// once; the SDK raises them only when the user closes it.
			Engine.Later(() =>
			{
				if (AdOpened != null) AdOpened(this, EventArgs.Empty);
				if (AdClosing != null) AdClosing(this, EventArgs.Empty);
				if (AdClosed != null) AdClosed(this, EventArgs.Empty);
			});
		}
	}

	public class BannerView : AdBase
	{
		readonly AdSize size;
		readonly AdPosition position;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { size = adSize; this.position = position; }
		public void Show() { Log(destroyed ? "show ignored (destroyed)" : "show " + size + " banner at " + position); }
		public void Hide() { Log(destroyed ? "hide ignored (destroyed)" : "hide"); }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string adUnitId) : base(adUnitId) { }
		public bool IsLoaded() { return loaded; }
		public void Show()
		{
			if (!loaded) { Log("show ignored (not loaded)"); return; }
			Log("show interstitial");
			loaded = false;
			Shown();
		}
	}
}
