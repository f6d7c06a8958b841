/*
 * Names three license states, numbered 0, 1 and 2 in declaration order.
 */
namespace C1.Util.Licensing
{
    enum LicenseStatus
	{
		Valid		,
		Expired		,
		Unlicensed	,
	}
}
