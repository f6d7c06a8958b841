/*
 * Gives access to a settable LengthCache held by the implementer.
 */
namespace C1.TalleRen
{
	internal interface ILengthCacheProvider
	{
		LengthCache LengthCache { get; set; }
	}
}
