/// <summary>
/// Five ordered steps valued 0 to 4, so each value gives its zero-based position.
/// </summary>
internal enum PhaseStep
{
	First = 0,
	Second = 1,
	Third = 2,
	Fourth = 3,
	Fifth = 4
}
