/// <summary>
/// Names two design hosts: Expression and Visual Studio.
/// </summary>
enum HostType {
	Expression,
	VisualStudio
}
