using System.Windows;
using System.Windows.Controls;


#if SILVERLIGHT
#region Ref 
using C1.Silverlight.RichTextBox;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight;
using C1.Silverlight.Toolbar;
using C1.Silverlight.Toolbar.Extended;
#endregion

namespace C1.Silverlight.RichTextBox
#else
namespace C1.WPF.RichTextBox
#endif
{
	/// <summary>
	/// Represents the C1RowHeightTool.
	/// </summary>
	public class C1RowHeightTool : C1LengthTool
	{
		/// <summary>
        /// Initializes a new instance of the C1RowHeightTool.
		/// </summary>
		public C1RowHeightTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1RowHeightTool);

			// remove box unit
			Units.Remove(C1LengthUnitType.Cell);
		}

		/// <summary>
        /// Sets the specified range value.
		/// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
		protected override void SetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range, C1Length value)
		{
			range.TableRowHeight = value;
		}

		/// <summary>
        /// Gets the value.
		/// </summary>
        /// <param name="range">The range.</param>
        /// <returns>Returns the value.</returns>
		protected override C1Length? GetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
		{
			return range.TableRowHeight;
		}
	}
}
