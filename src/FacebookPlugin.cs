/*
 * FacebookPlugin wraps the Facebook SDK for login, posting, friends, profile pictures and invites.
 * Most calls store the caller's callback in a field (_loginCallback, _postData or _inviteCallback)
 * and complete in a private SDK callback. Because only one is kept, starting a second operation of
 * the same kind replaces the pending one. A successful login starts two independent requests. The
 * permissions request records whether publishing was granted and then reports true. The profile
 * request saves the user's name and id. Post results arrive as a string: empty for success, "cp"
 * without publish permission, "error" when a retry login failed, "cancelled", or the SDK error
 * text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Facebook;
using Facebook.MiniJSON;

public class FBFriend
{
	public string id;
}

public class FacebookPlugin 
{
	//===============LOGGIN================
	private System.Action<bool> _loginCallback;
	//=================INVITE==============
	private System.Action<int> _inviteCallback;
	//====================POST=============
	private PostData _postData;
	//===================FRIENDS===========
	private System.Action<string> _friendsCallback;
	/// <summary>
	/// Set only by PermissionsCall after a login. It stays false until a login has read the granted
	/// permissions.
	/// </summary>
	private bool _canpostTofb;
	//===============PHOTOS=================
	private Dictionary<string,Texture2D> _photoStorage = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Holds one pending download per Facebook id, so simultaneous requests for the same picture
	/// share a single load. Finished textures go to _photoStorage.
	/// </summary>
	private Dictionary<string,PictureRequest> _picturesRequest = new Dictionary<string, PictureRequest>();
	//=============DATA FROM GAME===========
	GameCenter Gc = GameCenter.i;
	//=============DATA FROM Usr============
	UserInfo usr = GameCenter.i.UserInfo;
	
	/// <summary>
	/// Collects the ids of users already invited. The list is handed to FB.AppRequest as the
	/// excluded ids, so later invites skip those users.
	/// </summary>
	List<string> usrsIdsFilter = new List<string>();
	
	public void Init (Action<bool> callback)
	{
		_loginCallback = callback;
		FB.Init(InitCallback);
	}
	
	private void InitCallback() 
	{
		// Initialisation always reports success to the login callback, whatever the SDK did.
		_loginCallback(true);
	}
	
	/// <summary>
	/// Reads the request ids from a deep-link URL and deletes the first of them through the Graph
	/// API. A link with no request ids deletes nothing.
	/// </summary>
	private void FBDeepCallback (FBResult result)
	{
		Debug.Log("DEEP-----------------------");
		Debug.Log(result.Error);
		Debug.Log(result.Text);
		if (result.Text != null && result.Text.Contains("request_ids="))
		{
			// Uri.Query keeps its leading '?'. The first piece can start with it, but the Contains
			// test below still matches.
			var uriQuery = new Uri(result.Text).Query.Split(new char[]{'&'});
			
			
			string reqIdRaw = "";
			foreach (string s in uriQuery)
			{
				// If several pieces mention request_ids, the last one wins.
				if (s.Contains("request_ids"))
				{
					reqIdRaw = s;
				}
			}
			//get the array of request ID sperated by a comma, ENCODED as %2C
			string reqID = reqIdRaw.Split(new char[]{'='})[1];
			
			// Example: "?request_ids=111%2C222&ref=x" gives the piece "request_ids=111%2C222",
			// then the value "111%2C222", then the ids "111" and "222". Only "111" is deleted
			// below.
			string[] usersReqIds = reqID.Split(new String[]{"%2C"},StringSplitOptions.None);
			foreach (string s in usersReqIds)
			{
				Debug.Log(s);
			}
			//deletes the request for the user that basicaly notifying it
			FB.API(usersReqIds[0],HttpMethod.DELETE,DeleteRequestCallback);
		}
		Debug.Log("DEEP-----------------------");
	}
	
	private void DeleteRequestCallback(FBResult result)
	{
		Debug.Log("delete: " + result.Text);
		Debug.Log("error: " + result.Error);
	}
	//=========LOGIN=============
	public void LoginWithReadPermission(Action<bool> callback)
	{
		_loginCallback = callback;
		FB.Login("email",LoginReadPermissions);
	}
	
	private void LoginReadPermissions(FBResult result)
	{
		if(result.Error != null)
		{
			_loginCallback(false); //LOGIN ERROR
			return;
		}
		
		// The SDK can return no error while the user is still not logged in, for example after
		// backing out of the dialog.
		if(FB.IsLoggedIn) //SUCCESFULL LOGIN
		{
			FB.API("/me/permissions",HttpMethod.GET,PermissionsCall);
			GetUserProfile();
		}
		else
		{
			// Logs out and reinitialises so the SDK starts from a clean state. The caller is told
			// false only when InitCompleteCallback runs.
			FB.Logout();
			FB.Init(InitCompleteCallback);
		}
	}
	
	private void InitCompleteCallback()
	{
		_loginCallback(false); //LOGIN ERROR
	}
	
	//=============LOGIN WITH POST PERMISSIONS=========
	
	public void LoginWithPostPermissions (Action<bool> callback)
	{
		_loginCallback = callback;
		FB.Login("publish_actions",LoginWithPostPermissionCall);
	}
	
	private void LoginWithPostPermissionCall(FBResult response)
	{
		if(response.Error != null)
		{
			_loginCallback(false);
			return;
		}
		
		// The success decision comes from the is_logged_in flag in the JSON response, not from
		// FB.IsLoggedIn as the read-only login uses.
		var data = Json.Deserialize(response.Text) as Dictionary<string,object>;
		bool auth = (bool) data["is_logged_in"];
		if(auth)
		{
			FB.API("/me/permissions",HttpMethod.GET,PermissionsCall);
			GetUserProfile();
		}
		else
		{
			// Unlike the email and combined logins, a refused post login does not log out or
			// reinitialise.
			_loginCallback(false); //LOGIN ERROR
		}
	}
	
	//===============LOGIN WITH BOTH PERMISSIONS============
	
	public void LoginWithBothPermissions (Action<bool> callback)
	{
		_loginCallback = callback;
		FB.Login("email,publish_actions",LoginWithBothPermissionsCallback);
	}
	
	private void LoginWithBothPermissionsCallback(FBResult response)
	{
		if(response.Error != null)
		{
			_loginCallback(false);
			return;
		}
		
		var data = Json.Deserialize(response.Text) as Dictionary<string,object>;
		bool auth = (bool) data["is_logged_in"];
		if(auth)
		{
			FB.API("/me/permissions",HttpMethod.GET,PermissionsCall);
			GetUserProfile();
		}
		else
		{
			FB.Logout();
			FB.Init(InitCompleteCallback);
		}
	}
	
	//==============PERMISSIONS=================
	private void PermissionsCall(FBResult response)
	{
		// A plain text search for the publish_actions entry granted; a declined one, or a failed call
		// with no text, does not count.
		if(response.Text != null && response.Text.Contains("\"publish_actions\",\"status\":\"granted\""))
		{
			CanPostToFacebook = true;
		}
		else
		{
			CanPostToFacebook = false;
		}
		
		// Reports true even when publishing was not granted. Login success and post permission are
		// kept separately, and post methods check CanPostToFacebook themselves.
		_loginCallback(true);
	}
	
	private void GetUserProfile ()
	{
		FB.API("/me?fields=id,name,first_name,last_name,locale",HttpMethod.GET,GetUserProfileCall);
	}
	
	private void GetUserProfileCall(FBResult result)
	{
		if(result.Error != null)
		{
			//if can't get name and id,no continue
			return;
		}
		var data = Json.Deserialize(result.Text) as Dictionary<string,object>;
		
		// Each of these fields must be present in the response, since every key is read directly.
		// Persisting afterwards makes the names and id survive a restart.
		usr.SetFirstAndLastName(data["first_name"].ToString(),data["last_name"].ToString());
		usr.SetName(data["name"].ToString());
		usr.SetFacebookId(data["id"].ToString());
		
		GameCenter.i.PersistData.SaveUserInfo();
	}
	
	//==============POSTS=============
	
	public bool CanPostToFacebook
	{
		get
		{
			return _canpostTofb;
		}
		set
		{
			_canpostTofb = value;
		}
	}
	
	public void PostImageToFacebook(byte[] image,Action<string> callback)
	{
		// The message is the localised text under "txtCheckMyProfile", not a caller-supplied one.
		_postData = new PostData(Gc.Localization.GetText("txtCheckMyProfile"),image,callback);
		
		// Checks only the recorded permission, not whether a session exists.
		if(!CanPostToFacebook)
		{
			callback("cp");
			return;
		}
		
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image",_postData.image,"Desordenados.png");
		wwwForm.AddField("message",_postData.message);
		
		FB.API("me/photos",HttpMethod.POST,ImagePostCall,wwwForm);
	}
	
	private void LoginAndPostImageCallback(bool result)
	{
		if(result)
		{
			PostImageToFacebook(_postData.image,_postData.postCallback);
		}
		else
		{
			_postData.postCallback("error");
		}
	}
	
	private void ImagePostCall(FBResult result)
	{
		if(result.Error == null)
		{
			_postData.postCallback(string.Empty);
		}
		else
		{
			_postData.postCallback(result.Error);
		}
	}
	
	public void PostMessage(string message,Action<string> callback)
	{
		_postData = new PostData(message,callback);
		
		// With no session, the method logs in asking for email and publish_actions, then re-enters
		// through LoginAndPostMessage. If that login succeeds without publish rights, the second
		// pass returns "cp" instead of looping.
		if(!IsSessionValid())
		{
			LoginWithBothPermissions(LoginAndPostMessage);
			return;
		}
		
		if(!CanPostToFacebook)
		{
			callback("cp");
			return;
		}
		
		var data = new Dictionary<string,string>();
		data.Add("message",message);
		
		FB.API("/me/feed",HttpMethod.POST,PostResponse,data);
	}
	private void LoginAndPostMessage(bool result)
	{
		if(result)
		{
			// The values come from _postData, so this replays the message that was pending when
			// the login started.
			PostMessage(_postData.message,_postData.postCallback);
		}
		else
		{
			_postData.postCallback("error");
		}
	}
	
	public void PostMessageAction(string message,Action<string> callback)
	{
		_postData = new PostData(message,callback);
		
		var data = new Dictionary<string,string>();
		data.Add("message",message);
		
		// Posts to a custom action path and goes straight to the API, without the session and
		// permission checks PostMessage makes.
		FB.API("/me/desordenados:ordered",HttpMethod.POST,PostResponse,data);
	}
	
	public void ShareMessageWithGameLink(string message,Action<string> callback)
	{
		_postData = new PostData(message,callback);
		
		if(!IsSessionValid())
		{
			// Only a read-permission login is required here. A successful login replays the share
			// from _postData.
			LoginWithReadPermission((result) => 
			{ 
				if(result)
				{
					ShareMessageWithGameLink(_postData.message,_postData.postCallback); 
				}
				else
				{
					_postData.postCallback("error");
				}
			}
			);
			return;
		}
		
		// Opens the SDK feed dialog with the game link and icon. The caller's message goes into
		// the title slot, and most other fields are empty.
		FB.Feed(String.Empty,Gc.GameData.GetGameLink,/*titulo(para que vea los demas)*/message, /*DESCRIPCION*/String.Empty,String.Empty,Gc.GameData.GetGameIconLink,
				String.Empty,String.Empty,String.Empty,String.Empty,null,PostResponse);
	}
	public void ShareMessageWithLinkAndImage(string message,string imageUrl, Action <string> callback)
	{
		_postData = new PostData(message,imageUrl,callback);
		
		if(!IsSessionValid())
		{
			LoginWithReadPermission(LoginAndPostMessageWithLinkAndImage);
			return;
		}
		
		// Same dialog as ShareMessageWithGameLink, but with a caller-supplied image URL kept in
		// _postData for the login retry.
		FB.Feed(String.Empty,Gc.GameData.GetGameLink,message,String.Empty,String.Empty,imageUrl,String.Empty,String.Empty,String.Empty,String.Empty,null,PostResponse);
	}
	
	private void LoginAndPostMessageWithLinkAndImage(bool result)
	{
		if(result)
		{
			ShareMessageWithLinkAndImage(_postData.message,_postData.imgLink,_postData.postCallback);
		}
		else
		{
			_postData.postCallback("error");
		}
	}	
	
	
	
	//FN POST RESPONSE && HANDLERS
	private void PostResponse(FBResult response)
	{
		var data = Json.Deserialize(response.Text) as Dictionary<string,object>;
		if(response.Error != null)
		{
			_postData.postCallback(response.Error); //FBError
			return;
		}
		
		object cancelled;
		// A "cancelled" key in the response means the user closed the dialog. Its mere presence
		// counts, whatever its value.
		data.TryGetValue("cancelled",out cancelled);
		
		if(cancelled != null)
		{
			_postData.postCallback("cancelled"); //iteriando pa que no cierre es popup		
		}
		else
		{
			_postData.postCallback(string.Empty); //OK MENSAJE
		}
	}
	
	private void PostCallback(string error,object parameters)
	{
		if(error == null || error == string.Empty)
		{
			_postData.postCallback(string.Empty);
			return;
		}
		else
		{
			_postData.postCallback(error);
		}
	}
	
	//================FRIENDS=============
	
	public void GetFriends(Action<string> callback)
	{
		_friendsCallback = callback;
		FB.API("me?fields=friends.field(id,name)",HttpMethod.GET,GetFriendsCallback);
	}
	
	private void GetFriendsCallback(FBResult result)
	{
		// Hands back the raw JSON text unparsed. Parsing the friend list is left to the caller.
		_friendsCallback(result.Text);
	}
	
	private class PictureRequest
	{
		private List<Action<Texture2D>> _callbacks;
		
		public PictureRequest()
		{
			_callbacks = new List<Action<Texture2D>>();
		}
		
		public void AddCallback(Action<Texture2D> callback)
		{
			_callbacks.Add(callback);
		}
		
		/// <summary>
		/// Each callback runs once. The list is then dropped, so the same request cannot fire its
		/// callbacks twice.
		/// </summary>
		public void RunCallbacks(Texture2D image)
		{
			foreach(var callback in _callbacks)
			{
				callback(image);
			}
			
			_callbacks = null; // Delete everything
		}
	}
	
	//=================PHOTO===================
	public void GetPhoto(string fbId,Action<Texture2D> callback)
	{
		// A null id answers at once with a null texture.
		if(fbId == null) {callback(null); return;}
		
		// A cached picture is delivered at once, before this method returns; otherwise delivery
		// waits for the download.
		if(CheckIfPhotoExists(fbId,callback)) {return;}
		
		GetOrCreatePictureRequest(fbId,callback);
		
	}
	
	private PictureRequest GetOrCreatePictureRequest(string facebookId, Action<Texture2D> callback)
	{
		PictureRequest request;
		
		// A download for this id is already running, so the callback just joins it and no second
		// load starts.
		if(_picturesRequest.TryGetValue(facebookId, out request))
		{
			// If exists, register the callback and return it
			request.AddCallback(callback);
			return request;
		}
		
		// Otherwise, create and register the request
		request = new PictureRequest();
		_picturesRequest.Add(facebookId, request);
		request.AddCallback(callback);
		
		// Requests a 100x100 square profile picture for the id.
		var uri = "http://graph.facebook.com/"+facebookId+"/picture?type=square&height=100&width=100";
		CloudDataParser.i.LoadProfileImage(uri,texture => PhotoToStorage(facebookId,texture,request));
		
		return request;
	}
	
	private void PhotoToStorage(string fbId,Texture2D texture,PictureRequest request)
	{
		// The first texture stored for an id is kept; later loads do not replace it.
		if(!_photoStorage.ContainsKey(fbId))
		{
			_photoStorage.Add(fbId,texture);
		}
		
		// When the picture is the current user's, it is also set on UserInfo.
		if(fbId == GameCenter.i.UserInfo.FacebookId)
		{
			GameCenter.i.UserInfo.SetUserPicture(texture);
		}
		
		// Callbacks run after the texture is cached, so any GetPhoto made from inside a callback
		// is answered from the cache.
		request.RunCallbacks(texture);
	}
	
	private bool CheckIfPhotoExists(string fbid, Action<Texture2D> callback)
	{
		if(_photoStorage.ContainsKey(fbid))
		{
			callback(_photoStorage[fbid]);
			return true;
		}
		
		return false;
	}
	
	//=============INVITATION========
	
	public void InviteRequest(Action<int> result)
	{
		_inviteCallback = result;
		
		if(!IsSessionValid())
			{
				LoginWithReadPermission(LoginAndInvite);
				return;
			}
		
		// The invite dialog allows at most 50 recipients and excludes everyone invited so far. Its
		// title and message are localised texts.
		FB.AppRequest(GameCenter.i.Localization.GetText("msgInvite"),null,String.Empty,usrsIdsFilter.ToArray(),50,"data",
						GameCenter.i.Localization.GetText("txtInvite"),InviteCallback);
	}
	
	private void LoginAndInvite(bool result)
	{
		if(result)
			{
				InviteRequest(_inviteCallback);
			}
			else
			{
				// -1 tells the caller the invite never started because login failed. 0 means the
				// dialog ended with nobody invited.
				_inviteCallback(-1); //NOT ENABLED TO INVITE
			}
	}
	
	private void InviteCallback(FBResult response)
	{
		// A failed request may have no text; it counts as nobody invited.
		var data = Json.Deserialize(response.Text) as Dictionary<string,object>;
		
		object toFbObject;
		if(data != null && data.TryGetValue("to",out toFbObject))
		{
			Debug.Log(toFbObject);
			// The "to" entry is a list of recipient ids, and each one is cast to string.
			var toFbList = (List<object>)toFbObject;
			List<string> toFbStr = new List<string>();
			foreach(object o in toFbList)
			{
				toFbStr.Add((string)o);
			}
			
			if(_inviteCallback != null)
			{
				// The caller receives the number of recipients, for example 3 when three friends
				// were picked.
				_inviteCallback(toFbStr.Count);
			}
			
			foreach(string s in toFbStr)
			{
				usrsIdsFilter.Add(s);
			}
		}
		else
		{
			if(_inviteCallback != null)
			{
				_inviteCallback(0);
			}
		}
	}
	
	//=======POST SCORES========
	
	public void PostScoreToFB(int score)
	{
	}
	
	private void PostScoreCallback(bool s)
	{
	}
	
	public bool IsSessionValid()
	{
		// A session counts as valid whenever the SDK reports a login; granted permissions are not
		// considered.
		return FB.IsLoggedIn;
	}
}
