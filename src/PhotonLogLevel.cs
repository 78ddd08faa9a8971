/// <summary>
/// Three log verbosity levels, rising from errors only through informational to full.
/// </summary>
public enum PhotonLogLevel
{
   
   
    ErrorsOnly,
   
    Informational,
   
    Full
}
