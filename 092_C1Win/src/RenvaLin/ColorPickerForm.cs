/*
 * Shows a borderless, topmost popup where the user picks a color for an attached ColorPicker,
 * either from a list of KnownColor names or from a palette image, or through the standard
 * ColorDialog. The static constructor reads the screen DPI, fills the named-color list and maps
 * each palette ARGB value to its DPI-scaled swatch position in palColors, which is shared by every
 * instance. When the form becomes visible, OnVisibleChanged stores the picker's color in _oldColor
 * and picks the list view or the palette view. Each selection writes the picker's Color at once.
 * Committing raises RaiseColorChangeCommitted only when the color changed, and cancelling restores
 * _oldColor. AttachPicker must be called before the form is shown, because nearly every handler
 * uses _colorPicker.
 */
namespace C1.Win.RenvaLin
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Security.Permissions;
	using System.Windows.Forms;
	using C1.Win.RenvaLin.Localization;

	internal class ColorPickerForm : Form
	{
		/// <summary>
		/// Pixel offset at which the palette image is drawn inside bmPalette. ReadBitmapPixel
		/// subtracts it to hit-test, and palPanel_Paint adds it to place the markers.
		/// </summary>
		private const int offsetX = 4;
		private const int offsetY = 5;

		/// <summary>
		/// Boxed KnownColor values kept as object[] so they can go straight into
		/// ListBox.Items.AddRange. Array order is list order, with system colors placed after all
		/// the web colors.
		/// </summary>
		private static object[] namedColors;
		/// <summary>
		/// Key is an ARGB int as returned by Color.ToArgb, and the value is the swatch's marker
		/// position in device pixels relative to the palette image. It is used both to test whether
		/// a pixel is a real swatch and to place markers.
		/// </summary>
		private static Dictionary<int, Point> palColors;
		/// <summary>
		/// Holds the ColorDialog custom colors for every instance, so they survive between dialogs
		/// for the life of the process.
		/// </summary>
		private static int[] customColors;
		/// <summary>
		/// Built lazily on first paint at the size of the first palPanel client area, then reused
		/// by every instance.
		/// </summary>
		private static Bitmap bmPalette;
		/// <summary>
		/// Vertical logical DPI (LOGPIXELSY), used to scale both axes.
		/// </summary>
		private static int screenDpi;

		private ColorPicker _colorPicker;
		private Color _oldColor;
		private int _hoverColor;
		/// <summary>
		/// While true, lbColors_SelectedIndexChanged ignores programmatic selection changes.
		/// Dispose also sets it, so the close helpers skip calling Close on a form that is already
		/// being disposed.
		/// </summary>
		private bool init;
		/// <summary>
		/// Set by the first close path and never cleared here, so each instance closes at most
		/// once. A later deactivation, key press or button click does nothing.
		/// </summary>
		bool __cpp; // close pending

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private PalettePanel palPanel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.CheckBox chkPalette;
		private System.Windows.Forms.Button btnCustom;
		private System.Windows.Forms.Panel namePanel;
		private System.Windows.Forms.ListBox lbColors;
		private System.Windows.Forms.ToolTip ToolTip;

		/// <summary>
		/// InitializeDpi must run before InitColors because AddColor scales every coordinate
		/// through ToDeviceUnits, which reads screenDpi.
		/// </summary>
		static ColorPickerForm()
		{
			// dpi
			InitializeDpi();

			// color names
			InitNamedColors();

			// dictionary
			palColors = new Dictionary<int, Point>(144);
			InitColors();
		}

		private static void InitNamedColors()
		{
			namedColors = new object[]
			{
				KnownColor.Black,KnownColor.White,KnownColor.DimGray,KnownColor.Gray,KnownColor.DarkGray,KnownColor.Silver,KnownColor.LightGray,KnownColor.Gainsboro,KnownColor.WhiteSmoke,
				KnownColor.Maroon,KnownColor.DarkRed,KnownColor.Red,KnownColor.Brown,KnownColor.Firebrick,KnownColor.IndianRed,KnownColor.Snow,KnownColor.LightCoral,KnownColor.RosyBrown,KnownColor.MistyRose,
				KnownColor.Salmon,KnownColor.Tomato,KnownColor.DarkSalmon,KnownColor.Coral,KnownColor.OrangeRed,KnownColor.LightSalmon,KnownColor.Sienna,KnownColor.SeaShell,KnownColor.Chocolate,
				KnownColor.SaddleBrown,KnownColor.SandyBrown,KnownColor.PeachPuff,KnownColor.Peru,KnownColor.Linen,KnownColor.Bisque,KnownColor.DarkOrange,KnownColor.BurlyWood,KnownColor.Tan,
				KnownColor.AntiqueWhite,KnownColor.NavajoWhite,KnownColor.BlanchedAlmond,KnownColor.PapayaWhip,KnownColor.Moccasin,KnownColor.Orange,KnownColor.Wheat,KnownColor.OldLace,KnownColor.FloralWhite,
				KnownColor.DarkGoldenrod,KnownColor.Goldenrod,KnownColor.Cornsilk,KnownColor.Gold,KnownColor.Khaki,KnownColor.LemonChiffon,KnownColor.PaleGoldenrod,KnownColor.DarkKhaki,KnownColor.Beige,KnownColor.LightGoldenrodYellow,
				KnownColor.Olive,KnownColor.Yellow,KnownColor.LightYellow,KnownColor.Ivory,KnownColor.OliveDrab,KnownColor.YellowGreen,KnownColor.DarkOliveGreen,KnownColor.GreenYellow,KnownColor.Chartreuse,KnownColor.LawnGreen,
				KnownColor.DarkSeaGreen,KnownColor.LightGreen,KnownColor.ForestGreen,KnownColor.LimeGreen,KnownColor.PaleGreen,KnownColor.DarkGreen,KnownColor.Green,KnownColor.Lime,KnownColor.Honeydew,KnownColor.SeaGreen,
				KnownColor.MediumSeaGreen,KnownColor.SpringGreen,KnownColor.MintCream,KnownColor.MediumSpringGreen,KnownColor.MediumAquamarine,KnownColor.Aquamarine,KnownColor.Turquoise,KnownColor.LightSeaGreen,
				KnownColor.MediumTurquoise,KnownColor.DarkSlateGray,KnownColor.PaleTurquoise,KnownColor.Teal,KnownColor.DarkCyan,KnownColor.Cyan,KnownColor.Aqua,KnownColor.LightCyan,KnownColor.Azure,KnownColor.DarkTurquoise,
				KnownColor.CadetBlue,KnownColor.PowderBlue,KnownColor.LightBlue,KnownColor.DeepSkyBlue,KnownColor.SkyBlue,KnownColor.LightSkyBlue,KnownColor.SteelBlue,KnownColor.AliceBlue,KnownColor.DodgerBlue,KnownColor.SlateGray,
				KnownColor.LightSlateGray,KnownColor.LightSteelBlue,KnownColor.CornflowerBlue,KnownColor.RoyalBlue,KnownColor.MidnightBlue,KnownColor.Lavender,KnownColor.Navy,KnownColor.DarkBlue,KnownColor.MediumBlue,KnownColor.Blue,KnownColor.GhostWhite,
				KnownColor.SlateBlue,KnownColor.DarkSlateBlue,KnownColor.MediumSlateBlue,KnownColor.MediumPurple,KnownColor.BlueViolet,KnownColor.Indigo,KnownColor.DarkOrchid,KnownColor.DarkViolet,KnownColor.MediumOrchid,KnownColor.Thistle,
				KnownColor.Plum,KnownColor.Violet,KnownColor.Purple,KnownColor.DarkMagenta,KnownColor.Fuchsia,KnownColor.Magenta,KnownColor.Orchid,KnownColor.MediumVioletRed,KnownColor.DeepPink,KnownColor.HotPink,KnownColor.LavenderBlush,
				KnownColor.PaleVioletRed,KnownColor.Crimson,KnownColor.Pink,KnownColor.LightPink,
				KnownColor.ActiveBorder,KnownColor.ActiveCaption,KnownColor.ActiveCaptionText,KnownColor.AppWorkspace,KnownColor.ButtonFace,KnownColor.ButtonHighlight,KnownColor.ButtonShadow,KnownColor.Control,
				KnownColor.ControlDark,KnownColor.ControlDarkDark,KnownColor.ControlLight,KnownColor.ControlLightLight,KnownColor.ControlText,KnownColor.Desktop,KnownColor.GradientActiveCaption,
				KnownColor.GradientInactiveCaption,KnownColor.GrayText,KnownColor.Highlight,KnownColor.HighlightText,KnownColor.HotTrack,KnownColor.InactiveBorder,KnownColor.InactiveCaption,
				KnownColor.InactiveCaptionText,KnownColor.Info,KnownColor.InfoText,KnownColor.Menu,KnownColor.MenuBar,KnownColor.MenuHighlight,KnownColor.MenuText,KnownColor.ScrollBar,KnownColor.Window,
				KnownColor.WindowFrame,KnownColor.WindowText 
			};
		}

		/// <summary>
		/// Each call gives a swatch color and its marker position in 96-DPI units within the
		/// palette image. Rows are 12 units apart, swatches in a row 14 apart, and neighbouring
		/// rows shift by 7. The gray row alternates between y 170 and 182. Dictionary.Add throws on
		/// a repeated key, so every color here must be unique.
		/// </summary>
		private static void InitColors()
		{
			// As ints these two are -1 (white) and -16777216 (black), the values palPanel_Paint
			// checks to pick the large marker images.
			AddColor(0xFFFFFFFF, 2, 166);
			AddColor(0xFF000000, 156, 166);

			AddColor(0xFFF8F8F8, 37, 170);
			AddColor(0xFFE0E0E0, 44, 182);
			AddColor(0xFFCCCCCC, 51, 170);
			AddColor(0xFFBABABA, 58, 182);
			AddColor(0xFFA9A9A9, 65, 170);
			AddColor(0xFF969696, 72, 182);
			AddColor(0xFF808080, 79, 170);
			AddColor(0xFF6E6E6E, 86, 182);
			AddColor(0xFF5F5F5F, 93, 170);
			AddColor(0xFF4D4D4D, 100, 182);
			AddColor(0xFF333333, 107, 170);
			AddColor(0xFF292929, 114, 182);
			AddColor(0xFF1C1C1C, 121, 170);
			AddColor(0xFF111111, 128, 182);
			AddColor(0xFF080808, 135, 170);

			AddColor(0xFF003366, 44, 2);
			AddColor(0xFF336699, 58, 2);
			AddColor(0xFF3366CC, 72, 2);
			AddColor(0xFF003399, 86, 2);
			AddColor(0xFF000099, 100, 2);
			AddColor(0xFF0000CC, 114, 2);
			AddColor(0xFF000066, 128, 2);

			AddColor(0xFF006666, 37, 14);
			AddColor(0xFF006699, 51, 14);
			AddColor(0xFF0099CC, 65, 14);
			AddColor(0xFF0066CC, 79, 14);
			AddColor(0xFF0033CC, 93, 14);
			AddColor(0xFF0000FF, 107, 14);
			AddColor(0xFF3333FF, 121, 14);
			AddColor(0xFF333399, 135, 14);

			AddColor(0xFF008080, 30, 26);
			AddColor(0xFF009999, 44, 26);
			AddColor(0xFF33CCCC, 58, 26);
			AddColor(0xFF00CCFF, 72, 26);
			AddColor(0xFF0099FF, 86, 26);
			AddColor(0xFF0066FF, 100, 26);
			AddColor(0xFF3366FF, 114, 26);
			AddColor(0xFF3333CC, 128, 26);
			AddColor(0xFF666699, 142, 26);

			AddColor(0xFF339966, 23, 38);
			AddColor(0xFF00CC99, 37, 38);
			AddColor(0xFF00FFCC, 51, 38);
			AddColor(0xFF00FFFF, 65, 38);
			AddColor(0xFF33CCFF, 79, 38);
			AddColor(0xFF3399FF, 93, 38);
			AddColor(0xFF6699FF, 107, 38);
			AddColor(0xFF6666FF, 121, 38);
			AddColor(0xFF6600FF, 135, 38);
			AddColor(0xFF6600CC, 149, 38);

			AddColor(0xFF339933, 16, 50);
			AddColor(0xFF00CC66, 30, 50);
			AddColor(0xFF00FF99, 44, 50);
			AddColor(0xFF66FFCC, 58, 50);
			AddColor(0xFF66FFFF, 72, 50);
			AddColor(0xFF66CCFF, 86, 50);
			AddColor(0xFF99CCFF, 100, 50);
			AddColor(0xFF9999FF, 114, 50);
			AddColor(0xFF9966FF, 128, 50);
			AddColor(0xFF9933FF, 142, 50);
			AddColor(0xFF9900FF, 156, 50);

			AddColor(0xFF006600, 9, 62);
			AddColor(0xFF00CC00, 23, 62);
			AddColor(0xFF00FF00, 37, 62);
			AddColor(0xFF66FF99, 51, 62);
			AddColor(0xFF99FFCC, 65, 62);
			AddColor(0xFFCCFFFF, 79, 62);
			AddColor(0xFFCCECFF, 93, 62);
			AddColor(0xFFCCCCFF, 107, 62);
			AddColor(0xFFCC99FF, 121, 62);
			AddColor(0xFFCC66FF, 135, 62);
			AddColor(0xFFCC00FF, 149, 62);
			AddColor(0xFF9900CC, 163, 62);

			AddColor(0xFF003300, 2, 74);
			AddColor(0xFF008000, 16, 74);
			AddColor(0xFF33CC33, 30, 74);
			AddColor(0xFF66FF66, 44, 74);
			AddColor(0xFF99FF99, 58, 74);
			AddColor(0xFFCCFFCC, 72, 74);
			AddColor(0xFFF0F0F0, 86, 74);
			AddColor(0xFFFFCCFF, 100, 74);
			AddColor(0xFFFF99FF, 114, 74);
			AddColor(0xFFFF66FF, 128, 74);
			AddColor(0xFFFF00FF, 142, 74);
			AddColor(0xFFCC00CC, 156, 74);
			AddColor(0xFF660066, 170, 74);

			AddColor(0xFF336600, 9, 86);
			AddColor(0xFF009900, 23, 86);
			AddColor(0xFF66FF33, 37, 86);
			AddColor(0xFF99FF66, 51, 86);
			AddColor(0xFFCCFF99, 65, 86);
			AddColor(0xFFFFFFCC, 79, 86);
			AddColor(0xFFFFCCCC, 93, 86);
			AddColor(0xFFFF99CC, 107, 86);
			AddColor(0xFFFF66CC, 121, 86);
			AddColor(0xFFFF33CC, 135, 86);
			AddColor(0xFFCC0099, 149, 86);
			AddColor(0xFF800080, 163, 86);

			AddColor(0xFF333300, 16, 98);
			AddColor(0xFF669900, 30, 98);
			AddColor(0xFF99FF33, 44, 98);
			AddColor(0xFFCCFF66, 58, 98);
			AddColor(0xFFFFFF99, 72, 98);
			AddColor(0xFFFFCC99, 86, 98);
			AddColor(0xFFFF9999, 100, 98);
			AddColor(0xFFFF6699, 114, 98);
			AddColor(0xFFFF3399, 128, 98);
			AddColor(0xFFCC3399, 142, 98);
			AddColor(0xFF990099, 156, 98);

			AddColor(0xFF666633, 23, 110);
			AddColor(0xFF99CC00, 37, 110);
			AddColor(0xFFCCFF33, 51, 110);
			AddColor(0xFFFFFF66, 65, 110);
			AddColor(0xFFFFCC66, 79, 110);
			AddColor(0xFFFF9966, 93, 110);
			AddColor(0xFFFF7C80, 107, 110);
			AddColor(0xFFFF0066, 121, 110);
			AddColor(0xFFD60093, 135, 110);
			AddColor(0xFF993366, 149, 110);

			AddColor(0xFF808000, 30, 122);
			AddColor(0xFFCCCC00, 44, 122);
			AddColor(0xFFFFFF00, 58, 122);
			AddColor(0xFFFFCC00, 72, 122);
			AddColor(0xFFFF9933, 86, 122);
			AddColor(0xFFFF6600, 100, 122);
			AddColor(0xFFFF5050, 114, 122);
			AddColor(0xFFCC0066, 128, 122);
			AddColor(0xFF660033, 142, 122);

			AddColor(0xFF996633, 37, 134);
			AddColor(0xFFCC9900, 51, 134);
			AddColor(0xFFFF9900, 65, 134);
			AddColor(0xFFCC6600, 79, 134);
			AddColor(0xFFFF3300, 93, 134);
			AddColor(0xFFFF0000, 107, 134);
			AddColor(0xFFCC0000, 121, 134);
			AddColor(0xFF990033, 135, 134);

			AddColor(0xFF663300, 44, 146);
			AddColor(0xFF996600, 58, 146);
			AddColor(0xFFCC3300, 72, 146);
			AddColor(0xFF993300, 86, 146);
			AddColor(0xFF990000, 100, 146);
			AddColor(0xFF800000, 114, 146);
			AddColor(0xFFA50021, 128, 146);
		}

		private static void AddColor(uint color, int x, int y)
		{
			// The unchecked cast turns 0xFFFFFFFF into -1, matching Color.ToArgb, so lookups by
			// ToArgb find the entry. Positions are scaled to device pixels: at 144 DPI, (2,166)
			// becomes (3,249).
			palColors.Add(unchecked((int)color), new Point(ToDeviceUnits(x), ToDeviceUnits(y)));
		}

		internal static void InitializeDpi()
		{
			// Creates a device context for the display only long enough to read its DPI, then
			// deletes it.
			IntPtr dc = NativeMethods.CreateDC("DISPLAY", IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
			screenDpi = NativeMethods.GetDeviceCaps(dc, 90); // LOGPIXELSY
			NativeMethods.DeleteDC(dc);
		}

		internal static int GetDpi()
		{
			return screenDpi;
		}

		internal static int ToDeviceUnits(int value)
		{
			// Multiplies before dividing to keep precision, and the integer division truncates: at
			// 120 DPI, 14 becomes 1680/96 = 17.
			return (value * screenDpi / 96);
		}

		internal static int ToDpi96Units(int value)
		{
			// Inverse of ToDeviceUnits, also truncating: at 120 DPI, 17 becomes 1632/120 = 13.
			return (value * 96 / screenDpi);
		}

		private static void HorzGrad(Rectangle rc)
		{
			// Fills the cached bmPalette with a light gray background, the palette image at the
			// offsets and a dark gray border. Width and height shrink by one so DrawRectangle's
			// right and bottom edges stay inside the bitmap.
			bmPalette = new Bitmap(rc.Width, rc.Height, PixelFormat.Format32bppPArgb);

			var g = Graphics.FromImage(bmPalette);
			g.Clear(Color.FromArgb(240, 240, 240));
			g.DrawImage(GanttResources.PaletteImage, offsetX, offsetY);
			rc.Width -= 1;
			rc.Height -= 1;
			g.DrawRectangle(Pens.DarkGray, rc);
			g.Dispose();
		}

		internal ColorPickerForm()
		{
			InitializeComponent();
			// Localized strings replace the designer's English text and tooltips.
			chkPalette.Text = Strings.FormatBar.Palette;
			btnCustom.Text = Strings.FormatBar.More;

			ToolTip.SetToolTip(chkPalette, Strings.FormatBar.OfficePalette);
			ToolTip.SetToolTip(btnCancel, Strings.Common.Cancel);
			ToolTip.SetToolTip(btnOK, Strings.Common.OK);

			lbColors.Items.AddRange(namedColors);

			// Above 96 DPI the fixed owner-drawn item height is scaled by hand, and the list is
			// fitted to the panel height minus 2 so the panel's 1-pixel border stays visible.
			if (ColorPickerForm.GetDpi() > 96)
			{
				lbColors.ItemHeight = ToDeviceUnits(lbColors.ItemHeight);
				lbColors.Height = namePanel.Height - 2;
			}
		}

		internal void AttachPicker(ColorPicker colorPicker)
		{
			// Must be called before the form is shown or any handler runs.
			_colorPicker = colorPicker;
		}

		private void CloseWithCommit()
		{
            // Raises the commit event only when the picker's color differs from the one captured
            // when the form was shown. Close is skipped while init is set, as during Dispose.
            if (this.__cpp) return;
			this.__cpp = true;
			if (!_colorPicker.IsDisposed)
			{
				if (_oldColor != _colorPicker.Color)
				{
					_colorPicker.RaiseColorChangeCommitted();
				}
			}
			if (!init)
			{
				this.Close();
			}
		}

		private void CloseWithCancel()
		{
            // Restores the color captured at show time unless the picker has already been
            // disposed. No commit event is raised.
            if (this.__cpp) return;
            this.__cpp = true;
            if (!_colorPicker.IsDisposed)
			{
				_colorPicker.Color = _oldColor;
			}
			if (!init)
			{
				this.Close();
			}
		}

		private void ChangeNamedColor(int index, bool commit)
		{
			ListBox.ObjectCollection items = lbColors.Items;
			// Out-of-range indices are ignored, for example -1 from IndexFromPoint when the click
			// misses every item. The color is applied at once, and the form closes only when
			// commit is true.
			if (index >= 0 && index < items.Count)
			{
				KnownColor kn = (KnownColor)lbColors.Items[index];
				_colorPicker.Color = Color.FromKnownColor(kn);
				if (commit)
				{
					CloseWithCommit();
				}
			}
		}

		private Color ReadBitmapPixel(Point pt)
		{
			// Maps a panel point to a source-image pixel by removing the offsets, then converting
			// to 96-DPI units. At 144 DPI, (40,50) becomes (36*96/144, 45*96/144) = (24,30).
			// Points outside the image, or on row or column 0, return Color.Empty, whose ARGB of 0
			// is not a palColors key, so callers ignore them.
			int x = ToDpi96Units(pt.X - offsetX);
			int y = ToDpi96Units(pt.Y - offsetY);
			var bm = GanttResources.PaletteImage;
			if (x > 0 && x < bm.Width && y > 0 && y < bm.Height)
			{
				return bm.GetPixel(x, y);
			}
			return Color.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Setting init here stops close helpers that run during disposal from calling
				// Close again.
				init = true;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override CreateParams CreateParams
		{
			[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
			get
			{
				// Class and extended styles take effect when the window handle is created.
				CreateParams cp = base.CreateParams;
				cp.ClassStyle |= 0x800; // CS_SAVEBITS
				if (GanttHelpers.IsWindowsXpOrLater())
				{
					cp.ClassStyle |= 0x20000; // apply a shadow effect
				}
				cp.ExStyle |= 0x80; // hide a window from alt-tab list
				return cp;
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			// Clicking outside the popup deactivates it, and that counts as accepting the current
			// color.
			this.CloseWithCommit();
		}

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // KeyPreview is on, so the form sees these keys before the focused child control.
            // Escape reaches CloseWithCancel through CancelButton.
            if (e.KeyData == Keys.F4 || e.KeyData == Keys.Return)
            {
                CloseWithCommit();
                e.Handled = true;
            }
        }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (this.Visible)
			{
				// Snapshot used by both close paths to detect or undo a change. Only colors that
				// report IsKnownColor can preselect a list row. A Color built from ARGB with the
				// same value as a named color goes to the palette view instead.
				Color color = _colorPicker.Color;
				_oldColor = color;
				if (color.IsKnownColor)
				{
					KnownColor kn = color.ToKnownColor();
					int index = -1;
					for (int i = 0; i < namedColors.Length; i++)
					{
						if (kn.Equals(namedColors[i]))
						{
							index = i;
							break;
						}
					}
					if (index >= 0)
					{
						// Setting the selection raises SelectedIndexChanged, and init stops that
						// handler from rewriting the picker's color.
						init = true; // prevent SelectedIndexChanged event handler
						this.lbColors.SelectedIndex = index;
						init = false;
						namePanel.Visible = true;
						this.ActiveControl = lbColors;
						return;
					}
				}
				// Shows the palette through chkPalette_CheckedChanged. That handler runs only if
				// the check box was not already checked.
				chkPalette.Checked = true;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			// Draws a 1-pixel dark gray border around the clip rectangle, shrunk by one so its
			// right and bottom edges are visible.
			Rectangle rc = e.ClipRectangle;
			rc.Width -= 1;
			rc.Height -= 1;
			g.DrawRectangle(Pens.DarkGray, rc);
		}

		private void chkPalette_CheckedChanged(object sender, EventArgs e)
		{
			// The two panels share the same bounds, so exactly one of them is made visible. The
			// tooltip then names the view the check box would switch to.
			if (chkPalette.Checked)
			{
				namePanel.Visible = false;
				palPanel.Visible = true;
				ToolTip.SetToolTip(chkPalette, Strings.FormatBar.NamedColors);
			}
			else
			{
				palPanel.Visible = false;
				namePanel.Visible = true;
				// For a color without a known name, looks for a non-system named color with the
				// same ARGB. For example, palette 0xFFFF0000 matches KnownColor.Red. With no match
				// the index stays -1, which clears the selection. init keeps the search from
				// changing the picker's color.
				if (!_colorPicker.Color.IsKnownColor)
				{
					int arg = _colorPicker.Color.ToArgb();
					int index = -1;
					for (int i = 0; i < namedColors.Length; i++)
					{
						Color color = Color.FromKnownColor((KnownColor)namedColors[i]);
						if (!color.IsSystemColor && color.ToArgb() == arg)
						{
							index = i;
							break;
						}
					}
					init = true; // prevent SelectedIndexChanged event handler
					this.lbColors.SelectedIndex = index;
					init = false;
				}
				this.ActiveControl = lbColors;
				ToolTip.SetToolTip(chkPalette, Strings.FormatBar.OfficePalette);
			}
		}

		//
		// Cancel
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Routed through CloseWithCancel so the picker returns to its color from before the
			// form was shown.
			CloseWithCancel();
		}

		//
		// OK
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Routed through CloseWithCommit so the commit event fires only if the color changed.
			CloseWithCommit();
		}

		//
		// more...
		private void btnCustom_Click(object sender, EventArgs e)
		{
			// The picker and original color are copied to locals before closing. __cpp is set
			// first, so any deactivation during Close cannot commit or cancel. After that, the
			// dialog alone decides the outcome.
			var cp = _colorPicker;
			var oldColor = _oldColor;

			// close this form
			__cpp = true;
			this.Close();
			if (cp.IsDisposed)
			{
				return;
			}

			// custom color
			ColorDialog colorDialog = new ColorDialog();
			// The dialog starts at the current (possibly previewed) color and is owned by the
			// picker's form. OK applies the color, stores the custom colors and commits if the
			// color changed. Any other result restores the original color.
			colorDialog.Color = cp.Color;
			colorDialog.FullOpen = true;
			if (customColors != null)
			{
				colorDialog.CustomColors = customColors;
			}
			if (colorDialog.ShowDialog(cp.FindForm()) == DialogResult.OK)
			{
				cp.Color = colorDialog.Color;
				customColors = colorDialog.CustomColors;
				if (oldColor != cp.Color)
				{
					cp.RaiseColorChangeCommitted();
				}
			}
			else
			{
				cp.Color = oldColor;
			}
			colorDialog.Dispose();
		}

		//
		// Painting a border
		private void namePanel_Paint(object sender, PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			// Draws the panel's 1-pixel border, shrunk by one so the right and bottom edges land
			// inside the panel.
			Rectangle rc = e.ClipRectangle;
			rc.Width -= 1;
			rc.Height -= 1;
			g.DrawRectangle(Pens.DarkGray, rc);
		}

		//
		// Named colors
		private void lbColors_DrawItem(object sender, DrawItemEventArgs e)
		{
			// Each row has a 24-pixel swatch column shrunk by 2 on every side. With ItemHeight 16
			// that gives a 20x12 fill, then a 19x11 black outline. Text starts 27 pixels in and
			// uses the window color on selected rows so it stays readable.
			e.DrawBackground();

			var items = lbColors.Items;
			if (e.Index >= 0 && e.Index < items.Count)
			{
				KnownColor kn = (KnownColor)lbColors.Items[e.Index];
				string text = kn.ToString();
				Color color = Color.FromKnownColor(kn);
				Graphics g = e.Graphics;
				Color color2 = Color.FromKnownColor(KnownColor.WindowText);
				if((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				{
					color2 = Color.FromKnownColor(KnownColor.Window);
				}
				Rectangle rc = e.Bounds;
				rc.Width = 24;
				rc.Inflate(-2, -2);
				SolidBrush sb = new SolidBrush(color);
				g.FillRectangle(sb, rc);
				sb.Dispose();
				rc.Width -= 1;
				rc.Height -= 1;
				g.DrawRectangle(Pens.Black, rc);
				rc = e.Bounds;
				if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
				{
					ControlPaint.DrawFocusRectangle(g, rc);
				}
				rc.X += 27;
				rc.Width -= 27;
				TextRenderer.DrawText(g, text, e.Font, rc, color2, TextFormatFlags.SingleLine | TextFormatFlags.TextBoxControl);
			}
		}

		//
		// Changed by selection
		private void lbColors_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Lets keyboard or right-click selection preview the color without closing the form.
			if (!init)
			{
				ChangeNamedColor(lbColors.SelectedIndex, false);
			}
		}

		//
		// Changed by clicking
		private void lbColors_MouseClick(object sender, MouseEventArgs e)
		{
			// A left click on a row applies the color and commits, which closes the form.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				int index = lbColors.IndexFromPoint(e.Location);
				ChangeNamedColor(index, true);
			}
		}

		private void lbColors_MouseDown(object sender, MouseEventArgs e)
		{
			// A right click selects the row under the pointer without closing. The resulting
			// SelectedIndexChanged previews the color.
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				int index = lbColors.IndexFromPoint(e.Location);
				if (index >= 0)
				{
					lbColors.SelectedIndex = index;
				}
			}
		}

		//
		// painting palette
		private void palPanel_Paint(object sender, PaintEventArgs e)
		{
			// Draws the cached background, then a selection marker on the current color's swatch,
			// then an aim marker on the hovered swatch. Nothing is drawn for colors that are not
			// palColors keys. White and black use the large images.
			if (bmPalette == null)
			{
				HorzGrad(palPanel.ClientRectangle);
			}
			Graphics g = e.Graphics;
			g.DrawImage(bmPalette, 0, 0);

			int color;
			color = _colorPicker.Color.ToArgb();
			if (palColors.ContainsKey(color))
			{
				Point pt = palColors[color];
				Image img = color == -1 || color == -16777216 ? GanttResources.LargeSelectionImage : GanttResources.SmallSelectionImage;
				g.DrawImage(img, pt.X + offsetX, pt.Y + offsetY);
			}
			// over
			color = _hoverColor;
			if (palColors.ContainsKey(color))
			{
				Point pt = palColors[color];
				Image img = color == -1 || color == -16777216 ? GanttResources.LargeAimImage : GanttResources.SmallAimImage;
				g.DrawImage(img, pt.X + offsetX, pt.Y + offsetY);
			}
		}

		//
		// Selecting color
		private void palPanel_MouseClick(object sender, MouseEventArgs e)
		{
			// Only pixels whose color is a palColors key count, so clicks on the background, the
			// border or between swatches do nothing.
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				Color color = ReadBitmapPixel(e.Location);
				if (palColors.ContainsKey(color.ToArgb()))
				{
					_colorPicker.Color = color;
					CloseWithCommit();
				}
			}
		}

		private void palPanel_MouseDown(object sender, MouseEventArgs e)
		{
			// A right click previews a swatch without closing, and the repaint moves the selection
			// marker.
			if ((e.Button & MouseButtons.Right) == MouseButtons.Right)
			{
				Color color = ReadBitmapPixel(e.Location);
				if (palColors.ContainsKey(color.ToArgb()))
				{
					_colorPicker.Color = color;
					palPanel.Invalidate();
				}
			}
		}
	
		private void palPanel_MouseMove(object sender, MouseEventArgs e)
		{
			// Tracks hover only when no button is held, and repaints only when the hovered color
			// changes. Non-swatch pixels still update _hoverColor, which clears the aim marker.
			if (e.Button == MouseButtons.None)
			{
				int ee = ReadBitmapPixel(e.Location).ToArgb();
				if (_hoverColor != ee)
				{
					_hoverColor = ee;
					palPanel.Invalidate();
				}
			}
		}

		/// <summary>
		/// Designer layout in 96-DPI units, scaled by AutoScaleMode.Dpi. namePanel and palPanel
		/// share location and size and both start hidden until OnVisibleChanged picks one.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ColorPickerForm));
            this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.palPanel = new PalettePanel();
			this.chkPalette = new System.Windows.Forms.CheckBox();
			this.btnCustom = new System.Windows.Forms.Button();
			this.namePanel = new System.Windows.Forms.Panel();
			this.lbColors = new System.Windows.Forms.ListBox();
			this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.namePanel.SuspendLayout();
			this.SuspendLayout();
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(100, 2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(24, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.TabStop = false;
			this.ToolTip.SetToolTip(this.btnCancel, "Cancel");
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.palPanel.Location = new System.Drawing.Point(2, 27);
			this.palPanel.Name = "palPanel";
			this.palPanel.Size = new System.Drawing.Size(194, 210);
			this.palPanel.TabIndex = 4;
			this.palPanel.Visible = false;
			this.palPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.palPanel_Paint);
			this.palPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseMove);
			this.palPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseClick);
			this.palPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.palPanel_MouseDown);
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.Location = new System.Drawing.Point(74, 2);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(24, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.TabStop = false;
			this.ToolTip.SetToolTip(this.btnOK, "OK");
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.chkPalette.Location = new System.Drawing.Point(8, 5);
			this.chkPalette.Name = "chkPalette";
			this.chkPalette.Size = new System.Drawing.Size(64, 19);
			this.chkPalette.TabIndex = 0;
			this.chkPalette.Text = "Palette";
			this.ToolTip.SetToolTip(this.chkPalette, "Switch to Office Palette");
			this.chkPalette.UseVisualStyleBackColor = true;
			this.chkPalette.CheckedChanged += new System.EventHandler(this.chkPalette_CheckedChanged);
            this.btnCustom.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnCustom.Location = new System.Drawing.Point(126, 2);
			this.btnCustom.Name = "btnCustom";
			this.btnCustom.Size = new System.Drawing.Size(70, 24);
			this.btnCustom.TabIndex = 3;
			this.btnCustom.Text = "More...";
			this.btnCustom.UseVisualStyleBackColor = true;
			this.btnCustom.Click += new System.EventHandler(this.btnCustom_Click);
			this.namePanel.Controls.Add(this.lbColors);
			this.namePanel.Location = new System.Drawing.Point(2, 27);
			this.namePanel.Name = "namePanel";
			this.namePanel.Size = new System.Drawing.Size(194, 210);
			this.namePanel.TabIndex = 5;
			this.namePanel.Visible = false;
			this.namePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.namePanel_Paint);
			this.lbColors.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lbColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbColors.FormattingEnabled = true;
			this.lbColors.IntegralHeight = false;
			this.lbColors.ItemHeight = 16;
			this.lbColors.Location = new System.Drawing.Point(1, 1);
			this.lbColors.Name = "lbColors";
			this.lbColors.Size = new System.Drawing.Size(192, 208);
			this.lbColors.TabIndex = 6;
			this.lbColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbColors_DrawItem);
			this.lbColors.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbColors_MouseClick);
			this.lbColors.SelectedIndexChanged += new System.EventHandler(this.lbColors_SelectedIndexChanged);
			this.lbColors.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbColors_MouseDown);
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(198, 239);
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

		private class PalettePanel : Control
		{
			internal PalettePanel()
			{
				// Opaque with AllPaintingInWmPaint, so the background is never erased and
				// palPanel_Paint must cover the whole area, which it does with bmPalette.
				// Non-selectable, so clicks do not move focus.
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.Opaque, true);
				SetStyle(ControlStyles.Selectable, false);
				SetStyle(ControlStyles.UserPaint, true);
			}
		}
	}
}
