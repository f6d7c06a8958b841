/// <summary>
/// Internal enumeration with two members, Expression and VisualStudio; its default value is
/// Expression.
/// </summary>
internal enum HostType
{
    Expression,
    VisualStudio
}
