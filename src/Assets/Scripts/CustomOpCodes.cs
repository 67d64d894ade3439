/// <summary>
/// Custom network operation codes
/// </summary>
public enum CustomOpCodes
{
    /// <summary>
    /// Values are explicit, so reordering or inserting members leaves existing codes unchanged.
    /// </summary>
    GetGameVersion = 1,
    CheckConnectionStatus = 2
}
