using System;

/// <summary>Container for Lobby Type.</summary>
public enum LobbyType : byte
{
    
    Default = 0,

    
    /// <summary>
    /// Value 1 is skipped; SqlLobby is fixed at 2, and Default at 0.
    /// </summary>
    SqlLobby = 2,
}
