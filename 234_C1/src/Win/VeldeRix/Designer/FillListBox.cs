/*
 * Owner-draws a list box in which each item shows the image with the same index from an attached
 * ImageList, followed by the item's text. Assigning Images outside design mode fills the items
 * with the integers 0 to count-1 whenever the counts differ, so items and images line up by index.
 * The drawing uses a 4-pixel margin around the image and before the text. The box disposes the
 * attached list when it is disposed.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.VeldeRix.Designer
{
	class FillListBox : ListBox
	{
		/// <summary>
		/// This is the same flag as drawText. When it is false, OnDrawItem paints only each item's
		/// background, with no image and no text.
		/// </summary>
		internal bool ShowImages
		{
			get { return drawText; }
			set { drawText = value; }
		}
		public ImageList Images
		{
			get { return this.imageList; }
			set
			{
				// Assigning the list that is already attached returns early, without a repaint.
				if (this.imageList == value)
					return;
				this.imageList = value;
				// Items are rebuilt only when the counts differ. With 12 images and 12 existing
				// items, the existing item values are kept.
				if (this.imageList != null && this.imageList.Images.Count != Items.Count && !this.DesignMode)
				{
					BeginUpdate();
					Items.Clear();
					for (int i = 0; i < this.imageList.Images.Count; ++i)
						Items.Add(i);
					EndUpdate();
				}
				this.Invalidate();
			}
		}
		
		// private state
		ImageList imageList;
		/// <summary>
		/// The left and top offset of each image, and the gap between the image and the text.
		/// </summary>
		Size imageSpacing = new Size(4, 4);
		bool drawText = true;

		public FillListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
			DrawItem += new DrawItemEventHandler(OnDrawItem);
		}

		protected virtual void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();

			if (drawText)
			{
				Rectangle rcImage = Rectangle.Empty;
				Rectangle rcText = e.Bounds;

				// draw image
				if (this.Images != null && this.Images.Images.Count > 0
					&& e.Index >= 0 && e.Index < this.Images.Images.Count)
				{
					// Worked example: with bounds at x=0 and width 72 and a 64-pixel image, the
					// image sits at x=4. The text box starts at 72 with width 72-64-8=0, so no
					// text is drawn.
					rcImage = new Rectangle(e.Bounds.X + imageSpacing.Width, e.Bounds.Y + imageSpacing.Height,
							this.Images.Images[e.Index].Width,
							this.Images.Images[e.Index].Height);
					e.Graphics.DrawImage(this.Images.Images[e.Index], rcImage);

					// adjust bounds
					rcText = new Rectangle(rcImage.Right + imageSpacing.Width, e.Bounds.Y,
						e.Bounds.Width - rcImage.Width - imageSpacing.Width * 2, e.Bounds.Height);
				}

				// do the string drawing inside the item boundaries
				if (rcText.Width > 0 && e.Index >= 0 && e.Index < Items.Count)
				{
					SolidBrush brush = new SolidBrush(e.ForeColor);
					StringFormat format = new StringFormat();
					format.LineAlignment = StringAlignment.Center;
					e.Graphics.DrawString(this.Items[e.Index].ToString(), this.Font, brush, rcText, format);
					brush.Dispose();
				}

				// draw selection rect
				if (e.State == DrawItemState.Selected)
					e.DrawFocusRectangle();
			}			
		}

		/// <summary>
		/// Fills clientRect as a rounded rectangle whose corner radii are the imageSpacing width
		/// and height. The arcs run bottom-left, top-left, top-right, then bottom-right, and the
		/// path joins them with straight edges.
		/// </summary>
		void DrawImage(Graphics g, Brush brush, Rectangle clientRect)
		{
			int cx = this.imageSpacing.Width;
			int cy = this.imageSpacing.Height;

			// create rounded corner rect
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

			gp.AddArc(clientRect.Left, clientRect.Bottom - cy * 2, cx * 2, cy * 2, 90, 90);
			gp.AddArc(clientRect.Left, clientRect.Top, cx * 2, cy * 2, 180, 90);
			gp.AddArc(clientRect.Right - cx * 2, clientRect.Top, cx * 2, cy * 2, 270, 90);
			gp.AddArc(clientRect.Right - cx * 2, clientRect.Bottom - cy * 2, cx * 2, cy * 2, 0, 90);

			g.FillPath(brush, gp);
			gp.Dispose();
		}

		/// <summary>
		/// The list box owns its assigned ImageList and disposes it here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				if (imageList != null)
				{
					imageList.Dispose();
					imageList = null;
				}

			base.Dispose (disposing);
		}
	}
}
