/// <summary>
/// Exposes one read-only boolean, isSingletonObject, for implementing types to report.
/// </summary>
internal interface ISingletonMonoBehaviour
{
    bool isSingletonObject { get; }
}
