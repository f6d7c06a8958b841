/// <summary>
/// Names two design-time hosts that code can tell apart: Expression and VisualStudio.
/// </summary>
internal enum HostType
{
	Expression,
	VisualStudio
}
