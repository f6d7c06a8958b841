using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;
using System.Linq;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// StrikeThrough tool.
    /// </summary>
    public class C1StrikethroughTool : RichTextBoxToggleButtonTool<C1TextDecorationCollection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1StrikethroughTool"/> class.
        /// </summary>
        public C1StrikethroughTool()
        {
            DefaultStyleKey = typeof(C1StrikethroughTool);
            UpdateLabel();
        }

        /// <summary>
        /// Updates the tool Label and Description.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = Ribbon.Resources.Resources.Font_Strikethrough;
            Description = Ribbon.Resources.Resources.Font_Strikethrough;
        }

        /// <summary>
        /// Sets the TextDecorations.
        /// </summary>
        /// <param name="range">The current selection.</param>
        /// <param name="value">Value contains the TextDecorations to be set.</param>
        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value)
        {
            // Each run is rebuilt on its own so that other decorations, such as underline, stay on
            // the run.
            foreach (var run in range.Runs)
            {
                // A fresh collection is built instead of changing the run's own collection.
                C1TextDecorationCollection newDecorationValue = new C1TextDecorationCollection();
                //Removing strikethrough
                if (value == null)
                {
                    foreach (var decoration in run.TextDecorations ?? new C1TextDecorationCollection())
                    {
                        newDecorationValue.Add(decoration);
                    }
                    // An empty result becomes null so the run carries no decoration collection at
                    // all.
                    newDecorationValue.Remove(C1TextDecorations.Strikethrough[0]);
                    if (newDecorationValue.Count == 0)
                        newDecorationValue = null;
                }
                else if (run.TextDecorations == null)
                {
                    newDecorationValue.Add(value[0]);
                }
                else
                {
                    // Runs that already have strikethrough are skipped so the decoration is not
                    // added twice.
                    if (run.TextDecorations.Contains(value[0]))
                        continue;

                    foreach (var decoration in run.TextDecorations)
                    {
                        newDecorationValue.Add(decoration);
                    }
                    newDecorationValue.Add(value[0]);
                }
                // Cleared first so that assigning the new collection counts as a change even when
                // it compares equal to the old one.
                run.TextDecorations = null;
                run.TextDecorations = newDecorationValue;
            }
        }

        /// <summary>
        /// Gets the TextDecorations.
        /// </summary>
        /// <param name="range">The current selection.</param>
        /// <returns>A collection with the the current TextDecorations in the selection.</returns>
        protected override C1TextDecorationCollection GetValue(C1TextRange range)
        {
            return range.TextDecorations;
        }

         /// <summary>
        /// Gets value which indicates C1StrikeThroughTool is checked.
        /// </summary>
         protected override C1TextDecorationCollection CheckedValue
        {
            // The first entry of this collection is the strikethrough decoration that SetValue and
            // Update look for.
            get { return C1TextDecorations.Strikethrough; }
        }

        /// <summary>
        /// Gets value which indicates C1StrikeThroughTool is unchecked.
        /// </summary>
        protected override C1TextDecorationCollection UnCheckedValue
        {
            get { return null; }
        }

        /// <summary>
        /// Updates the tool Checked property
        /// </summary>
        public override void Update()
        {
            // Checked only when the selection has runs and every run carries strikethrough; an
            // empty selection is unchecked.
            IsChecked = RichTextBox != null  && RichTextBox.Selection.Runs.Any() && RichTextBox.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(CheckedValue[0]));
        }
    }
}
