/// <summary>
/// Six ordered internal values, First through Sixth, defaulting to 0 through 5.
/// </summary>
internal enum Stage
{
	First,
	Second,
	Third,
	Fourth,
	Fifth,
	Sixth
}
