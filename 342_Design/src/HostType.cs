/// <summary>
/// Names the two design hosts, Expression and Visual Studio.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
