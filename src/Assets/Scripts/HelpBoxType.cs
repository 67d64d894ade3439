/// <summary>
/// Use this to specify what type of help box you want
/// </summary>
public enum HelpBoxType
{
    /// <summary>
    /// None is value zero, so it is the default value.
    /// </summary>
    None,
    Info,
    Warning,
    Error
}
