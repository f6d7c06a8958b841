/*
 * Describes a gradient background as three parts: a solid color used where a single color is
 * needed, a colors part (two-color or multi-color) and a mode part (linear or radial). The
 * background type is the union of the two parts' type flags, and GetBrush uses it to pick one of
 * four brush kinds, casting each part to the matching class. Convert either makes a solid
 * background or converts the two parts independently. Swapping references builds a new object, and
 * serialization writes only parts that differ from the defaults SerializeReset restores.
 */
using System;
using System.Collections.Generic;
using System.Text;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    //<BaseChildSection Prop="Background" Name="Gradient" Type="ThemeGradientBackground" DDesc="">
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ThemeGradientBackground : ThemeBackground
    {
        /// <summary>
        /// The defaults are a white solid color, the transparent two-color gradient and the
        /// horizontal linear mode; each is a shared instance that SerializeWrite compares against
        /// with Equals.
        /// </summary>
        static readonly ThemeColorValue     sm_SolidColorDefault = ThemeColorValue.White;
        static readonly GradientColors      sm_ColorsDefault = TwoColorGradient.Default;
        static readonly GradientModeBase    sm_ModeDefault = LinearGradient.Horizontal;

        const string                        c_str_SolidColor = "SolidColor";
        const string                        c_str_Colors = "Colors";
        const string                        c_str_Mode = "Mode";

        ThemeColorValue                     m_SolidColor = sm_SolidColorDefault;
        GradientColors                      m_Colors = sm_ColorsDefault;
        GradientModeBase                    m_Mode = sm_ModeDefault;
    
        public ThemeGradientBackground()
        {
        }

        public ThemeGradientBackground(ThemeColorValue solidColor, 
                                       GradientColors colors,
                                       GradientModeBase mode)
        {
            // The comparison, reference and brush members all dereference the three parts, so none
            // of them may be null.
            if (solidColor == null || colors == null || mode == null) 
                throw new ArgumentException();

            m_SolidColor = solidColor;
            m_Colors = colors;
            m_Mode = mode;
        }

        //=============================================================
        protected override void SerializeReset()
        {
            m_SolidColor = sm_SolidColorDefault;
            m_Colors = sm_ColorsDefault;
            m_Mode = sm_ModeDefault;
        }

        protected override void SerializeReadProp(Serializer serializer,
                                                  string     propName,
                                                  Type       type,
                                                  string     objectName)
        {
            switch (propName)
            {
                case c_str_SolidColor:
                    m_SolidColor = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
                    break;

                case c_str_Colors:
                    // Colors and Mode hold abstract types and are read with the untyped
                    // ReadObject; their writes below pass true as the third argument, while the
                    // solid color's write passes false.
                    m_Colors = (GradientColors)serializer.ReadObject();
                    break;

                case c_str_Mode:
                    m_Mode = (GradientModeBase)serializer.ReadObject();
                    break;

                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (!m_SolidColor.Equals(sm_SolidColorDefault))
                serializer.WriteObjectProp(c_str_SolidColor, m_SolidColor, false);
            if (!m_Colors.Equals(sm_ColorsDefault))
                serializer.WriteObjectProp(c_str_Colors, m_Colors, true);
            if (!m_Mode.Equals(sm_ModeDefault))
                serializer.WriteObjectProp(c_str_Mode, m_Mode, true);

            base.SerializeWrite(serializer);
        }

        //==============================================================================
        public override bool IsStateEqual(object obj)
        {
            ThemeGradientBackground theColor = obj as ThemeGradientBackground;
            if (theColor == null) return false;

            // State equality requires all three parts to match by their own IsStateEqual.
            return m_SolidColor.IsStateEqual(theColor.m_SolidColor) &&
                   m_Colors.IsStateEqual(theColor.m_Colors) &&
                   m_Mode.IsStateEqual(theColor.m_Mode);
        }

        public override bool ContainsReference(ThemeItem r)
        {
            return m_SolidColor.ContainsReference(r) ||
                   m_Colors.ContainsReference(r) ||
                   m_Mode.ContainsReference(r);
        }

        public override void GetReferences(List<ThemeItem> references)
        {
            m_SolidColor.GetReferences(references);
            m_Colors.GetReferences(references);
            m_Mode.GetReferences(references);
        }
        
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // Returns this instance when no part uses oldRef; otherwise every part goes through
            // ReplaceReference, gradient parts without oldRef return themselves, and a new
            // background is built.
            if (!ContainsReference(oldRef)) return this;

            return new ThemeGradientBackground((ThemeColorValue)m_SolidColor.ReplaceReference(oldRef, newRef), 
                                               (GradientColors)m_Colors.ReplaceReference(oldRef, newRef), 
                                               (GradientModeBase)m_Mode.ReplaceReference(oldRef, newRef));
        }

        //=====================================================================
        public override bool Equals(object obj)
        {
            ThemeGradientBackground theTheme = obj as ThemeGradientBackground;
            if (theTheme == null) return false;

            return m_SolidColor.Equals(theTheme.m_SolidColor) && 
                   m_Colors.Equals(theTheme.m_Colors) &&
                   m_Mode.Equals(theTheme.m_Mode);
        }

        public override int GetHashCode()
        {
            // XOR of the three part hashes, consistent with Equals, which compares the same three
            // parts.
            return m_SolidColor.GetHashCode() ^ m_Colors.GetHashCode() ^ m_Mode.GetHashCode();
        }

        public override Nullable<Color> GetSolidColor()
        {
            // Returns null when the solid color cannot be resolved.
            if (m_SolidColor.HasValue) return m_SolidColor.Value;
            return null;
        }

        public ThemeColorValue GetDefSolidColor()
        {
            // Delegates to the colors part, which gives its first color for two-color gradients
            // and its first stop, or white, for multi-color ones.
            return m_Colors.GetDefSolidColor();
        }

        public override ThemeBackground Convert(ThemeBackgroundType newType)
        {
            // A solid target keeps only the solid color and drops the gradient parts.
            if (newType == ThemeBackgroundType.Solid) return new ThemeSolidBackground(m_SolidColor);

            // The background is returned unchanged when newType contains every flag of the current
            // type.
            if ((newType & BackgroundType) == BackgroundType) return this;

            // Otherwise each part converts on its own and keeps itself if newType shares its flag,
            // so only the mismatched part changes; for example, a request whose colors flag still
            // matches but that names radial instead of linear replaces just the mode with the
            // default radial gradient.
            return new ThemeGradientBackground(m_SolidColor, m_Colors.Convert(newType), m_Mode.Convert(newType));
        }

        public override ThemeBrushBase GetBrush()
        {
            // Each case relies on BackgroundType's flags naming the concrete classes of m_Colors
            // and m_Mode, and returns null as soon as any attribute fails to resolve.
            switch (BackgroundType)
            {
                case ThemeBackgroundType.MultiColorLinear:
                    ColorBlend colorBlend;

                    if (!((MultiColorGradient)m_Colors).GetBrushAttrs(out colorBlend))
                        return null;
                    float angle;

                    if (!((LinearGradient)m_Mode).GetBrushAttrs(out angle))
                        return null;

                    ThemeMultiColorLinearBrush multiLinearBrush = new ThemeMultiColorLinearBrush();
                    multiLinearBrush.Angle = angle;
                    multiLinearBrush.InterpolationColors = colorBlend;
                    return multiLinearBrush;

                case ThemeBackgroundType.MultiColorRadial:
                    if (!((MultiColorGradient)m_Colors).GetBrushAttrs(out colorBlend))
                        return null;
                    Point center;

                    if (!((RadialGradient)m_Mode).GetBrushAttrs(out center))
                        return null;

                    ThemeMultiColorRadialBrush multiRadialBrush = new ThemeMultiColorRadialBrush();
                    multiRadialBrush.Center = center;
                    multiRadialBrush.InterpolationColors = colorBlend;
                    return multiRadialBrush;

                case ThemeBackgroundType.TwoColorLinear:
                    Color twoColorStart, twoColorEnd;
                    Blend blend;

                    // The blend may come back null when the theme blend equals the default, and it
                    // is assigned to the brush as it is.
                    if (!((TwoColorGradient)m_Colors).GetBrushAttrs(out twoColorStart, out twoColorEnd, out blend))
                        return null;

                    if (!((LinearGradient)m_Mode).GetBrushAttrs(out angle))
                        return null;

                    ThemeTwoColorLinearBrush twoColorLinearBrush = new ThemeTwoColorLinearBrush();
                    twoColorLinearBrush.Angle = angle;
                    twoColorLinearBrush.Blend = blend;
                    twoColorLinearBrush.EndColor = twoColorEnd;
                    twoColorLinearBrush.StartColor = twoColorStart;
                    return twoColorLinearBrush;

                case ThemeBackgroundType.TwoColorRadial:
                    if (!((TwoColorGradient)m_Colors).GetBrushAttrs(out twoColorStart, out twoColorEnd, out blend))
                        return null;

                    if (!((RadialGradient)m_Mode).GetBrushAttrs(out center))
                        return null;

                    ThemeTwoColorRadialBrush twoColorRadialBrush = new ThemeTwoColorRadialBrush();
                    twoColorRadialBrush.Center = center;
                    twoColorRadialBrush.Blend = blend;
                    // For radial brushes the first color becomes the center color and the second
                    // the surround color.
                    twoColorRadialBrush.SurroundColor = twoColorEnd;
                    twoColorRadialBrush.CenterColor = twoColorStart;
                    return twoColorRadialBrush;

                default: 
                    // Reached when the combined flags name none of the four gradient kinds.
                    throw new EShouldNeverBeHere();
            }
        }

        //------------------------------------------------------------------------
        public override ThemeBackgroundType BackgroundType
        {
            get 
            { 
                // For example, a two-color part with a radial mode gives TwoColorGradient |
                // RadialGradient, the combination whose classes the TwoColorRadial case of
                // GetBrush casts to.
                return m_Colors.GradientType | m_Mode.GradientType; 
            }
        }

        public override bool Valid
        {
            // The background is valid only when the solid color resolves and both parts are valid.
            get { return m_SolidColor.HasValue && m_Colors.Valid && m_Mode.Valid; }
        }

        public ThemeColorValue SolidColor
        {
            get { return m_SolidColor; }
        }

        public GradientColors Colors
        {
            get { return m_Colors; }
        }

        public GradientModeBase Mode
        {
            get { return m_Mode; }
        }

    }
    //</BaseChildSection>
}
