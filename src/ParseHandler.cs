/*
 * Keeps one shared Parse Player row for the signed-in user in the static player field, and reads
 * or changes its fields for the rest of the game. Sign-in runs as a chain of task continuations:
 * sign-up, log-in, a lookup or creation of the Player row by email, then RetrievePlayerInfo, which
 * loads the row and sets GlobalVaribles.isParseInfoRetrieved. The other static methods check
 * whether player is loaded; the setters edit fields in place and UpdatePlayerInfo saves the whole
 * object. On failure the continuations only set isFailureOccurred, and the next Update reports it
 * with a popup and removes the loading indicators.
 */
using UnityEngine;
using System.Collections;
using System;
using Parse;
using System.Collections.Generic;

public class ParseHandler : MonoBehaviour 
{
	public string email;
	public string fbID;
	/// <summary>
	/// Shared Player row; it stays null until RetrievePlayerInfo succeeds, and the accessors return
	/// a default value while it is null.
	/// </summary>
	public static ParseObject player;
	public static ParseObject priceObj;
	public static ParseObject settingObj;
	public static IEnumerable<ParseObject> FriendList;
	/// <summary>
	/// Set from task continuations; Update turns it into a popup, so failures are shown from the
	/// frame loop rather than from inside the callback.
	/// </summary>
	private static bool isFailureOccurred;
	private static string errorMessage;

    void Start()
	{
		isFailureOccurred = false;
    }


    void Update() {
		// The flag is cleared after one popup, so each failure is shown once.
		if (isFailureOccurred) {
			UIPopup.ShowPopup("Failed to update data.");
			isFailureOccurred = false;
			StopLoading();
		}
	}

	/// <summary>
	/// Either outcome of sign-up goes on to log in, so the same path serves new and returning
	/// users. The stored username and password are the AES-encrypted email and Facebook ID, and
	/// LoginParse encrypts them the same way.
	/// </summary>
	public void CreateParseUser(string fid, string email, string username){
		var user = new ParseUser()
		{
			Username = AES.encryptStringAES(email),
			Password = AES.encryptStringAES(fid),
			Email = email
		};
		user.SignUpAsync().ContinueWith(t =>
		{
			if (t.IsFaulted || t.IsCanceled)
			{
				Debug.Log("t.Exception="+t.Exception);
				LoginParse(fid, email, username);
			}
			else
			{
				LoginParse(fid, email, username);
			}
		});
	}

	void LoginParse(string fid, string email, string username){
		ParseUser.LogInAsync(AES.encryptStringAES(email), AES.encryptStringAES(fid)).ContinueWith(t =>
		{
			if (t.IsFaulted || t.IsCanceled) {
				Debug.Log("t.Exception="+t.Exception);
				isFailureOccurred = true;
			} 
			else {
				Debug.Log("LoginParse successful");
				CreateUserIfNecessaryViaFacebook(fid, email, username);
			}
		});
	}

	public void CreateUserIfNecessaryViaFacebook(string fid, string email, string username)
	{	
		// Counts Player rows with this email; only a count of zero creates a new row.
		ParseObject.GetQuery("Player").WhereEqualTo("Email", email).CountAsync().ContinueWith(c => {
			// A returning player keeps the row; a failed count is reported by RetrievePlayerInfo.
			if (c.IsFaulted || c.IsCanceled || c.Result > 0) {
				RetrievePlayerInfo(email);
				return;
			}
			// This local shadows the static player; the static field is filled only by
			// RetrievePlayerInfo.
			ParseObject player = new ParseObject("Player");
			player["FacebookID"] = fid;
			player["Username"] = username;
			player["Email"] = email;
			
			// Loading runs after the save whatever its outcome.
			player.SaveAsync().ContinueWith(t => {
				RetrievePlayerInfo(email);
			});
		});
	}

	/// <summary>
	/// Sign-up and the Player save are started side by side and nothing here waits on them, so
	/// player stays null until RetrievePlayerInfo is called.
	/// </summary>
	public void CreateNewUserViaEmail(string email, string password, string username)
	{	
		ParseObject player = new ParseObject("Player");
		player["FacebookID"] = string.Empty;
		player["Username"] = username;
		player["Email"] = email;
		new ParseUser() { Username = email, Password = password, Email = email }.SignUpAsync();
		player.SaveAsync();
	}

