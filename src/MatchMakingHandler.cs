/*
 * Holds the match-making scene's battlefield and challenge panel. NotificationHandler reads the
 * panel from here.
 */
using UnityEngine;
using System.Collections;

public class MatchMakingHandler : MonoBehaviour {
	public UIBattleField battleField;
	public UIChallengePanel challengePanel;
}
