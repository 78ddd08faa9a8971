using UnityEngine;

/// <summary>
/// Writes support information about the current game hierarchy and PhotonNetwork state like rooms and players.
/// </summary>
/// <remarks>
/// Useful when in contact with Photon Support, e.g. via the forum.
/// Just add this MonoBehaviour to any GameObject in your game setup.
/// </remarks>
public class SupportLogger : MonoBehaviour
{
    /// <summary>Whether traffic stats are logged. Exposed in inspector.</summary>
    public bool LogTrafficStats = true;


    public void Start()
    {
        // One logger per process: it is found by name, created only if absent, and kept across
        // scene loads.
        var logger = GameObject.Find("PunSupportLogger");
        if (logger == null)
        {
            logger = new GameObject("PunSupportLogger");
            DontDestroyOnLoad(logger);

            var supporter = logger.AddComponent<SupportLogging>();
            // The flag is copied once, at creation; later changes here don't reach it.
            supporter.LogTrafficStats = this.LogTrafficStats;
        }
    }
}
