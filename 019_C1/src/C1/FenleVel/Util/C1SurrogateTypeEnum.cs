/*
 * Marks a UTF-16 char as a high surrogate, a low surrogate, or not a surrogate.
 */
namespace C1.FenleVel.Util
{
	internal enum C1SurrogateTypeEnum : byte
	{
		None = 0, 
		High,
		Low
	}
}
