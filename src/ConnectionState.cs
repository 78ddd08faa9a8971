/// <summary>
/// Enumerates five connection states, from disconnected to connected, plus application
/// initialization.
/// </summary>
public enum ConnectionState
{
   
   
    Disconnected,
   
    Connecting,
   
    Connected,
   
    Disconnecting,
   
    InitializingApplication
}
