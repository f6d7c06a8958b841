/// <summary>
/// Names two host environments, numbered implicitly in declaration order: Expression is zero,
/// VisualStudio is one.
/// </summary>
internal enum HostType
{
    Expression, VisualStudio
}
