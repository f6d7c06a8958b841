/// <summary>
/// Enumerates two design hosts: Expression as zero and VisualStudio as one.
/// </summary>
internal enum HostType
{
	Expression = 0,
	VisualStudio = 1,
}
