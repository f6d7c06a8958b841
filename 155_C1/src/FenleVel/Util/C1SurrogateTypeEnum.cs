/*
 * Byte-sized: None is zero, High is 1 and Low is 2.
 */
namespace C1.FenleVel.Util
{
	internal enum C1SurrogateTypeEnum : byte
	{
		None = 0,
		High = 0x01,
		Low = 0x02
	}
}
