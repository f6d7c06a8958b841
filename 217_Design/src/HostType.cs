/// <summary>
/// Lists two host kinds, Expression and VisualStudio, with the default values 0 and 1.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
