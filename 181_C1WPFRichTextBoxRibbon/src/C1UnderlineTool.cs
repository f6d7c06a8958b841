/*
 * A ribbon toggle for underline that adds or removes only the underline entry in each run's
 * decoration collection, so any other decorations on a run are kept.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Represents a ribbon tool that toggles the Underline format of <see cref="C1RichTextBox"/>.
    /// </summary>
    public class C1UnderlineTool : RichTextBoxToggleButtonTool<C1TextDecorationCollection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1UnderlineTool"/> class.
        /// </summary>
        public C1UnderlineTool()
        {
            DefaultStyleKey = typeof(C1UnderlineTool);
            UpdateLabel();
        }

        /// <summary>
        /// Updates <see cref="C1UnderlineTool.Label" /> and
        /// <see cref="C1UnderlineTool.Description" /> of this <see cref="C1UnderlineTool" />.
        /// </summary>
        public override void UpdateLabel()
        {
            Label = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_Underline;
            Description = C1.WPF.RichTextBox.Ribbon.Resources.Resources.Font_Underline;
        }

        protected override void SetValue(C1TextRange range, C1TextDecorationCollection value)
        {
            // Each run gets a fresh collection, and only the first element of the value is used.
            // Example: a run with {X} becomes {X, underline} when checked and {X} again when
            // unchecked, while a run whose only decoration is underline ends with null.
            foreach (var run in range.Runs)
            {
                var decoration = new C1TextDecorationCollection();
                if (value == null)
                {
                    foreach (var one in run.TextDecorations ?? new C1TextDecorationCollection())
                    {
                        decoration.Add(one);
                    }
                    decoration.Remove(C1.WPF.RichTextBox.Documents.C1TextDecorations.Underline[0]);
                    if (decoration.Count == 0)
                        decoration = null;
                }
                else if (run.TextDecorations == null)
                {
                    decoration.Add(value[0]);
                }
                else if (run.TextDecorations.Contains(value[0]))
                {
                    // A run that already carries the decoration is left untouched.
                    continue;
                }
                else
                {
                    foreach (var one in run.TextDecorations)
                    {
                        decoration.Add(one);
                    }
                    decoration.Add(value[0]);
                }

                run.TextDecorations = null;
                run.TextDecorations = decoration;
            }
        }

        protected override C1TextDecorationCollection GetValue(C1TextRange range)
        {
            return range.TextDecorations;
        }

        protected override C1TextDecorationCollection CheckedValue
        {
            // Its first entry is what SetValue adds and what Update looks for in every run.
            get { return C1.WPF.RichTextBox.Documents.C1TextDecorations.Underline; }
        }

        protected override C1TextDecorationCollection UnCheckedValue
        {
            // Null tells SetValue to strip the underline entry instead of adding one.
            get { return null; }
        }

        public override void Update()
        {
            // Checked only when an editor is attached, the selection has at least one run, and
            // every run contains the underline entry. An empty selection shows as unchecked.
            IsChecked = RichTextBox != null && RichTextBox.Selection.Runs.Any() && RichTextBox.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(CheckedValue[0]));
        }
    }
}
