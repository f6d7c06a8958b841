/*
 * Adds or removes the strikethrough decoration run by run, and reports whether every selected run
 * is struck through.
 */
using C1.Xaml.RichTextBox.Documents;
using System.Linq;

namespace C1.Xaml.RichTextBox
{
	internal class C1StrikethroughAction
	{
		internal static void SetValue(C1TextRange range, C1TextDecorationCollection _effectiveValue =null)
		{
			// Each run gets a fresh collection, so its other decorations are copied over and only
			// the strikethrough entry changes.
			foreach (C1Run r in range.Runs)
			{
				C1TextDecorationCollection set = new C1TextDecorationCollection();
				if (_effectiveValue == null)//Remove strikethrough
				{
					foreach (C1TextDecoration a in r.TextDecorations ?? new C1TextDecorationCollection()){
						set.Add(a);
					}
					set.Remove(C1TextDecorations.Strikethrough[0]);
					// An empty result becomes null, so a run left without decorations stores none
					// rather than an empty set.
					if (set.Count == 0) 
						set = null;
				}
				else if (r.TextDecorations == null)//Add strikethrough
					set.Add(_effectiveValue[0]);
				else if (!r.TextDecorations.Contains(_effectiveValue[0]))
				{
					foreach (C1TextDecoration a in r.TextDecorations)
						set.Add(a);
					set.Add(_effectiveValue[0]);
				}
				else
				{
					// Runs that already carry the decoration are left untouched.
					continue;
				}
				r.TextDecorations = null;
				r.TextDecorations = set;
			}
		}
		internal static C1TextDecorationCollection GetValue(C1TextRange range)
		{
			return range.TextDecorations;
		}

		internal static bool Update(C1RichTextBox rtb, C1TextDecorationCollection CheckedValue)
		{
			if (rtb != null)
			{
				// An empty selection reports false, because All would return true for zero runs.
				return (rtb.Selection.Runs.Any()) ? rtb.Selection.Runs.All(r => (r.TextDecorations != null) && r.TextDecorations.Contains(C1TextDecorations.Strikethrough[0])) : false;
			}
			return false;
		}
	}
}
