/*
 * A borderless, topmost popup that edits a ColorPicker's Color, either from an owner-drawn list of
 * named known colors, from a bitmap palette, or through a standard ColorDialog. AssignColorPicker
 * must be called before the form is shown. On becoming visible, the form records the picker's
 * current color and selects either the matching list entry or the palette. Browsing writes each
 * candidate straight into the picker as a live preview. Commit then raises the picker's committed
 * event only if the color differs from the recorded one, while Cancel writes the recorded color
 * back. The known-color list, the DPI-scaled palette coordinate map, the rendered palette image
 * and the dialog's custom colors are static, so they are shared by every instance.
 */
namespace C1.Win.RenvaLin
{
	using System;
	using System.Collections.Generic;

	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Imaging;
	using System.Windows.Forms;

	internal class ColorForm : Form
	{
		internal ColorForm()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			// The localized strings replace the texts and tooltips that InitializeComponent
			// assigned.
			this.chkPalette.Text  = Win.RenvaLin.Localization.Strings.FormatBar.Palette;
			this.btnCustom.Text   = Win.RenvaLin.Localization.Strings.FormatBar.More;
			toolTip1.SetToolTip(this.chkPalette, Win.RenvaLin.Localization.Strings.FormatBar.OfficePalette);
			toolTip1.SetToolTip(this.btnCancel, Win.RenvaLin.Localization.Strings.Common.Cancel);
			toolTip1.SetToolTip(this.btnOK, Win.RenvaLin.Localization.Strings.Common.OK);

			// Items are boxed KnownColor values, which SelectColor and lbColors_DrawItem cast
			// back.
			this.lbColors.Items.AddRange(_knownColors);

			// Above 96 DPI the item height is scaled by the DPI ratio (16 at 144 DPI gives
			// 16*144/96 = 24), and the list is sized to sit inside the 1-pixel border that
			// namePanel_Paint draws.
			if (LogPixels > 96)
			{
				this.lbColors.ItemHeight = ScaleHW(this.lbColors.ItemHeight);
				this.lbColors.Height = this.namePanel.Height - 2;
			}
		}

		/// <summary>
		/// Nearly every other member dereferences _cp without a null check, so this must run before
		/// the form is shown.
		/// </summary>
		internal void AssignColorPicker(ColorPicker cp)
		{
			_cp = cp;
		}

