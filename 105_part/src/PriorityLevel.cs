/// <summary>
/// Three priorities valued 0 to 2, so comparing values orders Low below High.
/// </summary>
internal enum PriorityLevel
{
	Low = 0,
	Medium = 1,
	High = 2
}
