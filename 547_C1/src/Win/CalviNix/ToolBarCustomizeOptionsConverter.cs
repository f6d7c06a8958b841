/*
 * Supplies the CustomizeOptionsFlags enum and a fixed table of its flag values to the
 * FlagsConverter base class. The base class receives this data through the constructor.
 */
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Drawing.Imaging;
using C1.Util.Design;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true), SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ToolBarCustomizeOptionsConverter : C1.Win.CalviNix.FlagsConverter
	{
		/// <summary>
		/// The static table is set up when the type is initialized, before any instance exists, so
		/// it is already filled in when it is passed to the base constructor.
		/// </summary>
		public ToolBarCustomizeOptionsConverter()
			:base(typeof(CustomizeOptionsFlags), s_flagsCustomize)
		{
		}
		
		/// <summary>
		/// Each row holds the flag, FlagsItem.ExpandableList, a boolean, a localized label, and a
		/// FlagsSpecial marker or null. Only the AllowNone and AllowAll rows set the boolean to
		/// true and carry the IsNone and IsAll markers.
		/// </summary>
		internal static readonly object[,] s_flagsCustomize = new object[,] {
																   {CustomizeOptionsFlags.AllowNone, FlagsItem.ExpandableList, true, Localization.Strings.CustOptionsFlagsNone, FlagsSpecial.IsNone},
																   {CustomizeOptionsFlags.AllowDelete, FlagsItem.ExpandableList, false, Localization.Strings.CustOptionsFlagsDelete, null},
																   {CustomizeOptionsFlags.AllowAddItem, FlagsItem.ExpandableList, false, Localization.Strings.CustOptionsFlagsAddItem, null},
																   {CustomizeOptionsFlags.AllowRemoveItem, FlagsItem.ExpandableList, false, Localization.Strings.CustOptionsFlagsRemoveItem, null},
																   {CustomizeOptionsFlags.AllowToggleCustomizeButton, FlagsItem.ExpandableList, false, Localization.Strings.CustOptionsFlagsCustomize, null},
																   {CustomizeOptionsFlags.HideCustomizeOption, FlagsItem.ExpandableList, false, Localization.Strings.CustOptionsHideCustomizeOption, null},
																   {CustomizeOptionsFlags.AllowAll, FlagsItem.ExpandableList, true, Localization.Strings.CustOptionsFlagsAll, FlagsSpecial.IsAll}
															   };
	}
}
