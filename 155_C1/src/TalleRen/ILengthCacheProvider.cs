/*
 * Internal holder of a readable and writable LengthCache property.
 */
namespace C1.TalleRen
{
	internal interface ILengthCacheProvider
	{
		LengthCache LengthCache
		{
			get;
			set;
		}
	}
}