		/// <summary>
		/// Opaque plus AllPaintingInWmPaint skips background erasing because palPanel_Paint redraws
		/// the whole cached image, and not being Selectable keeps focus off the panel.
		/// </summary>
		private class PalPanel : Control
		{
			internal PalPanel()
			{
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.Opaque, true);
				SetStyle(ControlStyles.Selectable, false);
				SetStyle(ControlStyles.UserPaint, true);
			}
		}

		/// <summary>
		/// _done makes this one-shot: whichever of Commit, Cancel or btnCustom_Click runs first
		/// wins, and later calls do nothing. The committed event fires only when the picker is
		/// alive and its color differs from the one recorded on show. Close is skipped while
		/// _suppressed is set, which Dispose does.
		/// </summary>
		private void Commit()
		{
			if (!_done)
			{
				_done = true;
				if (!_cp.IsDisposed && this._previousColor != _cp.Color)
				{
					_cp.RaiseColorChangeCommitted();
				}
				if (!_suppressed)
				{
					Close();
				}
			}
		}

		/// <summary>
		/// Restores the color recorded on show, undoing any previews, and raises no committed
		/// event.
		/// </summary>
		private void Cancel()
		{
			if (!_done)
			{
				_done = true;
				if (!_cp.IsDisposed)
				{
					_cp.Color = this._previousColor;
				}
				if (!_suppressed)
				{
					Close();
				}
			}
		}

		/// <summary>
		/// Out-of-range indexes, such as the -1 that IndexFromPoint returns below the last item,
		/// are ignored. With commit false the color is only previewed.
		/// </summary>
		private void SelectColor(int index, bool commit)
		{
			ListBox.ObjectCollection items = this.lbColors.Items;

			if (index >= 0 && index < items.Count)
			{
				KnownColor kc = (KnownColor)this.lbColors.Items[index];
				_cp.Color = Color.FromKnownColor(kc);

				if (commit)
				{
					Commit();
				}
			}
		}

		/// <summary>
		/// Maps a panel client point back to unscaled palette-bitmap pixels by removing the offsets
		/// and dividing out the DPI factor. For example, at 144 DPI the point (40,50) becomes
		/// ((40-4)*96/144, (50-5)*96/144) = (24,30). The bounds test is strict, so row 0 and column
		/// 0 are also rejected. Color.Empty has ARGB 0, and every _palColors key has alpha 0xff, so
		/// callers treat such a point as a miss.
		/// </summary>
		private Color ColorAt(Point pt)
		{
			int x = ScaleBackHW(pt.X - _xOffset);
			int y = ScaleBackHW(pt.Y - _yOffset);
			Bitmap bmp = Preset.Palette;
			if (x > 0 && x < bmp.Width && y > 0 && y < bmp.Height)
			{
				return bmp.GetPixel(x, y);
			}
			return Color.Empty;
		}

		/// <summary>
		/// _suppressed is set before teardown so that any Commit or Cancel reached while disposing
		/// does not call Close again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_suppressed = true;
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The tool-window extended style keeps the popup out of the taskbar and Alt+Tab. The drop
		/// shadow class style is only requested on Windows XP or later.
		/// </summary>
		protected override CreateParams CreateParams
		{
			[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				CreateParams p = base.CreateParams;

				p.ClassStyle = p.ClassStyle | NativeMethods.CS_SYNCHPAINT;
				if (Util.IsWinXPOrBetter)
				{
					p.ClassStyle = p.ClassStyle | NativeMethods.CS_DROPSHADOW;
				}
				p.ExStyle = p.ExStyle | NativeMethods.WS_EX_TOOLWINDOW;

				return p;
			}
		}

		/// <summary>
		/// Clicking elsewhere deactivates the popup, which commits and closes it like a dropdown,
		/// unless a commit or cancel has already happened.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			this.Commit();
		}

		/// <summary>
		/// KeyPreview is on, so keys typed in child controls also arrive here. Escape is handled
		/// separately, through CancelButton.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e); // allow handlers to process key
			if (e.KeyData == Keys.F4 || e.KeyData == Keys.Return)
			{
				Commit();
				e.Handled = true;
			}
		}

		/// <summary>
		/// The color at show time becomes the baseline for Cancel and for the change test in
		/// Commit. A known color found in the list is selected under _suppressed, so
		/// SelectedIndexChanged does not write it back as a preview. Anything else, for example
		/// Color.FromArgb(1,2,3), switches to the palette view instead.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				Color c = this._cp.Color;
				this._previousColor = c;

				if (c.IsKnownColor)
				{
					KnownColor target = c.ToKnownColor();
					int recentlyShown = -1;
					// Matching is by KnownColor identity, so a system color such as ButtonFace
					// matches only its own entry, not a named color with the same ARGB.
					for(int i = 0; i < _knownColors.Length; i++)
					{
						if (target.Equals(_knownColors[i]))
						{
							recentlyShown = i;
							break;
						}

					}
					if (recentlyShown >= 0)
					{
						_suppressed                 = true;
						this.lbColors.SelectedIndex = recentlyShown;
						_suppressed                 = false;
						this.namePanel.Visible      = true;
						this.ActiveControl          = this.lbColors;
						return;
					}
				}
				this.chkPalette.Checked = true;
			}
		}

		/// <summary>
		/// Shrinking by one pixel keeps the right and bottom edges inside the area, because
		/// DrawRectangle covers width + 1 by height + 1 pixels.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			Graphics g     = e.Graphics;
			Rectangle rect = e.ClipRectangle;

			rect.Width  -= 1;
			rect.Height -= 1;
			g.DrawRectangle(Pens.DarkGray, rect);
		}

		//===========================================================
		// COLOR FORM EVENTS
		private void chkPalette_CheckedChanged(object sender, EventArgs e)
		{
			// Only one of the two stacked panels is visible at a time, and the tooltip always
			// names the view the checkbox would switch to.
			if (this.chkPalette.Checked)
			{
				this.namePanel.Visible = false;
				this.palPanel.Visible  = true;
				this.toolTip1.SetToolTip(this.chkPalette, Win.RenvaLin.Localization.Strings.FormatBar.NamedColors);
			}
			else
			{
				this.palPanel.Visible  = false;
				this.namePanel.Visible = true;

				// A color that is not a known color is matched by ARGB against non-system list
				// entries; for example, FromArgb(255,0,0) selects Red. If nothing matches, the
				// index is -1, which clears the selection. The change is made under _suppressed so
				// that the picker's color is not replaced by the matched entry.
				if (! this._cp.Color.IsKnownColor)
				{
					int target = this._cp.Color.ToArgb();
					int recentlyShown = -1;
					for(int i = 0; i < _knownColors.Length; i++)
					{
						Color test = Color.FromKnownColor((KnownColor)_knownColors[i]);
						// System colors are skipped, so an arbitrary color is only matched to a
						// fixed named color, never to a theme-dependent system color that happens
						// to have the same value.
						if (!test.IsSystemColor && target == test.ToArgb())
						{
							recentlyShown = i;
							break;
						}
					}
					_suppressed          = true;
					this.lbColors.SelectedIndex = recentlyShown;
					_suppressed          = false;
				}

				this.ActiveControl   = this.lbColors;
				this.toolTip1.SetToolTip(this.chkPalette, Win.RenvaLin.Localization.Strings.FormatBar.OfficePalette);
			}
		}

	
		private void btnOK_Click(object sender, EventArgs e)
		{
			Commit();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Cancel();
		}

		/// <summary>
		/// The picker and the baseline color are copied to locals before Close. Setting _done first
		/// means the deactivation caused by closing neither commits nor cancels. The dialog is
		/// owned by the picker's form. On OK, the committed event fires only if the result differs
		/// from the color at popup show time. On any other result the baseline is restored, which
		/// also discards earlier previews.
		/// </summary>
		private void btnCustom_Click(object sender, EventArgs e)
		{
			ColorPicker cp = this._cp;
			Color color    = this._previousColor;
			_done          = true;
			Close();

			if (cp.IsDisposed)
			{
				return;
			}
			ColorDialog dlg = new ColorDialog();
			dlg.Color = cp.Color;
			dlg.FullOpen = true;
			if (_customColors != null)
			{
				dlg.CustomColors = _customColors;
			}
			if (DialogResult.OK == dlg.ShowDialog(cp.FindForm()))
			{
				cp.Color   = dlg.Color;
				_customColors = dlg.CustomColors;
				if (color != cp.Color)
				{
					cp.RaiseColorChangeCommitted();
				}
			}
			else
			{
				cp.Color = color;
			}
			dlg.Dispose();
		}
		//--------------------------------------
		// namePanel
		private void namePanel_Paint(object sender, PaintEventArgs e)
		{
			// Draws a 1-pixel border around the named-color panel; lbColors sits at (1,1), inside
			// that border.
			base.OnPaint (e);

			Graphics g     = e.Graphics;
			Rectangle rect = e.ClipRectangle;

			rect.Width  -= 1;
			rect.Height -= 1;
			g.DrawRectangle(Pens.DarkGray, rect);
		}
	
		// lbColors
		private void lbColors_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// The index is checked because DrawItem can arrive with an index outside the items,
			// such as -1. The swatch is the first 24 pixels of the item inset by 2, so a
			// 20-pixel-wide box is filled and then outlined. The name starts 27 pixels in.
			// Selected rows use the Window color so the text contrasts with the highlight
			// background that DrawBackground paints.
			e.DrawBackground();

			ListBox.ObjectCollection items = this.lbColors.Items;

			if (e.Index >= 0 && e.Index < items.Count)
			{
				KnownColor kc = (KnownColor)this.lbColors.Items[e.Index];
				string name   = kc.ToString();
				Color  color  = Color.FromKnownColor(kc);

				Graphics g     = e.Graphics;
				Color fontColor;

				if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					fontColor = Color.FromKnownColor(KnownColor.Window);
				}
				else
				{
					fontColor = Color.FromKnownColor(KnownColor.WindowText);
				}

				Rectangle rect = e.Bounds;
				rect.Width     = 24;
				rect.Inflate(-2, -2);
				SolidBrush solid = new SolidBrush(color);
				g.FillRectangle(solid, rect);
				solid.Dispose();
				rect.Width  -= 1;
				rect.Height -= 1;
				g.DrawRectangle(Pens.Black, rect);

				rect = e.Bounds;
				if((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				{
					ControlPaint.DrawFocusRectangle(g, rect);
				}
				rect.X     += 27;
				rect.Width -= 27;

				TextRenderer.DrawText(g, name, e.Font, rect, fontColor, TextFormatFlags.SingleLine | TextFormatFlags.TextBoxControl);
			}
		}

		/// <summary>
		/// Selection changes from the keyboard or right-click only preview the color. Programmatic
		/// selections made under _suppressed are ignored.
		/// </summary>
		private void lbColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (! _suppressed)
			{
				SelectColor(this.lbColors.SelectedIndex, false);
			}
		}

		/// <summary>
		/// A left click commits the item under the pointer and closes the popup.
		/// </summary>
		private void lbColors_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				SelectColor(this.lbColors.IndexFromPoint(e.Location), true);
			}
		}

		/// <summary>
		/// Right-button down only moves the selection, so the color is previewed through
		/// SelectedIndexChanged without committing.
		/// </summary>
		private void lbColors_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				int index = this.lbColors.IndexFromPoint(e.Location);
				if (index >= 0)
				{
					this.lbColors.SelectedIndex = index;
				}
			}
		}

		//--------------------------------------
		// palPanel
		private void palPanel_Paint(object sender, PaintEventArgs e)
		{
			// The background, palette and border are rendered once, at the first panel size
			// painted, and reused by every later paint and instance.
			if (_imgPanel == null)
			{
				CreateImgPanel(this.palPanel.ClientRectangle);
			}

			Graphics g = e.Graphics;

			g.DrawImage(_imgPanel, 0, 0);

			// White and black use the large marker images and every other palette color uses the
			// small ones. The hover marker is drawn after the selection marker, so it lands on
			// top.
			int color = _cp.Color.ToArgb();
			if (_palColors.ContainsKey(color))
			{
				Point target     = _palColors[color];
				Image selection  = (color == unchecked((int)0xffffffff) || color == unchecked((int)0xff000000)) ? Preset.LargeSel : Preset.SmallSel;
				g.DrawImage(selection, target.X + _xOffset, target.Y + _yOffset);
			}
			color           = this._hoveredColor;
			if (_palColors.ContainsKey(color))
			{
				Point target    = _palColors[color];
				Image aim       = (color == unchecked((int)0xffffffff) || color == unchecked((int)0xff000000)) ? Preset.LargeAim : Preset.SmallAim;
				g.DrawImage(aim, target.X + _xOffset, target.Y + _yOffset);
			}
		}

		/// <summary>
		/// ColorAt returns the bitmap pixel under the pointer. Only pixels whose ARGB is a palette
		/// key commit, so clicks on gaps or on the background are ignored.
		/// </summary>
		private void palPanel_MouseClick(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				Color color   = ColorAt(e.Location);
				int  colorHex = color.ToArgb();

				if (_palColors.ContainsKey(colorHex))
				{
					_cp.Color = color;
					Commit();
				}
			}
		}

		/// <summary>
		/// A right-button press on a cell previews the color and moves the selection marker without
		/// committing.
		/// </summary>
		private void palPanel_MouseDown(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				Color color   = ColorAt(e.Location);
				int  colorHex = color.ToArgb();

				if (_palColors.ContainsKey(colorHex))
				{
					_cp.Color = color;
					this.palPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Hover is tracked only while no button is held, and the panel repaints only when the ARGB
		/// under the pointer changes. Pixels that are not palette keys still update _hoveredColor,
		/// which hides the hover marker.
		/// </summary>
		private void palPanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
			{
				Color color = ColorAt(e.Location);
				int colorHex = color.ToArgb();
				if (this._hoveredColor != colorHex)
				{
					this._hoveredColor = colorHex;
					this.palPanel.Invalidate();
				}
			}
		}
		/// <summary>
		/// Reads the display's vertical DPI once, from the static constructor; the same value then
		/// scales both axes.
		/// </summary>
		internal static void UpdateLogPixels()
		{
			IntPtr hdc = C1.Util.Win.Win32.CreateIC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			_logPixels = C1.Util.Win.Win32.GetDeviceCaps(hdc, NativeMethods.LOGPIXELSY);
			C1.Util.Win.Win32.DeleteDC(hdc);
		}

		internal static int LogPixels
		{
			get { return _logPixels; }
		}

		/// <summary>
		/// Integer arithmetic truncates, so 13 at 120 DPI gives 1560/96 = 16.
		/// </summary>
		internal static int ScaleHW(int x)
		{
			return x * _logPixels / 96;
		}

		/// <summary>
		/// This is the inverse scaling and also truncates: 16 at 120 DPI gives 1536/120 = 12. A
		/// round trip can therefore lose a pixel.
		/// </summary>
		internal static int ScaleBackHW(int x)
		{
			return x * 96 / _logPixels;
		}

		/// <summary>
		/// The palette bitmap is drawn at the fixed unscaled offsets, over a light gray fill, and
		/// is closed with a 1-pixel dark gray border.
		/// </summary>
		private static void CreateImgPanel(Rectangle r)
		{
			_imgPanel = new Bitmap(r.Width, r.Height, PixelFormat.Format32bppPArgb);

			Graphics gfx = Graphics.FromImage(_imgPanel);

			// fill background
			gfx.Clear(Color.FromArgb(240, 240, 240));

			// draw palette
			gfx.DrawImage(Preset.Palette, _xOffset, _yOffset);

			// draw border
			r.Width  -= 1;
			r.Height -= 1;
			gfx.DrawRectangle(Pens.DarkGray, r);

			gfx.Dispose();
		}



		/// <summary>
		/// The order matters: the DPI must be known before FillPalColors, because AddPt scales
		/// every coordinate with ScaleHW. The capacity 144 equals the number of AddPt calls.
		/// </summary>
		static ColorForm()
		{
			UpdateLogPixels();
			FillKnownColors();

			_palColors = new Dictionary<int, Point>(144);
			FillPalColors();
		}

		/// <summary>
		/// This order is the order of the list, with the system colors grouped at the end.
		/// </summary>
		private static void FillKnownColors()
		{
			_knownColors = new Object[]
				{
					KnownColor.Black,
					KnownColor.White,
					KnownColor.DimGray,
					KnownColor.Gray,
					KnownColor.DarkGray,
					KnownColor.Silver,
					KnownColor.LightGray,
					KnownColor.Gainsboro,
					KnownColor.WhiteSmoke,
					KnownColor.Maroon,
					KnownColor.DarkRed,
					KnownColor.Red,
					KnownColor.Brown,
					KnownColor.Firebrick,
					KnownColor.IndianRed,
					KnownColor.Snow,
					KnownColor.LightCoral,
					KnownColor.RosyBrown,
					KnownColor.MistyRose,
					KnownColor.Salmon,
					KnownColor.Tomato,
					KnownColor.DarkSalmon,
					KnownColor.Coral,
					KnownColor.OrangeRed,
					KnownColor.LightSalmon,
					KnownColor.Sienna,
					KnownColor.SeaShell,
					KnownColor.Chocolate,
					KnownColor.SaddleBrown,
					KnownColor.SandyBrown,
					KnownColor.PeachPuff,
					KnownColor.Peru,
					KnownColor.Linen,
					KnownColor.Bisque,
					KnownColor.DarkOrange,
					KnownColor.BurlyWood,
					KnownColor.Tan,
					KnownColor.AntiqueWhite,
					KnownColor.NavajoWhite,
					KnownColor.BlanchedAlmond,
					KnownColor.PapayaWhip,
					KnownColor.Moccasin,
					KnownColor.Orange,
					KnownColor.Wheat,
					KnownColor.OldLace,
					KnownColor.FloralWhite,
					KnownColor.DarkGoldenrod,
					KnownColor.Goldenrod,
					KnownColor.Cornsilk,
					KnownColor.Gold,
					KnownColor.Khaki,
					KnownColor.LemonChiffon,
					KnownColor.PaleGoldenrod,
					KnownColor.DarkKhaki,
					KnownColor.Beige,
					KnownColor.LightGoldenrodYellow,
					KnownColor.Olive,
					KnownColor.Yellow,
					KnownColor.LightYellow,
					KnownColor.Ivory,
					KnownColor.OliveDrab,
					KnownColor.YellowGreen,
					KnownColor.DarkOliveGreen,
					KnownColor.GreenYellow,
					KnownColor.Chartreuse,
					KnownColor.LawnGreen,
					KnownColor.DarkSeaGreen,
					KnownColor.LightGreen,
					KnownColor.ForestGreen,
					KnownColor.LimeGreen,
					KnownColor.PaleGreen,
					KnownColor.DarkGreen,
					KnownColor.Green,
					KnownColor.Lime,
					KnownColor.Honeydew,
					KnownColor.SeaGreen,
					KnownColor.MediumSeaGreen,
					KnownColor.SpringGreen,
					KnownColor.MintCream,
					KnownColor.MediumSpringGreen,
					KnownColor.MediumAquamarine,
					KnownColor.Aquamarine,
					KnownColor.Turquoise,
					KnownColor.LightSeaGreen,
					KnownColor.MediumTurquoise,
					KnownColor.DarkSlateGray,
					KnownColor.PaleTurquoise,
					KnownColor.Teal,
					KnownColor.DarkCyan,
					KnownColor.Cyan,
					KnownColor.Aqua,
					KnownColor.LightCyan,
					KnownColor.Azure,
					KnownColor.DarkTurquoise,
					KnownColor.CadetBlue,
					KnownColor.PowderBlue,
					KnownColor.LightBlue,
					KnownColor.DeepSkyBlue,
					KnownColor.SkyBlue,
					KnownColor.LightSkyBlue,
					KnownColor.SteelBlue,
					KnownColor.AliceBlue,
					KnownColor.DodgerBlue,
					KnownColor.SlateGray,
					KnownColor.LightSlateGray,
					KnownColor.LightSteelBlue,
					KnownColor.CornflowerBlue,
					KnownColor.RoyalBlue,
					KnownColor.MidnightBlue,
					KnownColor.Lavender,
					KnownColor.Navy,
					KnownColor.DarkBlue,
					KnownColor.MediumBlue,
					KnownColor.Blue,
					KnownColor.GhostWhite,
					KnownColor.SlateBlue,
					KnownColor.DarkSlateBlue,
					KnownColor.MediumSlateBlue,
					KnownColor.MediumPurple,
					KnownColor.BlueViolet,
					KnownColor.Indigo,
					KnownColor.DarkOrchid,
					KnownColor.DarkViolet,
					KnownColor.MediumOrchid,
					KnownColor.Thistle,
					KnownColor.Plum,
					KnownColor.Violet,
					KnownColor.Purple,
					KnownColor.DarkMagenta,
					KnownColor.Fuchsia,
					KnownColor.Magenta,
					KnownColor.Orchid,
					KnownColor.MediumVioletRed,
					KnownColor.DeepPink,
					KnownColor.HotPink,
					KnownColor.LavenderBlush,
					KnownColor.PaleVioletRed,
					KnownColor.Crimson,
					KnownColor.Pink,
					KnownColor.LightPink,
					KnownColor.ActiveBorder,
					KnownColor.ActiveCaption,
					KnownColor.ActiveCaptionText,
					KnownColor.AppWorkspace,
					KnownColor.ButtonFace,
					KnownColor.ButtonHighlight,
					KnownColor.ButtonShadow,
					KnownColor.Control,
					KnownColor.ControlDark,
					KnownColor.ControlDarkDark,
					KnownColor.ControlLight,
					KnownColor.ControlLightLight,
					KnownColor.ControlText,
					KnownColor.Desktop,
					KnownColor.GradientActiveCaption,
					KnownColor.GradientInactiveCaption,
					KnownColor.GrayText,
					KnownColor.Highlight,
					KnownColor.HighlightText,
					KnownColor.HotTrack,
					KnownColor.InactiveBorder,
					KnownColor.InactiveCaption,
					KnownColor.InactiveCaptionText,
					KnownColor.Info,
					KnownColor.InfoText,
					KnownColor.Menu,
					KnownColor.MenuBar,
					KnownColor.MenuHighlight,
					KnownColor.MenuText,
					KnownColor.ScrollBar,
					KnownColor.Window,
					KnownColor.WindowFrame,
					KnownColor.WindowText					
				};
		}

		/// <summary>
		/// Maps each palette ARGB value to the top-left of its marker, given in 96-DPI units and
		/// scaled as it is added. For example, at 120 DPI white's (2,166) is stored as (2,207).
		/// Dictionary.Add throws on a repeated key, so each color may appear only once.
		/// </summary>
		private static void FillPalColors()
		{
			AddPt(0xffffffff, 002, 166);
			AddPt(0xff000000, 156, 166);
			AddPt(0xffF8F8F8, 037, 170);
			AddPt(0xffE0E0E0, 044, 182);
			AddPt(0xffCCCCCC, 051, 170);
			AddPt(0xffBABABA, 058, 182);
			AddPt(0xffA9A9A9, 065, 170);
			AddPt(0xff969696, 072, 182);
			AddPt(0xff808080, 079, 170);
			AddPt(0xff6E6E6E, 086, 182);
			AddPt(0xff5F5F5F, 093, 170);
			AddPt(0xff4D4D4D, 100, 182);
			AddPt(0xff333333, 107, 170);
			AddPt(0xff292929, 114, 182);
			AddPt(0xff1C1C1C, 121, 170);
			AddPt(0xff111111, 128, 182);
			AddPt(0xff080808, 135, 170);
			AddPt(0xff003366, 044, 002);
			AddPt(0xff336699, 058, 002);
			AddPt(0xff3366CC, 072, 002);
			AddPt(0xff003399, 086, 002);
			AddPt(0xff000099, 100, 002);
			AddPt(0xff0000CC, 114, 002);
			AddPt(0xff000066, 128, 002);
			AddPt(0xff006666, 037, 014);
			AddPt(0xff006699, 051, 014);
			AddPt(0xff0099CC, 065, 014);
			AddPt(0xff0066CC, 079, 014);
			AddPt(0xff0033CC, 093, 014);
			AddPt(0xff0000FF, 107, 014);
			AddPt(0xff3333FF, 121, 014);
			AddPt(0xff333399, 135, 014);
			AddPt(0xff008080, 030, 026);
			AddPt(0xff009999, 044, 026);
			AddPt(0xff33CCCC, 058, 026);
			AddPt(0xff00CCFF, 072, 026);
			AddPt(0xff0099FF, 086, 026);
			AddPt(0xff0066FF, 100, 026);
			AddPt(0xff3366FF, 114, 026);
			AddPt(0xff3333CC, 128, 026);
			AddPt(0xff666699, 142, 026);
			AddPt(0xff339966, 023, 038);
			AddPt(0xff00CC99, 037, 038);
			AddPt(0xff00FFCC, 051, 038);
			AddPt(0xff00FFFF, 065, 038);
			AddPt(0xff33CCFF, 079, 038);
			AddPt(0xff3399FF, 093, 038);
			AddPt(0xff6699FF, 107, 038);
			AddPt(0xff6666FF, 121, 038);
			AddPt(0xff6600FF, 135, 038);
			AddPt(0xff6600CC, 149, 038);
			AddPt(0xff339933, 016, 050);
			AddPt(0xff00CC66, 030, 050);
			AddPt(0xff00FF99, 044, 050);
			AddPt(0xff66FFCC, 058, 050);
			AddPt(0xff66FFFF, 072, 050);
			AddPt(0xff66CCFF, 086, 050);
			AddPt(0xff99CCFF, 100, 050);
			AddPt(0xff9999FF, 114, 050);
			AddPt(0xff9966FF, 128, 050);
			AddPt(0xff9933FF, 142, 050);
			AddPt(0xff9900FF, 156, 050);
			AddPt(0xff006600, 009, 062);
			AddPt(0xff00CC00, 023, 062);
			AddPt(0xff00FF00, 037, 062);
			AddPt(0xff66FF99, 051, 062);
			AddPt(0xff99FFCC, 065, 062);
			AddPt(0xffCCFFFF, 079, 062);
			AddPt(0xffCCECFF, 093, 062);
			AddPt(0xffCCCCFF, 107, 062);
			AddPt(0xffCC99FF, 121, 062);
			AddPt(0xffCC66FF, 135, 062);
			AddPt(0xffCC00FF, 149, 062);
			AddPt(0xff9900CC, 163, 062);
			AddPt(0xff003300, 002, 074);
			AddPt(0xff008000, 016, 074);
			AddPt(0xff33CC33, 030, 074);
			AddPt(0xff66FF66, 044, 074);
			AddPt(0xff99FF99, 058, 074);
			AddPt(0xffCCFFCC, 072, 074);
			AddPt(0xffF0F0F0, 086, 074);
			AddPt(0xffFFCCFF, 100, 074);
			AddPt(0xffFF99FF, 114, 074);
			AddPt(0xffFF66FF, 128, 074);
			AddPt(0xffFF00FF, 142, 074);
			AddPt(0xffCC00CC, 156, 074);
			AddPt(0xff660066, 170, 074);
			AddPt(0xff336600, 009, 086);
			AddPt(0xff009900, 023, 086);
			AddPt(0xff66FF33, 037, 086);
			AddPt(0xff99FF66, 051, 086);
			AddPt(0xffCCFF99, 065, 086);
			AddPt(0xffFFFFCC, 079, 086);
			AddPt(0xffFFCCCC, 093, 086);
			AddPt(0xffFF99CC, 107, 086);
			AddPt(0xffFF66CC, 121, 086);
			AddPt(0xffFF33CC, 135, 086);
			AddPt(0xffCC0099, 149, 086);
			AddPt(0xff800080, 163, 086);
			AddPt(0xff333300, 016, 098);
			AddPt(0xff669900, 030, 098);
			AddPt(0xff99FF33, 044, 098);
			AddPt(0xffCCFF66, 058, 098);
			AddPt(0xffFFFF99, 072, 098);
			AddPt(0xffFFCC99, 086, 098);
			AddPt(0xffFF9999, 100, 098);
			AddPt(0xffFF6699, 114, 098);
			AddPt(0xffFF3399, 128, 098);
			AddPt(0xffCC3399, 142, 098);
			AddPt(0xff990099, 156, 098);
			AddPt(0xff666633, 023, 110);
			AddPt(0xff99CC00, 037, 110);
			AddPt(0xffCCFF33, 051, 110);
			AddPt(0xffFFFF66, 065, 110);
			AddPt(0xffFFCC66, 079, 110);
			AddPt(0xffFF9966, 093, 110);
			AddPt(0xffFF7C80, 107, 110);
			AddPt(0xffFF0066, 121, 110);
			AddPt(0xffD60093, 135, 110);
			AddPt(0xff993366, 149, 110);
			AddPt(0xff808000, 030, 122);
			AddPt(0xffCCCC00, 044, 122);
			AddPt(0xffFFFF00, 058, 122);
			AddPt(0xffFFCC00, 072, 122);
			AddPt(0xffFF9933, 086, 122);
			AddPt(0xffFF6600, 100, 122);
			AddPt(0xffFF5050, 114, 122);
			AddPt(0xffCC0066, 128, 122);
			AddPt(0xff660033, 142, 122);
			AddPt(0xff996633, 037, 134);
			AddPt(0xffCC9900, 051, 134);
			AddPt(0xffFF9900, 065, 134);
			AddPt(0xffCC6600, 079, 134);
			AddPt(0xffFF3300, 093, 134);
			AddPt(0xffFF0000, 107, 134);
			AddPt(0xffCC0000, 121, 134);
			AddPt(0xff990033, 135, 134);
			AddPt(0xff663300, 044, 146);
			AddPt(0xff996600, 058, 146);
			AddPt(0xffCC3300, 072, 146);
			AddPt(0xff993300, 086, 146);
			AddPt(0xff990000, 100, 146);
			AddPt(0xff800000, 114, 146);
			AddPt(0xffA50021, 128, 146);
		}


		/// <summary>
		/// In the default unchecked context, the uint-to-int cast keeps the bit pattern, so
		/// 0xffffffff becomes -1, the same value that Color.ToArgb returns for white.
		/// </summary>
		private static void AddPt(uint c, int x, int y)
		{
			_palColors.Add((int)c, new Point(ScaleHW(x), ScaleHW(y)));
		}
		/// <summary>
		/// Win32 window-class and extended-style flags, plus the GetDeviceCaps index for the
		/// vertical DPI.
		/// </summary>
		private class NativeMethods
		{
			internal const Int32 CS_DROPSHADOW   = 0x00020000;
			internal const Int32 CS_SYNCHPAINT   = 0x00000800;
			internal const Int32 WS_EX_TOOLWINDOW = 0x00000080;
			internal const Int32 LOGPIXELSY = 90;    /* Logical pixels/inch in Y                 */
		}

		/// <summary>
		/// Both panels share one location and size and start hidden; OnVisibleChanged decides which
		/// one appears. The tooltips and texts set here are overwritten by the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.palPanel  = new ColorForm.PalPanel();
			this.chkPalette = new System.Windows.Forms.CheckBox();
			this.btnCustom = new System.Windows.Forms.Button();
			this.namePanel = new System.Windows.Forms.Panel();
			this.lbColors = new System.Windows.Forms.ListBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.namePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
			this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
			this.btnCancel.Location = new System.Drawing.Point(125, 2);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(30, 30);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.TabStop = false;
			this.toolTip1.SetToolTip(this.btnCancel, "Cancel");
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
			this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
			this.btnOK.Location = new System.Drawing.Point(92, 2);
			this.btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(30, 30);
			this.btnOK.TabIndex = 1;
			this.btnOK.TabStop = false;
			this.toolTip1.SetToolTip(this.btnOK, "OK");
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// palPanel
			// 
			this.palPanel.Location = new System.Drawing.Point(2, 34);
			this.palPanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.palPanel.Name = "palPanel";
			this.palPanel.Size = new System.Drawing.Size(242, 262);
			this.palPanel.TabIndex = 4;
			this.palPanel.Visible = false;
			this.palPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.palPanel_Paint);
			this.palPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseClick);
			this.palPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseDown);
			this.palPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseMove);
			// 
			// chkPalette
			// 
			this.chkPalette.Location = new System.Drawing.Point(3, 3);
			this.chkPalette.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.chkPalette.Name = "chkPalette";
			this.chkPalette.Size = new System.Drawing.Size(90, 29);
			this.chkPalette.TabIndex = 0;
			this.chkPalette.Text = "Palette";
			this.toolTip1.SetToolTip(this.chkPalette, "Switch to Office Palette");
			this.chkPalette.UseVisualStyleBackColor = true;
			this.chkPalette.CheckedChanged += new System.EventHandler(this.chkPalette_CheckedChanged);
			// 
			// btnCustom
			// 
			this.btnCustom.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
			this.btnCustom.Location = new System.Drawing.Point(158, 2);
			this.btnCustom.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.btnCustom.Name = "btnCustom";
			this.btnCustom.Size = new System.Drawing.Size(88, 30);
			this.btnCustom.TabIndex = 3;
			this.btnCustom.Text = "More...";
			this.btnCustom.UseVisualStyleBackColor = true;
			this.btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
			// 
			// namePanel
			// 
			this.namePanel.Controls.Add(this.lbColors);
			this.namePanel.Location = new System.Drawing.Point(2, 34);
			this.namePanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.namePanel.Name = "namePanel";
			this.namePanel.Size = new System.Drawing.Size(242, 262);
			this.namePanel.TabIndex = 5;
			this.namePanel.Visible = false;
			this.namePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.namePanel_Paint);
			// 
			// lbColors
			//
			this.lbColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbColors.FormattingEnabled = true;
			this.lbColors.IntegralHeight = false;
			this.lbColors.ItemHeight = 16;
			this.lbColors.Location = new System.Drawing.Point(1, 1);
			this.lbColors.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.lbColors.Name = "lbColors";
			this.lbColors.Size = new System.Drawing.Size(240, 260);
			this.lbColors.TabIndex = 6;
			this.lbColors.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbColors_MouseClick);
			this.lbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbColors_DrawItem);
			this.lbColors.SelectedIndexChanged += new System.EventHandler(this.lbColors_SelectedIndexChanged);
			this.lbColors.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbColors_MouseDown);
			// 
			// ColorForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(248, 299);
			this.Controls.Add(this.namePanel);
			this.Controls.Add(this.chkPalette);
			this.Controls.Add(this.palPanel);
			this.Controls.Add(this.btnCustom);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "ColorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "PopupForm";
			this.TopMost = true;
			this.namePanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		
		/// <summary>
		/// Boxed KnownColor values, in display order, so they can be passed directly to
		/// ListBox.Items.AddRange.
		/// </summary>
		private static object[]                         _knownColors;
		/// <summary>
		/// The key is the ARGB value and the value is the DPI-scaled marker position.
		/// </summary>
		private static Dictionary<int, Point>           _palColors;
		/// <summary>
		/// Persists the ColorDialog's custom colors across every popup after the first OK.
		/// </summary>
		private static int[]                            _customColors;
		private static Bitmap                           _imgPanel;
		private static int                              _logPixels;
		private        ColorPicker                      _cp;
		/// <summary>
		/// The picker's color when the form became visible; it is the baseline for Cancel and for
		/// the change test.
		/// </summary>
		private        Color                            _previousColor;
		/// <summary>
		/// The ARGB under the mouse in the palette view; a value that is not a key draws no hover
		/// marker.
		/// </summary>
		private        int                              _hoveredColor;
		/// <summary>
		/// When true, SelectedIndexChanged is ignored and Commit and Cancel do not call Close.
		/// </summary>
		private        bool                             _suppressed;
		/// <summary>
		/// This class only ever sets the flag and never clears it, so each instance finishes at
		/// most once.
		/// </summary>
		private        bool                             _done;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private PalPanel palPanel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox chkPalette;
		private System.Windows.Forms.Button btnCustom;
		private System.Windows.Forms.Panel namePanel;
		private System.Windows.Forms.ListBox lbColors;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// The palette bitmap's offset inside palPanel, in unscaled pixels. It is shared by
		/// CreateImgPanel, ColorAt and the marker drawing.
		/// </summary>
		private const int _xOffset = 4;
		private const int _yOffset = 5;
	}
}
