/// <summary>
/// Names three server kinds a connection can target: master, game and name server.
/// </summary>
public enum ServerConnection
{
   
    MasterServer,
   
    GameServer,
   
   
    NameServer
}