	/// <summary>
	/// Loads every FriendList row whose PlayerID equals the given Facebook ID, which is the key
	/// AddFriend writes.
	/// </summary>
	public void RetrieveFriendList(string fbID){
		var query = ParseObject.GetQuery("FriendList")
			.WhereEqualTo("PlayerID", fbID);

		// Run the query
		query.FindAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				isFailureOccurred = true;
				return;
			}
			FriendList = t.Result;
			
			Debug.Log(FriendList);
			GlobalVaribles.isFriendListRetrieved = true;
		});
	}

	public void RetrievePlayerInfo(string email){
		var query = ParseObject.GetQuery("Player")
				  .WhereEqualTo("Email", email);

		// Run the query
		query.FirstAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				isFailureOccurred = true;
				return;
			}
			 // Fills the shared static player that every other method reads.
			 player = t.Result;

			Debug.Log(player);

			GlobalVaribles.isParseInfoRetrieved = true;
		});
	}

	/// <summary>
	/// Validate runs first and, on a shortfall, shows a popup and returns before any field changes.
	/// Characters 1 to 3 also set the matching unlock flag; other numbers change only
	/// CharacterInUse.
	/// </summary>
	public static void UnlockCharacter(int character, int cost, int gemCost,  Action<string> callback){
		if(player != null){
			if(!Validate(cost, gemCost)){
				return;
			}

			player["CharacterInUse"] = character;

			if(character == 1)
				player["Character1Unlock"] = true;
			if(character == 2)
				player["Character2Unlock"] = true;
			if(character == 3)
				player["Character3Unlock"] = true;
			
			Debug.LogWarning("Need to do saving on server side!");
			// Fields are read through ToString and int.Parse, so any stored numeric type converts.
			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;
			player["Gold"] = int.Parse(player["Gold"].ToString()) - gemCost;

			UpdatePlayerInfo(player, callback);
		}
	}

	/// <summary>
	/// Unlike UnlockCharacter, this does not call Validate; the cost is taken from Cash whatever
	/// the balance.
	/// </summary>
	public static void ChangeCharacter(int character, int cost, Action<string> callback){
		if(player != null){
			player["CharacterInUse"] = character;

			Debug.LogWarning("Need to do saving on server side!");
			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void ChangeWeapon(int weapon, int cost, Action<string> callback){
		if(player != null){
			player["WeaponInUse"] = weapon;

			Debug.LogWarning("Need to do saving on server side!");
			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;

			UpdatePlayerInfo(player, callback);
		}
	}

	/// <summary>
	/// Weapon 1 uses the WeaponLevel field and weapons 2 and 3 their numbered fields; any other
	/// value changes no level but is still charged.
	/// </summary>
	public static void UpgradeWeapon(int weapon, int cost, int gemCost, Action<string> callback){

		if(player != null){

			if(!Validate(cost, gemCost)){
				return;
			}
	
			if(weapon == 1)
				player["WeaponLevel"] = int.Parse(player["WeaponLevel"].ToString()) + 1;
			if(weapon == 2)
				player["Weapon2Level"] = int.Parse(player["Weapon2Level"].ToString()) + 1;
			if(weapon == 3)
				player["Weapon3Level"] = int.Parse(player["Weapon3Level"].ToString()) + 1;
			
			Debug.LogWarning("Need to do saving on server side!");

			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;
			player["Gold"] = int.Parse(player["Gold"].ToString()) - gemCost;

			UpdatePlayerInfo(player, callback);
		}
	}

	/// <summary>
	/// Works like UpgradeWeapon but also makes the weapon current; from the reset level of 0,
	/// unlocking brings the level to 1.
	/// </summary>
	public static void UnlockWeapon(int weapon, int cost, int gemCost, Action<string> callback){
		if(player != null){

			if(!Validate(cost, gemCost)){
				return;
			}
	
			player["WeaponInUse"] = weapon;
			if(weapon == 1)
				player["WeaponLevel"] = int.Parse(player["WeaponLevel"].ToString()) + 1;
			if(weapon == 2)
				player["Weapon2Level"] = int.Parse(player["Weapon2Level"].ToString()) + 1;
			if(weapon == 3)
				player["Weapon3Level"] = int.Parse(player["Weapon3Level"].ToString()) + 1;
			

			Debug.LogWarning("Need to do saving on server side!");

			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;
			player["Gold"] = int.Parse(player["Gold"].ToString()) - gemCost;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void UpgradeArmor(int cost, int gemCost, Action<string> callback){
		if(player != null){
			if(!Validate(cost, gemCost)){
				return;
			}

			player["ArmorLevel"] = int.Parse(player["ArmorLevel"].ToString()) + 1;
		
			Debug.LogWarning("Need to do saving on server side!");

			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;
			player["Gold"] = int.Parse(player["Gold"].ToString()) - gemCost;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void UpgradeTower(int cost, int gemCost, Action<string> callback){
		if(player != null){
			if(!Validate(cost, gemCost)){
				return;
			}

			player["TowerLevel"] = int.Parse(player["TowerLevel"].ToString()) + 1;
		
			Debug.LogWarning("Need to do saving on server side!");

			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;
			player["Gold"] = int.Parse(player["Gold"].ToString()) - gemCost;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void UpgradeHelmet(int cost, int gemCost, Action<string> callback){
		if(player != null){
			if(!Validate(cost, gemCost)){
				return;
			}

			player["HelmetLevel"] = int.Parse(player["HelmetLevel"].ToString()) + 1;
		
			Debug.LogWarning("Need to do saving on server side!");

			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;
			player["Gold"] = int.Parse(player["Gold"].ToString()) - gemCost;

			UpdatePlayerInfo(player, callback);
		}
	}


	/// <summary>
	/// The cost comes first here, unlike in ChangeWeapon; Cash is charged without a balance check.
	/// </summary>
	public static void SwitchWeapon(int cost, int weapon, Action<string> callback){
		if(player != null){
			player["WeaponInUse"] = weapon;
			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;

			UpdatePlayerInfo(player, callback);
		}
	}

	/// <summary>
	/// Switching tower, armor or helmet is free and only saves the chosen index.
	/// </summary>
	public static void SwitchTower(int tower, Action<string> callback){
		if(player != null){
			player["TowerInUse"] = tower;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void SwitchArmor(int armor, Action<string> callback){
		if(player != null){
			player["ArmorInUse"] = armor;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void SwitchHelmet(int helmet, Action<string> callback){
		if(player != null){
			player["HelmetInUse"] = helmet;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void SwitchCharacter(int cost, int character, Action<string> callback){
		if(player != null){
			player["CharacterInUse"] = character;
			player["Cash"] = int.Parse(player["Cash"].ToString()) - cost;

			UpdatePlayerInfo(player, callback);
		}
	}

	public static void UpdateLevelAndStage(int level, int stage, Action<string> callback){
		if(player != null){
			int playingLevel = int.Parse(player["CurrentGameLevel"].ToString());
			int playingStage = int.Parse(player["CurrentGameStage"].ToString());
			Debug.Log("" + level + ":" + stage + ":" + playingLevel + ":" + playingStage);
			// Each level counts as three stages, so progress only moves forward. For example,
			// stored level 2 stage 1 gives 7; level 1 stage 3 gives 6 and is ignored, while level
			// 2 stage 2 gives 8 and is saved. The callback does not run when nothing changes.
			if(3 * playingLevel + playingStage < 3 * level + stage){
				player["CurrentGameLevel"] = level;
				player["CurrentGameStage"] = stage;

				UpdatePlayerInfo(player, callback);
			}
		}
	}

	public static void ResetLevelAndStage(Action<string> callback){
		if(player != null){
			player["CurrentGameLevel"] = 1;
			player["CurrentGameStage"] = 1;

			UpdatePlayerInfo(player, callback);
		}
	}

	/// <summary>
	/// Returns level 1 before the player loads; GetGameStage does the same for the stage.
	/// </summary>
	public static int GetGameLevel(){
		if(player != null){
			return int.Parse(player["CurrentGameLevel"].ToString());
		}
		return 1;
	}

	public static int GetGameStage(){
		if(player != null){
			return int.Parse(player["CurrentGameStage"].ToString());
		}
		return 1;
	}

	/// <summary>
	/// The amount arrives as an AES-encrypted string and is decrypted and parsed before being
	/// added. The sound plays once the save has started, not when it finishes.
	/// </summary>
	public static void AddCash(string encryptedcash, Action<string> callback = null){
		if(player != null){
			player["Cash"] = int.Parse(player["Cash"].ToString()) + int.Parse(AES.decryptStringAES(encryptedcash));
			Debug.LogWarning("Need to do saving on server side!");
			UpdatePlayerInfo(player, callback);
			AudioController.Play("Gold");
		}
	}

	public static void AddGold(string encryptedcash, Action<string> callback){
		if(player != null){
			player["Gold"] = int.Parse(player["Gold"].ToString()) + int.Parse(AES.decryptStringAES(encryptedcash));
			Debug.LogWarning("Need to do saving on server side!");
			UpdatePlayerInfo(player, callback);
			AudioController.Play("Gem");
		}
	}

	public static void AddBoth(string encryptedcash, string encryptedgold, Action<string> callback = null){
		if(player != null){
			player["Cash"] = int.Parse(player["Cash"].ToString()) + int.Parse(AES.decryptStringAES(encryptedcash));
			player["Gold"] = int.Parse(player["Gold"].ToString()) + int.Parse(AES.decryptStringAES(encryptedgold));
			Debug.LogWarning("Need to do saving on server side!");
			UpdatePlayerInfo(player, callback);
			AudioController.Play("Gem");
		}
	}

	/// <summary>
	/// Also sets Stamped, which makes Stamped() skip the reward from then on.
	/// </summary>
	public static void AddReward(string encryptedGem, Action<string> callback){
		if(player != null){
			player["Gold"] = int.Parse(player["Gold"].ToString()) + int.Parse(AES.decryptStringAES(encryptedGem));
			player["Stamped"] = true;
			Debug.LogWarning("Need to do saving on server side!");
			UpdatePlayerInfo(player, callback);
			AudioController.Play("Gem");
		}
	}

	/// <summary>
	/// Resets balances, progress and equipment. With WeaponInUse and CharacterInUse at 0, IsNewUser
	/// then reports true.
	/// </summary>
	public static void ResetBothToZero(Action<string> callback = null){
		if(player != null){
			player["Cash"] = 0;
			player["Gold"] = 0;
			player["CurrentGameLevel"] = 1;
			player["CurrentGameStage"] = 1;
			player["HelmetLevel"] = 0;
			player["ArmorLevel"] = 0;
			player["TowerLevel"] = 1;
			player["WeaponLevel"] = 0;
			player["Weapon2Level"] = 0;
			player["Weapon3Level"] = 0;
			player["CharacterInUse"] = 0;
			player["WeaponInUse"] = 0;
			player["CharacterInUse"] = 0;
			player["TowerInUse"] = 1;
			player["ArmorInUse"] = 0;
			player["HelmetInUse"] = 0;
			player["Character1Unlock"] = false;
			player["Character2Unlock"] = false;
			player["Character3Unlock"] = false;
			Debug.LogWarning("Need to do saving on server side!");
			UpdatePlayerInfo(player, callback);
		}
	}

	public static void ResetBothToMax(Action<string> callback = null){
		if(player != null){
			player["Cash"] = 999999;
			player["Gold"] = 999999;
			Debug.LogWarning("Need to do saving on server side!");
			UpdatePlayerInfo(player, callback);
		}
	}

	/// <summary>
	/// Stores a FriendList row keyed by this player's FacebookID, with the given email as FriendID;
	/// the outcome is only logged.
	/// </summary>
	public static void AddFriend(string email){
		if(player != null){	
		    ParseObject friendlist = new ParseObject("FriendList");
			friendlist["PlayerID"] = player["FacebookID"];
			friendlist["FriendID"] = email;
				
		    friendlist.SaveAsync().ContinueWith(t => 
		    {
					Debug.Log("Friend request sent");
		    });
		}
	}

	public static string GetUserName(){
		if(player != null){
			return player["Username"].ToString();
		}
		return string.Empty;
	}

	public static string GetFacebookID(){
		if(player != null){
			return player["FacebookID"].ToString();
		}
		return string.Empty;
	}

	
	public static int GetCharacterInUse(){
		if(player != null){
			return int.Parse(player["CharacterInUse"].ToString());
		}
		return 0;
	}

	public static int GetWeaponType(){
		if(player != null){
			return int.Parse(player["WeaponInUse"].ToString());
		}
		return 0;
	}

	/// <summary>
	/// Reads the level field that matches the current weapon; weapon type 0 or any unknown type
	/// gives 0.
	/// </summary>
	public static int GetWeaponLevel(){
		if(player != null){
			int weaponType = GetWeaponType();
			if(weaponType == 1){
				return int.Parse(player["WeaponLevel"].ToString());
			}
			else if(weaponType == 2){
				return int.Parse(player["Weapon2Level"].ToString());
			}
			else if(weaponType == 3){
				return int.Parse(player["Weapon3Level"].ToString());
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the TowerInUse index, not TowerLevel; the helmet and armor getters below likewise
	/// read their InUse fields.
	/// </summary>
	public static int GetTowerLevel(){
		if(player != null){
			return int.Parse(player["TowerInUse"].ToString());
		}
		return 0;
	}

	public static int GetHelmetLevel(){
		if(player != null){
			return int.Parse(player["HelmetInUse"].ToString());
		}
		return 0;
	}

	public static int GetArmorLevel(){
		if(player != null){
			return int.Parse(player["ArmorInUse"].ToString());
		}
		return 0;
	}

	public static int GetTotalWin(){
		if(player != null){
			return int.Parse(player["Win"].ToString());
		}
		return 0;
	}
	
	public static int GetTotalLose(){
		if(player != null){
			return int.Parse(player["Loss"].ToString());
		}
		return 0;
	}

	public static void AddTotalWin(){
		if(player != null){
			player["Win"] = int.Parse(player["Win"].ToString()) + 1;
			UpdatePlayerInfo(player, null);
		}
	}

	public static void AddTotalLose(){
		if(player != null){
			player["Loss"] = int.Parse(player["Loss"].ToString()) + 1;
			UpdatePlayerInfo(player, null);
		}
	}

	/// <summary>
	/// Subtracts one from Loss with no lower bound.
	/// </summary>
	public static void SubTotalLose(){
		if(player != null){
			player["Loss"] = int.Parse(player["Loss"].ToString()) - 1;
			UpdatePlayerInfo(player, null);
		}
	}

	/// <summary>
	/// Capped at 3: a stored 3 becomes 4 and is written back as 3.
	/// </summary>
	public static void UnlockNewDifficulty(){
		if(player != null){
			int difficulty = int.Parse(player["Difficulty"].ToString()) + 1;

			player["Difficulty"] = (difficulty>3)?3:difficulty;
			UpdatePlayerInfo(player, null);
		}
	}

	public static int GetDifficulty(){
		if(player != null){
			return int.Parse(player["Difficulty"].ToString());
		}
		return 1;
	}

	/// <summary>
	/// Recomputes Score from the stored win and loss totals through GlobalVaribles.CalcuScore and
	/// saves it.
	/// </summary>
	public static void UpdateScore(){
		if(player != null){
			int win = GetTotalWin();
			int lose = GetTotalLose();

			int score = GlobalVaribles.CalcuScore(win, lose);

			player["Score"] = score;
			UpdatePlayerInfo(player, null);
		}
	}

	public static int GetScore(){
		if(player != null){
			return int.Parse(player["Score"].ToString());
		}
		return 0;
	}

	/// <summary>
	/// A loaded player with no weapon or no character chosen (index 0) counts as new; with no
	/// loaded player the answer is false.
	/// </summary>
	public static bool IsNewUser(){
		if(player!=null){
			if(GetWeaponType()==0)
				return true;
			if(GetCharacterInUse()==0)
				return true;

			return false;
		}
		return false;
	}

	/// <summary>
	/// Grants 5 gems once, encrypting the 5 because AddReward expects an encrypted amount. The
	/// callback runs right away, before the save finishes, and does not run at all when the player
	/// is already stamped.
	/// </summary>
	public static void Stamped(Action<string> callback){
		if(player != null){
			bool isStamped = bool.Parse(player["Stamped"].ToString());

			if(!isStamped){
				
				ParseHandler.AddReward(AES.encryptStringAES(5.ToString()), null);
				callback("Success");
			}
		}
	}

	/// <summary>
	/// Loads the first Settings row into settingObj and raises isGameSettingDownloaded; GetPrices
	/// does the same for Prices.
	/// </summary>
	public static void GetSetting(){
		ParseQuery<ParseObject> query = ParseObject.GetQuery("Settings");

		// Run the query
		query.FirstAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				isFailureOccurred = true;
				return;
			}
			settingObj= t.Result;

			Debug.Log(settingObj);

			GlobalVaribles.isGameSettingDownloaded = true;
		});

	}

	public static void GetPrices(){
		ParseQuery<ParseObject> query = ParseObject.GetQuery("Prices");

		// Run the query
		query.FirstAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled) {
				isFailureOccurred = true;
				return;
			}
			 priceObj = t.Result;

			Debug.Log(priceObj);

			GlobalVaribles.isGamePriceDownloaded = true;
		});
	}

	/// <summary>
	/// A cost of zero or less skips its check. Cash is checked before gems, so a shortfall in both
	/// shows only the cash popup.
	/// </summary>
	public static bool Validate(int cashCost, int gemCost){
		bool valid = true;

		if(cashCost > 0)
			valid = CheckGemOrGoldEnough(1, cashCost);

		if(!valid)
			return false;

		if(gemCost > 0)
			valid = CheckGemOrGoldEnough(2, gemCost);

		if(!valid)
			return false;

		return true;
	}

	/// <summary>
	/// Type 1 checks Cash and any other type checks Gold. A cost equal to the balance passes: Cash
	/// 100 with cost 100 leaves 0. player is read without a null check, so callers test it first.
	/// </summary>
	public static bool CheckGemOrGoldEnough(int type, int cost){
		bool valid = true;

		if(type == 1){
			valid =  (int.Parse(player["Cash"].ToString()) - cost < 0)?false:true;
			if(!valid){
				UIPopup.ShowPopup(ErrorMSG.CASH_NOT_ENOUGH);
				StopLoading();
			}

			return valid;
		}else{
			valid =  (int.Parse(player["Gold"].ToString()) - cost < 0)?false:true;
			if(!valid){
				UIPopup.ShowPopup(ErrorMSG.GEM_NOT_ENOUGH);
				StopLoading();
			}

			return valid;
		}
	}


	/// <summary>
	/// Saves the whole object. The callback gets Success only after a successful save; a failure
	/// sets isFailureOccurred so that Update shows the popup.
	/// </summary>
	static void UpdatePlayerInfo(ParseObject obj, Action<string> callback){
		obj.SaveAsync().ContinueWith(t => {
			if(t.IsFaulted || t.IsCanceled){
				Debug.Log(t.Exception.Message);
			 	isFailureOccurred = true;
			 	errorMessage = t.Exception.Message;
			}else{
				Debug.Log("UpdatePlayerInfo success");
				if(callback!=null)
					callback("Success");
			}
		});
	}



    /// <summary>
    /// Removes every object tagged Loading; it is called after failures and balance shortfalls.
    /// </summary>
    public static void StopLoading()
    {
        GameObject[] loadings = GameObject.FindGameObjectsWithTag("Loading");

        foreach (GameObject loading in loadings)
        {
            UnityEngine.Object.Destroy(loading);
        }
    }
}
