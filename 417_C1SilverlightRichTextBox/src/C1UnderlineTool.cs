/*
 * Toggle button that adds or removes underline on each run of the selection while keeping the
 * run's other decorations. Checked passes the Underline collection and unchecked passes null.
 * Update marks the button checked only when every selected run carries an underline.
 */
using System;
using System.Linq;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1UnderlineTool : C1ToggleButtonTool<C1TextDecorationCollection>
    {
        public C1UnderlineTool()
        {
            DefaultStyleKey = typeof(C1UnderlineTool);
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Font_Underline);
        }

        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value)
        {
            C1TextDecorationCollection newValue = null;
            foreach (var run in range.Runs)
            {
                // A fresh collection is built for each run, so no two runs are given the same
                // instance.
                newValue = new C1TextDecorationCollection();

                // Null means remove: the run's decorations are copied and the underline is
                // removed. An empty result is stored as null, not as an empty collection.
                if (value == null)
                {
                    foreach (C1TextDecoration item in run.TextDecorations ?? new C1TextDecorationCollection())
                    {
                        newValue.Add(item);
                    }

                    newValue.Remove(C1TextDecorations.Underline[0]);
                    if (newValue.Count == 0)
                    {
                        newValue = null;
                    }
                }
                else if (run.TextDecorations == null)
                {
                    // Only the first decoration of the passed collection is applied, so value must
                    // hold at least one item.
                    newValue.Add(value[0]);
                }
                else
                {
                    // Runs that are already underlined are skipped and keep their existing
                    // collection.
                    if (run.TextDecorations.Contains(value[0]))
                    {
                        continue;
                    }

                    foreach (var item in run.TextDecorations)
                    {
                        newValue.Add(item);
                    }

                    newValue.Add(value[0]);
                }

                // Ugly hack to update undo list.
                run.TextDecorations = null;
                run.TextDecorations = newValue;
            }
        }

        protected override C1TextDecorationCollection GetValue(C1TextRange range)
        {
            return range.TextDecorations;
        }

        protected override C1TextDecorationCollection CheckedValue
        {
            get { return C1TextDecorations.Underline; }
        }

        protected override C1TextDecorationCollection UnCheckedValue
        {
            get { return null; }
        }

        public override void Update()
        {
            if (RichTextBox != null)
            {
                // An empty selection reports unchecked; otherwise a single run without underline
                // is enough to uncheck the button.
                IsChecked = RichTextBox.Selection.Runs.Any() && RichTextBox.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(CheckedValue[0]));
            }
        }
    }
}
