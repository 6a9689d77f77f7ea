using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FacebookTests : GameTest
{
	const string Friend = "100000000000101";

	/// <summary>Login from InitMenu saves the profile; post permission, posts, invites and photos by id with their cache.</summary>
	[Fact]
	public void FacebookLoginPostsInvitesAndPhotos()
	{
		Start();
		Do("tap btnEn", "tap btnFacebook");
		FacebookPlugin fb = GameCenter.i.FacebookPlugin;
		string answers = "";
		fb.PostMessage("Hello there", e => answers += e + ";");
		fb.LoginWithPostPermissions(r => answers += r + ";");
		Do("wait 1");
		Assert.True(fb.CanPostToFacebook);
		fb.PostMessage("Hello there", e => answers += e + ";");
		Do("wait 1");
		fb.PostImageToFacebook(new byte[] { 1 }, e => answers += e + ";");
		Do("wait 1");
		fb.ShareMessageWithLinkAndImage("Hi", "http://example.com/a.png", e => answers += e + ";");
		Do("wait 1");
		for (int i = 0; i < 3; i++)
		{
			fb.InviteRequest(n => answers += n + ";");
			Do("wait 1");
		}
		Assert.Equal("cp;True;;;;50;10;0;", answers);

		int calls = 0;
		Texture2D first = null;
		fb.GetPhoto(Friend, t => { calls++; first = t; });
		fb.GetPhoto(Friend, t => calls++);
		Do("wait 1");
		Assert.Equal(2, calls);
		Assert.Equal(100, first.height);
		fb.GetPhoto(Friend, t => { calls++; Assert.Same(first, t); });
		Assert.Equal(3, calls);
		string png = Path.Combine(Save, "p.png");
		File.WriteAllBytes(png, new Texture2D(100, 100).EncodeToPNG());
		CloudDataParser.i.LoadProfileImage("file://" + png, t => first = t);
		Do("wait 1");
		Assert.Equal(100, first.width);
		CloudDataParser.i.LoadProfileImage("file://" + png + "x", t => first = t);
		Do("wait 1");
		Assert.Null(first);

		Start();
		Assert.DoesNotContain("btnFacebook", Do());
		Assert.Contains("userPicture [picture 100x100]\n    txtName \"Sam Standin\"", Do("tap btnPlay", "tap btnYes", "tap btnProfile"));
	}

	/// <summary>A login the SDK refuses (not initialised) answers false once: Profile's post login shows PError, an invite gets -1.</summary>
	[Fact]
	public void FailedLoginAnswersFalseOnce()
	{
		FieldInfo ready = typeof(FB).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static);
		Start();
		Do("tap btnEn", "tap btnPlay", "tap btnYes", "tap btnProfile", "tap btnShare");
		ready.SetValue(null, false);
		Assert.Contains("[PError]", Do("tap btnYes"));
		string answers = "";
		ready.SetValue(null, false);
		GameCenter.i.FacebookPlugin.InviteRequest(n => answers += n + ";");
		Do("wait 1");
		Assert.Equal("-1;", answers);
	}
}
