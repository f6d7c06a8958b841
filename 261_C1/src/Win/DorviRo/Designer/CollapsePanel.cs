/*
 * A panel docked on the left whose small arrow button hides the panel's other child controls and
 * shrinks it to the button's width, then shows them again and widens it back. On the first size
 * change with a parent, it records its width as a fraction of the parent's client width, along
 * with two minimum sizes for the parent. Toggling Collapsed swaps the arrow, resizes the panel,
 * and passes the width change to MinimumSizeChange, which resizes the parent by the same amount.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	internal class CollapsePanel : Panel
	{
		private Button bArrow;
		private double oldWidth;
		private bool collapsed;
		private bool firstSize;
		private Size expandedMinimumSize = Size.Empty;
		private Size collapsedMinimumSize = Size.Empty;

		public CollapsePanel()
		{
			bArrow = new Button();
			Controls.Add(bArrow);
			Image[] images = ChartImages.GetImages();
			// Without images the button uses the system flat style and shows "<" or ">" as text.
			if (images != null) 
			{
				ImageList il = new ImageList();
				il.Images.AddRange(images);
				il.Images.AddRange(images); // duplicate for Black to ControlText recoloring.
				il.ImageSize = images[0].Size;
				bArrow.ImageList = il;
                bArrow.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
       		}
			else
				bArrow.FlatStyle = FlatStyle.System;
			bArrow.Location = new Point(1, 0);
			bArrow.Size = new Size(15, 24);
			if (bArrow.ImageList == null)
				bArrow.Text = "<";
			else
				bArrow.ImageIndex = getImageWithDefaultColors(bArrow.ImageList, 1);
			bArrow.Click += new EventHandler(bArrow_Click);
			DockPadding.Bottom = 4;
			Dock = DockStyle.Left;
		}

		public bool ButtonVisible
		{
			get
			{
				return bArrow.Visible;
			}
			set
			{
				bArrow.Visible = value;
			}
		}

		/// <summary>
		/// Set true only while MinimumSizeChange changes the parent's width.
		/// </summary>
		public bool ToggleEnabled
		{
			get
			{
				return firstSize;
			}
			set
			{
				firstSize = value;
			}
		}

		/// <summary>
		/// Width of the collapsed panel, which is 16 with the 15-pixel button.
		/// </summary>
		public int CollapsedWidth
		{
			get
			{
				return bArrow.Width + 1;
			}
		}

		public bool Collapsed
		{
			get
			{
				return collapsed;
			}
			set
			{
				if (value != collapsed)
				{
					collapsed = value;
					int delta;
					// Starts as the negated old width so that adding the new width gives the
					// change, e.g. 200 to 16 gives -184.
					delta = -Size.Width;
					if (collapsed)
					{
						if (bArrow.ImageList == null)
							bArrow.Text = ">";
						else
							bArrow.ImageIndex = getImageWithDefaultColors(bArrow.ImageList, 0);
						foreach (Control c in Controls)
							if (c != bArrow)
								c.Visible = false;

						Size = new Size(bArrow.Size.Width + 1, Size.Height);
					}
					else
					{
						if (bArrow.ImageList == null)
							bArrow.Text = "<";
						else
							bArrow.ImageIndex = getImageWithDefaultColors(bArrow.ImageList, 1);
						foreach (Control c in Controls)
							if (c != bArrow)
								c.Visible = true;
						// Restores the recorded fraction: with client width 800, fraction 0.25 and
						// width 16, w is 184. When the parent also grows by w, dividing by 0.75
						// gives 245, so the panel becomes 261 within a parent of 1045, which is
						// 0.25 again.
						double newWidth = oldWidth;
						double w = Parent.ClientSize.Width * newWidth - Size.Width;
						if (!this.Docked)
							w = w / (1d - newWidth); 
						int neww = (int)Math.Round(w);
						int wid = neww + Size.Width;
						Size = new Size(wid, Size.Height);
					}
					delta = delta + Size.Width;
					MinimumSizeChange(delta);

				}
			}
		}

		/// <summary>
		/// Does nothing without a parent.
		/// </summary>
		public void ApplyMinimumSize()
		{
			if (Parent != null)
				Parent.MinimumSize = collapsed ? collapsedMinimumSize : expandedMinimumSize;
		}

		private bool Docked
		{
			get
			{
				return (Parent != null && Parent is Form &&		((Form)Parent).WindowState == FormWindowState.Maximized);
			}
		}

		// return imageIndex of the black-colored image, recolored with the ControlText color.
		private int getImageWithDefaultColors(ImageList il, int i)
		{
			// FromArgb(ToArgb()) drops named-color identity, so the comparisons look only at ARGB
			// values. When ControlText is black, i is returned unchanged.
			ColorMap blackCM = new ColorMap();
			blackCM.OldColor = Color.FromArgb(Color.Black.ToArgb());
			blackCM.NewColor = Color.FromArgb(SystemColors.ControlText.ToArgb());
			if (blackCM.OldColor != blackCM.NewColor)
			{
				Image blackIm = il.Images[i];
				Rectangle icRectangle = new Rectangle(new Point(0), blackIm.Size);
				Bitmap newBack = new Bitmap(icRectangle.Width, icRectangle.Height);
				Graphics g = Graphics.FromImage(newBack);

				// if the new color is the same as the background color of the glyphs, adjust it.
				Color glyphback = ((Bitmap)blackIm).GetPixel(3, 1);
				if (blackCM.NewColor == Color.FromArgb(glyphback.ToArgb()))
					blackCM.NewColor = Color.FromArgb(glyphback.ToArgb() ^ 0x010101);

				ImageAttributes ia = new ImageAttributes(); 
				ia.SetRemapTable(new ColorMap[] { blackCM });
				g.DrawImage(blackIm, icRectangle, 
					icRectangle.X, icRectangle.Y, icRectangle.Width, icRectangle.Height, GraphicsUnit.Pixel, ia); 
				g.Dispose();
				// i+2 lands in the second copy added by the constructor, leaving the black
				// original for later recoloring.
				i += 2; // use this index.
				il.Images[i] = newBack; // replace the duplicate with the recolored image.
			}
			return i;
		}

		private void MinimumSizeChange(int delta)
		{
			// change width and keep minimum size up-to-date
			if (Docked)
			{
				// A maximized parent is not resized, so only the collapsed minimum is applied.
				Parent.MinimumSize = collapsedMinimumSize;
				return;
			}
			Control p = Parent;
			if (p != null)
			{
				// The minimum is lowered before shrinking and raised after growing, so it never
				// blocks the width change.
				if (collapsed)
					p.MinimumSize = collapsedMinimumSize;
				if (delta != 0)
				{
					ToggleEnabled = true;
					p.Width +=  delta;		// resize
					ToggleEnabled = false;
				}
				if (!collapsed)
					p.MinimumSize = expandedMinimumSize;
				p.ResumeLayout(true);
			}
		}

		private void bArrow_Click(object sender, EventArgs e)
		{
			bArrow.Visible = false;
			Collapsed = !Collapsed;
			bArrow.Visible = true;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Runs once: e.g. 200 of 800 gives 0.25, and the collapsed minimum for a parent 1000
			// wide is 1000-200+16=816.
			if (oldWidth == 0 && Parent != null)
			{
				oldWidth = (double)Size.Width / Parent.ClientSize.Width;
				expandedMinimumSize = Parent.Size;
				collapsedMinimumSize = new Size(Parent.Width - Size.Width + bArrow.Width + 1, Parent.Height);
			}
		}
	}
}
