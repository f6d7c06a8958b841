/*
 * Bool tag input params; copying adds nothing to the base copy.
 */
using App.Attributes;
namespace C1.FenleVelClient
{
	[Singleton]
	internal class TagBoolInputParams : TagInputParams
	{
		public TagBoolInputParams()
		{
		}
		public override void CopyFrom(TagInputParams A_0)
		{
			base.CopyFrom(A_0);
		}
	}
}
