/*
 * Copies theme settings stored under a key path in a C1ThemeProxy onto a C1.Framework.Style. The
 * settings cover font, text options, background brush, back image, padding, margins, corners,
 * border and alignment. Keys are formed by appending names to the path, for example "Grid\Normal"
 * becomes "Grid\Normal\ForeColor". ApplyHotStyle reuses ApplyStyle for the hover state.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.C1Themes.Shared.Utils;
using C1.Framework;

namespace C1.Win.C1Themes.Shared
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal static class C1FrameworkHelper
	{

		#region •••••• C1.Framework.Style

		internal static void ApplyStyle(C1ThemeProxy tp, C1.Framework.Style style, string path)
		{
			// Normalizing the trailing backslash lets callers pass the path with or without it.
			if (!path.EndsWith(@"\"))
			{
				path += @"\";
			}
			string fontPath = path + "Font";
			// The font is replaced only when the theme defines one, so an existing font survives a
			// theme without a font entry.
			if (tp.HasValue(fontPath))
			{
				style.Font = tp.GetFont(fontPath);
			}
			style.WordWrap = tp.GetBool(path + "WordWrap", true);
            style.Trimming = tp.GetEnum<StringTrimming>(path + "Trimming", StringTrimming.None);
			
			style.ForeColor = tp.GetColor(path + "ForeColor", Color.Transparent);
			ThemeBrushBase b = ThemeBrushHelper.CreateThemeBrush(tp, path + "Background", null);
			// All background fields are reset first, so a gradient left from a previous theme does
			// not mix with the new brush; a missing or unrecognized brush leaves a transparent
			// background.
			style.BackColor = Color.Transparent;
			style.BackColor2 = Color.Transparent;
			style.GradientMode = GradientMode.None;
			style.GradientInterpolationColors = null;
			style.GradientBlend = null;
			style.GradientCenter = new Point(50, 50);
			style.GammaCorrection = true;
			if (b is ThemeSolidBrush)
			{
				style.BackColor = ((ThemeSolidBrush)b).Color;
			}
			else if (b is ThemeTwoColorLinearBrush)
			{
				ThemeTwoColorLinearBrush tcb = (ThemeTwoColorLinearBrush)b;
				// The brush angle is converted to the nearest gradient mode, then narrowed through
				// byte into the Style enum.
				style.GradientMode = (GradientMode)(byte)Utils.Utils.AngleToGradientMode(tcb.Angle);
				style.GammaCorrection = tcb.GammaCorrection;
				style.BackColor = tcb.StartColor;
				style.BackColor2 = tcb.EndColor;
				style.GradientBlend = tcb.Blend;
			}
			else if (b is ThemeTwoColorRadialBrush)
			{
				ThemeTwoColorRadialBrush tcb = (ThemeTwoColorRadialBrush)b;
				style.GradientCenter = tcb.Center;
				// Radial brushes always map to Path mode, centered on the brush's Center; for
				// example, the default center (50, 50) is kept when the brush supplies it.
				style.GradientMode = GradientMode.Path;
				style.BackColor = tcb.CenterColor;
				style.BackColor2 = tcb.SurroundColor;
				style.GradientBlend = tcb.Blend;
			}
			else if (b is ThemeMultiColorLinearBrush)
			{
				// Multi-color brushes set only the interpolation colors, so BackColor and
				// BackColor2 stay Transparent.
				ThemeMultiColorLinearBrush mcb = (ThemeMultiColorLinearBrush)b;
				style.GradientMode = (GradientMode)(byte)Utils.Utils.AngleToGradientMode(mcb.Angle);
				style.GammaCorrection = mcb.GammaCorrection;
				style.GradientInterpolationColors = mcb.InterpolationColors;
			}
			else if (b is ThemeMultiColorRadialBrush)
			{
				ThemeMultiColorRadialBrush mcb = (ThemeMultiColorRadialBrush)b;
				style.GradientCenter = mcb.Center;
				style.GradientMode = GradientMode.Path;
				style.GradientInterpolationColors = mcb.InterpolationColors;
			}

			// Older theme files store the back-image keys under a "Background\" subkey, while
			// newer ones store them directly under the style path.
			if (tp.FormatVersion < ThemeVersions.NewBackgroundsFormatVersion)
			{
				style.BackImage = tp.GetImage(path + @"Background\BackImage", null);
				style.BackImageAlignment = tp.GetEnum<ImageAlignment>(path + @"Background\BackImageAlignment", default(ImageAlignment));
				style.BackImageScaling = tp.GetEnum<ImageScaling>(path + @"Background\BackImageScaling", ImageScaling.Stretch);
			}
			else
			{
				style.BackImage = tp.GetImage(path + @"BackImage", null);
				style.BackImageAlignment = tp.GetEnum<ImageAlignment>(path + @"BackImageAlignment", default(ImageAlignment));
				style.BackImageScaling = tp.GetEnum<ImageScaling>(path + @"BackImageScaling", ImageScaling.Stretch);
			}

			style.Padding = GetThickness(tp, path + @"Padding\");
			style.Margins = GetThickness(tp, path + @"Margins\");
			style.Corners = GetCorners(tp, path + @"Corners\");
			style.Border = GetThickness(tp, path + @"Border\Thickness\");
			style.BorderColor = tp.GetColor(path + @"Border\Color", Color.Black);
			// Border edges are written into the style's existing BorderEdges object instead of
			// being replaced.
			GetBorderEdges(tp, path + @"Border\BorderEdges\", style.BorderEdges);

			style.HorizontalAlignment = tp.GetEnum<Alignment>(path + "HorizontalAlignment", default(Alignment));
			style.VerticalAlignment = tp.GetEnum<Alignment>(path + "VerticalAlignment", default(Alignment));
			style.ImageAlignment = tp.GetEnum<ImageAlignment>(path + "ImageAlignment", default(ImageAlignment));
			style.ImageScaling = tp.GetEnum<ImageScaling>(path + "ImageScaling", default(ImageScaling));
			style.Shadow = tp.GetBool(path + "Shadow", false);

			if (tp.HasValue(path + "Format"))
			{
				// Format is overwritten only by a non-empty string, so an empty entry keeps the
				// style's current format.
				string format = tp.GetString(path + "Format", string.Empty);
				if (!string.IsNullOrEmpty(format))
				{
					style.Format = format;
				}
			}
		}

		/// <summary>
		/// If the hot subtree has content and Hot is null, Hot starts as a clone of the base style
		/// so that values the theme omits, such as the font, are inherited. An empty subtree
		/// removes the hot state entirely.
		/// </summary>
		internal static void ApplyHotStyle(C1ThemeProxy tp, C1.Framework.Style style, string path)
		{
			if (!tp.IsTreeEmpty(path))
			{
				if (style.Hot == null)
				{
					style.Hot = style.Clone();
				}
				C1FrameworkHelper.ApplyStyle(tp, style.Hot, path);
			}
			else
			{
				style.Hot = null;
			}
		}

		/// <summary>
		/// Missing sides count as 0, and all zeros give Thickness.Empty; for example, only Left=2
		/// gives Thickness(2, 0, 0, 0).
		/// </summary>
		internal static C1.Framework.Thickness GetThickness(C1ThemeProxy tp, string path)
		{
			int left = 0;
			int top = 0;
			int right = 0;
			int bottom = 0;

			if (tp.HasValue(path + "Left"))
			{
				left = tp.GetInt(path + "Left");
			}
			if (tp.HasValue(path + "Top"))
			{
				top = tp.GetInt(path + "Top");
			}
			if (tp.HasValue(path + "Right"))
			{
				right = tp.GetInt(path + "Right");
			}
			if (tp.HasValue(path + "Bottom"))
			{
				bottom = tp.GetInt(path + "Bottom");
			}
			return (left != 0 || right != 0 || top != 0 || bottom != 0)
				? new C1.Framework.Thickness(left, top, right, bottom)
				: C1.Framework.Thickness.Empty;
		}

		/// <summary>
		/// Only the edges present in the theme are assigned; the other edges keep their current
		/// colors.
		/// </summary>
		internal static void GetBorderEdges(C1ThemeProxy tp, string path, C1.Framework.BorderEdges edges)
		{
			if (tp.HasValue(path + "Left"))
			{
				edges.Left = tp.GetColor(path + "Left", Color.Empty);
			}
			if (tp.HasValue(path + "Top"))
			{
				edges.Top = tp.GetColor(path + "Top", Color.Empty);
			}
			if (tp.HasValue(path + "Right"))
			{
				edges.Right = tp.GetColor(path + "Right", Color.Empty);
			}
			if (tp.HasValue(path + "Bottom"))
			{
				edges.Bottom = tp.GetColor(path + "Bottom", Color.Empty);
			}
		}

		/// <summary>
		/// Keys are read in clockwise order, but the constructor takes (leftTop, rightTop,
		/// leftBottom, rightBottom). For example, RightBottom=4 alone gives Corners(0, 0, 0, 4),
		/// and all zeros give Corners.Empty.
		/// </summary>
		internal static C1.Framework.Corners GetCorners(C1ThemeProxy tp, string path)
		{
			int leftTop = 0;
			int rightTop = 0;
			int rightBottom = 0;
			int leftBottom = 0;

			if (tp.HasValue(path + "LeftTop"))
			{
				leftTop = tp.GetInt(path + "LeftTop");
			}
			if (tp.HasValue(path + "RightTop"))
			{
				rightTop = tp.GetInt(path + "RightTop");
			}
			if (tp.HasValue(path + "RightBottom"))
			{
				rightBottom = tp.GetInt(path + "RightBottom");
			}
			if (tp.HasValue(path + "LeftBottom"))
			{
				leftBottom = tp.GetInt(path + "LeftBottom");
			}
			return (leftTop != 0 || rightTop != 0 || rightBottom != 0 || leftBottom != 0)
				? new C1.Framework.Corners(leftTop, rightTop, leftBottom, rightBottom)
				: C1.Framework.Corners.Empty;
		}

		#endregion
	}
}
