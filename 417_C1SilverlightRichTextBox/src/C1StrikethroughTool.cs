using System.Linq;
using C1.Silverlight.RichTextBox.Documents;
using C1.Silverlight.RichTextBox.Resources;

namespace C1.Silverlight.RichTextBox
{
    /// <summary>
    /// Represent the tool of strikethrough.
    /// </summary>
    public class C1StrikethroughTool : C1ToggleButtonTool<C1TextDecorationCollection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1StrikethroughTool"/> class.
        /// </summary>
        public C1StrikethroughTool()
        {
            DefaultStyleKey = typeof(C1StrikethroughTool);
            Extensions.SetToolTip(this, C1_Silverlight_RichTextBox_Toolbar.Font_Strikethrough);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="value">The value.</param>
        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value)
        {
            // Each run is handled on its own, so runs with other decorations such as underline
            // keep them while strikethrough is added or removed.
            foreach (var r in range.Runs)
            {
                var c = new C1TextDecorationCollection();

                // A null value is the unchecked state: copy the run's decorations and drop only
                // strikethrough.
                if (value == null)
                {
                    foreach (var t in r.TextDecorations ?? new C1TextDecorationCollection())
                    {
                        c.Add(t);
                    }

                    c.Remove(C1TextDecorations.Strikethrough[0]);
                    // An empty collection is turned into null so a run left with no decorations
                    // matches the unchecked value.
                    if (c.Count == 0)
                    {
                        c = null;
                    }
                }
                else if (r.TextDecorations == null)
                {
                    c.Add(value[0]);
                }
                else if (r.TextDecorations.Contains(value[0]))
                {
                    // The run already has strikethrough, so it is left untouched rather than given
                    // a duplicate entry.
                    continue;
                }
                else
                {
                    foreach (var t in r.TextDecorations)
                    {
                        c.Add(t);
                    }
                    c.Add(value[0]);
                }

                // Clearing to null first forces a change even when the new collection holds the
                // same decorations as the old one.
                r.TextDecorations = null;
                r.TextDecorations = c;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <returns></returns>
        protected override C1TextDecorationCollection GetValue(C1TextRange range)
        {
            return range.TextDecorations;
        }

        /// <summary>
        /// Gets the checked value.
        /// </summary>
        /// <value>The checked value.</value>
        protected override C1TextDecorationCollection CheckedValue
        {
            get { return C1TextDecorations.Strikethrough; }
        }

        /// <summary>
        /// Gets the UnChecked value.
        /// </summary>
        /// <value>The UnChecked value.</value>
        protected override C1TextDecorationCollection UnCheckedValue
        {
            get { return null; }
        }

        /// <summary>
        /// Updates the tool state.
        /// </summary>
        public override void Update()
        {
            if (RichTextBox != null)
            {
                // Checked only when every run has strikethrough; an empty selection has no runs,
                // so the button shows unchecked instead of being trivially true.
                IsChecked = RichTextBox.Selection.Runs.Any()
                            && RichTextBox.Selection.Runs.All(r => r.TextDecorations != null
                                && r.TextDecorations.Contains(CheckedValue[0]));
            }
        }
    }
}
