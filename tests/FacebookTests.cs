/*
 * Drives the Facebook plugin against the FB stub, setting the stub's private static flags
 * _declined, _offline and _initialized by reflection to force a declined permission, offline calls
 * and an uninitialised SDK. Each callback appends its answer to one string, so answers and their
 * order are checked together, while captured console output shows which stub requests went out.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class FacebookTests : GameTest
{
	const string Friend = "100000000000101";

	/// <summary>Login from InitMenu saves the profile; post permission (declined, then granted), posts, invites, an offline invite 0, a deep link's request deleted, photos by id with their cache.</summary>
	[Fact]
	public void FacebookLoginPostsInvitesAndPhotos()
	{
		Start();
		Do("tap btnEn", "tap btnFacebook");
		FacebookPlugin fb = GameCenter.i.FacebookPlugin;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		string answers = "";
		// With publish_actions declined, the first login still answers True, and the post tried
		// before the second login answers cp.
		FieldInfo declined = typeof(FB).GetField("_declined", BindingFlags.NonPublic | BindingFlags.Static);
		declined.SetValue(null, "publish_actions");
		fb.LoginWithPostPermissions(r => answers += r + ";");
		Do("wait 1");
		declined.SetValue(null, null);
		fb.PostMessage("Hello there", e => answers += e + ";");
		fb.LoginWithPostPermissions(r => answers += r + ";");
		Do("wait 1");
		Assert.True(fb.CanPostToFacebook);
		fb.PostMessage("Hello there", e => answers += e + ";");
		Do("wait 1");
		fb.PostImageToFacebook(new byte[] { 1 }, e => answers += e + ";");
		Do("wait 1");
		fb.ShareMessageWithLinkAndImage("Hi", "http://example.com/a.png", e => answers += e + ";");
		fb.ShareMessageWithGameLink("Play with me", e => answers += e + ";");
		Do("wait 1");
		Assert.Contains(" name=Play with me caption= ", log.ToString());
		FieldInfo offline = typeof(FB).GetField("_offline", BindingFlags.NonPublic | BindingFlags.Static);
		for (int i = 0; i < 4; i++)
		{
			// Only the fourth invite runs with _offline set, and the flag is cleared after the
			// loop.
			offline.SetValue(null, i == 3);
			fb.InviteRequest(n => answers += n + ";");
			Do("wait 1");
		}
		offline.SetValue(null, false);
		// Traced in order: the declined login's True, the early post's cp, the second login's
		// True, an empty error for each of the four posts and shares, then the invites' 50, 10, 0
		// and 0.
		Assert.Equal("True;cp;True;;;;;50;10;0;0;", answers);
		// FBDeepCallback is private and is invoked first with a bare app URL, then with
		// request_ids taken from the request id the stub logged, which must end in a logged
		// successful delete.
		MethodInfo deep = typeof(FacebookPlugin).GetMethod("FBDeepCallback", BindingFlags.NonPublic | BindingFlags.Instance);
		deep.Invoke(fb, new object[] { new FBResult("https://apps.facebook.com/game/") });
		string request = System.Text.RegularExpressions.Regex.Match(log.ToString(), "\"request\":\"(\\d+)").Groups[1].Value;
		deep.Invoke(fb, new object[] { new FBResult("https://apps.facebook.com/game/?request_ids=" + request + "&ref=notif") });
		Do("wait 1");
		Assert.Contains("delete: {\"success\":true}", log.ToString());

		int calls = 0;
		Texture2D first = null;
		// Both GetPhoto calls for the same id are answered once the photo loads; the third, made
		// afterwards, is answered at once with the same texture object.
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
		// A file URL that does not exist still calls back, with null.
		CloudDataParser.i.LoadProfileImage("file://" + png + "x", t => first = t);
		Do("wait 1");
		Assert.Null(first);

		// The restart shows the InitMenu login was kept: there is no Facebook button, and the
		// profile shows the stored picture and name.
		Start();
		Assert.DoesNotContain("btnFacebook", Do());
		Assert.Contains("userPicture [picture 100x100]\n    txtName \"Sam Standin\"", Do("tap btnPlay", "tap btnYes", "tap btnProfile"));
	}

	/// <summary>A login the SDK refuses (not initialised, or offline with no text) answers false once: Profile's login shows PError, an invite gets -1; permissions lost offline answer true without posting.</summary>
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
		FieldInfo offline = typeof(FB).GetField("_offline", BindingFlags.NonPublic | BindingFlags.Static);
		offline.SetValue(null, true);
		GameCenter.i.FacebookPlugin.LoginWithPostPermissions(r => answers += r + ";");
		Do("wait 1");
		offline.SetValue(null, false);
		ready.SetValue(null, true);
		GameCenter.i.FacebookPlugin.LoginWithPostPermissions(r => answers += r + ";");
		// This login starts online with the SDK ready, gets one 0.01 s step, and then finishes
		// offline; it answers True, yet CanPostToFacebook stays false.
		Engine.Run(0.01f);
		offline.SetValue(null, true);
		Do("wait 1");
		offline.SetValue(null, false);
		// The invite with the SDK not initialised gives -1, and the offline login, still
		// uninitialised, gives False.
		Assert.Equal("-1;False;True;", answers);
		Assert.False(GameCenter.i.FacebookPlugin.CanPostToFacebook);
	}
}
