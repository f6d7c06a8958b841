/*
 * Builds GDI+ brushes from theme brush descriptions and caches them for drawing. The radial
 * brushes store a center point as percentages of the bounds, plus either two colors with an
 * optional Blend or a multi-stop ColorBlend. They serialize through ThemeReaderWriter in a fixed
 * order that ReadFrom reads back in the same order. BackgroundBrushProvider loads a ThemeBrush
 * from a ThemeReader, using the old key-by-key format or the new single-value format depending on
 * the reader's format version. GetBrush then creates a Brush and reuses it until the style changes
 * or, for gradients, the bounds change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Util;
using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
	abstract class RadialBrushBase : ThemeBrush
	{
		/// <summary>
		/// bounds is a struct copy, so the caller's rectangle is not changed. The ellipse is grown
		/// by a quarter of the width and height on each side so it covers the rectangle's corners.
		/// For example, 100x40 at (0,0) becomes 150x60 at (-25,-10). A center of (50,50) then lands
		/// at (-25+75, -10+30) = (50,20).
		/// </summary>
		protected PathGradientBrush CreateRadialBrush(Rectangle bounds)
		{
			PathGradientBrush brush;
			// The path is disposed once the brush is built. The brush itself is returned
			// undisposed to the caller.
			using (GraphicsPath path = new GraphicsPath())
			{
				bounds.Inflate(bounds.Width / 4, bounds.Height / 4);
				path.AddEllipse(bounds);
				brush = new PathGradientBrush(path);
			}
			brush.CenterPoint = new Point(
				bounds.Left + (int) (_center.X * bounds.Width / 100f),
				bounds.Top + (int) (_center.Y * bounds.Height / 100f));
			return brush;
		}
		/// <summary>
		/// Writes the center point first. Derived classes append their values after calling this,
		/// and their ReadFrom reads values in the same order.
		/// </summary>
		protected override void WriteTo(ThemeReaderWriter writer)
		{
			writer.Write(Utils.ThemeValueHelper.ToInt32Array(CenterPoint));
		}
		/// <summary>
		/// Returns false when no value remains or the value does not convert to a point. Derived
		/// ReadFrom calls then stop at once.
		/// </summary>
		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			if (!reader.TryRead() || !Utils.ThemeValueHelper.FromInt32Array(reader.Read(), out _center))
				return false;
			return true;
		}
		/// <summary>
		/// Copies only the center point, and only when src is also a radial brush. Any other brush
		/// type leaves this instance unchanged.
		/// </summary>
		public override void CopyFrom(ThemeBrush src)
		{
			RadialBrushBase other = src as RadialBrushBase;
			if (other != null)
			{
				SetCenterPoint(other.CenterPoint);
			}
		}
		public override bool IsGradient()
		{
			return true;
		}

		/// <summary>
		/// Center point as percentages of the grown bounds. The default (50,50) is the middle.
		/// </summary>
		Point _center = DefaultCenter;
		protected RadialBrushBase()
		{}
		static readonly Point DefaultCenter = new Point(50, 50);
		public Point CenterPoint
		{
			get { return _center; }
		}
		public void SetCenterPoint(Point value)
		{
			_center = value;
		}
	}

	/// <summary>
	/// Radial brush that fades from one center color to one surround color, optionally shaped by a
	/// Blend.
	/// </summary>
	class BlendedRadialBrush : RadialBrushBase
	{
		Blend _blend;
		/// <summary>
		/// Writes in this order: center, center color, surround color, blend.
		/// </summary>
		protected override void WriteTo(ThemeReaderWriter writer)
		{
			base.WriteTo(writer);
			writer.Write(Utils.ThemeValueHelper.ToInt32Array(CenterColor));
			writer.Write(Utils.ThemeValueHelper.ToInt32Array(SurroundColor));
			writer.Write(Utils.ThemeValueHelper.ToInt32Array(_blend));
		}
		/// <summary>
		/// backColor backs CenterColor and backColor2 backs SurroundColor. Short-circuiting stops
		/// at the first value that is missing or fails to convert.
		/// </summary>
		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			if (!base.ReadFrom(reader) ||
				!reader.TryRead() || !Utils.ThemeValueHelper.FromInt32Array(reader.Read(), out backColor) ||
				!reader.TryRead() || !Utils.ThemeValueHelper.FromInt32Array(reader.Read(), out backColor2) ||
				!reader.TryRead() || !Utils.ThemeValueHelper.FromInt32Array(reader.Read(), out _blend)) return false;
			return true;
		}
		/// <summary>
		/// The Blend is assigned by reference, so both brushes then share the same Blend object.
		/// </summary>
		public override void CopyFrom(ThemeBrush src)
		{
			base.CopyFrom(src);
			BlendedRadialBrush other = src as BlendedRadialBrush;
			if (other != null)
			{
				SetCenterColor(other.CenterColor);
				SetSurroundColor(other.SurroundColor);
				SetGradientBlend(other.GradientBlend);
			}
		}
		/// <summary>
		/// Returns null for a zero width or height, where no brush is made. Without a Blend, the
		/// brush keeps its default falloff.
		/// </summary>
		public override Brush CreateBrush(Rectangle bounds)
		{
			if (bounds.Width == 0 || bounds.Height == 0)
				return null;
			PathGradientBrush brush = CreateRadialBrush(bounds);
			brush.CenterColor = CenterColor;
			brush.SurroundColors = new Color[] { SurroundColor };
			if (_blend != null)
				brush.Blend = _blend;
			return brush;
		}
		/// <summary>
		/// Colors are compared by ARGB value, so a named color and an unnamed color with the same
		/// ARGB value count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as BlendedRadialBrush;
			return
				other != null &&
				CenterPoint == other.CenterPoint &&
				CenterColor.ToArgb() == other.CenterColor.ToArgb() &&
				SurroundColor.ToArgb() == other.SurroundColor.ToArgb() &&
				Utils.ThemeValueHelper.Equals(_blend, other._blend);
		}
		public override int GetHashCode()
		{
			return
				CenterPoint.X ^ CenterPoint.Y ^
				CenterColor.GetHashCode() ^
				SurroundColor.GetHashCode() ^
				(_blend == null ? 0 : _blend.GetHashCode());
		}

		/// <summary>
		/// Both colors start as Transparent until set or read.
		/// </summary>
		Color backColor = DefaultBackColor;
		static readonly Color DefaultBackColor = Color.Transparent;
		public Color CenterColor
		{
			get { return backColor; }
		}
		public void SetCenterColor(Color value)
		{
			backColor = value;
		}
		Color backColor2 = DefaultBackColor2;
		static readonly Color DefaultBackColor2 = Color.Transparent;
		public Color SurroundColor
		{
			get { return backColor2; }
		}
		public void SetSurroundColor(Color value)
		{
			backColor2 = value;
		}
		public Blend GradientBlend
		{
			get { return _blend; }
		}
		public void SetGradientBlend(Blend value)
		{
			_blend = value;
		}
	}

	/// <summary>
	/// Radial brush colored by a multi-stop ColorBlend instead of two colors.
	/// </summary>
	class ColorBlendRadialBrush : RadialBrushBase
	{
		ColorBlend _blend;
		protected override void WriteTo(ThemeReaderWriter writer)
		{
			base.WriteTo(writer);
			writer.Write(Utils.ThemeValueHelper.ToInt32Array(_blend));
		}
		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			if (!base.ReadFrom(reader) ||
				!reader.TryRead() || !Utils.ThemeValueHelper.FromInt32Array(reader.Read(), out _blend))
				return false;
			return true;
		}
		public override void CopyFrom(ThemeBrush src)
		{
			base.CopyFrom(src);
			ColorBlendRadialBrush other = src as ColorBlendRadialBrush;
			if (other != null)
			{
				// Shares the ColorBlend object by reference.
				_blend = other._blend;
			}
		}
		public override Brush CreateBrush(Rectangle bounds)
		{
			if (bounds.Width == 0 || bounds.Height == 0)
				return null;
			PathGradientBrush brush = CreateRadialBrush(bounds);
			brush.InterpolationColors = _blend;
			return brush;
		}
		/// <summary>
		/// Only the center point and the ColorBlend take part in equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as ColorBlendRadialBrush;
			return
				other != null &&
				CenterPoint == other.CenterPoint &&
				Utils.ThemeValueHelper.Equals(_blend, other._blend);
		}
		public override int GetHashCode()
		{
			return
				CenterPoint.X ^ CenterPoint.Y ^
				(_blend == null ? 0 : _blend.GetHashCode());
		}

		public ColorBlend InterpolationColors
		{
			get { return _blend; }
		}
		public void SetInterpolationColors(ColorBlend value)
		{
			_blend = value;
		}
	}

	/// <summary>
	/// Holds either a ThemeBrush description plus a Brush built from it, or a foreign brush
	/// supplied through SetForeignBrush.
	/// </summary>
	class BackgroundBrushProvider : IDisposable
	{
		/// <summary>
		/// Key suffixes appended to the style path when reading the old format.
		/// </summary>
		private const string cBackColor = "BackColor";
		private const string cGradientMode = "GradientMode";
		private const string cBackColor2 = "BackColor2";
		private const string cBlend = "Blend";
		private const string cInterpolationColors = "InterpolationColors";
		private const string cCenter = "GradientCenter";
		private const string cGammaCorrection = "GammaCorrection";
		private const string cBackImage = "BackImage";
		private const string cBackImageAlignment = "BackImageAlignment";
		private const string cBackImageScaling = "BackImageScaling";

		ThemeBrush _brush;
		/// <summary>
		/// Bounds the cached brush was last built for.
		/// </summary>
		Rectangle _tempSize;
		Brush _outData;
		/// <summary>
		/// True when _outData is current: after a build, or when the style is null.
		/// </summary>
		bool _isDirty;
		/// <summary>
		/// True while _outData came from SetForeignBrush.
		/// </summary>
		bool _shouldDisposeOutData;

		~BackgroundBrushProvider()
		{
			Free();
		}

		/// <summary>
		/// Disposes _outData only when it was built here. A foreign brush is only released, and the
		/// flag is cleared so brushes built later are disposed again.
		/// </summary>
		void Free()
		{
			if (_outData != null)
			{
				if (!_shouldDisposeOutData)
					_outData.Dispose();
				else
					_shouldDisposeOutData = false;
				_outData = null;
			}
		}
		public void Dispose()
		{
			Free();
		}

		/// <summary>
		/// Reuses the cached brush when it is current and there is no style, the style is not a
		/// gradient, or the bounds match. Otherwise it frees the old brush and builds a new one.
		/// For example, a solid brush is built once for any bounds, but a gradient built for 100x20
		/// is rebuilt for 100x21. The returned brush stays owned by the provider and can be
		/// disposed by the next call.
		/// </summary>
		public Brush GetBrush(Rectangle bounds)
		{
			if (_isDirty && (_brush == null || !_brush.IsGradient() || _tempSize == bounds))
				return _outData;
			Free();
			if (_brush == null)
				_outData = null;
			else
				_outData = _brush.CreateBrush(bounds);
			_tempSize = bounds;
			_isDirty = true;
			return _outData;
		}
		public Brush GetBrush(int x, int y, int w, int h)
		{
			return GetBrush(new Rectangle(x, y, w, h));
		}

		public ThemeBrush BackgroundStyle
		{
			get { return _brush; }
		}
		/// <summary>
		/// Keeps the cache when ThemeBrush.AreEqual reports the same style. A null style marks the
		/// cache current with _outData null, so GetBrush returns null without building anything.
		/// </summary>
		public void SetBackgroundStyle(ThemeBrush value)
		{
			if (ThemeBrush.AreEqual(_brush, value))
				return;
			Free();
			_brush = value;
			_isDirty = _brush == null;
			_shouldDisposeOutData = false;
		}
		public Brush ForeignBrush
		{
			get
			{
				return _shouldDisposeOutData ? _outData : null;
			}
		}
		/// <summary>
		/// Clears the style first, which frees any cached brush, and then stores value. The
		/// provider never disposes a foreign brush.
		/// </summary>
		public void SetForeignBrush(Brush value)
		{
			if (value == null)
				throw new ArgumentNullException("Foreign brush cannot be null");
			SetBackgroundStyle(null);
			_outData = value;
			_shouldDisposeOutData = true;
			_isDirty = true;
		}

		/// <summary>
		/// Builds a solid brush from BackColor or, failing that, from the first InterpolationColors
		/// stop. Returns null if neither key gives a color.
		/// </summary>
		static ThemeBrush GetBrushFromDataSimple(ThemeReader data, string name)
		{
			if (data.HasValue(name + cBackColor))
			{
				var w = new ThemeSolidBrush();
				w.Color = data.GetColor(name + cBackColor);
				return w;
			}
			else if (data.HasValue(name + cInterpolationColors))
			{
				ColorBlend cb = data.GetColorBlend(name + cInterpolationColors);
				if (cb != null && cb.Colors.Length > 0)
				{
					var w = new ThemeSolidBrush();
					w.Color = cb.Colors[0];
					return w;
				}
				return null;
			}
			return null;
		}
		/// <summary>
		/// Reads old-format keys under name. A hidden GradientMode or None falls back to a solid
		/// brush. A visible InterpolationColors gives a multi-color radial or linear brush.
		/// Otherwise BackColor and BackColor2, or the first and last stops, give a two-color brush.
		/// Center defaults to (50,50) and GammaCorrection to true.
		/// </summary>
		static ThemeBrush GetBrushFromDataOld(ThemeReader data, string name)
		{
			GradientMode mode;
			Blend blend;
			Color bc, bc2;

			// Adds a trailing backslash so that name plus a key suffix forms a path.
			if (!name.EndsWith("\\")) name += "\\";

			if (data.IsHidden(name + cGradientMode))
				return GetBrushFromDataSimple(data, name);

			mode = data.GetEnum(name + cGradientMode, GradientMode.None);
			if (mode == GradientMode.None)
				return GetBrushFromDataSimple(data, name);

			ColorBlend cblend = data.GetColorBlend(name + cInterpolationColors, (ColorBlend)null);
			bool gc;
			float angle;
			if (mode == GradientMode.Radial)
			{
				Point center;
				if (cblend != null && !data.IsHidden(name + cInterpolationColors))
				{
					center = data.GetPoint(name + cCenter, new Point(50, 50));
					var w = new ColorBlendRadialBrush();
					w.SetInterpolationColors(cblend);
					w.SetCenterPoint(center);
					return w;
				}
				else if (data.HasValue(name + cBackColor) && data.HasValue(name + cBackColor2))
				{
					bc = data.GetColor(name + cBackColor);
					bc2 = data.GetColor(name + cBackColor2);
				}
				else
				{
					// A hidden ColorBlend still supplies its end colors here. A null ColorBlend
					// with missing colors yields no brush.
					if (cblend == null)
						return null;
					bc = cblend.Colors[0];
					bc2 = cblend.Colors[cblend.Colors.Length - 1];
				}
				blend = data.GetBlend(name + cBlend, (Blend)null);
				center = data.GetPoint(name + cCenter, new Point(50, 50));

				var w2 = new BlendedRadialBrush();
				w2.SetCenterColor(bc);
				w2.SetSurroundColor(bc2);
				w2.SetCenterPoint(center);
				w2.SetGradientBlend(blend);
				return w2;
			}
			else
			{
				if (cblend != null && !data.IsHidden(name + cInterpolationColors))
				{
					// The linear angle is derived from the gradient mode.
					angle = Utils.ThemeValueHelper.ToAngle(mode);
					gc = data.GetBool(name + cGammaCorrection, true);
					var w = new ThemeMultiColorLinearBrush();
					w.Angle = angle;
					w.GammaCorrection = gc;
					w.InterpolationColors = cblend;
					return w;
				}
				else if (data.HasValue(name + cBackColor) && data.HasValue(name + cBackColor2))
				{
					bc = data.GetColor(name + cBackColor);
					bc2 = data.GetColor(name + cBackColor2);
				}
				else
				{
					if (cblend == null)
						return null;
					bc = cblend.Colors[0];
					bc2 = cblend.Colors[cblend.Colors.Length - 1];
				}
				blend = data.GetBlend(name + cBlend, (Blend)null);
				angle = Utils.ThemeValueHelper.ToAngle(mode);
				gc = data.GetBool(name + cGammaCorrection, true);
				var w2 = new ThemeTwoColorLinearBrush();
				w2.Angle = angle;
				w2.Blend = blend;
				w2.StartColor = bc;
				w2.EndColor = bc2;
				w2.GammaCorrection = gc;
				return w2;
			}
		}
		/// <summary>
		/// Drops a trailing backslash because the whole brush is read as one value stored at name
		/// itself.
		/// </summary>
		static ThemeBrush GetBrushFromDataNew(ThemeReader data, string name)
		{
			if (name.EndsWith("\\"))
				name = name.Substring(0, name.Length - 1);
			return data.GetBackgroundBrush(name, (ThemeBrush)null);
		}
		/// <summary>
		/// Data with a format version below 1.1 is read with the old key-by-key layout.
		/// </summary>
		public static ThemeBrush LoadStyle(ThemeReader data, string name)
		{
			if (data.FormatVersion < ThemeVersions.Version11Object) return BackgroundBrushProvider.GetBrushFromDataOld(data, name);
			else return BackgroundBrushProvider.GetBrushFromDataNew(data, name);
		}
		public static ThemeBrush LoadStyleOrDefault(ThemeReader data, string name, ThemeBrush defaultValue)
		{
			ThemeBrush brushFromData = LoadStyle(data, name);
			if (brushFromData != null)
				return brushFromData;
			return defaultValue;
		}

		/// <summary>
		/// Like LoadStyleOrDefault, but it also returns defaultValue when the loaded brush is a
		/// solid brush that is Transparent or empty. Gradient brushes are returned as loaded.
		/// </summary>
		public static ThemeBrush LoadStyleUnlessEmpty(ThemeReader data, string name,
            ThemeBrush defaultValue)
        {
            ThemeBrush brushFromData = LoadStyle(data, name);
            if (brushFromData == null)
                return defaultValue;
            ThemeSolidBrush s = brushFromData as ThemeSolidBrush;
            if (s == null)
                return brushFromData;
            if (s.Color != Color.Transparent && !(s.Color).IsEmpty)
                return brushFromData;
            return defaultValue;
        }
	}
}
