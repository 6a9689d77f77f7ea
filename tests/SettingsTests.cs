/*
 * Toggles sound in Settings and checks both the button sprite and the AudioSource components on
 * GameCenter. It then connects Facebook, opens three store links read back from the console log,
 * and closes with back. A restart must keep sound off and the Spanish that the single language tap
 * chose.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	/// <summary>Sound off (sprite and audio), Facebook connect, the three game links, saved on close, back closes.</summary>
	[Fact]
	public void SettingsToggleSoundConnectOpenLinksAndSave()
	{
		Start();
		string screen = Do("tap btnEn", "tap btnPlay", "tap btnYes", "tap btnSettings", "tap btnSettings");
		Assert.Contains("soundOnoff [btnOn]", screen);
		Assert.Contains("btnSettings [btnSettings] (button)", screen);
		Assert.Contains("soundOnoff [btnClose]", Do("tap btnSounds", "tap btnLanguage"));
		// Off means no channel is both playing and unmuted; once sound is turned back on, no
		// channel stays muted.
		Assert.DoesNotContain(Channels(), c => c.isPlaying && !c.mute);
		Do("tap btnSounds");
		Assert.DoesNotContain(Channels(), c => c.mute);
		Do("tap btnSounds");

		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Assert.DoesNotContain("btnFacebook", Do("tap btnHrr", "tap btnCrusher", "tap btnMathUp", "tap btnFacebook"));
		Assert.Equal(3, Regex.Matches(log.ToString(), "OpenURL: https://play.google.com/store/apps/details\\?id=").Count);
		Assert.DoesNotContain("[Settings]", Do("back"));

		Start();
		screen = Do("tap btnPlay", "tap btnSettings");
		Assert.Contains("soundOnoff [btnClose]", screen);
		Assert.Contains("flag [flag_Es]", screen);
	}

	static AudioSource[] Channels()
	{
		return GameCenter.i.GetComponents<AudioSource>();
	}
}
