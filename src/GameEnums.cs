/*
 * Declares team sides and character movement states; PickupCharacterState repeats CharacterState's
 * numbered values.
 */
using NativeDialogModes;

public enum Team 
{ 
	Player1, 
	Player2,
	Wild
}


public enum CharacterState
{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}

public enum PickupCharacterState
{
	Idle = 0,
	Walking = 1,
	Trotting = 2,
	Running = 3,
	Jumping = 4,
}
