/*
 * Holds the signed-in user's name, email and Facebook ID in static fields.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour {
    public static string username;
    public static string email;
    public static string facebookID;
}
