/*
 * Passes FlagsConverter the MaskInfoInheritFlags type and its InputResources table, in the same
 * way FormatInfoInheritConverter does for the FormatInfo flags.
 */
using System.ComponentModel.Design;
using C1.Util.Design;
using C1.Util.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	#region MaskInfoInheritConverter
	internal class MaskInfoInheritConverter : FlagsConverter
	{
		public MaskInfoInheritConverter() : base(typeof(MaskInfoInheritFlags), InputResources.MaskInfoInheritTable)
		{
		}
	}
	#endregion
}
