/// <summary>
/// The design host the designer runs in.
/// </summary>
internal enum HostType
{
    /// <summary>
    /// The explicit values keep each host's number fixed if members are reordered.
    /// </summary>
    Expression = 0,
    VisualStudio = 1,
}
