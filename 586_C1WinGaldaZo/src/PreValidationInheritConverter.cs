/*
 * Binds the flags converter base to PreValidationInheritFlags and its resource table.
 */
using C1.Util.Design;

namespace C1.Win.GaldaZo		
{
	internal class PreValidationInheritConverter : C1.Util.Design.FlagsConverter
	{
		public PreValidationInheritConverter() : base(typeof(PreValidationInheritFlags), InputResources.PreValidationInheritTable)
		{}
	}
}
