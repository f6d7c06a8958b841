/*
 * Describes the colors of a gradient as a blend of color stops held in a theme value. It supplies
 * a ColorBlend for brushes, a fallback solid color taken from the first stop, and conversion to a
 * two-color gradient that keeps only the first and last stops. Like the other gradient parts, it
 * changes only through deserialization, and reference replacement returns a new instance.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing;

namespace C1.Win.C1Themes
{
    public class MultiColorGradient : GradientColors
    {
        static readonly ThemeColorBlendValue         sm_ColorsDefault = ThemeColorBlendValue.Default;

        /// <summary>
        /// The new modifier hides a Default member inherited from GradientColors with one of this
        /// class's own type.
        /// </summary>
        public static readonly new MultiColorGradient Default = new MultiColorGradient(sm_ColorsDefault);

        const string c_Colors = "Colors";

        ThemeColorBlendValue                         m_Colors = sm_ColorsDefault;

        public MultiColorGradient()
        {
        }

        public MultiColorGradient(ThemeColorBlendValue colors)
        {
            m_Colors = colors;
        }

        //=============================================================
        protected override void SerializeReset()
        {
            m_Colors = sm_ColorsDefault;
        }

        protected override void SerializeReadProp(Serializer serializer,
                                                  string     propName, 
                                                  Type       type,
                                                  string     objectName)
        {
            if (propName == c_Colors)
                m_Colors = (ThemeColorBlendValue)serializer.ReadObject(typeof(ThemeColorBlendValue));
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            // A blend equal to the default is not written; SerializeReset restores it on reading.
            if (!m_Colors.Equals(sm_ColorsDefault)) serializer.WriteObjectProp(c_Colors, m_Colors, false);
        }

        //==============================================================================
        public override bool IsStateEqual(object obj)
        {
            MultiColorGradient theColor = obj as MultiColorGradient;
            if (theColor == null) return false;

            return m_Colors.IsStateEqual(theColor.m_Colors);
        }

        public override bool ContainsReference(ThemeItem r)
        {
            return m_Colors.ContainsReference(r);
        }

        public override void GetReferences(List<ThemeItem> references)
        {
            m_Colors.GetReferences(references);
        }

        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            if (!ContainsReference(oldRef)) return this;

            // A copy is built only when the blend uses oldRef; the original stays unchanged.
            return new MultiColorGradient((ThemeColorBlendValue)m_Colors.ReplaceReference(oldRef, newRef));
        }

        public bool GetBrushAttrs(out ColorBlend cb)
        {
            cb = null;

            ThemeColorBlend b;
            // A blend that resolves but is not Valid is treated like a missing one, and cb stays
            // null.
            if (!m_Colors.TryGetValue(out b) || !b.Valid) return false;
            cb = b.ToColorBlend();
            return true;
        }

        //=====================================================================
        public override bool Equals(object obj)
        {
            MultiColorGradient theTheme = obj as MultiColorGradient;
            if (theTheme == null) return false;

            return m_Colors.Equals(theTheme.m_Colors);
        }

        public override int GetHashCode()
        {
            return m_Colors.GetHashCode();
        }

        //=====================================================================
        public override ThemeColorValue GetDefSolidColor()
        {
            ThemeColorBlend b;
            // Falls back to white when the blend cannot be resolved or has no stops; otherwise the
            // first stop's color is returned as a theme color value.
            if (!m_Colors.TryGetValue(out b)) return ThemeColorValue.White;
            if (b.Count <= 0) return ThemeColorValue.White;
            return b[0].Color;
        }

        public override GradientColors Convert(ThemeBackgroundType newType)
        {
            // The gradient is kept as it is when newType includes the multi-color flag.
            if ((newType & GradientType) != 0) return this;

            ThemeBackgroundType theType = newType & ThemeBackgroundType.GradientColor;
            switch (theType)
            {
                case ThemeBackgroundType.TwoColorGradient:
                    ThemeColorBlend colors;
                    // Without a resolvable, non-empty blend, the shared default two-color gradient
                    // is returned.
                    if (!m_Colors.TryGetValue(out colors)) return TwoColorGradient.Default;
                    if (colors.Count <= 0) return TwoColorGradient.Default;
                    // Uses the first and last stops, so stops A, B, C give a gradient from A to C
                    // and a single stop A gives A to A; the two-argument constructor adds the
                    // default blend.
                    return new TwoColorGradient(colors[0].Color, colors[colors.Count - 1].Color);

                case ThemeBackgroundType.MultiColorGradient:
                    return this;

                default: throw new EShouldNeverBeHere();
            }
        }

        //-------------------------------------------------------------------------
        public override bool Valid
        {
            get
            {
                ThemeColorBlend b;
                if (!m_Colors.TryGetValue(out b))
                    return false;

                // Resolving is not enough; the blend must also report itself Valid.
                return b.Valid;
            }
        }

        public override ThemeBackgroundType GradientType
        {
            get { return ThemeBackgroundType.MultiColorGradient; }
        }

        public ThemeColorBlendValue Colors
        {
            get { return m_Colors; }
        }
    }
}
