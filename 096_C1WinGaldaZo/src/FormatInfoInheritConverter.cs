/*
 * Type converter for FormatInfoInheritFlags values; it passes the enum type and a localized string
 * resource to FlagsConverter and adds no behaviour of its own.
 */
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.Design;

namespace C1.Win.GaldaZo
{
	internal class FormatInfoInheritConverter : FlagsConverter
	{
		public FormatInfoInheritConverter() : base(typeof(FormatInfoInheritFlags), GaldaZoStrings.flagsFormatInfoInherit) 
		{
		}
	}
}
