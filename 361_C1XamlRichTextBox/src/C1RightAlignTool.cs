using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox {
	/// <summary>
	/// Alignment goes to the table when a whole table is selected, and to the paragraphs otherwise.
	/// </summary>
	internal class C1RightAlignAction {
	    internal static void SetTextAlignment(C1TextRange range, C1TextAlignment? value) {
	        if (range.Table != null && range.Table.IsSelected) {
	            // Reading value.Value throws when value is null. Callers in this file pass only
	            // Right or Left.
	            range.Table.TableAlignment = value.Value;
	        } else {
	            range.TextAlignment = value;
	        }
	    }

        internal static C1TextAlignment? GetTextAlignment(C1TextRange range) {
            if (range.Table != null && range.Table.IsSelected) {
                // Tables report their own alignment, so the button state follows the table and not
                // the text inside it.
                return range.Table.TableAlignment;
            }
		    return range.TextAlignment;
		}
	}
	
	/// <summary>
	/// Represents the tool to align right. 
	/// </summary>
	public class C1RightAlignTool : C1ApplicationBarToggleButton<C1TextAlignment?> {
		/// <summary>
		/// Initializes a new instance of the <see cref="C1RightAlignTool"/> class.
		/// </summary>
		public C1RightAlignTool() {
			Icon = new SymbolIcon(Symbol.AlignRight);
			Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Tools_RightAlign_Header;
		    // Marks this button as part of the alignment group in the base toggle button.
		    IsAlignTool = true;
		}

	    /// <summary>
		/// Sets a new attribute value.
		/// </summary>
		/// <param name="range">C1TextRange.</param>
		/// <param name="value">New attribute value.</param>
		protected override void SetValue(C1TextRange range, C1TextAlignment? value) {
		    C1RightAlignAction.SetTextAlignment(range, value);
		}

        /// <summary>
        /// Gets attribute value.
        /// </summary>
        /// <param name="range">C1TextRange.</param>
        /// <returns>Attribute value.</returns>
        protected override C1TextAlignment? GetValue(C1TextRange range) {
		    return C1RightAlignAction.GetTextAlignment(range);
        }

        /// <summary> 
        /// Gets value when the toggle button is checked. 
        /// </summary> 
        protected override C1TextAlignment? CheckedValue => C1TextAlignment.Right;

        /// <summary> 
        /// Gets value when the toggle button is unchecked. 
        /// </summary> 
        protected override C1TextAlignment? UnCheckedValue => C1TextAlignment.Left;
    }
}
