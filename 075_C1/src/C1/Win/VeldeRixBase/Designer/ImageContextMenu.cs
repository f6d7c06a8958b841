/*
 * Shows a set of images as an owner-drawn grid menu, with one item per image and a bar break after
 * every fourth item to start a new column. Setting Images rebuilds the items. The measure and draw
 * handlers map each item back to its image by its position minus any preceding bar breaks. Drawing
 * records the largest item bounds seen since the last popup, which Size uses for its estimate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.VeldeRixBase.Designer
{
	class ImageContextMenu : ContextMenu
	{
		private Image[] _imgs;
		private EventHandler _click_handler;
		private EventHandler _select_handler;
		private Size _img_sz = Size.Empty;
		private Size _sz = Size.Empty;
		private Point _loc = Point.Empty;
		const int Num_Rows = 4;

		public ImageContextMenu(Image[] imgs, EventHandler click_handler)
		{
			_click_handler = click_handler;
			Images = imgs;
		}

		public ImageContextMenu(Image[] imgs, EventHandler click_handler, EventHandler select_handler)
		{
			_click_handler = click_handler;
			_select_handler = select_handler;
			Images = imgs;
		}

		/// <summary>
		/// Example: items img0..img3, a break, then img4; the item at position 5 has one break
		/// before it and maps to index 4.
		/// </summary>
		public int GetIndex(MenuItem mi)
		{
			int i = MenuItems.IndexOf(mi);
			int ic = i;
			for (int j = 0; j < ic; j++)
			{
				if (MenuItems[j].BarBreak)
				{
					i--;
				}
			}
			return i;
		}

		public Image[] Images
		{
			get
			{
				return _imgs;
			}
			set
			{
				if (_imgs != value)
				{
					_imgs = value;
					CreateMenuItems();
				}
			}
		}

		public Size ImageSize
		{ get { return _img_sz; } set { _img_sz = value; } }

		private void CreateMenuItems()
		{
			MenuItems.Clear();
			for (int i = 0; i < _imgs.Length; i++)
			{
				MenuItem mi = new MenuItem();
				mi.OwnerDraw = true;
				mi.MeasureItem += new MeasureItemEventHandler(MenuItem_MeasureItem);
				mi.DrawItem += new DrawItemEventHandler(MenuItem_DrawItem);
				mi.Click += _click_handler;
				mi.Select += _select_handler;
				MenuItems.Add(mi);
				// Breaks follow items 3, 7, 11 and so on, but never the last image, so no empty
				// trailing column appears. Nine images produce 11 items.
				if (i != _imgs.Length - 1 && (i % Num_Rows) == Num_Rows - 1)
				{
					mi = new MenuItem();
					mi.OwnerDraw = true;
					mi.BarBreak = true;
					MenuItems.Add(mi);
				}
			}
		}

		void MenuItem_MeasureItem(object sender, MeasureItemEventArgs e)
		{
			if ((sender as MenuItem).BarBreak)
			{
				// Zero size keeps break items from taking up space.
				e.ItemHeight = 0;
				e.ItemWidth = 0;
			}
			else
			{
				int i = GetIndex(sender as MenuItem);
				Image img = _imgs[i];
				Size sz = _img_sz.IsEmpty ? img.Size : _img_sz;
				e.ItemHeight = sz.Height;
				e.ItemWidth = sz.Width;
			}
		}

		internal Size Size
		{
			get
			{
				// This value counts columns, at least 2. Example: 6 images with 20x20 items gives
				// (23*2, 22*4+2) = (46, 90). Before any item is drawn, _sz is zero.
				int nrows = _imgs.Length / Num_Rows + 1;
				if (nrows < 2)
				{
					nrows = 2;
				}
				return new Size((_sz.Width + btnGap) * nrows, (_sz.Height + 2) * Math.Min(_imgs.Length, Num_Rows) + 2);
			}
		}

		internal Point Location
		{ get { return _loc; } }

		public void Show(Control ctrl, Point pos)
		{
			_loc = pos;
			base.Show(ctrl, pos);
		}

		const int btnGap = 3;

		protected override void OnPopup(EventArgs e)
		{
			// Clearing here makes the recorded size reflect only the current popup.
			_sz = Size.Empty;
			base.OnPopup(e);
		}

		/// <summary>
		/// Each image is centered horizontally on a white fill, and a selected item gets a rounded
		/// highlight outline inset by 2 px.
		/// </summary>
		void MenuItem_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e.Bounds.Width > _sz.Width)
			{
				_sz.Width = e.Bounds.Width;
			}
			if (e.Bounds.Height > _sz.Height)
			{
				_sz.Height = e.Bounds.Height;
			}

			MenuItem mit = sender as MenuItem;
			if (!mit.BarBreak)
			{
				e.Graphics.FillRectangle(Brushes.White, e.Bounds);
				Rectangle r = e.Bounds;
				r.Inflate(-2, -2);
				int i = GetIndex(mit);
				Image img = _imgs[i];
				Size sz = _img_sz.IsEmpty ? img.Size : _img_sz;
				int gap = (e.Bounds.Width - sz.Width) / 2;
				e.Graphics.DrawImage(img, e.Bounds.X + gap, e.Bounds.Y, sz.Width, sz.Height);
				if ((e.State & DrawItemState.Selected) > 0)
				{
					Pen p = new Pen(SystemColors.Highlight, 2);
					C1.Win.DorviRoBase.baseChartUtils.DrawRoundRectangle(e.Graphics, null, p, r, 2);
					p.Dispose();
				}
			}
		}
	}
}
