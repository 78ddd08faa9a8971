/*
 * One instance kept across scenes polls the signed-in player's rows every pollInterval seconds. It
 * runs the query as a task whose continuation stores results in a locked list, and Update drains
 * that list. Update deletes each new row and acts on it. An invite opens the challenge panel or a
 * popup, a busy reply updates the first active panel, and a cancel removes the panels and popups
 * carrying the same message. The Send methods write rows addressed to a Facebook id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

// Match invitations between players: rows of the Parse class "Notification" (To, From, FromName, Type, Message),
// polled for the signed-in player and removed once handled.
public class NotificationHandler : MonoBehaviour {
	/// <summary>
	/// When this is empty, NetworkHandler joins a random room. When it holds a name, NetworkHandler
	/// joins or creates that room.
	/// </summary>
	public static string g_RoomName = string.Empty;
	public float pollInterval = 1.0f;

	static NotificationHandler instance;
	string myFbId = string.Empty;
	bool isPolling = false;
	List<ParseObject> received = new List<ParseObject>();
	/// <summary>
	/// Holds the ids of rows already acted on, so a row that a later poll returns again before its
	/// delete lands is skipped. Ids stay in the set for the object's life.
	/// </summary>
	HashSet<string> handled = new HashSet<string>();

	void Awake () {
		if (instance != null && instance != this) {
			// the kept one from an earlier scene already listens
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		if (instance == this)
			StartCoroutine(Listen());
	}

	IEnumerator Listen () {
		while (true) {
			// Polling waits for a player and for the retrieved Parse info.
			// isNotificationInitialized turns true on the first poll.
			if (ParseHandler.player != null && GlobalVaribles.isParseInfoRetrieved) {
				myFbId = ParseHandler.GetFacebookID();
				GlobalVaribles.isNotificationInitialized = true;
				Poll();
			}
			yield return new WaitForSeconds(pollInterval);
		}
	}

	void Poll () {
		// isPolling shares the lock with received and keeps one query in flight at a time. A tick
		// that arrives while a query runs is skipped.
		lock (received) {
			if (isPolling)
				return;
			isPolling = true;
		}
		ParseObject.GetQuery("Notification").WhereEqualTo("To", myFbId).FindAsync().ContinueWith(t => {
			lock (received) {
				// A failed query is only logged. isPolling is cleared either way, so the next tick
				// tries again.
				if (t.IsFaulted || t.IsCanceled)
					Debug.Log("Notification poll failed: " + t.Exception);
				else
					received.AddRange(t.Result);
				isPolling = false;
			}
		});
	}

	void Update () {
		List<ParseObject> rows;
		lock (received) {
			if (received.Count == 0)
				return;
			// Copies and clears the list under the lock, then handles the rows outside it, so the
			// continuation never waits on UI work.
			rows = new List<ParseObject>(received);
			received.Clear();
		}
		foreach (ParseObject row in rows) {
			if (!handled.Add(row.ObjectId))
				continue;
			// The delete is started but not awaited, and the row is handled straight away.
			row.DeleteAsync();
			Handle(row.Get<string>("Type"), row.Get<string>("From"), row.Get<string>("FromName"), row.Get<string>("Message"));
		}
	}

	void Handle (string type, string from, string fromName, string message) {
		Debug.Log("Notification " + type + " from " + fromName + ": " + message);
		if (type == "Invite") {
			UIChallengePanel panel = null;
			GameObject matchMaker = GameObject.Find("MatchMaker");
			// The challenge panel is used only in the MatchMaker scene when the MatchMaker object
			// exists. Anywhere else the invite becomes a popup.
			if (Application.loadedLevelName == "MatchMaker" && matchMaker != null)
				panel = matchMaker.GetComponent<MatchMakingHandler>().challengePanel;
			if (panel != null) {
				panel.gameObject.SetActive(true);
				panel.message = message;
				panel.Display(fromName, from, UIChallengePanel.ChallengeType.ChallengedBy);
			} else {
				ShowNotification(fromName, message);
			}
		} else if (type == "Busy") {
			// Keeps the text after the last '&': "r1&Player" gives "Player". With no '&',
			// LastIndexOf returns -1 and the whole message is kept.
			string name = message.Substring(message.LastIndexOf('&') + 1);
			foreach (UIChallengePanel panel in FindObjectsOfType(typeof(UIChallengePanel))) {
				if (panel.gameObject.activeInHierarchy) {
					panel.Display(name, from, UIChallengePanel.ChallengeType.ChallengBusy);
					break;
				}
			}
		} else if (type == "Cancel") {
			foreach (UIChallengePanel panel in FindObjectsOfType(typeof(UIChallengePanel))) {
				// A cancel carries the room name, which matches the message stored on the panel
				// shown for the invite and on its popup.
				if (panel.message == message)
					Destroy(panel.gameObject);
			}
			foreach (UINotification note in FindObjectsOfType(typeof(UINotification))) {
				if (note.message == message)
					Destroy(note.gameObject);
			}
		}
	}

	void ShowNotification (string fromName, string roomName) {
		GameObject prefab = Resources.Load("Prefabs/UI/Notification") as GameObject;
		if (prefab == null) {
			Debug.Log("No notification prefab for the invitation of " + fromName);
			return;
		}
		GameObject obj = Instantiate(prefab) as GameObject;
		GameObject root = GameObject.Find("UI Root (2D)");
		// Without the root, the popup stays where Instantiate placed it.
		if (root != null) {
			obj.transform.parent = root.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}
		UINotification note = obj.GetComponent<UINotification>();
		note.message = roomName;
		if (note.textlabel != null)
			note.textlabel.text = fromName + " challenges you to a match!";
	}

	public void SendMatchInvitation (string roomName, string friendFbId) {
		Send(friendFbId, "Invite", roomName);
	}

	/// <summary>
	/// The argument order here is the reverse of SendMatchInvitation's.
	/// </summary>
	public void SendMatchCancel (string friendFbId, string roomName) {
		Send(friendFbId, "Cancel", roomName);
	}

	public void SendMatchBusy (string challengerFbId, string message) {
		Send(challengerFbId, "Busy", message);
	}

	void Send (string to, string type, string message) {
		// An empty recipient sends nothing.
		if (string.IsNullOrEmpty(to))
			return;
		ParseObject row = new ParseObject("Notification");
		row["To"] = to;
		row["From"] = ParseHandler.GetFacebookID();
		row["FromName"] = ParseHandler.GetUserName();
		row["Type"] = type;
		row["Message"] = message;
		// The save is not awaited, and a failure is only logged.
		row.SaveAsync().ContinueWith(t => {
			if (t.IsFaulted || t.IsCanceled)
				Debug.Log("Notification " + type + " not sent: " + t.Exception);
		});
	}
}
