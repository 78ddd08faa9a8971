/// <summary>
/// Byte-backed enum naming three matchmaking modes: fill room, serial matching and random matching.
/// </summary>
public enum MatchmakingMode : byte
{
   
   
   
    FillRoom,
   
    SerialMatching,
   
   
    RandomMatching
}
