/*
 * A toggle tool that sets the vertical alignment of the selected ranges: Middle when checked and
 * Top when unchecked. It is enabled only while some edit range contains table cells and the editor
 * is enabled and writable. The partial ToggleButtonAction<T> in this file applies an action to the
 * selection as one undo group.
 */
using System;
using System.Linq;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon.Resources;


namespace C1.WPF.RichTextBox.Ribbon
{
	public class C1VerticalCenterAlignTool : RichTextBoxToggleButtonTool<C1VerticalAlignment?>
	{
		public C1VerticalCenterAlignTool()
		{
			DefaultStyleKey = typeof(C1VerticalCenterAlignTool);
			UpdateLabel();
		}
		public override void UpdateLabel()
		{
			Label = Ribbon.Resources.Resources.Tools_VerticalCenterAlign;
			Description = Ribbon.Resources.Resources.Tools_VerticalCenterAlign;
		}
		public override void Update()
		{
			base.Update();
			// The state from base.Update is overwritten here. Outside a table the tool stays
			// disabled even when the editor is editable.
			IsEnabled = RichTextBox != null
				&& RichTextBox.EditRanges.Any(r => r.Cells.Any()) && RichTextBox.IsEnabled && !RichTextBox.IsReadOnly;
		}
		protected override void SetValue(Documents.C1TextRange range, C1VerticalAlignment? value)
		{
			range.VerticalAlignment = value;
		}
		protected override C1VerticalAlignment? GetValue(Documents.C1TextRange range)
		{
			return range.VerticalAlignment;
		}

		protected override C1VerticalAlignment? CheckedValue
		{
			get
			{
				return C1VerticalAlignment.Middle;
			}
		}
		protected override C1VerticalAlignment? UnCheckedValue
		{
			get
			{
				return C1VerticalAlignment.Top;
			}
		}
	}
	internal partial class ToggleButtonAction<T>
	{
		/// <summary>
		/// When a whole table is selected and IsAlignTool is true, the action runs once on the full
		/// selection and returns. Otherwise, runs are trimmed, the trimmed range is set back as the
		/// selection, and the action is applied to each exact edit range. Focus then returns to the
		/// editor. Both paths run inside one DocumentHistoryGroup.
		/// </summary>
		internal static void OnToggleButtonClick(C1RichTextBox rtb, T value, bool IsAlignTool, Action<C1TextRange, T> action)
		{
			if (rtb != null)
			{
				using (new DocumentHistoryGroup(rtb.DocumentHistory))
				{
					C1TextRange tmp = rtb.Selection;
					if ((tmp.Table != null && tmp.Table.IsSelected) && IsAlignTool)
					{
						action(tmp, value);
						return;
					}
					tmp.TrimRuns();
					rtb.Selection = tmp;

					foreach (var r in tmp.ExactEditRanges)
						action(r, value);
					rtb.Focus();
				}
			}
		}
	}
}
