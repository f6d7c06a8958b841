/// <summary>
/// Specifies the type of design host.
/// </summary>
internal enum HostType
{
    /// <summary>
    /// The design host is Expression.
    /// </summary>
    Expression,
    /// <summary>
    /// The design host is Visual Studio.
    /// </summary>
    VisualStudio
}
