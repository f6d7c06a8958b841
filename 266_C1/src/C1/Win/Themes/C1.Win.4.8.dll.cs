/*
 * Reads theme settings from a SettingsStore and turns them into fonts, thickness values, corner
 * values and background brush settings, through extension methods on the store. A small class also
 * carries two fixed theme version strings. Font reading uses a single stored value when there is
 * one, and otherwise falls back to separate subkeys for each attribute. Background reading first
 * resets a brush provider, then copies in whichever parsed background kind the stored string
 * yields.
 */
using C1.Win.Themes.Shared;

namespace C1.Win.Themes {
    internal class ControlThemeVersion
    {
        public ControlThemeVersion(){}
        /// <summary>
        /// Kept as plain strings; no code here parses or compares them.
        /// </summary>
        public static readonly string Min = "1.0 4.5.20133.12";
        public static readonly string Current = "1.1 4.5.20141.20";
    }
}

internal static class ThemeStoreExtensions
{
    /// <summary>
    /// When the key holds a whole font value it is read directly. Otherwise the font is rebuilt
    /// from subkeys under the key, each falling back to the matching part of defaultFont. For
    /// example, with only key\Bold set to true and a 9pt regular default, the result is the default
    /// face at 9pt, bold.
    /// </summary>
    internal static System.Drawing.Font ReadFont(this SettingsStore store, string key, System.Drawing.Font defaultFont)
    {
        System.Drawing.Font font;
        if (store.HasValue(key))
        {
            font = store.GetFont(key, defaultFont);
        }
        else
        {
            // Without a default there is nothing for the subkeys to fall back to, so a font that
            // is not stored gives null.
            if (defaultFont == null)
            {
                return null;
            }
            double size = store.GetDouble(key + "\\Size", defaultFont.Size);
            string name = store.GetString(key + "\\Name", defaultFont.Name);
            // Style starts at Regular, which has no flags, and each enabled flag is OR-ed in, so
            // bold and italic together combine into one style.
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if (store.GetBool(key + "\\Bold", defaultFont.Bold))
            {
                style |= System.Drawing.FontStyle.Bold;
            }
            if (store.GetBool(key + "\\Italic", defaultFont.Italic))
            {
                style |= System.Drawing.FontStyle.Italic;
            }
            if (store.GetBool(key + "\\Underline", defaultFont.Underline))
            {
                style |= System.Drawing.FontStyle.Underline;
            }
            if (store.GetBool(key + "\\Strikeout", defaultFont.Strikeout))
            {
                style |= System.Drawing.FontStyle.Strikeout;
            }
            // Size is read as a double and narrowed to float for the Font constructor; the family
            // is looked up by its stored or default name.
            font = new System.Drawing.Font(new System.Drawing.FontFamily(name), (float)size, style);
        }
        return font;
    }

    internal static C1.Framework.Thickness ReadThickness(this SettingsStore store, string key)
    {
        // The stored Padding is copied into a Thickness side by side: left, top, right, bottom.
        System.Windows.Forms.Padding padding = store.GetThickness(key);
        return new C1.Framework.Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
    }

    internal static C1.Framework.Thickness ReadThicknessOrDefault(this SettingsStore store, string key, C1.Framework.Thickness defaultValue)
    {
        // The default is passed in as a Padding so the store has a value to return when the key is
        // absent.
        System.Windows.Forms.Padding padding = store.GetThickness(key, new System.Windows.Forms.Padding(defaultValue.Left, defaultValue.Top, defaultValue.Right, defaultValue.Bottom));
        return new C1.Framework.Thickness(padding.Left, padding.Top, padding.Right, padding.Bottom);
    }

    internal static C1.Framework.Corners ReadCorners(this SettingsStore store, string key)
    {
        return store.ReadCornersOrDefault(key, C1.Framework.Corners.Empty);
    }

    internal static C1.Framework.Corners ReadCornersOrDefault(this SettingsStore store, string key, C1.Framework.Corners defaultValue)
    {
        // The default's corners go into the Padding in the order LeftBottom, LeftTop, RightTop,
        // RightBottom. The result's Left, Top, Right and Bottom are then handed to the Corners
        // constructor in that position order.
        System.Windows.Forms.Padding padding = store.GetThickness(key, new System.Windows.Forms.Padding(defaultValue.LeftBottom, defaultValue.LeftTop, defaultValue.RightTop, defaultValue.RightBottom));
        return new C1.Framework.Corners(padding.Left, padding.Top, padding.Right, padding.Bottom);
    }

    internal static void ApplyBackground(this SettingsStore store, C1.Framework.BackgroundBrushProvider provider, string key)
    {
        BackgroundValue value = BrushLoader.ParseValueFromString(store, key);
        // Every property is reset first so values from an earlier background do not carry over.
        // Each branch below sets only what its kind needs: the interpolated kinds leave BackColor
        // Transparent, and the non-radial kinds leave Center at 50,50.
        provider.BackColor = System.Drawing.Color.Transparent;
        provider.GradientColor = System.Drawing.Color.Transparent;
        provider.GradientMode = C1.Framework.GradientMode.None;
        provider.InterpolationColors = null;
        provider.Blend = null;
        provider.Center = new System.Drawing.Point(50, 50);
        provider.GammaCorrection = true;

        // Kinds are tested in this order, and the first match returns.
        SolidBackground solid = value as SolidBackground;
        if (solid != null)
        {
            provider.BackColor = solid.Color;
            return;
        }

        GradientBackgroundBase linear = value as GradientBackgroundBase;
        if (linear != null)
        {
            // The gradient's rotation angle is converted to a gradient mode before being cast to
            // the provider's enum.
            provider.GradientMode = (C1.Framework.GradientMode)GradientModeMapper.AngleToGradientMode(linear.PolygonRotation);
            provider.GammaCorrection = linear.GammaCorrection;
            provider.BackColor = linear.Color1;
            provider.GradientColor = linear.Color2;
            provider.Blend = linear.Blend;
            return;
        }

        RadialGradientBackground radial = value as RadialGradientBackground;
        if (radial != null)
        {
            provider.Center = radial.Center;
            provider.GradientMode = C1.Framework.GradientMode.Radial;
            provider.BackColor = radial.CenterColor;
            provider.GradientColor = radial.SurroundColor;
            provider.Blend = radial.Blend;
            return;
        }

        InterpolatedBrushDescriptor interpolated = value as InterpolatedBrushDescriptor;
        if (interpolated != null)
        {
            provider.GradientMode = (C1.Framework.GradientMode)GradientModeMapper.AngleToGradientMode(interpolated.PolygonRotation);
            provider.GammaCorrection = interpolated.GammaCorrection;
            provider.InterpolationColors = interpolated.InterpolationColors;
            return;
        }

        RadialInterpolatedBackground radialInterpolated = value as RadialInterpolatedBackground;
        if (radialInterpolated != null)
        {
            provider.Center = radialInterpolated.Center;
            provider.GradientMode = C1.Framework.GradientMode.Radial;
            provider.InterpolationColors = radialInterpolated.InterpolationColors;
            return;
        }

        // Reached when the parsed value is null or of none of the five kinds, giving a plain white
        // background.
        provider.BackColor = System.Drawing.Color.White;
    }
}
