/*
 * Describes the colors of a gradient by a start color, an end color and a blend profile, each held
 * in a theme value that may be fixed or referenced. It resolves them for brush creation, supplies
 * the start color as the fallback solid color, and converts to a multi-color gradient with a stop
 * at each end. Instances change only through deserialization, and ReplaceReference returns a new
 * object. Serialization skips each member equal to its default, which SerializeReset restores.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    public class TwoColorGradient : GradientColors
    {
        /// <summary>
        /// Both colors default to transparent and the blend to ThemeBlendValue.Default; Default
        /// bundles these and is the default colors part of ThemeGradientBackground.
        /// </summary>
        static readonly ThemeColorValue              sm_Color1Default = ThemeColorValue.Transparent;
        static readonly ThemeColorValue              sm_Color2Default = ThemeColorValue.Transparent;
        static readonly ThemeBlendValue              sm_BlendDefault = ThemeBlendValue.Default;

        public static readonly new TwoColorGradient  Default = new TwoColorGradient(sm_Color1Default, sm_Color2Default, 
                                                                                    sm_BlendDefault);

        const string                                 c_Color1 = "Color1";
        const string                                 c_Color2 = "Color2";
        const string                                 c_Blend = "Blend";

        ThemeColorValue                              m_Color1 = sm_Color1Default;
        ThemeColorValue                              m_Color2 = sm_Color2Default;
        ThemeBlendValue                              m_Blend = sm_BlendDefault;

        public TwoColorGradient()
        {
        }

        public TwoColorGradient(ThemeColorValue color1, ThemeColorValue color2, ThemeBlendValue blend)
        {
            // All three members are dereferenced later without checks, so nulls are refused.
            if (color1 == null || color2 == null || blend == null)
                throw new ArgumentException();

            m_Color1 = color1;
            m_Color2 = color2;
            m_Blend = blend;
        }

        /// <summary>
        /// This two-color form uses the default blend; MultiColorGradient.Convert relies on it.
        /// </summary>
        public TwoColorGradient(ThemeColorValue color1, ThemeColorValue color2) : this(color1, color2, sm_BlendDefault) {}

        //=============================================================
        protected override void SerializeReset()
        {
            m_Color1 = sm_Color1Default;
            m_Color2 = sm_Color2Default;
            m_Blend = sm_BlendDefault;
        }

        protected override void SerializeReadProp(Serializer serializer,
                                                  string     propName,
                                                  Type       type,
                                                  string     objectName)
        {
            // Unknown property names are ignored.
            if (propName == c_Color1) m_Color1 = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
            else if (propName == c_Color2) m_Color2 = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
            else if (propName == c_Blend) m_Blend = (ThemeBlendValue)serializer.ReadObject(typeof(ThemeBlendValue));
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (!m_Color1.Equals(sm_Color1Default)) serializer.WriteObjectProp(c_Color1, m_Color1, false);
            if (!m_Color2.Equals(sm_Color2Default)) serializer.WriteObjectProp(c_Color2, m_Color2, false);
            if (!m_Blend.Equals(sm_BlendDefault)) serializer.WriteObjectProp(c_Blend, m_Blend, false);
        }

        //==============================================================================
        public override bool IsStateEqual(object obj)
        {
            TwoColorGradient o = obj as TwoColorGradient;
            if (o == null) return false;

            // All three members must match by their own IsStateEqual.
            return m_Color1.IsStateEqual(o.m_Color1) &&
                   m_Color2.IsStateEqual(o.m_Color2) &&
                   m_Blend.IsStateEqual(o.m_Blend);
        }

        public override bool ContainsReference(ThemeItem r)
        {
            return m_Color1.ContainsReference(r) ||
                   m_Color2.ContainsReference(r) ||
                   m_Blend.ContainsReference(r);
        }

        public override void GetReferences(List<ThemeItem> references)
        {
            m_Color1.GetReferences(references);
            m_Color2.GetReferences(references);
            m_Blend.GetReferences(references);
        }

        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // A copy is made only when one of the members uses oldRef, and then all three members
            // go through ReplaceReference.
            if (!ContainsReference(oldRef)) return this;

            return new TwoColorGradient((ThemeColorValue)m_Color1.ReplaceReference(oldRef, newRef),
                                        (ThemeColorValue)m_Color2.ReplaceReference(oldRef, newRef),
                                        (ThemeBlendValue)m_Blend.ReplaceReference(oldRef, newRef));
        }

        public bool GetBrushAttrs(out Color color1, out Color color2, out Blend blend)
        {
            color1 = Color.Empty;
            color2 = Color.Empty;
            blend = null;

            // The three values are resolved in order, and the first failure returns false,
            // possibly after color1 has already been set.
            if (!m_Color1.TryGetValue(out color1)) return false;
            if (!m_Color2.TryGetValue(out color2)) return false;
            ThemeBlend b;
            // A blend that resolves but is not Valid also fails.
            if (!m_Blend.TryGetValue(out b) || !b.Valid) return false;
            // A blend equal to ThemeBlend.Default yields null, so callers get a null Blend instead
            // of a converted default one; any other blend is converted with ToBlend.
            if (b.Equals(ThemeBlend.Default)) blend = null;
            else blend = b.ToBlend();

            return true;
        }

        //=====================================================================
        public override bool Equals(object obj)
        {
            TwoColorGradient o = obj as TwoColorGradient;
            if (o == null) return false;

            return m_Color1.Equals(o.m_Color1) && m_Color2.Equals(o.m_Color2) && m_Blend.Equals(o.m_Blend);
        }

        public override int GetHashCode()
        {
            // XOR of the three member hashes, matching Equals, which compares the same members.
            return (m_Color1.GetHashCode() ^ m_Color2.GetHashCode()) ^ m_Blend.GetHashCode();
        }

        //=====================================================================
        public override ThemeColorValue GetDefSolidColor()
        {
            // Returns the start color value itself, unresolved.
            return m_Color1;
        }

        public override GradientColors Convert(ThemeBackgroundType newType)
        {
            // The gradient is kept when newType includes the two-color flag; otherwise the
            // gradient-color bits of newType choose the result.
            if ((newType & GradientType) != 0) return this;

            ThemeBackgroundType theType = newType & ThemeBackgroundType.GradientColor;
            switch (theType)
            {
                case ThemeBackgroundType.TwoColorGradient:
                    return this;

                case ThemeBackgroundType.MultiColorGradient:
                    // The start color becomes a stop at position Zero and the end color a stop at
                    // One; the blend profile is not carried over.
                    return new MultiColorGradient(
                            new ThemeColorBlendValue(
                                new ThemeColorBlend(
                                    new ThemeColorBlendItem(ThemeFloatValue.Zero, m_Color1),
                                    new ThemeColorBlendItem(ThemeFloatValue.One, m_Color2))));

                default:
                    // Reached when those bits name neither two-color nor multi-color.
                    throw new EShouldNeverBeHere();
            }
        }

        //-------------------------------------------------------------------------
        public override bool Valid
        {
            get
            {
                // Valid only while both colors and the blend resolve; the blend's own Valid is
                // checked later, in GetBrushAttrs.
                return (m_Color1.HasValue &&
                       m_Color2.HasValue &&
                       m_Blend.HasValue);
            }
        }

        public override ThemeBackgroundType GradientType
        {
            get { return ThemeBackgroundType.TwoColorGradient; }
        }

        public ThemeColorValue Color1
        {
            get { return m_Color1; }
        }

        public ThemeColorValue Color2
        {
            get { return m_Color2; }
        }

        public ThemeBlendValue Blend
        {
            get { return m_Blend; }
        }
    }
}
