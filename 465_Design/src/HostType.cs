/// <summary>
/// Names two host environments a designer can run in: Expression and Visual Studio.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
