/// <summary>
/// Severity of license messages, from Info at 0 through Warning to Error at 2.
/// </summary>
internal enum MessageLevel
{
    Info = 0,
    Warning = 1,
    Error = 2,
}
