/*
 * Binds the flags converter base to RegexOptionFlags and its resource table.
 */
using C1.Util.Design;

namespace C1.Win.GaldaZo
{
	internal class RegexOptionsConverter : C1.Util.Design.FlagsConverter
	{
		public RegexOptionsConverter() : base(typeof(RegexOptionFlags), InputResources.RegexOptionTable)
		{}
	}
}
