/// <summary>
/// Distinguishes the two design hosts, Expression and Visual Studio, as separate cases.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
