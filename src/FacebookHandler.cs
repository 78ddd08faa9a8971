/*
 * Signs the player in through the Facebook SDK, then asks /me for the name and email. It passes
 * them, with the Facebook user id, to the ParseHandler on the object named Parse, which creates
 * the user and starts fetching the friend list. isFacebookLoggedin turns true only after both
 * calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class FacebookHandler : MonoBehaviour {

	void Awake () {
		FB.Init(OnInitComplete);
	}

	void OnInitComplete () {
		Debug.Log("FB.Init done, logged in: " + FB.IsLoggedIn);
	}

	public void OnLoginClicked () {
		FB.Login("public_profile,email,user_friends", OnLoginResult);
	}

	void OnLoginResult (FBResult result) {
		// A null error is not enough on its own, because the login must also have left FB logged
		// in.
		if (result.Error != null || !FB.IsLoggedIn) {
			Debug.Log("FB login failed or cancelled: " + result.Error);
			return;
		}
		FB.API("/me?fields=id,name,email", OnMeResult);
	}

	void OnMeResult (FBResult result) {
		if (result.Error != null) {
			Debug.Log("FB /me failed: " + result.Error);
			return;
		}
		Dictionary<string, object> me = Json.Deserialize(result.Text) as Dictionary<string, object>;
		string name = me["name"].ToString();
		string email = me["email"].ToString();
		string fid = FB.UserId;
		ParseHandler parse = GameObject.Find("Parse").GetComponent<ParseHandler>();
		parse.CreateParseUser(fid, email, name);
		parse.RetrieveFriendList(fid);
		GlobalVaribles.isFacebookLoggedin = true;
	}
}
