/*
 * Toggles the underline decoration on text runs in the same way as the strikethrough tool, with
 * the underline collection as its checked state and null as unchecked. SetValue rebuilds each
 * run's decorations, adding or removing only the underline entry and keeping the rest. Update
 * checks the button only when the whole selection is underlined.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Represents the C1ApplicationBar tool that toggles Underline text decoration.
    /// </summary>
    public class C1UnderlineTool : C1ApplicationBarToggleButton<C1TextDecorationCollection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1UnderlineTool" /> class.
        /// </summary>
        public C1UnderlineTool()
        {
        }

        /// <remarks/>
        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value)
        {
            foreach (C1Run item in range.Runs)
            {
                C1TextDecorationCollection itemValue = new C1TextDecorationCollection();

                // Removal copies the existing decorations and drops only the underline entry. For
                // example, underline plus strikethrough leaves strikethrough, and underline alone
                // turns into null instead of an empty collection.
                if (value == null)
                {
                    foreach (var item2 in item.TextDecorations ?? new C1TextDecorationCollection())
                    {
                        itemValue.Add(item2);
                    }
                    itemValue.Remove(C1TextDecorations.Underline[0]);
                    if (itemValue.Count == 0)
                        itemValue = null;
                }
                else if (item.TextDecorations == null)
                {
                    // A run with no decorations gets a new collection holding just value[0].
                    itemValue.Add(value[0]);
                }
                else
                {
                    // Runs that are already underlined are left unchanged, so the entry is never
                    // added twice.
                    if (item.TextDecorations.Contains(value[0]))
                        continue;
                    foreach (var item2 in item.TextDecorations)
                    {
                        itemValue.Add(item2);
                    }
                    itemValue.Add(value[0]);
                }

                item.TextDecorations = null;
                item.TextDecorations = itemValue;
            }
        }

        /// <remarks/>
        protected override C1TextDecorationCollection GetValue(C1TextRange range)
        {
            return range.TextDecorations;
        }

        /// <remarks/>
        protected override C1TextDecorationCollection CheckedValue
        {
            get
            {
                return C1TextDecorations.Underline;
            }
        }

        /// <remarks/>
        protected override C1TextDecorationCollection UnCheckedValue
        {
            get
            {
                return null;
            }
        }

        /// <remarks/>
        public override void Update()
        {
            // An empty selection leaves the button unchecked, because Any() fails before All() is
            // evaluated.
            if (RichTextBox != null)
                IsChecked = RichTextBox.Selection.Runs.Any()
                    && RichTextBox.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(CheckedValue[0]));
        }
    }
}
