/*
 * Provides GanttView design-time editors. TimescaleFormatEditor shows a drop-down of format
 * strings that suit the scale tier's time unit, each captioned with a preview of the current time
 * formatted by the tier's aspect. One owner-drawn list box is created per editor and refilled on
 * every EditValue call. Clicking an item closes the drop-down. Pressing Escape sets a cancel flag
 * that EditValue checks after DropDownControl returns, so the value is left unchanged.
 * WorkWeekCollectionEditor is a collection editor whose items are identified by their Name, read
 * through the design-time proxy.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Design.Client.Proxies.GanttView;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.GanttView
{
	internal class TimescaleFormatEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _edSvc;
		private ListBox _listBox;
		/// <summary>
		/// Reset to false before each drop-down and set by EditorListBox when Escape is pressed;
		/// when true, the selection is discarded.
		/// </summary>
		private bool _cancel;
		private class ListItem
		{
			public ListItem(string format, ScaleTierAspect st, DateTime dt)
			{
				Format = format;
				// The caption is produced by the aspect from the format and the given time, so it
				// previews what the format yields.
				Caption = st.GetCaption(format, dt);
			}

			public ListItem(string format, string comment, ScaleTierAspect st, DateTime dt) : this(format, st, dt)
			{
				// Appends a fixed note such as " (00...23)" after the preview text.
				Caption += comment;
			}

			public string Format { get; }

			public string Caption { get; }
		}

		public TimescaleFormatEditor()
		{
			_listBox = new EditorListBox(this);
			_listBox.BorderStyle      = BorderStyle.None;
			_listBox.IntegralHeight   = false;
			// Must match the 18-pixel row height used to size the list in EditValue;
			// IntegralHeight is off so that height is kept exactly.
			_listBox.ItemHeight       = 18;
			_listBox.DrawMode         = DrawMode.OwnerDrawFixed;
			_listBox.DrawItem        += listBox_DrawItem;
			_listBox.MouseClick      += listBox_MouseClick;
		}

		private class EditorListBox : ListBox
		{
			private TimescaleFormatEditor _editor;

			internal EditorListBox(TimescaleFormatEditor editor)
			{
				_editor = editor;
			}

			protected override bool IsInputKey(Keys keyData)
			{
				// Escape is recorded here before the base class handles the key, since the
				// drop-down closes without telling EditValue why.
				if (keyData == Keys.Escape)
				{
					_editor.SetCancel();
				}
				return base.IsInputKey(keyData);
			}
		}

		internal void SetCancel()
		{
			_cancel = true;
		}

		private void listBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			var lbItems = _listBox.Items;
			// The index is range-checked because DrawItem can be raised with -1 or a stale index
			// while the list is refilled.
			if (e.Index >= 0 && e.Index < lbItems.Count)
			{
				var textColor = Color.FromKnownColor(KnownColor.WindowText);
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					// Selected rows use the window colour as text over the highlight background
					// drawn by DrawBackground.
					textColor = Color.FromKnownColor(KnownColor.Window);
				}
				TextRenderer.DrawText(e.Graphics, ((ListItem)lbItems[e.Index]).Caption, e.Font, e.Bounds, textColor,
					TextFormatFlags.TextBoxControl | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
				if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
				}
			}
		}

		private void listBox_MouseClick(object sender, MouseEventArgs e)
		{
			// IndexFromPoint returns -1 for clicks below the last row, so only a click on an item
			// closes the drop-down.
			if (((ListBox)sender).IndexFromPoint(e.X, e.Y) != -1)
			{
				_edSvc.CloseDropDown();
			}
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_edSvc = null;
			// With no context or provider the service stays null and the incoming value is
			// returned unchanged.
			if (context != null && provider != null)
			{
				_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			}
			if (_edSvc != null)
			{
				var list = _listBox.Items;
				// Items are rebuilt from the instance's scale tier on every call, so the list
				// follows the tier's current units.
				FillStrings(context.Instance, list);
				var count = list.Count;
				_listBox.SelectedIndex = -1;
				var s = (string)value;
				// An empty current value skips the search and leaves nothing selected, rather than
				// matching the first entry, whose Format is also empty.
				if (s.Length > 0)
				{
					for (int i = 0; i < count; ++i)
					{
						if (s == ((ListItem)list[i]).Format)
						{
							_listBox.SelectedIndex = i;
							break;
						}
					}
				}
				// Height is capped at 12 rows plus 4 pixels. The 29 "Days" entries give 12 × 18 +
				// 4 = 220, while "Minutes" with 4 entries gives 76.
				if (count > 12)
				{
					count = 12;
				}
				_listBox.Height = count * 18 + 4;
				_cancel = false;
				_edSvc.DropDownControl(_listBox);
				var index = _listBox.SelectedIndex;
				// The result is taken only if Escape was not pressed and a row is selected;
				// otherwise the original value is returned.
				if (!_cancel && index >= 0)
				{
					value = ((ListItem)list[index]).Format;
				}
				_edSvc = null;
			}
			return value;
		}

		private void FillStrings(object instance, IList list)
		{
			var st = instance.ToProxy().GetAspect<ScaleTierAspect>();
			// A single timestamp is shared by all items, so every preview shows the same instant.
			var dt = DateTime.Now;
			list.Clear();
			// The empty format always comes first; if the unit name matches no case, it is the
			// only entry.
			list.Add(new ListItem(string.Empty, st, dt));
			switch (st.GetUnitsName())
			{
				#region Minutes
				case "Minutes":
					list.Add(new ListItem(@"a:ii tt", st, dt));
					list.Add(new ListItem(@"uu:ii", " (00...23)", st, dt));
					list.Add(new ListItem(@"i", st, dt));
					break;
				#endregion
				#region Hours
				case "Hours":
					list.Add(new ListItem(@"www nnn d, a tt", st, dt));
					list.Add(new ListItem(@"nnn d, a tt", st, dt));
					list.Add(new ListItem(@"m/d a tt", st, dt));
					list.Add(new ListItem(@"a:ii tt", st, dt));
					list.Add(new ListItem(@"a tt", st, dt));
					list.Add(new ListItem(@"a", st, dt));
					list.Add(new ListItem(@"uu:ii", " (00...23)", st, dt));
					list.Add(new ListItem(@"uu", " (00...23)", st, dt));
					break;
				#endregion
				#region Days
				case "Days":
					list.Add(new ListItem(@"www nnn d, \'yy", st, dt));
					list.Add(new ListItem(@"www nnnn d", st, dt));
					list.Add(new ListItem(@"www nnn d", st, dt));
					list.Add(new ListItem(@"www n d", st, dt));
					list.Add(new ListItem(@"ww n d", st, dt));
					list.Add(new ListItem(@"w n d", st, dt));
					list.Add(new ListItem(@"www m/d", st, dt));
					list.Add(new ListItem(@"ww m/d", st, dt));
					list.Add(new ListItem(@"w m/d", st, dt));
					list.Add(new ListItem(@"www d", st, dt));
					list.Add(new ListItem(@"ww d", st, dt));
					list.Add(new ListItem(@"w d", st, dt));
					list.Add(new ListItem(@"wd", st, dt));
					list.Add(new ListItem(@"nnn d, \'yy", st, dt));
					list.Add(new ListItem(@"nnn d", st, dt));
					list.Add(new ListItem(@"n d", st, dt));
					list.Add(new ListItem(@"wwww", st, dt));
					list.Add(new ListItem(@"www", st, dt));
					list.Add(new ListItem(@"ww", st, dt));
					list.Add(new ListItem(@"w", st, dt));
					list.Add(new ListItem(@"m/d/yy", st, dt));
					list.Add(new ListItem(@"sd", st, dt));
					list.Add(new ListItem(@"www m/d/yy", st, dt));
					list.Add(new ListItem(@"m/d", st, dt));
					list.Add(new ListItem(@"d", " (Day of Month)", st, dt));
					list.Add(new ListItem(@"b yyyy", " (Day of Year)", st, dt));
					list.Add(new ListItem(@"b \'yy", " (Day of Year)", st, dt));
					list.Add(new ListItem(@"b", " (Day of Year)", st, dt));
					break;
				#endregion
				#region Weeks
				case "Weeks":
					list.Add(new ListItem(@"nnnn d, yyyy", st, dt));
					list.Add(new ListItem(@"nnn d, \'yy", st, dt));
					list.Add(new ListItem(@"nnnn d", st, dt));
					list.Add(new ListItem(@"nnn d", st, dt));
					list.Add(new ListItem(@"n d", st, dt));
					list.Add(new ListItem(@"m/d/yy", st, dt));
					list.Add(new ListItem(@"sd", st, dt));
					list.Add(new ListItem(@"m/d", st, dt));
					list.Add(new ListItem(@"d", " (Day of Month)", st, dt));
					list.Add(new ListItem(@"www d", st, dt));
					list.Add(new ListItem(@"www m/d/yy", st, dt));
					list.Add(new ListItem(@"www nnnn d, \'yy", st, dt));
					list.Add(new ListItem(@"www nnn d, \'yy", st, dt));
					list.Add(new ListItem(@"www nnnn d", st, dt));
					list.Add(new ListItem(@"www nnn d", st, dt));
					list.Add(new ListItem(@"ww nnn d", st, dt));
					list.Add(new ListItem(@"w nnn d", st, dt));
					list.Add(new ListItem(@"www n d", st, dt));
					list.Add(new ListItem(@"ww n d", st, dt));
					list.Add(new ListItem(@"w n d", st, dt));
					list.Add(new ListItem(@"www m/d", st, dt));
					list.Add(new ListItem(@"ww m/d", st, dt));
					list.Add(new ListItem(@"w m/d", st, dt));
					list.Add(new ListItem(@"yyyy k", st, dt));
					list.Add(new ListItem(@"\'yy k", st, dt));
					list.Add(new ListItem(@"k", " (Week of Year)", st, dt));
					list.Add(new ListItem(@"www k", st, dt));
					list.Add(new ListItem(@"w{1,2,3,4,5,6,7} k", " (Day Week)", st, dt));
					break;
				#endregion
				#region ThirdsOfMonths
				case "ThirdsOfMonths":
					list.Add(new ListItem(@"d", " (Day of Month)", st, dt));
					list.Add(new ListItem(@"e{B,M,E}", st, dt));
					list.Add(new ListItem(@"e{Beginning,Middle,End}", st, dt));
					list.Add(new ListItem(@"m/d", st, dt));
					list.Add(new ListItem(@"m/e{B,M,E}", st, dt));
					list.Add(new ListItem(@"nnnn e{Beginning,Middle,End}", st, dt));
					list.Add(new ListItem(@"nnn d", st, dt));
					list.Add(new ListItem(@"nnn e{B,M,E}", st, dt));
					list.Add(new ListItem(@"nnnn d", st, dt));
					list.Add(new ListItem(@"m/d/yy", st, dt));
					list.Add(new ListItem(@"sd", st, dt));
					list.Add(new ListItem(@"m/e{B,M,E}/yy", st, dt));
					list.Add(new ListItem(@"nnn d, \'yy", st, dt));
					list.Add(new ListItem(@"nnn e{B,M,E}, \'yy", st, dt));
					list.Add(new ListItem(@"nnnn d, yyyy", st, dt));
					list.Add(new ListItem(@"nnnn e{Beginning,Middle,End} yyyy", st, dt));
					break;
				#endregion
				#region Months
				case "Months":
					list.Add(new ListItem(@"nnnn yyyy", st, dt));
					list.Add(new ListItem(@"nnn \'yy", st, dt));
					list.Add(new ListItem(@"nnnn", st, dt));
					list.Add(new ListItem(@"nnn", st, dt));
					list.Add(new ListItem(@"n", st, dt));
					list.Add(new ListItem(@"m", st, dt));
					list.Add(new ListItem(@"m \'yy", st, dt));
					list.Add(new ListItem(@"m/yy", st, dt));
					break;
				#endregion
				#region Quarters
				case "Quarters":
					list.Add(new ListItem(@"q{1st,2nd,3rd,4th} 'Quarter'", st, dt));
					list.Add(new ListItem(@"'Qtr' q, yyyy", st, dt));
					list.Add(new ListItem(@"'Qtr' q", st, dt));
					list.Add(new ListItem(@"'Q'q \'yy", st, dt));
					list.Add(new ListItem(@"'Q'q", st, dt));
					list.Add(new ListItem(@"q", st, dt));
					list.Add(new ListItem(@"q'Q'yy", st, dt));
					break;
				#endregion
				#region HalfYears
				case "HalfYears":
					list.Add(new ListItem(@"h{1st,2nd} 'Half'", st, dt));
					list.Add(new ListItem(@"'Half' h, yyyy", st, dt));
					list.Add(new ListItem(@"'Half' h", st, dt));
					list.Add(new ListItem(@"'H'h \'yy", st, dt));
					list.Add(new ListItem(@"'H'h", st, dt));
					list.Add(new ListItem(@"h", st, dt));
					list.Add(new ListItem(@"h'H'yy", st, dt));
					break;
				#endregion
				#region Years
				case "Years":
					list.Add(new ListItem(@"yyyy", st, dt));
					list.Add(new ListItem(@"\'yy", st, dt));
					list.Add(new ListItem(@"yy", st, dt));
					list.Add(new ListItem(@"sy", st, dt));
					break;
				#endregion
			}
		}
	}

	internal class WorkWeekCollectionEditor : BaseCollectionEditor
	{
		public WorkWeekCollectionEditor(Type collectionType) : base(collectionType)
		{
		}

		/// <summary>
		/// Fixed identifier string that this editor supplies to its base class.
		/// </summary>
		protected override string Name => "C1.Win.GanttView.Design.WorkWeekCollectionEditor";

		protected override string GetUniquePropertyName()
		{
			return "Name";
		}

		protected override string GetUniquePropertyValue(object item)
		{
			// Reads Name through the design-time proxy; it yields null when the data is missing.
			return item.ToProxy().GetData("Name")?.ToString();
		}
	}
}
