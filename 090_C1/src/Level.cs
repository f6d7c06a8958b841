/// <summary>
/// Internal set of three ordered values, First through Third, numbered 0 to 2.
/// </summary>
internal enum Level
{
	First,
	Second,
	Third
}
