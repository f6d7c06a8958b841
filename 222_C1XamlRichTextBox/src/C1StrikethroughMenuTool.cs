/*
 * Adds or removes the strikethrough decoration on each selected run while keeping the run's other
 * decorations. Update checks the tool only when the selection has runs and all of them carry
 * strikethrough. SetEffectiveValue maps checked to null, meaning remove, and unchecked to the
 * strikethrough collection, meaning add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Applies Strikethrough to the selected nodes.
	/// </summary>
	public class C1StrikethroughMenuTool : C1ToggleMenuTool
	{
		public C1StrikethroughMenuTool()
		{
			DefaultStyleKey = typeof(C1StrikethroughMenuTool);
		}

		#region Logic

		protected override void SetValue(C1TextRange range)
		{
			foreach (var item in range.Runs)
			{
				var value = new C1TextDecorationCollection();

				// Removal copies the run's decorations, drops strikethrough and stores null if
				// nothing is left; for example, underline plus strikethrough becomes underline
				// alone.
				if(_effectiveValue == null)
				{
					foreach (var v in item.TextDecorations ?? new C1TextDecorationCollection())
					{
						value.Add(v);
					}

					value.Remove(C1TextDecorations.Strikethrough[0]);
					if (value.Count == 0) value = null;
				}
				else if (item.TextDecorations == null)
				{
					value.Add(_effectiveValue[0]);
				}
				else if (!item.TextDecorations.Contains(_effectiveValue[0]))
				{
					foreach (var v in item.TextDecorations)
					{
						value.Add(v);
					}
					value.Add(_effectiveValue[0]);
				}
				else continue;
			
				// Runs that already carry strikethrough reach the continue above and are left
				// untouched.
				item.TextDecorations = null;
				item.TextDecorations = value;
			}
		}

		protected override void SetEffectiveValue()
		{
			_effectiveValue = IsChecked ? null : C1TextDecorations.Strikethrough;
		}

		public override void Update()
		{
			if (RichTextBox != null) IsChecked = RichTextBox.Selection.Runs.Any() && RichTextBox.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(C1TextDecorations.Strikethrough[0]));
		}

		#endregion

		private C1TextDecorationCollection _effectiveValue;
	}
}
