/*
 * Adds or removes the underline decoration on each run of a range while keeping that run's other
 * decorations. GetValue reads the range's decorations. Update reports whether the selection has
 * runs and every one of them carries an underline.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Linq;
using Windows.UI.Xaml;

namespace C1.Xaml.RichTextBox
{
    internal static class C1UnderlineAction {
        internal static void SetValue(C1TextRange range, C1TextDecorationCollection _effectiveValue) {
            foreach (var run in range.Runs)
            {
                var col = new C1TextDecorationCollection();
                // A null value means remove the underline. The run's decorations are copied
                // without the underline, and an empty result becomes null. For example, a run that
                // has only an underline ends with no decorations.
                if (_effectiveValue == null)
                {
                    foreach (var d in run.TextDecorations ?? new C1TextDecorationCollection())
                    {
                        col.Add(d);
                    }
                    col.Remove(C1TextDecorations.Underline[0]);
                    if (col.Count == 0)
                    {
                        col = null;
                    }
                }
                else if (run.TextDecorations == null)
                {
                    col.Add(_effectiveValue[0]);
                }
                else
                {
                    // A run that is already underlined is skipped, so it never gets a second
                    // underline entry.
                    if (run.TextDecorations.Contains(_effectiveValue[0]))
                    {
                        continue;
                    }
                    foreach (var d in run.TextDecorations)
                    {
                        col.Add(d);
                    }
                    col.Add(_effectiveValue[0]);
                }
                run.TextDecorations = null;
                run.TextDecorations = col;
            }
        }

        internal static C1TextDecorationCollection GetValue(C1TextRange range)
        {
            return range.TextDecorations;
        }

        internal static bool Update(C1RichTextBox rtb, C1TextDecorationCollection CheckedValue) {
            if (rtb != null) {
                // Any is checked first, so a selection with no runs reports false instead of the
                // true that All gives on an empty sequence.
                return rtb.Selection.Runs.Any() && rtb.Selection.Runs.All((r) => { return r.TextDecorations != null && r.TextDecorations.Contains(C1TextDecorations.Underline[0]); });
            }
            return false;
        }
    }
}
