/*
 * A left-docked panel that collapses to the width of its toggle button and expands again, resizing
 * its parent by the same amount. On the first size change with a parent, it records its share of
 * the parent's client width and two parent minimum sizes. IsHidden uses these to restore the
 * panel's width and keep the parent's MinimumSize consistent. The toggle button shows arrow text
 * or recolored toolbar images.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.DorviRo.Designer
{
	internal class HideablePanel : Panel
	{
		private Button	_btn;
		/// <summary>
		/// Panel width divided by parent client width, captured once in OnSizeChanged and reused
		/// every time the panel is shown again.
		/// </summary>
		private double	_szFullFraction;
		private bool	_isHidden;

		public bool InternalSizeChange
		{
			get;
			set;
		}

		public HideablePanel()
		{
			_btn = new Button ();
			Controls.Add ((Control)_btn);

			Image[] ia = ChartImageResources.ToolbarButtonImages;
			if (ia != null)
			{
				ImageList il = new ImageList();
				il.Images.AddRange (ia);
				// The images are added twice so RemapImageColor can write a recolored copy two
				// slots after the original and leave the original intact.
				il.Images.AddRange (ia);
				il.ImageSize = ia[0].Size;
				_btn.ImageList = il;
				_btn.ImageAlign = ContentAlignment.MiddleCenter;	
			}
			if (ia == null)
				_btn.FlatStyle = FlatStyle.System;

			_btn.Location = new Point (1, 0);
			_btn.Size = new Size (15, 24);
			if (_btn.ImageList == null)
				_btn.Text = "<";
			else
                _btn.ImageIndex = this.RemapImageColor(_btn.ImageList, 1);
            _btn.Click += new EventHandler(Btn_Click);

			DockPadding.Bottom = 4;
			Dock = DockStyle.Left;
		}

		public bool ShowButton
		{
			get { return _btn.Visible; }
			set { _btn.Visible = value; }
		}

		/// <summary>
		/// Matches the collapsed width set in IsHidden: button width plus one pixel.
		/// </summary>
		public int MinWidth
		{ get { return _btn.Width + 1; } }

		public bool IsHidden
		{
            get { return _isHidden; }
            set 
            {
                if (value != _isHidden)
                {
					_isHidden = value;

					// Starts as the negative old width; adding the new width below gives the
					// signed change passed to UpdateParentSize.
					int widthChange = -this.Size.Width;
					if (_isHidden)
					{
						if (_btn.ImageList == null)
							_btn.Text = ">";
						else
							_btn.ImageIndex = RemapImageColor(_btn.ImageList, 0);

						foreach (Control c in Controls)
						{
							if (c != (Control)_btn)
								c.Visible = false;
						}

						this.Size = new Size (_btn.Width + 1, this.Size.Height);
					}
					else
					{
						if (_btn.ImageList == null)
							_btn.Text = "<";
						else
							_btn.ImageIndex = RemapImageColor(_btn.ImageList, 1);

						foreach (Control c in Controls)
						{
							if (c != (Control)_btn)
								c.Visible = true;
						}

						// When not maximized the parent grows by the same delta, so the gap is
						// divided by (1 - fraction). Example: fraction 0.25, client 600, panel 16
						// gives (150 - 16) / 0.75 ≈ 179, so the panel becomes 195 and the parent
						// 779 (about 25%).
						double nwid = _szFullFraction * Parent.ClientSize.Width - this.Size.Width;
						if (!_parentMaximized)
							nwid /= 1d - _szFullFraction;
						this.Size = new Size ((int)Math.Round (nwid) + this.Size.Width, this.Size.Height);
					}
					widthChange += this.Size.Width;
					UpdateParentSize (widthChange);
				}
            }
        }

		public void SetParentMinimum()
		{
			if (Parent != null)
				Parent.MinimumSize = _isHidden ? parentMinimumHidden : parentMinimumShowing; 
		}

		bool _parentMaximized
		{
			get
			{
				return Parent != null && Parent is Form && ((Form)Parent).WindowState == FormWindowState.Maximized;
			}
		}

		/// <summary>
		/// Maps black to the system ControlText color and stores the result at index + 2, returning
		/// that index. If ControlText is black, nothing is remapped and the original index is
		/// returned.
		/// </summary>
		int RemapImageColor (ImageList imglist, int index)
		{
			ColorMap cm = new ColorMap();
			cm.OldColor = Color.FromArgb (Color.Black.ToArgb());
			cm.NewColor = Color.FromArgb (SystemColors.ControlText.ToArgb());
			if (cm.OldColor != cm.NewColor)
			{
				Image img = imglist.Images[index];
                Rectangle imgbounds = new Rectangle(new Point(0, 0), img.Size);
				Bitmap ret = new Bitmap (imgbounds.Width, imgbounds.Height);
				Graphics g = Graphics.FromImage (ret);
				Color pix = ((Bitmap)img).GetPixel (3, 1);
				// Pixel (3, 1) is sampled. If the new text color equals it, the low bit of each
				// RGB channel is flipped so the mapped color differs from that pixel.
				if (cm.NewColor == Color.FromArgb (pix.ToArgb()))
				    cm.NewColor = Color.FromArgb (pix.ToArgb() ^ 0x010101);
				ImageAttributes ia = new ImageAttributes ();
				ia.SetRemapTable (new ColorMap[] { cm });
				g.DrawImage (img, imgbounds, imgbounds.X, imgbounds.Y, imgbounds.Width, imgbounds.Height, GraphicsUnit.Pixel, ia);
				g.Dispose ();

				index += 2;
				imglist.Images[index] = ret;
			}
			return index;
		}
 		void UpdateParentSize (int widthChange)
		{ 

            // A maximized form is not resized; only its minimum is set to the hidden size.
            if (this._parentMaximized)
            {
                Parent.MinimumSize = parentMinimumHidden;
                return;
            }
 
			Control pc = Parent;
			if (pc != null)
			{ 
				int wch = widthChange;

				// The smaller minimum is applied before shrinking and the larger one after
				// growing, so MinimumSize never blocks the width change.
				if (_isHidden)
					pc.MinimumSize = parentMinimumHidden;

				if (wch != 0)
				{
					// Raised only while this code changes the parent's width, so size handlers can
					// tell it apart from user resizing.
					InternalSizeChange = true;
					pc.Width += wch;
					InternalSizeChange = false;
				}

				if(!_isHidden)
					pc.MinimumSize = parentMinimumShowing;

				pc.ResumeLayout (true);
			}
		}

		void Btn_Click(object sender, EventArgs e)
		{
			this._btn.Visible = false; 
			IsHidden = !_isHidden;
			this._btn.Visible = true; 
		}

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Runs only while the fraction is still zero. Parent minimums come from the parent's
            // size at that moment; the hidden one subtracts the panel width and adds back button
            // width plus one.
            if (_szFullFraction == 0 && Parent != null)
            {
                _szFullFraction = (double)this.Size.Width / (double)Parent.ClientSize.Width;
				parentMinimumShowing = this.Parent.Size;
				parentMinimumHidden = new Size((int)this.Parent.Width - this.Size.Width + this._btn.Width + 1, this.Parent.Height);
            }
        }

		Size parentMinimumShowing = Size.Empty;
		Size parentMinimumHidden = Size.Empty;
	}
}
