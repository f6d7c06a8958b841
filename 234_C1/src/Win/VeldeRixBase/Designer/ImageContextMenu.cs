/*
 * Context menu that shows images as owner-drawn items arranged in columns of four, with bar-break
 * items inserted between the columns. Setting Images rebuilds the items, and each image item gets
 * the click and select handlers passed to the constructor. Measuring and drawing map a menu
 * position back to its image by discounting the break items. Drawing also records the largest item
 * bounds seen since the last popup, and MenuSize uses these to compute the overall menu size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.DorviRoBase.Designer
{
	internal class ImageContextMenu: ContextMenu
	{
		private Size itemSize=Size.Empty;
		private Size itemMaxSize=Size.Empty;
		private Point popupPoint=Point.Empty;

		private Image[] itemImages;
		private EventHandler OnClick;
		private EventHandler OnSelect;

		private const int breakThreshold=4;

		/// <summary>
		/// Converts a menu position to an image index by subtracting the break items before it.
		/// With four images per column, position 5 follows one break and shows image 4.
		/// </summary>
		public int GetItemIndex(MenuItem item)
		{
			int index=MenuItems.IndexOf(item);
			for(int i=index,j=0;j<i;j++)
			if(MenuItems[j].BarBreak)
				index--;
			return index;
		}

		public Image[] Images
		{
			get
			{
				return itemImages;
			}
			set
			{
				if(itemImages!=value)
				{
					itemImages=value;
					InitMenuItems();
				}
			}
		}

		public Size ItemSize
		{
			get
			{
				return itemSize;
			}
			set
			{
				itemSize=value;
			}
		}

		private void InitMenuItems()
		{
			MenuItems.Clear();
			for(int i=0;i<itemImages.Length;++i)
			{
				MenuItem item=new MenuItem();
				item.OwnerDraw=true;
				item.MeasureItem+=new MeasureItemEventHandler(OnMeasureItem);
				item.DrawItem+=new DrawItemEventHandler(OnDrawItem);
				item.Click+=OnClick;
				item.Select+=OnSelect;
				MenuItems.Add(item);
				// A break item follows every fourth image except the last. Nine images give image
				// 0-3, break, image 4-7, break, image 8.
				if(i!=itemImages.Length-1 && i%breakThreshold==breakThreshold-1)
				{
					item=new MenuItem();
					item.OwnerDraw=true;
					item.BarBreak=true;
					MenuItems.Add(item);
				}
			}
		}

		public ImageContextMenu(Image[] imgs, EventHandler eventHandler)
		{
			// The handler must be set before Images, because InitMenuItems attaches handlers while
			// creating the items.
			OnClick=eventHandler;
			Images=imgs;
		}
		public ImageContextMenu(Image[] imgs, EventHandler clickEventHandler, EventHandler selectEventHandler)
		{
			OnClick=clickEventHandler;
			OnSelect=selectEventHandler;
			Images=imgs;
		}

		private void OnMeasureItem(object sender, MeasureItemEventArgs e)
		{
			MenuItem item;
			if((item=sender as MenuItem).BarBreak)
			{
				// Break items take no space.
				e.ItemHeight=0;
				e.ItemWidth=0;
			}
			else
			{
				// Closed form of GetItemIndex. Position 10 gives 10-(9/4)=8, the ninth image.
				// Position 0 gives 0, since -1/4 truncates to 0.
				Image img=itemImages[e.Index-(e.Index-1)/breakThreshold];
				Size actualItemSize=itemSize.IsEmpty?img.Size:itemSize;

				e.ItemHeight=actualItemSize.Height;
				e.ItemWidth=actualItemSize.Width;
			}
		}
		internal Size MenuSize
		{
			get
			{
				// Estimates the columns as Length/4+1, at least two. Width and height come from
				// the largest item drawn plus small margins, so the value is meaningful only after
				// the items have been drawn since the last popup.
				int columns=itemImages.Length/breakThreshold+1;
				if(columns < 2)
					columns=2;

				return new Size(
					(itemMaxSize.Width+3)*columns,
					(itemMaxSize.Height+2)*Math.Min(itemImages.Length, breakThreshold) + 2
					);

			}
		}
		internal Point PopupLocation
		{
			get
			{
				return popupPoint;
			}
		}

		public void ShowAt(Control control, Point point)
		{
			this.popupPoint=point;
			base.Show(control, point);
		}
		protected override void OnPopup(EventArgs e)
		{
			// Reset so that the maximum reflects only the items drawn for this showing.
			itemMaxSize=Size.Empty;
			base.OnPopup (e);
		}

		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			if(e.Bounds.Width>itemMaxSize.Width)
				itemMaxSize.Width=e.Bounds.Width;
			
			if(e.Bounds.Height>itemMaxSize.Height)
				itemMaxSize.Height= e.Bounds.Height;

			MenuItem item;
			if(!(item=sender as MenuItem).BarBreak)
			{
				e.Graphics.FillRectangle(Brushes.White, e.Bounds);
				Rectangle rc=e.Bounds;
				rc.Inflate(-2, -2);

				Image img=itemImages[GetItemIndex(item)];
				Size actualItemSize=itemSize.IsEmpty?img.Size:itemSize;

				// Centers the image horizontally. The selection outline is drawn on the bounds
				// inset by two pixels.
				int to_move=(e.Bounds.Width-actualItemSize.Width)/2;
				e.Graphics.DrawImage(img, e.Bounds.X+to_move, e.Bounds.Y, actualItemSize.Width, actualItemSize.Height);

				if ((e.State & DrawItemState.Selected) > 0)
				{
					System.Drawing.Pen peneliPen;
					peneliPen=new Pen(SystemColors.Highlight, 2);
					C1.Win.DorviRoBase.ChartDrawing.C1DrawRoundedRect(e.Graphics, null, peneliPen, rc, 2);
					peneliPen.Dispose();
				}
			} // if(!item.BarBreak)
		}

	}
}
