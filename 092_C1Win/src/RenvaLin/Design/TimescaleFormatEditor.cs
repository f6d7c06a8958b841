/*
 * Provides a design-time drop-down editor for a string format property on a ScaleTier. EditValue
 * asks the host for the Windows Forms editor service and has FillStrings refill a reused,
 * owner-drawn list box with format strings chosen by the tier's Units. Each entry's caption is a
 * sample of the current time written in that format. EditValue preselects the entry that matches
 * the current value and blocks in DropDownControl until the list closes. A click on an item closes
 * the list and keeps the selection, while Escape sets _cancel so the original value comes back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin.Design
{
	internal class TimescaleFormatEditor : UITypeEditor
	{
		/// <summary>
		/// Set only while EditValue runs; listBox_MouseClick uses it to close the drop-down after a
		/// click.
		/// </summary>
		IWindowsFormsEditorService _edSvc;
		private ListBox _listBox;
		/// <summary>
		/// Raised by MyListBox when Escape is pressed and cleared before each drop-down opens;
		/// EditValue checks it afterwards to throw away any selection.
		/// </summary>
		private bool _cancel;
		/// <summary>
		/// Pairs a format string with the caption shown for it in the list; the caption is computed
		/// once, when the item is built.
		/// </summary>
		private class MyItem
		{
			string _format;
			string _caption;
			public MyItem(string format, ScaleTier st, DateTime dt)
			{
				_format = format;
				// The empty format, which heads every list, shows the localized "none" text
				// instead of a formatted sample.
				_caption = format.Length > 0 ? st.FormatValue(dt, format) : Strings.Common.NoneListItem;
			}
			/// <summary>
			/// Appends a fixed suffix to the sample caption, so for example format "d" reads as the
			/// day number followed by " (Day of Month)".
			/// </summary>
			public MyItem(string format, string comment, ScaleTier st, DateTime dt) : this(format, st, dt)
			{
				_caption += comment;
			}
			public string Format { get { return _format; } } 
			public string Caption { get { return _caption; } } 
		}
		private class MyListBox : ListBox
		{
			TimescaleFormatEditor _editor;
			internal MyListBox(TimescaleFormatEditor editor)
			{
				_editor = editor;
			}
			/// <summary>
			/// IsInputKey is consulted for key presses, so noting Escape here lets EditValue tell a
			/// cancel apart from a normal close, even if arrow keys have already moved
			/// SelectedIndex.
			/// </summary>
			protected override bool IsInputKey(Keys keyData)
			{
				if (keyData == Keys.Escape)
					_editor.SetCancel();
				return base.IsInputKey(keyData);
			}
		}
		internal void SetCancel()
		{
			_cancel = true;
		}
		/// <summary>
		/// ItemHeight 18 with IntegralHeight off must match the n*18 + 4 height set in EditValue.
		/// Owner drawing lets listBox_DrawItem paint MyItem.Caption rather than the item's
		/// ToString.
		/// </summary>
		public TimescaleFormatEditor()
		{
			_listBox = new MyListBox(this);
			_listBox.BorderStyle = BorderStyle.None;
			_listBox.IntegralHeight = false;
			_listBox.ItemHeight = 18;
			_listBox.DrawMode = DrawMode.OwnerDrawFixed;
			_listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
			_listBox.MouseClick += new MouseEventHandler(listBox_MouseClick);
		}
		/// <summary>
		/// DrawBackground paints the highlight for selected rows, so their text uses the Window
		/// color and other rows use WindowText. The index check skips the -1 index that an empty
		/// list raises.
		/// </summary>
		private void listBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			ListBox.ObjectCollection list = _listBox.Items;
			if (e.Index >= 0 && e.Index < list.Count)
			{
				Color c = Color.FromKnownColor(KnownColor.WindowText);
				if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
					c = Color.FromKnownColor(KnownColor.Window);
				TextRenderer.DrawText(e.Graphics, ((MyItem)list[e.Index]).Caption, e.Font, e.Bounds, c, 
					TextFormatFlags.SingleLine|TextFormatFlags.TextBoxControl|TextFormatFlags.VerticalCenter);
				if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
					ControlPaint.DrawFocusRectangle(e.Graphics, e.Bounds);
			}
		}
		/// <summary>
		/// Closes only when the click hits an item, because IndexFromPoint returns -1 for empty
		/// space below the last row. The click has already set the selection, which EditValue reads
		/// once DropDownControl returns.
		/// </summary>
		private void listBox_MouseClick(object sender, MouseEventArgs e)
		{
			ListBox lb = (ListBox)sender;
			if (lb.IndexFromPoint(e.X, e.Y) != -1)
				_edSvc.CloseDropDown();
		}
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}
		/// <summary>
		/// Returns value unchanged if context or provider is null, the service is missing, Escape
		/// was pressed, or nothing is selected. Otherwise it returns the Format of the chosen item.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_edSvc = null;
			if (context != null && provider != null)
				_edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (_edSvc != null)
			{
				IList list = _listBox.Items;
				// FillStrings casts context.Instance to ScaleTier, so this editor only works on
				// ScaleTier properties.
				FillStrings(context.Instance, list);
				int n = list.Count;
				// Clearing the selection first means an empty or unmatched value opens with no row
				// selected.
				_listBox.SelectedIndex = -1;
				string s = (string)value;
				// An empty current value skips the search, so the blank entry at index 0 is not
				// preselected.
				if (s.Length > 0)
				{
					for (int i = 0; i < n; i++)
					{
						if (s == ((MyItem)list[i]).Format)
						{
							_listBox.SelectedIndex = i;
							break;
						}
					}
				}
				// Caps the drop-down at 12 visible rows. The Days list has 29 entries, so it gets
				// 12*18 + 4 = 220 pixels and scrolls. The Years list has 5 entries and gets 5*18 +
				// 4 = 94.
				if (n > 12)
					n = 12;
				_listBox.Height = n*18 + 4;
				_cancel = false;
				_edSvc.DropDownControl(_listBox);
				n = _listBox.SelectedIndex;
				if (!_cancel && n >= 0)
					value = ((MyItem)list[n]).Format;
				// Cleared so that _edSvc is non-null only while a drop-down is open.
				_edSvc = null;
			}
			return value;
		}
		/// <summary>
		/// Rebuilds the list on every edit: first the empty entry, then the fixed formats for
		/// st.Units. All captions share one DateTime.Now, so every sample shows the same moment. A
		/// Units value with no case in the switch gets only the empty entry.
		/// </summary>
		private void FillStrings(object instance, IList list)
		{
			ScaleTier st = (ScaleTier)instance;
			DateTime dt = DateTime.Now;
			list.Clear();
			list.Add(new MyItem("", st, dt));
			switch (st.Units)
			{
				case TimescaleUnits.Years:
					list.Add(new MyItem("yyyy", st, dt));
					list.Add(new MyItem("\\'yy", st, dt));
					list.Add(new MyItem("yy", st, dt));
					list.Add(new MyItem("sy", st, dt));
					break;
				case TimescaleUnits.HalfYears:
					list.Add(new MyItem("h{1st,2nd} 'Half'", st, dt));
					list.Add(new MyItem("'Half' h, yyyy", st, dt));
					list.Add(new MyItem("'Half' h", st, dt));
					list.Add(new MyItem("'H'h \\'yy", st, dt));
					list.Add(new MyItem("'H'h", st, dt));
					list.Add(new MyItem("h", st, dt));
					list.Add(new MyItem("h'H'yy", st, dt));
					break;
				case TimescaleUnits.Quarters:
					list.Add(new MyItem("q{1st,2nd,3rd,4th} 'Quarter'", st, dt));
					list.Add(new MyItem("'Qtr' q, yyyy", st, dt));
					list.Add(new MyItem("'Qtr' q", st, dt));
					list.Add(new MyItem("'Q'q \\'yy", st, dt));
					list.Add(new MyItem("'Q'q", st, dt));
					list.Add(new MyItem("q", st, dt));
					list.Add(new MyItem("q'Q'yy", st, dt));
					break;
				case TimescaleUnits.Months:
					list.Add(new MyItem("nnnn yyyy", st, dt));
					list.Add(new MyItem("nnn \\'yy", st, dt));
					list.Add(new MyItem("nnnn", st, dt));
					list.Add(new MyItem("nnn", st, dt));
					list.Add(new MyItem("n", st, dt));
					list.Add(new MyItem("m", st, dt));
					list.Add(new MyItem("m \\'yy", st, dt));
					list.Add(new MyItem("m/yy", st, dt));
					break;
				case TimescaleUnits.ThirdsOfMonths:
					list.Add(new MyItem("d", " (Day of Month)", st, dt));
					list.Add(new MyItem("e{B,M,E}", st, dt));
					list.Add(new MyItem("e{Beginning,Middle,End}", st, dt));
					list.Add(new MyItem("m/d", st, dt));
					list.Add(new MyItem("m/e{B,M,E}", st, dt));
					list.Add(new MyItem("nnnn e{Beginning,Middle,End}", st, dt));
					list.Add(new MyItem("nnn d", st, dt));
					list.Add(new MyItem("nnn e{B,M,E}", st, dt));
					list.Add(new MyItem("nnnn d", st, dt));
					list.Add(new MyItem("m/d/yy", st, dt));
					list.Add(new MyItem("sd", st, dt));
					list.Add(new MyItem("m/e{B,M,E}/yy", st, dt));
					list.Add(new MyItem("nnn d, \\'yy", st, dt));
					list.Add(new MyItem("nnn e{B,M,E}, \\'yy", st, dt));
					list.Add(new MyItem("nnnn d, yyyy", st, dt));
					list.Add(new MyItem("nnnn e{Beginning,Middle,End} yyyy", st, dt));
					break;
				case TimescaleUnits.Weeks:
					list.Add(new MyItem("nnnn d, yyyy", st, dt));
					list.Add(new MyItem("nnn d, \\'yy", st, dt));
					list.Add(new MyItem("nnnn d", st, dt));
					list.Add(new MyItem("nnn d", st, dt));
					list.Add(new MyItem("n d", st, dt));
					list.Add(new MyItem("m/d/yy", st, dt));
					list.Add(new MyItem("sd", st, dt));
					list.Add(new MyItem("m/d", st, dt));
					list.Add(new MyItem("d", " (Day of Month)", st, dt));
					list.Add(new MyItem("www d", st, dt));
					list.Add(new MyItem("www m/d/yy", st, dt));
					list.Add(new MyItem("www nnnn d, \\'yy", st, dt));
					list.Add(new MyItem("www nnn d, \\'yy", st, dt));
					list.Add(new MyItem("www nnnn d", st, dt));
					list.Add(new MyItem("www nnn d", st, dt));
					list.Add(new MyItem("ww nnn d", st, dt));
					list.Add(new MyItem("w nnn d", st, dt));
					list.Add(new MyItem("www n d", st, dt));
					list.Add(new MyItem("ww n d", st, dt));
					list.Add(new MyItem("w n d", st, dt));
					list.Add(new MyItem("www m/d", st, dt));
					list.Add(new MyItem("ww m/d", st, dt));
					list.Add(new MyItem("w m/d", st, dt));
					list.Add(new MyItem("yyyy k", st, dt));
					list.Add(new MyItem("\\'yy k", st, dt));
					list.Add(new MyItem("k", " (Week of Year)", st, dt));
					list.Add(new MyItem("www k", st, dt));
					list.Add(new MyItem("w{1,2,3,4,5,6,7} k", " (Day Week)", st, dt));
					break;
				case TimescaleUnits.Days:
					list.Add(new MyItem("www nnn d, \\'yy", st, dt));
					list.Add(new MyItem("www nnnn d", st, dt));
					list.Add(new MyItem("www nnn d", st, dt));
					list.Add(new MyItem("www n d", st, dt));
					list.Add(new MyItem("ww n d", st, dt));
					list.Add(new MyItem("w n d", st, dt));
					list.Add(new MyItem("www m/d", st, dt));
					list.Add(new MyItem("ww m/d", st, dt));
					list.Add(new MyItem("w m/d", st, dt));
					list.Add(new MyItem("www d", st, dt));
					list.Add(new MyItem("ww d", st, dt));
					list.Add(new MyItem("w d", st, dt));
					list.Add(new MyItem("wd", st, dt));
					list.Add(new MyItem("nnn d, \\'yy", st, dt));
					list.Add(new MyItem("nnn d", st, dt));
					list.Add(new MyItem("n d", st, dt));
					list.Add(new MyItem("wwww", st, dt));
					list.Add(new MyItem("www", st, dt));
					list.Add(new MyItem("ww", st, dt));
					list.Add(new MyItem("w", st, dt));
					list.Add(new MyItem("m/d/yy", st, dt));
					list.Add(new MyItem("sd", st, dt));
					list.Add(new MyItem("www m/d/yy", st, dt));
					list.Add(new MyItem("m/d", st, dt));
					list.Add(new MyItem("d", " (Day of Month)", st, dt));
					list.Add(new MyItem("b yyyy", " (Day of Year)", st, dt));
					list.Add(new MyItem("b \\'yy", " (Day of Year)", st, dt));
					list.Add(new MyItem("b", " (Day of Year)", st, dt));
					break;
				case TimescaleUnits.Hours:
					list.Add(new MyItem("www nnn d, a tt", st, dt));
					list.Add(new MyItem("nnn d, a tt", st, dt));
					list.Add(new MyItem("m/d a tt", st, dt));
					list.Add(new MyItem("a:ii tt", st, dt));
					list.Add(new MyItem("a tt", st, dt));
					list.Add(new MyItem("a", st, dt));
					list.Add(new MyItem("uu:ii", " (00...23)", st, dt));
					list.Add(new MyItem("uu", " (00...23)", st, dt));
					break;
				case TimescaleUnits.Minutes:
					list.Add(new MyItem("a:ii tt", st, dt));
					list.Add(new MyItem("uu:ii", " (00...23)", st, dt));
					list.Add(new MyItem("i", st, dt));
					break;
			}
		}
	}
}
