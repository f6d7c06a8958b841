/*
 * Declares three license tiers, numbered zero to two by default.
 */
namespace C1.Util.Licensing
{
	internal enum LicenseTier
	{
		Tier1,
		Tier2,
		Tier3,
	};
}
