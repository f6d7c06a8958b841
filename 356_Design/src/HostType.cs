/// <summary>
/// Names two design hosts: Expression and VisualStudio.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
