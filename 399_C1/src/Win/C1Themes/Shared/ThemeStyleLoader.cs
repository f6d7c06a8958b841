/*
 * Copies one style node of a theme onto a Framework.Style by reading keys formed from a
 * backslash-terminated path plus a property name. The background brush is loaded as a ThemeBrush
 * and mapped onto the style's color and gradient fields after those fields are reset. As a result,
 * a style reused across loads does not keep a previous gradient. Most properties are always
 * overwritten, either with the theme value or with a fixed default; Font, Format and individual
 * border edge colors change only when their keys exist. ApplyHotStyle reuses ApplyStyle for the
 * hover state or clears it when the theme defines nothing there.
 */
using System.ComponentModel;
using System.Drawing;
using C1.Win.C1Themes.Shared.Utils;

namespace C1.Win.C1Themes.Shared
{
	[EditorBrowsable(EditorBrowsableState.Never)]
    internal static class ThemeStyleLoader
	{
		#region Publics

		internal static void ApplyStyle(ThemeReader reader, Framework.Style style, string path)
		{
			// Guarantees a separator, so a path of Button becomes Button\ and the font key becomes
			// Button\Font.
			if (!path.EndsWith(@"\"))
			{
				path += @"\";
			}

			// Font
			var fontName = path + "Font";
			if (reader.HasValue(fontName))
			{
				style.Font = reader.GetFont(fontName);
			}

			// WordWrap, Trimming
			style.WordWrap = reader.GetBool(path + "WordWrap", true);
			style.Trimming = reader.GetEnum(path + "Trimming", StringTrimming.None);

			// Foreground brush part
			style.ForeColor = reader.GetColor(path + "ForeColor", Color.Transparent);

			// Background brush part
			var brushStr = path + "Background";
			// A null result matches none of the type checks below, so the style keeps the reset
			// values.
			ThemeBrush brushInst = BackgroundBrushProvider.LoadStyleOrDefault(reader, brushStr, (ThemeBrush)null);
			// undefined values
			style.BackColor = Color.Transparent;
			style.BackColor2 = Color.Transparent;
			style.GradientMode = Framework.GradientMode.None;
			style.GradientInterpolationColors = null;
			style.GradientBlend = null;
			style.GradientCenter = new Point(50, 50);
			style.GammaCorrection = true;

			if (brushInst is ThemeSolidBrush)
			{
				ThemeSolidBrush brush = (ThemeSolidBrush)brushInst;
				style.BackColor = brush.Color;
			}
			else if (brushInst is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush brush = (ThemeTwoColorLinearBrush)brushInst;
				style.GradientMode = (Framework.GradientMode)ThemeValueHelper.AngleToGradientMode(brush.Angle);
				style.GammaCorrection = brush.GammaCorrection;
				style.BackColor = brush.StartColor;
				style.BackColor2 = brush.EndColor;
				style.GradientBlend = brush.Blend;
			}
			else if (brushInst is BlendedRadialBrush)
			{
				BlendedRadialBrush brush = (BlendedRadialBrush)brushInst;
				style.GradientCenter = brush.CenterPoint;
				style.GradientMode = Framework.GradientMode.Radial;
				style.BackColor = brush.CenterColor;
				style.BackColor2 = brush.SurroundColor;
				style.GradientBlend = brush.GradientBlend;
			}
			else if (brushInst is ThemeMultiColorLinearBrush)
			{
				ThemeMultiColorLinearBrush brush = (ThemeMultiColorLinearBrush)brushInst;
				style.GradientMode = (Framework.GradientMode)ThemeValueHelper.AngleToGradientMode(brush.Angle);
				style.GammaCorrection = brush.GammaCorrection;
				style.GradientInterpolationColors = brush.InterpolationColors;
			}
			else if (brushInst is ColorBlendRadialBrush)
			{
				ColorBlendRadialBrush brush = (ColorBlendRadialBrush)brushInst;
				style.GradientCenter = brush.CenterPoint;
				style.GradientMode = Framework.GradientMode.Radial;
				style.GradientInterpolationColors = brush.InterpolationColors;
			}

			// BackImage-related properties
			if (reader.FormatVersion < ThemeVersions.Version11Object)
			{
				style.BackImage = reader.GetImage(path + @"Background\BackImage", (Image)null);
				style.BackImageAlignment = reader.GetEnum(path + @"Background\BackImageAlignment", Framework.ImageAlignment.LeftTop);
				style.BackImageScaling = reader.GetEnum(path + @"Background\BackImageScaling", Framework.ImageScaling.Scale);
			}
			else
			{
				style.BackImage = reader.GetImage(path + "BackImage", (Image)null);
				style.BackImageAlignment = reader.GetEnum(path + "BackImageAlignment", Framework.ImageAlignment.LeftTop);
				style.BackImageScaling = reader.GetEnum(path + "BackImageScaling", Framework.ImageScaling.Scale);
			}

			// Thickness-related attributes
			style.Padding = ReadThickness(reader, path + @"Padding\");
			style.Margins = ReadThickness(reader, path + @"Margins\");
			style.Corners = ReadCorners(reader, path + @"Corners\");
			style.Border = ReadThickness(reader, path + @"Border\Thickness\");

			// Border-related properties
			style.BorderColor = reader.GetColor(path + @"Border\Color", Color.Black);
			// Mutates the style's existing edges object in place, so any edge without a key keeps
			// its previous color.
			ReadBorderEdges(reader, path + @"Border\BorderEdges\", style.BorderEdges);

			// alignment
			style.HorizontalAlignment = reader.GetEnum(path + "HorizontalAlignment", Framework.Alignment.Near);
			style.VerticalAlignment = reader.GetEnum(path + "VerticalAlignment", Framework.Alignment.Near);
			style.ImageAlignment = reader.GetEnum(path + "ImageAlignment", Framework.ImageAlignment.LeftTop);
			style.ImageScaling = reader.GetEnum(path + "ImageScaling", Framework.ImageScaling.Clip);

			// Shadow
			style.Shadow = reader.GetBool(path + "Shadow", false);

			// Format
			if (reader.HasValue(path + "Format"))
			{
				var format = reader.GetString(path + "Format", string.Empty);
				if (!string.IsNullOrEmpty(format))
				{
					style.Format = format;
				}
			}

		}

		internal static void ApplyHotStyle(ThemeReader reader, Framework.Style style, string path)
		{
			// If anything is defined beneath the path, the hover style is created or updated. If
			// nothing is, any existing Hot style is removed.
			if (!reader.IsTreeEmpty(path) /* not empty */)
			{
				if (style.Hot == null)
				{
					// The first time, Hot starts from style.Clone(), so the values ApplyStyle
					// leaves alone when keys are missing come from that clone.
					style.Hot = style.Clone();
				}
				ApplyStyle(reader, style.Hot, path);
			}
			else
			{
				style.Hot = (Framework.Style)null;
			}
		}

		/// <summary>
		/// A missing side counts as 0. With only Left=2 present the result is Thickness(2,0,0,0),
		/// and with no sides set it is Thickness.Empty.
		/// </summary>
		internal static Framework.Thickness ReadThickness(ThemeReader reader, string path)
		{
			int left = 0, top = 0, right = 0, bottom = 0;

			if (reader.HasValue(path + "Left"))
			{
				left = reader.GetInt(path + "Left");
			}
			if (reader.HasValue(path + "Top"))
			{
				top = reader.GetInt(path + "Top");
			}
			if (reader.HasValue(path + "Right"))
			{
				right = reader.GetInt(path + "Right");
			}
			if (reader.HasValue(path + "Bottom"))
			{
				bottom = reader.GetInt(path + "Bottom");
			}

			if (left != 0 || right != 0 || top != 0 || bottom != 0)
			{
				return new Framework.Thickness(left, top, right, bottom);
			}
			return Framework.Thickness.Empty;
		}

		/// <summary>
		/// Only sides that have a key are assigned; a present key is read through GetColor with
		/// Color.Empty as fallback.
		/// </summary>
		internal static void ReadBorderEdges(ThemeReader reader, string path, Framework.BorderEdges edges)
		{
			if (reader.HasValue(path + "Left"))
			{
				edges.Left = reader.GetColor(path + "Left", Color.Empty);
			}
			if (reader.HasValue(path + "Top"))
			{
				edges.Top = reader.GetColor(path + "Top", Color.Empty);
			}
			if (reader.HasValue(path + "Right"))
			{
				edges.Right = reader.GetColor(path + "Right", Color.Empty);
			}
			if (reader.HasValue(path + "Bottom"))
			{
				edges.Bottom = reader.GetColor(path + "Bottom", Color.Empty);
			}
		}

		internal static Framework.Corners ReadCorners(ThemeReader reader, string path)
		{
			// Missing corners count as 0, and if all four are 0 the method returns Corners.Empty
			// instead of constructing a value.
			int LT = 0, RT = 0, RB = 0, LB = 0;

			if (reader.HasValue(path + "LeftTop"))
			{
				LT = reader.GetInt(path + "LeftTop");
			}
			if (reader.HasValue(path + "RightTop"))
			{
				RT = reader.GetInt(path + "RightTop");
			}
			if (reader.HasValue(path + "RightBottom"))
			{
				RB = reader.GetInt(path + "RightBottom");
			}
			if (reader.HasValue(path + "LeftBottom"))
			{
				LB = reader.GetInt(path + "LeftBottom");
			}

			if (LT != 0 || RT != 0 || RB != 0 || LB != 0)
			{
				return new Framework.Corners(LT, RT, LB, RB);
			}
			return Framework.Corners.Empty;
		}

		#endregion
	}
}
