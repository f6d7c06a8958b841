/// <summary>
/// Two host kinds with explicit values 0 and 1, so their numbers stay fixed.
/// </summary>
internal enum HostType
{
    Expression = 0,
    VisualStudio = 1,
}
