/// <summary>
/// Lists two internal host kinds: Expression and VisualStudio.
/// </summary>
internal enum HostType
{
  Expression,
  VisualStudio
}
