/*
 * Describes theme brushes that can be written to text, read back, duplicated, compared and turned
 * into GDI+ brushes for a rectangle. A static registry maps each concrete type to a stored name
 * and each name to a factory. Serialize writes that name and then lets the subclass append its
 * fields through WriteTo. TryDeserialize reads the name back, builds a default instance and lets
 * ReadFrom consume the remaining tokens in the same order. The linear gradient classes share gamma
 * correction and angle in a base class whose fields are written and read before the subclass's own
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
	internal abstract class ThemeBrush : ICloneable
	{
		#region [Statics]

		/// <summary>
		/// Serialize indexes this map directly, so a subclass that was never registered throws
		/// KeyNotFoundException instead of producing text.
		/// </summary>
		private static Dictionary<Type, string> typeNames = new Dictionary<Type, string>();
		/// <summary>
		/// Keys are the stored names, not class names: the two radial types are registered as
		/// ThemeTwoColorRadialBrush and ThemeMultiColorRadialBrush, and those strings are what
		/// appears in serialized text.
		/// </summary>
		private static Dictionary<string, BrushCreator> creators = new Dictionary<string, BrushCreator>();

		static ThemeBrush()
		{
			Register(typeof(ThemeSolidBrush), "ThemeSolidBrush", () => { return new ThemeSolidBrush(); });
			Register(typeof(ThemeTwoColorLinearBrush), "ThemeTwoColorLinearBrush", () => { return new ThemeTwoColorLinearBrush(); });
			Register(typeof(ThemeMultiColorLinearBrush), "ThemeMultiColorLinearBrush", () => { return new ThemeMultiColorLinearBrush(); });
			Register(typeof(BlendedRadialBrush), "ThemeTwoColorRadialBrush", () => { return new BlendedRadialBrush(); });
			Register(typeof(ColorBlendRadialBrush), "ThemeMultiColorRadialBrush", () => { return new ColorBlendRadialBrush(); });
		}

		/// <summary>
		/// Both maps use Add, so registering a type or name twice throws ArgumentException; raised
		/// inside the static constructor, it surfaces as TypeInitializationException on first use
		/// of any brush.
		/// </summary>
		private static void Register(Type type, string name, BrushCreator creator)
		{
			typeNames.Add(type, name);
			creators.Add(name, creator);
		}

		#endregion

		#region [Protected Methods]

		/// <summary>
		/// Аругмент должен содержать в себе только информацию о конкретном наследнике. Название задается заранее.
		/// </summary>
		protected abstract void WriteTo(ThemeReaderWriter writer);
		/// <summary>
		/// Аргумент должен содержать информацию о типе наследника
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>Если false - то невалидная строка</returns>
		protected abstract bool ReadFrom(ThemeReaderWriter reader);

		#endregion

		#region [Public]

		public abstract void CopyFrom(ThemeBrush source);

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on the runtime type,
        /// and the copy is only as complete as that type's CopyFrom.
        /// </summary>
        public ThemeBrush Duplicate()
		{
            ThemeBrush copy = (ThemeBrush)Activator.CreateInstance(GetType());
			copy.CopyFrom(this);
			return copy;
		}

		/// <summary>
		/// The type name must come first because TryDeserialize uses the first token to pick the
		/// factory before any field is read.
		/// </summary>
		public string Serialize()
		{
			var args = new ThemeReaderWriter();
			args.Append(typeNames[GetType()]);
			WriteTo(args);
			return args.GetResult();
		}

		#endregion

		#region Statics

		/// <summary>
		/// Two nulls count as equal and one null as unequal; otherwise the comparison is delegated
		/// to the first brush's Equals override.
		/// </summary>
		public static bool AreEqual(ThemeBrush first, ThemeBrush second)
		{
			if (first == null && second == null)
			{
				return true;
			}
			if (first == null && second != null || first != null && second == null)
			{
				return false;
			}
			return first.Equals(second);
		}

		/// <summary>
		/// Returns false and leaves result null when the text has no tokens, when the first token
		/// names no registered brush, or when the subclass cannot parse its fields.
		/// </summary>
		public static bool TryDeserialize(string text, out ThemeBrush result)
		{
			result = null;
			var args = new ThemeReaderWriter(text);
			if (!args.MoveNext())
			{
				return false;
			}
			BrushCreator creator;
			if (!creators.TryGetValue(args.Current(), out creator))
			{
				return false;
			}
			// The factory returns a default-valued instance that ReadFrom then fills field by
			// field.
			var brush = creator();
			// A failed read may leave some fields set, but the instance is dropped, so callers
			// never see a half-read brush.
			if (!brush.ReadFrom(args))
			{
				return false;
			}
			result = brush;
			return true;
		}

		#endregion

		#region ICloneable

		object ICloneable.Clone()
		{
			return Duplicate();
		}

        #endregion
        /// <summary>
        /// Implementations may return null when there is nothing to paint. Otherwise they return a
        /// newly created GDI+ Brush, which the caller has to dispose.
        /// </summary>
        public abstract Brush CreateBrush(Rectangle bounds);

        public abstract bool IsGradient();

        private delegate ThemeBrush BrushCreator();
    }

    internal class ThemeSolidBrush : ThemeBrush
	{
		/// <summary>
		/// The default is Transparent, so a brush made by the parameterless constructor yields no
		/// GDI+ brush from CreateBrush.
		/// </summary>
		private Color color = DefaultColor;

		public ThemeSolidBrush() { }

		public ThemeSolidBrush(Color color)
		{
			this.color = color;
		}

		protected override void WriteTo(ThemeReaderWriter writer)
		{
			writer.Append(ThemeValueHelper.ToText(color));
		}

		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			// Consumes exactly one token after the type name. On parse failure the field holds
			// whatever TryParse wrote to its out argument.
			if (!(reader.MoveNext() && ThemeValueHelper.TryParse(reader.Current(), out color)))
			{
				return false;
			}
			return true;
		}

		public override void CopyFrom(ThemeBrush source)
		{
			// A source of any other brush type is ignored and this brush keeps its current color.
			var brush = source as ThemeSolidBrush;
			if (brush != null)
			{
				color = brush.color;
			}
		}

		public override Brush CreateBrush(Rectangle bounds)
		{
			// An empty or transparent color gives null rather than a SolidBrush, so callers must
			// handle a null result.
			if (color.IsEmpty || color == Color.Transparent)
			{
				return (Brush)null;
			}
			return (Brush)new SolidBrush(Color);
		}

		public override bool IsGradient()
		{
			return false;
		}

		public override int GetHashCode()
		{
			return color.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			var brush = obj as ThemeSolidBrush;
			// Colors are compared by ARGB value, so a named color and an unnamed color with the
			// same components are equal here.
			return brush != null && color.ToArgb() == brush.color.ToArgb();
		}

		public Color Color
		{
			get { return color; }
			set { color = value; }
		}

		static readonly Color DefaultColor = Color.Transparent;
	}

	internal abstract class ThemeGradientBrushBase : ThemeBrush
	{
		public override bool IsGradient()
		{
			return true;
		}
	}

	internal abstract class ThemeLinearGradientBase : ThemeGradientBrushBase
	{
		/// <summary>
		/// The angle is formatted with the invariant culture so the decimal separator does not
		/// depend on the machine's locale, matching the invariant parse in ReadFrom.
		/// </summary>
		protected override void WriteTo(ThemeReaderWriter writer)
		{
			writer.Append(ThemeValueHelper.ToText(gammaCorrection));
			writer.Append(angle.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Reads gamma correction and then the angle, the same order WriteTo writes them.
		/// Subclasses call this first so their own tokens follow.
		/// </summary>
		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			if (!(reader.MoveNext() && ThemeValueHelper.TryParse(reader.Current(), out gammaCorrection)))
			{
				return false;
			}
			if (!(reader.MoveNext() && float.TryParse(reader.Current(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out angle)))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Accepts any linear gradient, so copying between a two-color and a multi-color brush
		/// transfers only gamma correction and angle.
		/// </summary>
		public override void CopyFrom(ThemeBrush source)
		{
			var brush = source as ThemeLinearGradientBase;
			if (brush != null)
			{
				gammaCorrection = brush.gammaCorrection;
				angle = brush.angle;
			}
		}

		private const bool DefaultGammaCorrection = true;
		private const float DefaultAngle = 0f;

		public bool GammaCorrection
		{
			get { return gammaCorrection; }
			set { gammaCorrection = value; }
		}

		private bool gammaCorrection = DefaultGammaCorrection;

		public float Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		private float angle = DefaultAngle;
	}

	internal class ThemeTwoColorLinearBrush : ThemeLinearGradientBase
	{
		private Color startColor = DefaultStartColor;
		private Color endColor = DefaultEndColor;
		/// <summary>
		/// Null means no custom blend is applied, and the brush uses the default GDI+ falloff.
		/// </summary>
		private System.Drawing.Drawing2D.Blend blend;

		public ThemeTwoColorLinearBrush() { }

		/// <summary>
		/// After the type name the token order is gamma correction, angle, start color, end color,
		/// blend, and ReadFrom expects exactly that order.
		/// </summary>
		protected override void WriteTo(ThemeReaderWriter writer)
		{
			base.WriteTo(writer);
			writer.Append(ThemeValueHelper.ToText(startColor));
			writer.Append(ThemeValueHelper.ToText(endColor));
			writer.Append(ThemeValueHelper.ToText(blend));
		}

		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			if (!base.ReadFrom(reader))
			{
				return false;
			}
			if (!(reader.MoveNext() && ThemeValueHelper.TryParse(reader.Current(), out startColor)))
			{
				return false;
			}
			if (!(reader.MoveNext() && ThemeValueHelper.TryParse(reader.Current(), out endColor)))
			{
				return false;
			}
			if (!(reader.MoveNext() && ThemeValueHelper.TryParse(reader.Current(), out blend)))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// The blend is assigned by reference, so the copy and the source share one Blend object.
		/// </summary>
		public override void CopyFrom(ThemeBrush source)
		{
			base.CopyFrom(source);
			var brush = source as ThemeTwoColorLinearBrush;
			if (brush != null)
			{
				startColor = brush.startColor;
				endColor = brush.endColor;
				blend = brush.blend;
			}
		}

		public override Brush CreateBrush(Rectangle bounds)
		{
			// LinearGradientBrush throws for a rectangle with zero width or height, so that case
			// returns null instead.
			if (bounds.Width == 0 || bounds.Height == 0)
			{
				return (Brush)null;
			}
			var Result = new LinearGradientBrush(bounds, startColor, endColor, Angle);
			Result.GammaCorrection = GammaCorrection;
			if (blend != null)
			{
				Result.Blend = blend;
			}
			return (Brush)Result;
		}

		public override int GetHashCode()
		{
			// The angle is truncated to int, so 45.2 and 45.7 both contribute 45. Equal angles
			// still always give equal hashes, which keeps this consistent with Equals.
			return (int)Angle ^ (GammaCorrection ? 1 : 0) ^ startColor.GetHashCode() ^ endColor.GetHashCode() ^ (blend == null ? 0 : blend.GetHashCode());
		}

		public override bool Equals(object obj)
		{
			var brush = obj as ThemeTwoColorLinearBrush;
			return brush != null && GammaCorrection == brush.GammaCorrection && Angle == brush.Angle && startColor.ToArgb() == brush.startColor.ToArgb() && endColor.ToArgb() == brush.endColor.ToArgb() && ThemeValueHelper.AreEqual(blend, brush.blend);
		}

		public Color StartColor
		{
			get { return startColor; }
			set { startColor = value; }
		}

		static readonly Color DefaultStartColor = Color.Transparent;

		public Color EndColor
		{
			get { return endColor; }
			set { endColor = value; }
		}

		static readonly Color DefaultEndColor = Color.Transparent;

		public System.Drawing.Drawing2D.Blend Blend
		{
			get { return blend; }
			set { blend = value; }
		}
	}

	internal class ThemeMultiColorLinearBrush : ThemeLinearGradientBase
	{
		/// <summary>
		/// Null leaves the brush as a plain white-to-black gradient; when set, it replaces those
		/// two colors entirely.
		/// </summary>
		private ColorBlend interpolationColors;

		public ThemeMultiColorLinearBrush() { }

		/// <summary>
		/// After the type name the token order is gamma correction, angle, interpolation colors.
		/// </summary>
		protected override void WriteTo(ThemeReaderWriter writer)
		{
			base.WriteTo(writer);
			writer.Append(ThemeValueHelper.ToText(interpolationColors));
		}

		protected override bool ReadFrom(ThemeReaderWriter reader)
		{
			if (!base.ReadFrom(reader))
			{
				return false;
			}
			if (!(reader.MoveNext() && ThemeValueHelper.TryParse(reader.Current(), out interpolationColors)))
			{
				return false;
			}
			return true;
		}

		public override void CopyFrom(ThemeBrush source)
		{
			base.CopyFrom(source);
			var brush = source as ThemeMultiColorLinearBrush;
			if (brush != null)
			{
				// Shared by reference, like the blend in the two-color brush.
				interpolationColors = brush.interpolationColors;
			}
		}

		public override Brush CreateBrush(Rectangle bounds)
		{
			// Zero width or height returns null for the same reason as in the two-color brush.
			if (bounds.Width == 0 || bounds.Height == 0)
				return (Brush)null;
			// White and Black are placeholders, replaced by InterpolationColors when they are set.
			var Result = new LinearGradientBrush(bounds, Color.White, Color.Black, Angle);
			Result.GammaCorrection = GammaCorrection;
			if (interpolationColors != null)
			{
				Result.InterpolationColors = interpolationColors;
			}
			return (Brush)Result;
		}

		public override int GetHashCode()
		{
			return (GammaCorrection ? 1 : 0) ^ (int)Angle ^ (interpolationColors == null ? 0 : interpolationColors.GetHashCode());
		}

		public override bool Equals(object obj)
		{
			var brush = obj as ThemeMultiColorLinearBrush;
			return brush != null && GammaCorrection == brush.GammaCorrection && Angle == brush.Angle && ThemeValueHelper.AreEqual(interpolationColors, brush.interpolationColors);
        }

        public ColorBlend InterpolationColors
        {
            get { return interpolationColors; }
            set { interpolationColors = value; }
        }
    }
}
