/*
 * Property-grid editor for an integer shape index from 0 to 25. It paints the current shape beside
 * the value and offers an owner-drawn drop-down list that shows each shape with its number.
 * EditValue preselects the current value, shows the list through the Windows Forms editor service
 * and returns the clicked item unless Escape was pressed. A click on an item closes the list, and
 * the nested list box reports Escape back to the editor. The single list box is built once in the
 * constructor and reused for every edit.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;


namespace C1.Win.RenvaLin.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class ShapeEditor : UITypeEditor
	{
		private System.Windows.Forms.ListBox _listBox;
		private System.Windows.Forms.Design.IWindowsFormsEditorService _edSvc;
		private bool _cancel;

		public ShapeEditor()
		{
			_listBox = new MyListBox(this);
			System.Collections.IList items = _listBox.Items;
			// The items are the boxed ints 0 to 25, which EditValue compares and returns as they
			// are.
			for (int items_i = 0; items_i < 26; ++items_i)
			{
				items.Add(items_i);
			}

			_listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_listBox.IntegralHeight = false;
			// size should fit other properties (via Segoe UI 9pt)
			// draw size = 17, gap = 1
			_listBox.ItemHeight = 17 + 1;
			// OwnerDrawFixed sends every item through listBox_DrawItem at the fixed 18-pixel
			// height.
			_listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			_listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(listBox_DrawItem);
			_listBox.MouseClick += new System.Windows.Forms.MouseEventHandler(listBox_MouseClick);
		}

		#region UITypeEditor overrides
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// draw the shape into the display rectangle
			if (e.Value is int)
				Preset.DrawShape((int)e.Value, e.Graphics, e.Bounds, Color.Black);
		}

		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			_edSvc = null;
			if (context != null && provider != null)
			{
				_edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)
										provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			}

			if (_edSvc != null)
			{
				// select the current item & resize the control
				System.Collections.IList items = _listBox.Items;
				int n = items.Count;

				_listBox.SelectedIndex = -1;
				// The value must be a boxed int; the cast throws on null. A value that matches no
				// item leaves nothing selected, so closing without a click returns the value
				// unchanged.
				int val = (int)value;
				for (int i = 0; i < n; i++)
				{
					if (val == (int)items[i])
					{
						_listBox.SelectedIndex = i;
						break;
					}
				}

				// display up to 12 items
				if (n > 12)
					n = 12;
				// At most 12 rows show, plus 2 pixels: the 26 items give 12 * 18 + 2 = 218 pixels,
				// and the remaining items scroll.
				_listBox.Height = n * _listBox.ItemHeight + 2;

				// display the list
				_cancel = false;
				// DropDownControl returns only after the list has closed, so the selection read
				// next is the final one.
				_edSvc.DropDownControl(_listBox);

				// if anything was selected and not cancelled update the value
				int idx = _listBox.SelectedIndex;
				if (!_cancel && idx >= 0)
				{
					value = items[idx];
				}

				// close the control
				_edSvc = null;
			}
			return value;
		}


		#endregion

		private void listBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// draw item background
			e.DrawBackground();

			System.Windows.Forms.ListBox.ObjectCollection items = _listBox.Items;
			if (e.Index >= 0 && e.Index < items.Count)
			{
				// draw the shape
				Rectangle rect = e.Bounds;
				// The shape gets a 24-pixel-wide box at the item's left; the text starts 27 pixels
				// in, leaving a 3-pixel gap.
				rect.Width = 24;
				int val = (int)items[e.Index];
				Graphics g = e.Graphics;
				Preset.DrawShape(val, g, rect, Color.Black);

				// set the rectangle for the text
				rect.Width = e.Bounds.Width - 27;
				rect.X += 27;

				// item text color
				Color clr = Color.FromKnownColor(KnownColor.WindowText);
				// Selected rows use the Window color so the text contrasts with the highlight
				// background drawn by DrawBackground.
				if ((e.State & System.Windows.Forms.DrawItemState.Selected) == System.Windows.Forms.DrawItemState.Selected)
					clr = Color.FromKnownColor(KnownColor.Window);

				// draw the item text (like ComboBox)
				System.Windows.Forms.TextRenderer.DrawText(g, val.ToString(),
					e.Font, rect, clr,
					System.Windows.Forms.TextFormatFlags.TextBoxControl |
					System.Windows.Forms.TextFormatFlags.VerticalCenter |
					System.Windows.Forms.TextFormatFlags.SingleLine);

				// draw the focus rectangle
				if ((e.State & System.Windows.Forms.DrawItemState.Focus) == System.Windows.Forms.DrawItemState.Focus)
				{
					System.Windows.Forms.ControlPaint.DrawFocusRectangle(g, e.Bounds);
				}
			}
		}

		private void listBox_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// IndexFromPoint gives -1 for a click below the last item, which leaves the list open.
			int sel = ((System.Windows.Forms.ListBox)sender).IndexFromPoint(e.X, e.Y);
			if (sel != -1)
				_edSvc.CloseDropDown();

		}

		private void SetCancel()
		{
			_cancel = true;
		}

		// ListBox with the ability to cancel DropDown
		private class MyListBox : System.Windows.Forms.ListBox
		{
			private ShapeEditor _editor;
			internal MyListBox(ShapeEditor editor)
			{
				_editor = editor;
			}
			/// <summary>
			/// Escape only records the cancel; the base result is returned so the list box still
			/// handles keys as usual.
			/// </summary>
			protected override bool IsInputKey(System.Windows.Forms.Keys keyData)
			{
				if (keyData == System.Windows.Forms.Keys.Escape)
				{
					_editor.SetCancel();
				}
				return base.IsInputKey(keyData);
			}
		}
	}
}
