/*
 * Checks that the friend manager saves nothing while the email label is empty, and saves one
 * FriendList row pairing the player's Facebook id with the typed email.
 */
using Parse;
using UnityEngine;
using Xunit;

// J14: adding a friend by email; an empty field adds nothing.
public class AddFriendTests : GameTest
{
	[Fact]
	public void EmailAddsAFriendRowEmptyFieldNone()
	{
		SignedIn(facebookId: "1001");
		UIFriendManager manager = New<UIFriendManager>("FriendManager");
		manager.email2Add = Child<UILabel>(manager.gameObject, "Email");
		manager.OnAddClicked();
		// Half a second with no row shows that the empty label was ignored.
		Assert.False(EngineHost.RunUntil(() => ParseStore.Rows("FriendList").Count > 0, 0.5f));

		manager.email2Add.text = "bob@example.com";
		manager.OnAddClicked();
		Wait(() => ParseStore.Rows("FriendList").Count > 0);
		ParseObject row = Assert.Single(ParseStore.Rows("FriendList"));
		Assert.Equal("1001", row["PlayerID"]);
		Assert.Equal("bob@example.com", row["FriendID"]);
	}
}
