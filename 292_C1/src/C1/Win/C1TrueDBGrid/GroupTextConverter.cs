using System;
using System.Text;
using Grid.Editing;

namespace C1.Win.C1TrueDBGrid
{
    /// <summary>
    /// Represents a type converter for the Grid's GroupText property.
    /// </summary>
    internal class GroupTextConverter : GroupTextFormatterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupTextConverter"/> class.
        /// </summary>
        public GroupTextConverter()
        {
            // "{0}" and "{1}: {0}" are composite-format templates. The third entry is the
            // localized "Custom" choice.
            SetStandardValues(false, new string[] { "{0}", "{1}: {0}", Documentation.LocalizedText.GetString("Custom") });
        }
    }

	/// <summary>
	/// Provides a type converter for converting ColumnMergeEnum
	/// values to and from various other representations.
	/// </summary>
	public class ColumnMergeTypeConverter : System.ComponentModel.EnumConverter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColumnMergeTypeConverter"/> class.
		/// </summary>
		public ColumnMergeTypeConverter() : base(typeof(C1.Win.C1TrueDBGrid.ColumnMergeEnum))
		{
		}

		/// <summary>
		/// Converts the specified value object to a ColumnMergeEnum value.
		/// </summary>
		public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object obj)
		{
			if (obj is string)
			{
				string str = (string)obj;
				try
				{	// legacy bool support
					// Older settings stored a bool. "True" maps to Free; "False" falls through to
					// the base converter. Non-bool text such as an enum name throws inside
					// Convert.ToBoolean, which is caught, and the base then parses it.
					if (Convert.ToBoolean(str))
						return ColumnMergeEnum.Free;
				}
				catch 
				{
				}
			}
			return base.ConvertFrom(ctx, ci, obj);
		}
	}

}
