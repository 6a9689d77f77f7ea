/*
 * Drives the game through its ad paths and checks the console log that the ad calls write, first
 * showing and hiding a banner and videos, then checking that a restart after the ads purchase
 * never makes a banner. Interstitials get their own count, checked over repeated request and
 * display rounds.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class AdsTests : GameTest
{
	/// <summary>Banner loads, shows on Categories, hides on Profile, a new one destroys the old; videos; no banner once ads are bought.</summary>
	[Fact]
	public void AdsShowUntilBought()
	{
		StringWriter log = new StringWriter();
		// Output is captured before Start, so the lines written on the first screens (banner load,
		// show and hide) are in the log that the next assert matches.
		Console.SetOut(log);
		Start();
		Do("tap btnEn", "tap btnPlay", "tap btnYes", "tap btnProfile");
		Assert.Matches(": load \\(.*\n(.*\n)*Banner Cargado\n(.*\n)*.*: show SmartBanner banner at Bottom\n(.*\n)*.*: hide\n", log.ToString());
		AdvertisingManager ads = GameCenter.i.MonetizationManager;
		ads.RequestBanner();
		Assert.Matches("BannerView .*: destroy\n.*BannerView .*: load", log.ToString());
		ads.DisplayVideo();
		string reward = null;
		ads.DisplayVideoWithReward((key, skipped) => reward = key, "zone", "cubes");
		Assert.Equal("error", reward);
		ads.DestroyBanner();
		Assert.Contains("VungleAndroid.displayAdvert: video plays\n", log.ToString());
		Assert.Contains(": destroy\n", log.ToString());
		GameCenter.i.UserInfo.SetAdsPurchase(true);
		GameCenter.i.PersistData.SaveUserInfo();
		// A fresh log is taken for the second Start, so the check that no BannerView line appears
		// covers only the game started after the purchase was saved.
		log = new StringWriter();
		Console.SetOut(log);
		Start();
		Do("tap btnPlay");
		Assert.DoesNotContain("BannerView", log.ToString());
	}

	/// <summary>With its = 3 only every third request loads an interstitial, and display shows it once.</summary>
	[Fact]
	public void InterstitialEveryItsRequests()
	{
		Start();
		AdvertisingManager ads = GameCenter.i.MonetizationManager;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		string shows = "";
		// The log is never reset in this loop, so each digit appended is the running total of
		// shows so far; "0011122" means only the third and sixth rounds showed one, and the
		// two-load assert below agrees.
		for (int i = 0; i < 7; i++)
		{
			ads.RequestInterstitial();
			Do("wait 0.1");
			ads.DisplayInterstitial();
			shows += Regex.Matches(log.ToString(), "show interstitial").Count;
		}
		Assert.Equal("0011122", shows);
		ads.DestroyInterstitial();
		Assert.Matches("InterstitialAd .*: destroy", log.ToString());
		Assert.Equal(2, Regex.Matches(log.ToString(), "InterstitialAd .*: load").Count);
	}
}
