/*
 * Binds the flags converter base to PostValidationInheritFlags and its resource table.
 */
using C1.Util.Design;

namespace C1.Win.GaldaZo
{
	internal class PostValidationInheritConverter : C1.Util.Design.FlagsConverter
	{
		public PostValidationInheritConverter() : base(typeof(PostValidationInheritFlags), InputResources.PostValidationInheritTable)
		{
		}
	}
}
