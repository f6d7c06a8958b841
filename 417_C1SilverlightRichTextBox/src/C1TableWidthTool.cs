using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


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
	/// Represents the C1TableWidthTool.
	/// </summary>
	public class C1TableWidthTool : C1LengthTool
	{
		/// <summary>
        /// Initializes a new instance of the C1TableWidthTool.
		/// </summary>
		public C1TableWidthTool()
			: base()
		{
			// set default style
			DefaultStyleKey = typeof(C1TableWidthTool);
		}

		/// <summary>
        /// Sets the specified range value.
		/// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
		protected override void SetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range, C1Length value)
		{
			var table = range.Table;
			if (table != null) table.Width = value;
		}

		/// <summary>
        /// Gets the value.
		/// </summary>
        /// <param name="range">The range.</param>
        /// <returns>Returns the value.</returns>
		protected override C1Length? GetValue(C1.Silverlight.RichTextBox.Documents.C1TextRange range)
		{
			var table = range.Table;
			if (table == null) return null;
			return table.Width;
		}
	}
}
