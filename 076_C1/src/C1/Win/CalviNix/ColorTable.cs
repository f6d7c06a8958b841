/*
 * Base color table for bar controls. It pulls four base colors and a background image from the
 * owning IBarStyle and its ancestors, and caches the brushes and pens built from them. Refresh,
 * CopyFrom and SetColors each set the base colors, dispose every cached brush and pen, call the
 * virtual UpdateColors so a look-and-feel subclass can derive its palette, and then call IX on the
 * owner. Create leaves the choice of subclass to the painter found for the owner. The table owns
 * every brush and pen it hands out, and each one stays valid only until the next of those three
 * calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using App.Util;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Abstract Style class
	/// </summary>
	internal abstract class ColorTable 
	{
		/// <summary>
		/// Owner the colors are read from. When it is null, each Update step keeps its default
		/// color.
		/// </summary>
		private IBarStyle _bar;

		public abstract LookAndFeelEnum LookAndFeel
		{
			get;
		}

		#region ICreater Members
		/// <summary>
		/// Casts the owner to IBarHost to look up its LinkRenderer, and lets that renderer build
		/// the look-and-feel specific table.
		/// </summary>
		internal static ColorTable Create(IBarStyle bar)
		{
			ColorTable s = null;
			LinkRenderer r = CalviNixHolder.GetPainter((IBarHost)bar);
			s = r.CreateColorScheme(bar);
			return s;

		}
		#endregion

		/// <summary>
		/// Moves each channel of backColor toward foreColor by alpha and clamps it to 0–255. Alpha
		/// 0 gives backColor and 1 gives foreColor. Example: back R 200, fore R 100, alpha 0.2
		/// gives dR = -20, so R is 180. The result is always opaque because no alpha channel is
		/// passed.
		/// </summary>
		internal static Color Blend(Color backColor, Color foreColor, float alpha)
		{
			int dR = (int) ((foreColor.R-backColor.R) * alpha);
			int dG = (int) ((foreColor.G-backColor.G) * alpha);
			int dB = (int) ((foreColor.B-backColor.B) * alpha);
			
			return Color.FromArgb(NormalizeColor(backColor.R + dR), 
				NormalizeColor(backColor.G + dG), 
				NormalizeColor(backColor.B + dB));
		}

		private static int NormalizeColor(int value)
		{
			return Math.Max(Math.Min(value, 255), 0);
		}

		/// <summary>
		/// Asks GDI for the screen's bits per pixel through a screen device context. Any exception
		/// falls back to 4, and the DC is released in finally whether or not the query succeeded.
		/// </summary>
		private static int GetBpp()
		{
			int iBpp = 4;
			IntPtr hDC = IntPtr.Zero;
			try
			{
				hDC = NativeMethods.GetDC(IntPtr.Zero);
				// BITSPIXEL
				iBpp = NativeMethods.GetDeviceCaps(hDC, 12);
			}
			catch
			{
				iBpp = 4;
			}
			finally
			{
				if(hDC != IntPtr.Zero)
				{
					NativeMethods.ReleaseDC(IntPtr.Zero,hDC);
				}
			}
			return iBpp;
		}
		
		#region private data

		/// <summary>
		/// Set once by the constructor; subclasses read it through ColorDepth to choose a palette.
		/// </summary>
		private int _iBpp = 4;//the number of bits per pixel

		/// <summary>
		/// These start at system colors and are replaced by Refresh, CopyFrom or SetColors.
		/// </summary>
		private Color _backColor = System.Drawing.SystemColors.Control;
		private Color _foreColor = System.Drawing.SystemColors.ControlText;
		private Color _backhiColor = System.Drawing.SystemColors.Highlight;
		private Color _forehiColor = System.Drawing.SystemColors.HighlightText;

		/// <summary>
		/// UseBackImage reads this only for a CalviNixMenu owner.
		/// </summary>
		private bool _backImageFlag = false;
		private Image _backImage = null;

		/// <summary>
		/// Caches keyed by an int hash of the drawing arguments. Entries are disposed and cleared
		/// all together, never one at a time.
		/// </summary>
		private Hashtable _brushTable = new Hashtable();
		private Hashtable _penTable = new Hashtable();

		/// <summary>
		/// Tiled brush over _backImage, created lazily by GetBackgroundBrush and dropped by
		/// DisposeBrushes.
		/// </summary>
		private TextureBrush _textureBrush = null;
		#endregion

		#region public property

		/// <summary>
		/// Reads the color depth once. Base colors keep their system values, and subclass palettes
		/// are not derived until Refresh, CopyFrom or SetColors runs.
		/// </summary>
		public ColorTable(IBarStyle bar)
		{
			_iBpp = GetBpp();

			_bar = bar;
		}

		public Color BackColor
		{
			get{return _backColor;}
		}

		public Color ForeColor
		{
			get{return _foreColor;}
		}

		public Color BackHiColor
		{
			get{return _backhiColor;}
		}

		public Color ForeHiColor
		{
			get{return _forehiColor;}
		}

		virtual public Color ForeDisColor
		{
			get
			{
				return SystemColors.GrayText;
			}
		}

		// derivation can override this property to change the default back color
		virtual public Color DefaultBackColor
		{
			get
			{
				return SystemColors.Control;
			}
		}

		/// <summary>
		/// With a non-null owner, the Update methods replace these defaults with the owner's
		/// colors, so the defaults show only when there is no owner.
		/// </summary>
		virtual public Color DefaultBackHiColor
		{
			get
			{
				return SystemColors.Highlight;
			}
		}

		virtual public Color DefaultForeColor
		{
			get
			{
				return SystemColors.ControlText;
			}
		}

		virtual public Color DefaultForeHiColor
		{
			get
			{
				return SystemColors.HighlightText;
			}
		}

	public int ColorDepth
	{
		get{return _iBpp;}
	}

			public Image BackImage
		{
			get
			{
				return _backImage;
			}
		}

			/// <summary>
			/// Menus and toolbars read the flag live from the owner; a CalviNixMenu uses the flag
			/// copied in CopyFrom or SetColors, or set by UpdateColors.
			/// </summary>
			public bool UseBackImage
		{
			get
			{
				// A null owner, or any owner type other than the three checked, reports false.
				if (_bar==null)
					return false;
				if (_bar is C1MainMenu)
					return ((C1MainMenu)_bar).BackImageInImageBar;
				if (_bar is C1ToolBar)
					return ((C1ToolBar)_bar).BackImageInImageBar;
				if (_bar is CalviNixMenu)
				{
					return _backImageFlag;
				}

				return false;
			}
			}

			#endregion


			#region public methods

		// gets a brush that [may be affected by the parent] depending
		// on the supplied parameters
		public Brush GetBackgroundBrush(Color backColor,
			Color backColorTo,
			Rectangle bounds,
			bool HorzGradient)
		{
			#region The Parent Affect Brush

			// With a background image, every call returns the same tiled brush and ignores the
			// colors, bounds and direction. Otherwise an empty target color, empty bounds or two
			// colors with equal ARGB give a solid brush of backColor.
			if ((_backImage == null))
			{
				if ((backColorTo.IsEmpty || bounds.IsEmpty || 
					backColor.ToArgb() == backColorTo.ToArgb()))
					return this.GetSolidBrush(backColor);
				else 
				{
					return GetFillBrush(backColor, backColorTo, bounds, HorzGradient);
				}

			}
			else//there are some Images in the tool Bar
			{
				if(_textureBrush == null)
				{
				// Built once per image. DisposeBrushes resets it, so the next call after a refresh
				// builds a brush for the current image.
				_textureBrush = new TextureBrush(_backImage, WrapMode.Tile);
				}
				return _textureBrush;
			}

			#endregion

		}

		// gets and caches a gradient or solid brush object
		public Brush GetFillBrush(Color backColor, 
			Color backColorTo, 
			Rectangle bounds, 
			bool HorzGradient)
		{
			// Unlike GetBackgroundBrush, this ignores any background image.
			if (backColorTo.IsEmpty || bounds.IsEmpty || 
				backColor.ToArgb() == backColorTo.ToArgb())
				return GetCachedSolidBrush(backColor);
			else 
			{
				return GetCachedGradientBrush(backColor, backColorTo, bounds, HorzGradient);
			}
		}

		// gets a solid brush object (may be affected by the parent)
		public Brush GetBrush(Color color)
		{
	         // With an empty target color and empty bounds, this returns either the tiled image
	         // brush or a solid brush of color.
	         return GetBackgroundBrush(color, Color.Empty, Rectangle.Empty, false);
		}

		// gets and caches a solid brush object
		public Brush GetSolidBrush(Color color)
		{
			return GetCachedSolidBrush(color);
		}

		// gets and caches a pen object
		public Pen GetPen(Color color)
		{
			return GetPen(color, 1.0f);
		}

		// gets and caches a pen object
		public Pen GetPen(Color color, float width)
		{
			return GetCachedPen(color, width);
		}

		// updates the styles after changing property or something
		public void Refresh()
		{
			// Base colors and the image are reloaded first, and the caches are dropped because
			// their brushes and pens use the old colors. UpdateColors runs after both, so
			// subclasses derive from the new values.
			UpdateForeColor();
			UpdateBackColor();
			UpdateBackImage();
			UpdateBackHiColor();
			UpdateForeHiColor();

			DisposeBrushes();
			DisposePens();
			UpdateColors();

			if (_bar!=null)
			{
				_bar.IX();
			}

		}


		// copies the colors of another style
		internal void CopyFrom(ColorTable newRendererStyle)
		{
			// Only the base colors, image and flag are copied; the derived palette is rebuilt by
			// UpdateColors below.
			_backColor = newRendererStyle._backColor;
			_foreColor = newRendererStyle._foreColor;
			_backhiColor = newRendererStyle._backhiColor;
			_forehiColor = newRendererStyle._forehiColor;

            _backImage = newRendererStyle._backImage;
            // For C1MainMenu and C1ToolBar owners, UpdateColors below overwrites this flag from
            // the owner; other owners keep the copied value.
            _backImageFlag = newRendererStyle._backImageFlag;


			DisposeBrushes();
			DisposePens();
			UpdateColors();

			if (_bar!=null)
			{
				_bar.IX();
			}
		}

		//when change from a renderer to another renderer
		internal void SetColors(ColorTable newRendererStyle,
			Color backColor,
			Color foreColor,
			Color backhiColor,
			Color forehiColor,
			Image backImage)
		{
			//use the new renderer style if the each parameter is empty(or null)
			_backColor = backColor.IsEmpty ? newRendererStyle._backColor : backColor;
			_foreColor = foreColor.IsEmpty ? newRendererStyle._foreColor : foreColor;
			_backhiColor = backhiColor.IsEmpty ? newRendererStyle._backhiColor : backhiColor;
			_forehiColor = forehiColor.IsEmpty ? newRendererStyle._forehiColor : forehiColor;
			//if the two backImage is null then use the new renderer backImage else use this.
			_backImage = (backImage == null && backColor.IsEmpty)? newRendererStyle._backImage : backImage;

			// Because of the image rule above, a non-empty backColor with a null backImage clears
			// the image so the color shows. The flag, in contrast, always comes from the new
			// style.
			_backImageFlag = newRendererStyle._backImageFlag;


			DisposeBrushes();
			DisposePens();
			UpdateColors();

			if (_bar!=null)
			{
				_bar.IX();
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Uses the back color of the first non-transparent control, starting at the owner's
		/// control and moving through its parents, and prefers the IBarStyle color when that
		/// control implements it. If every level is transparent, it falls back to the owner's own
		/// back color.
		/// </summary>
		private void UpdateBackColor()
		{
			_backColor = DefaultBackColor;

			if (_bar!=null)
			{
				Control ctl = FindOpaqueControl(_bar.Control);
				if (ctl!=null)
				{
					if (ctl is IBarStyle)
						_backColor = ((IBarStyle)ctl).BackColor;
					else
						_backColor = ctl.BackColor;
				}
				else
				{
					_backColor = this._bar.BackColor;
				}
			}
		}

		/// <summary>
		/// Starts from ControlText directly rather than DefaultForeColor, then takes the owner's
		/// color when there is an owner.
		/// </summary>
		private void UpdateForeColor()
		{
			_foreColor = System.Drawing.SystemColors.ControlText;
			if (_bar!=null)
			{
				_foreColor = _bar.ForeColor;
			}
		}

		private void UpdateBackHiColor()
		{
			_backhiColor = this.DefaultBackHiColor;
			if (_bar!=null)
			{
				_backhiColor = _bar.BackHiColor;
			}
		}

		private void UpdateForeHiColor()
		{
			_forehiColor = this.DefaultForeHiColor;
			if (_bar!=null)
			{
				_forehiColor = _bar.ForeHiColor;
			}
		}

		/// <summary>
		/// Takes the image from the same opaque control that UpdateBackColor picks. With no owner
		/// or no opaque ancestor, there is no image.
		/// </summary>
		private void UpdateBackImage()
		{
			_backImage=null;
			if (_bar!=null)
			{
				Control ctl = FindOpaqueControl(_bar.Control);
				if (ctl!=null)
				{
					_backImage = ctl.BackgroundImage;
				}
			}
		}

		/// <summary>
		/// The key is the color hash XOR the width hash, so a repeated color and width return the
		/// same Pen instance.
		/// </summary>
		private Pen GetCachedPen(Color color, float width)
		{
			int key = color.GetHashCode() ^ width.GetHashCode();
			Pen pen = _penTable[key] as Pen;
			if (pen == null)
			{
				pen = new Pen(color, width);
				_penTable.Add(key, pen);
			}
			return pen;
		}

		private Brush GetCachedSolidBrush(Color color)
		{
			int key = color.GetHashCode();
			Brush b = _brushTable[key] as Brush;
			if (b == null)
			{
				b = new SolidBrush(color);
				_brushTable.Add(key, b);
			}
			return b;
		}

		/// <summary>
		/// The key mixes both colors, the bounds and the direction. Each distinct rectangle gets
		/// its own cached brush until the next DisposeBrushes.
		/// </summary>
		private Brush GetCachedGradientBrush(Color backColor, 
			Color backColorTo, 
			Rectangle bounds, 
			bool HorzGradient)
		{
			int key = unchecked(backColor.GetHashCode() * 31) ^ backColorTo.GetHashCode() ^ bounds.GetHashCode() ^ HorzGradient.GetHashCode();
			Brush b = _brushTable[key] as Brush;
			if (b == null)
			{
				b = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, 
					backColor, 
					backColorTo,
					HorzGradient ? System.Drawing.Drawing2D.LinearGradientMode.Horizontal : System.Drawing.Drawing2D.LinearGradientMode.Vertical);
				_brushTable.Add(key, b);
			}
			return b;
		}

		/// <summary>
		/// After this, any brush handed out earlier is disposed, so callers must fetch brushes
		/// again after Refresh, CopyFrom or SetColors.
		/// </summary>
		internal void DisposeBrushes()
		{
			IDictionaryEnumerator de = _brushTable.GetEnumerator();
			while(de.MoveNext())
			{
				DictionaryEntry e = ((DictionaryEntry)de.Current);
				((Brush)e.Value).Dispose();
			}
			_brushTable.Clear();
			
			if (_textureBrush != null)
				_textureBrush.Dispose();
			_textureBrush = null;
		}

		internal void DisposePens()
		{
			IDictionaryEnumerator de = _penTable.GetEnumerator();
			while(de.MoveNext())
			{
				DictionaryEntry e = ((DictionaryEntry)de.Current);
				((Pen)e.Value).Dispose();
			}
			_penTable.Clear();
		}

		/// <summary>
		/// Recurses up through Parent until it finds a back color that is not Color.Transparent. A
		/// control that implements IBarStyle also counts when its Control.BackColor is opaque, even
		/// if its IBarStyle color is transparent. Returns null for a null control, or when the top
		/// ancestor is transparent too.
		/// </summary>
		private Control FindOpaqueControl(Control control)
		{
			if (control!=null)
			{
				if (control is IBarStyle)
				{
					if (!((IBarStyle)control).BackColor.Equals(Color.Transparent))
						return control;
				}

				if (!control.BackColor.Equals(Color.Transparent))
					return control;

				if (control.Parent!=null)
					return FindOpaqueControl(control.Parent);
				
				return null;
			}
			return null;
		}

		/// <summary>
		/// Syncs the image flag from C1MainMenu or C1ToolBar owners only. The overrides shown call
		/// this first and then derive their palettes.
		/// </summary>
		protected virtual void UpdateColors()
		{
			if (_bar is C1MainMenu)
				_backImageFlag=((C1MainMenu)_bar).BackImageInImageBar;
			if (_bar is C1ToolBar)
				_backImageFlag=((C1ToolBar)_bar).BackImageInImageBar;
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Setting the owner does not reload any colors; Refresh must follow before the new owner's
		/// colors apply.
		/// </summary>
		protected IBarStyle Owner
		{
			get
			{
				return _bar;
			}
			set
			{
				_bar = value;
			}
		}

		#endregion

		#region TypeConverter for the BarStyle property

		/// <summary>
		/// Enumerator Converter
		/// </summary>
		public class ColorTableConverter : TypeConverter
		{
			/// <summary>
			/// Returning true lets a property grid expand the table.
			/// </summary>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			/// <summary>
			/// Converts the value into a readable string when the type is a string.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, 
				CultureInfo culture, 
				object value, 
				Type type)
			{
				// Every table converts to the same fixed display string, whatever its look and
				// feel.
				if (type == typeof(string))
				{
					return DisplayName;
				}
				return base.ConvertTo (context,culture, value,type);
			}
			protected string DisplayName
			{
				get
				{
					return "(CalviNixColors)";
				}
			}
		}
		#endregion

	}
}
