/*
 * Shows a topmost tool window that lists the new-item types an input component reports, each drawn
 * with an icon and a name; the user drags an entry from it onto the input panel. LoadItems fills
 * the list, ListBox_DrawItem paints each row, and ListBox_MouseDown packs the pressed entry into a
 * DataObject and runs a drag-drop. During the drag the shared ServiceHolder has OuterDragMode set
 * and the panel's AllowDrop forced on, and both are restored afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

namespace C1.Win.GaldaZoPanel.Design
{
	// form with a list of available items. It is very similar to our toolbox window with minor differences
	internal class ItemsToolboxForm : Form
	{
		/// <summary>
		/// Layout sizes are in unscaled pixels, and each one goes through InputUtil.Scale before
		/// use.
		/// </summary>
		private const int _iconSize = 16;
		private const int _iconOffsetX = 4;
		private const int _iconOffsetY = 1;
		private const int _imagePlaceWidth = 24;
		private const int _textPlaceXOffset = 2;
		private const int _textPlaceWidthOffset = 2;
		private const int _textPlaceHeightOffset = 1;
		private const int _itemHeight = 18;
		private const int _formHeight = 240;
		private const int _formWidth = 160;
		private const int WS_EX_TOOLWINDOW = 0x80;
		private readonly ListBox _listBox;
		private ServiceHolder _sh;

		#region // tool window style
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				createParams.ExStyle = createParams.ExStyle | WS_EX_TOOLWINDOW;
				return createParams;
			}
		}
		#endregion
		internal ItemsToolboxForm(ServiceHolder sh)
		{
			this._sh = sh;

			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.Opaque, true);

			TopMost = true;
			ShowInTaskbar = false;
			Size = new Size(InputUtil.Scale(_formWidth), InputUtil.Scale(_formHeight));
			_listBox = new ListBox
			{
				Dock = DockStyle.Fill,
				DrawMode = DrawMode.OwnerDrawVariable,
				ItemHeight = InputUtil.Scale(_itemHeight)
			};
			_listBox.DrawItem += ListBox_DrawItem;
			_listBox.MouseDown += ListBox_MouseDown;
			Controls.Add(_listBox);
		}

		protected override void Dispose(bool disposing)
		{
			// Handlers are detached and items cleared only on an explicit dispose, and the
			// IsDisposed guard skips this when the list is already gone.
			if (disposing && !_listBox.IsDisposed)
			{
				_listBox.DrawItem -= ListBox_DrawItem;
				_listBox.MouseDown -= ListBox_MouseDown;
				_listBox.Items.Clear();
				_listBox.Dispose();
			}
			base.Dispose(disposing);
		}

		private void ListBox_MouseDown(object sender, MouseEventArgs e)
		{
			// drag'n'drop is only way to interact with this list (no selection, just drag and drop)
			if (_listBox.Items.Count == 0)
			{
				return;
			}
			// IndexFromPoint returns a negative value when the press lands below the last item,
			// and then nothing is dragged.
			int selIndex = _listBox.IndexFromPoint(e.X, e.Y);
			if (selIndex < 0)
			{
				return;
			}
			GaldaZoPanelDesigner.TypeItem curItem = (GaldaZoPanelDesigner.TypeItem)_listBox.Items[selIndex];
			IDataObject obj = new DataObject();
			// The drop target receives the item's Type under the Serializable format and its
			// ItemType under the Text format.
			obj.SetData(DataFormats.Serializable, curItem.Type);
			obj.SetData(DataFormats.Text, curItem.ItemType);
			_sh.OuterDragMode = true;
			// DoDragDrop blocks until the drop ends, so the saved AllowDrop value and
			// OuterDragMode are put back only once the drag has finished.
			bool oldAllowDrop = _sh.InputPanel.AllowDrop;
			_sh.InputPanel.AllowDrop = true;
			DoDragDrop(obj, DragDropEffects.All);
			_sh.InputPanel.AllowDrop = oldAllowDrop;
			_sh.OuterDragMode = false;
		}

		private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Index == -1) return;

			GaldaZoPanelDesigner.TypeItem curItem = (GaldaZoPanelDesigner.TypeItem)_listBox.Items[e.Index];

			// With unit scaling, an item whose bounds start at y=36 gets a 16x16 icon at (X+4, 37)
			// inside a 24-pixel image column.
			Rectangle imageRect = new Rectangle(e.Bounds.X + InputUtil.Scale(_iconOffsetX), e.Bounds.Y + InputUtil.Scale(_iconOffsetY),
				InputUtil.Scale(_iconSize), InputUtil.Scale(_iconSize));
			Rectangle imagePlace = e.Bounds;
			imagePlace.Width = InputUtil.Scale(_imagePlaceWidth);
			e.Graphics.FillRectangle(SystemBrushes.Window, imagePlace);
			e.Graphics.DrawImage(curItem.TypeImage, imageRect);

			Rectangle textPlace = e.Bounds;
			textPlace.X = imagePlace.Right;
			// The text area is the rest of the row to the right of the image column; only this
			// area takes the selection highlight, and the image column always stays
			// Window-colored.
			textPlace.Width -= imagePlace.Width;
			Rectangle textRect = new Rectangle(textPlace.X + InputUtil.Scale(_textPlaceXOffset),
				textPlace.Y, textPlace.Width - InputUtil.Scale(_textPlaceWidthOffset), textPlace.Height - InputUtil.Scale(_textPlaceHeightOffset));
			Color foreColor;
			if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
			{
				foreColor = SystemColors.HighlightText;
				e.Graphics.FillRectangle(SystemBrushes.Highlight, textPlace);
			}
			else
			{
				foreColor = SystemColors.WindowText;
				e.Graphics.FillRectangle(SystemBrushes.Window, textPlace);
			}
			const TextFormatFlags format = TextFormatFlags.VerticalCenter;
			TextRenderer.DrawText(e.Graphics, curItem.TypeName, e.Font, textRect, foreColor, format);
		}

		public void LoadItems(IInputComponent inputComponent)
		{
			// Entries are appended to whatever the list already holds.
			NewItemType[] types = inputComponent.GetEditorNewItemTypes();
			foreach (NewItemType type in types)
			{
				_listBox.Items.Add(new GaldaZoPanelDesigner.TypeItem(type));
			}
		}
	}
}
