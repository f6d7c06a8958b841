/*
 * Gives the partial class an explicit public constructor that takes no arguments and does nothing.
 */
namespace C1.TorveRex.Reader
{
	internal partial class AdobeCIDMap
	{
		public AdobeCIDMap()
		{
		}
	}
}
