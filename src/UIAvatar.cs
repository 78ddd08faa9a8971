/*
 * Picks the avatar button sprite from the player's CharacterInUse value on Start: 1 gives
 * avatar01, 2 gives avatar02, any other number avatar03.
 */
using Parse;
using UnityEngine;

public class UIAvatar : MonoBehaviour {
    public UIButton avatarSprite;
    void Start() {
        SetAvatar();
    }
    private void SetAvatar() {
        int inUse = int.Parse(ParseHandler.player["CharacterInUse"].ToString());
        if (inUse == 1) {
            avatarSprite.normalSprite = "avatar01";
            return;
        }
        if (inUse == 2) {
            avatarSprite.normalSprite = "avatar02";
            return;
        }
        avatarSprite.normalSprite = "avatar03";
    }
}
