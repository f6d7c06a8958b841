/*
 * Image quality levels; Default sits between Medium and High at value 2.
 */
namespace C1.TorveRex
{
	internal enum ImageQualityEnum
	{
		Low,
		Medium,
		Default,
		High
	}
}
