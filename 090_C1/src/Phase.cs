/// <summary>
/// Four ordered internal values, First through Fourth, with default numbering 0 to 3.
/// </summary>
internal enum Phase
{
	First,
	Second,
	Third,
	Fourth
}
