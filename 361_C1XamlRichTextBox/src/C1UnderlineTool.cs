using System.Linq;
using Windows.UI.Xaml.Controls;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox {
    internal static class C1UnderlineAction {
        /// <summary>
        /// This mirrors C1StrikethroughAction.SetValue but toggles underline instead. It has the
        /// same null and duplicate rules.
        /// </summary>
        internal static void SetValue(C1TextRange range, C1TextDecorationCollection _effectiveValue) {
            foreach (C1Run r in range.Runs) {
                C1TextDecorationCollection textDecorationCollection = new C1TextDecorationCollection();
                if (_effectiveValue == null) {
                    // A run with null decorations is read as an empty collection, as in the
                    // strikethrough version.
                    foreach (C1TextDecoration textDecoration in r.TextDecorations ?? new C1TextDecorationCollection()) {
                        textDecorationCollection.Add(textDecoration);
                    }
                    textDecorationCollection.Remove(C1TextDecorations.Underline[0]);
                    if (textDecorationCollection.Count == 0) 
                        textDecorationCollection = null;
                } else if (r.TextDecorations == null) {
                    textDecorationCollection.Add(_effectiveValue[0]);
                } else if (r.TextDecorations.Contains(_effectiveValue[0])) {
                    continue;
                } else {
                    foreach (C1TextDecoration textDecoration in r.TextDecorations) {
                        textDecorationCollection.Add(textDecoration);
                    }
                    textDecorationCollection.Add(_effectiveValue[0]);
                }
                // Setting null first forces a change notification even when the new collection
                // looks the same as the old one.
                r.TextDecorations = null;
                r.TextDecorations = textDecorationCollection;
            }
        }

        internal static C1TextDecorationCollection GetValue(C1TextRange range) {
            return range.TextDecorations;
        }

        /// <summary>
        /// The parameter is not used. The check tests Underline directly, which is the same value
        /// that CheckedValue returns.
        /// </summary>
        internal static bool Update(C1RichTextBox rtb, C1TextDecorationCollection CheckedValue) {
            if (rtb != null) {
                // An empty selection counts as not underlined, because All over no runs would
                // return true.
                if (rtb.Selection.Runs.Any()) {
                    return rtb.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(C1TextDecorations.Underline[0]));
                }
                return false;
            }
            return false;

        }
    }
    
    /// <summary>
    /// Represents the tool to set or remove underline. 
    /// </summary>
    public class C1UnderlineTool : C1ApplicationBarToggleButton<C1TextDecorationCollection> {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1UnderlineTool"/> class.
        /// </summary>
        public C1UnderlineTool() {
		    Icon = new SymbolIcon(Symbol.Underline);
		    Label = Silverlight.RichTextBox.Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Underline;
        }

        /// <summary>
        /// Sets a new attribute value.
        /// </summary>
        /// <param name="range">C1TextRange.</param>
        /// <param name="value">New attribute value.</param>
        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value) {
            C1UnderlineAction.SetValue(range, value);
        }

        /// <summary>
        /// Gets attribute value.
        /// </summary>
        /// <param name="range">C1TextRange.</param>
        /// <returns>Attribute value.</returns>
        protected override C1TextDecorationCollection GetValue(C1TextRange range) {
            return C1UnderlineAction.GetValue(range);
        }

        /// <summary> 
        /// Gets value when the toggle button is checked. 
        /// </summary> 
        protected override C1TextDecorationCollection CheckedValue => C1TextDecorations.Underline;

        /// <summary> 
        /// Gets value when the toggle button is unchecked. 
        /// </summary> 
        protected override C1TextDecorationCollection UnCheckedValue => null;
        /// <summary>
        /// Updates the tool with data taken from RichTextBox.
        /// </summary>
        public override void Update() {
            IsChecked = C1UnderlineAction.Update(RichTextBox, CheckedValue);
        }
    }
}
