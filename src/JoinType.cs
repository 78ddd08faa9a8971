/// <summary>
/// Enumerates four join kinds: create, join, random join, or join creating on demand.
/// </summary>
internal enum JoinType
{
   
   
    CreateGame,
   
   
    JoinGame,
   
   
    JoinRandomGame,
   
    JoinOrCreateOnDemand
}
