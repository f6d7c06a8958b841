/// <summary>
/// Lists the two design hosts that can be told apart: Expression and VisualStudio.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
