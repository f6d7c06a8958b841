/*
 * Copies one style's settings from a ThemeReader into a C1.Framework.Style, addressing each
 * setting by a backslash-separated key built on a base path. LoadStyle resets the background and
 * gradient properties first, then applies only what the loaded background kind carries, and hands
 * padding, margins, border thickness, border edges and corners to GetThickness, LoadBorderEdges
 * and GetCorners. LoadHotStyle reuses LoadStyle to fill the Hot sub-style from its own subtree.
 * Most keys missing from the theme fall back to fixed defaults rather than keeping the style's
 * prior values.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

#endregion

[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
internal static class StyleLoader
{
    internal static void LoadStyle(ThemeReader reader, C1.Framework.Style style, string path)
    {
        // Makes sure the path ends in a backslash so every key below is a child of it, e.g.
        // "Grid\Row" becomes "Grid\Row\" and the font key "Grid\Row\Font".
        if (!path.EndsWith("\\"))
        {
            path += "\\";
        }

        string fontKey = path + "Font";
        // Font is assigned only when its key exists, so an absent key keeps the style's current
        // font, unlike the properties below, which get defaults.
        if (reader.HasValue(fontKey))
        {
            style.Font = reader.GetFont(fontKey);
        }

        style.WordWrap = reader.GetBool(path + "WordWrap", true);
        style.Trimming = reader.d<StringTrimming>(path + "Trimming", StringTrimming.None);
        style.ForeColor = reader.GetColor(path + "ForeColor", Color.Transparent);
        BackgroundValue background = BackgroundReader.h(reader, path + "Background", null);
        // Each branch below sets only the properties its background kind uses, so all of them are
        // reset first; a null or unmatched background leaves exactly these reset values.
        style.BackColor = Color.Transparent;
        style.BackColor2 = Color.Transparent;
        style.GradientMode = C1.Framework.GradientMode.None;
        style.GradientInterpolationColors = null;
        style.GradientBlend = null;
        style.GradientCenter = new Point(50, 50);
        style.GammaCorrection = true;
        if (background is SolidBackground)
        {
            style.BackColor = ((SolidBackground)background).a;
        }
        else if (background is LinearGradientBackground)
        {
            LinearGradientBackground linear = (LinearGradientBackground) background;
            // The gradient's mode is translated by GradientModeMapper.e and cast through byte to
            // the framework's GradientMode.
            style.GradientMode = (C1.Framework.GradientMode) (byte) GradientModeMapper.e(((GradientBase)linear).b);
            style.GammaCorrection = ((GradientBase)linear).a;
            style.BackColor = linear.a;
            style.BackColor2 = linear.b;
            style.GradientBlend = linear.c;
        }
        else if (background is PathGradientBackground)
        {
            PathGradientBackground pathGradient = (PathGradientBackground) background;
            // Path gradients always get GradientMode.Path and take their centre from the
            // background, while GammaCorrection keeps its reset value of true.
            style.GradientCenter = ((PathGradientBase)pathGradient).e_;
            style.GradientMode = C1.Framework.GradientMode.Path;
            style.BackColor = pathGradient.a;
            style.BackColor2 = pathGradient.b;
            style.GradientBlend = pathGradient.c;
        }

        else if (background is BlendGradientBackground)
        {
            BlendGradientBackground blend = (BlendGradientBackground) background;
            style.GradientMode = (C1.Framework.GradientMode) (byte) GradientModeMapper.e(blend.b);
            style.GammaCorrection = ((GradientBase)blend).a;
            // Blend backgrounds supply interpolation colours only, so BackColor and BackColor2
            // stay Transparent.
            style.GradientInterpolationColors = blend.a;
        }
        else if (background is PathBlendBackground)
        {
            PathBlendBackground pathBlend = (PathBlendBackground) background;
            style.GradientCenter = ((PathGradientBase)pathBlend).e_;
            style.GradientMode = C1.Framework.GradientMode.Path;
            style.GradientInterpolationColors = pathBlend.a;
        }
        
        // Themes older than FormatVersions.i keep the back image keys under the Background
        // subtree; newer ones keep them directly under the style path.
        if (reader.FormatVersion < FormatVersions.i)
        {
            style.BackImage = reader.GetImage(path + "Background\\BackImage", null);
            style.BackImageAlignment = reader.d(path + "Background\\BackImageAlignment", C1.Framework.ImageAlignment.LeftTop);
            style.BackImageScaling = reader.d(path + "Background\\BackImageScaling", C1.Framework.ImageScaling.AutoFill);
        }
        else
        {
            style.BackImage = reader.GetImage(path + "BackImage", null);
            style.BackImageAlignment = reader.d(path + "BackImageAlignment", C1.Framework.ImageAlignment.LeftTop);
            style.BackImageScaling = reader.d(path + "BackImageScaling", C1.Framework.ImageScaling.AutoFill);
        }

        style.Padding = GetThickness(reader, path + "Padding\\");
        style.Margins = GetThickness(reader, path + "Margins\\");
        style.Corners = GetCorners(reader, path + "Corners\\");
        style.Border = GetThickness(reader, path + "Border\\Thickness\\");
        style.BorderColor = reader.GetColor(path + "Border\\Color", Color.Black);
        LoadBorderEdges(reader, path + "Border\\BorderEdges\\", style.BorderEdges);
        style.HorizontalAlignment = reader.d<C1.Framework.Alignment>(path + "HorizontalAlignment", C1.Framework.Alignment.Near);
        style.VerticalAlignment = reader.d<C1.Framework.Alignment>(path + "VerticalAlignment", C1.Framework.Alignment.Near);
        style.ImageAlignment = reader.d<C1.Framework.ImageAlignment>(path + "ImageAlignment", C1.Framework.ImageAlignment.LeftTop);
        style.ImageScaling = reader.d<C1.Framework.ImageScaling>(path + "ImageScaling", C1.Framework.ImageScaling.None);
        style.Shadow = reader.GetBool(path + "Shadow", false);
        // Format is changed only when the key exists and holds a non-empty string, so an empty
        // value keeps the style's current format.
        if (reader.HasValue(path + "Format"))
        {
            string format = reader.GetString(path + "Format", string.Empty);
            if (!string.IsNullOrEmpty(format))
            {
                style.Format = format;
            }
        }
    }


    /// <summary>
    /// A non-empty subtree gets a Hot style, cloned from the base style when missing and then
    /// overlaid by LoadStyle; since LoadStyle assigns defaults to most properties, the cloned
    /// values last only for the font, the format and any border edge the theme leaves out. An empty
    /// subtree clears Hot.
    /// </summary>
    internal static void LoadHotStyle(ThemeReader reader, C1.Framework.Style style, string path)
    {
        if (!reader.IsTreeEmpty(path))
        {
            if (style.Hot == null)
            {
                style.Hot = style.Clone();
            }
            LoadStyle(reader, style.Hot, path);
        }
        else
        {
            style.Hot = null;
        }
    }

    /// <summary>
    /// Each side missing from the theme counts as 0, and when all four are 0 the shared
    /// Thickness.Empty is returned; e.g. only Left=2 yields Thickness(2, 0, 0, 0).
    /// </summary>
    internal static C1.Framework.Thickness GetThickness(ThemeReader tp, string path)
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

        if (left != 0 || right != 0 || top != 0 || bottom != 0)
        {
            return new C1.Framework.Thickness(left, top, right, bottom);
        }
        
            return C1.Framework.Thickness.Empty;
    }

    /// <summary>
    /// Changes the passed edges object in place, and any side without a key keeps its current
    /// colour.
    /// </summary>
    internal static void LoadBorderEdges(ThemeReader reader, string path, C1.Framework.BorderEdges edges)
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

    /// <summary>
    /// Sides are read clockwise but the constructor takes leftTop, rightTop, leftBottom,
    /// rightBottom; e.g. only RightBottom=4 yields Corners(0, 0, 0, 4), and all zeros return
    /// Corners.Empty.
    /// </summary>
    internal static C1.Framework.Corners GetCorners(ThemeReader tp, string path)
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

        if (leftTop != 0 || rightTop != 0 || rightBottom != 0 || leftBottom != 0)
        {
            return new C1.Framework.Corners(leftTop, rightTop, leftBottom, rightBottom);
        }
        
            return C1.Framework.Corners.Empty;
    }
}
