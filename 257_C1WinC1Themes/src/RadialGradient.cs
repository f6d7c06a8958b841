/*
 * Describes a radial gradient by its center point, held in a theme value that may be fixed or
 * referenced. The center is read out for brush creation. Convert switches to the shared horizontal
 * linear gradient when the requested type excludes radial gradients, and ReplaceReference builds a
 * new instance rather than changing this one. Serialization omits a center equal to the default
 * that SerializeReset restores.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using System.Drawing;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    public class RadialGradient : GradientModeBase
    {
        static readonly ThemeGradientCenterValue sm_CenterDefault = ThemeGradientCenterValue.Default;

        /// <summary>
        /// This shared instance is what LinearGradient.Convert returns when a linear gradient is
        /// turned radial.
        /// </summary>
        public static readonly RadialGradient Default = new RadialGradient(sm_CenterDefault);

        const string c_Center = "Center";

        ThemeGradientCenterValue                 m_Center = sm_CenterDefault;

        public RadialGradient()
        {
        }

        public RadialGradient(ThemeGradientCenterValue center)
        {
            // Every member below dereferences m_Center, so null is refused.
            if (center == null)
                throw new ArgumentException();
            m_Center = center;
        }

        //=============================================================
        protected override void SerializeReset()
        {
            m_Center = sm_CenterDefault;
        }

        protected override void SerializeReadProp(Serializer serializer,
                                                  string     propName,
                                                  Type       type,
                                                  string     objectName)
        {
            if (propName == c_Center) m_Center = (ThemeGradientCenterValue)serializer.ReadObject(typeof(ThemeGradientCenterValue));
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            // The center is written with false as the third argument, matching the typed
            // ReadObject used when reading it back.
            if (!m_Center.Equals(sm_CenterDefault)) serializer.WriteObjectProp(c_Center, m_Center, false);
        }

        //==============================================================================
        public override bool IsStateEqual(object obj)
        {
            RadialGradient o = obj as RadialGradient;
            if (o == null) return false;
            
            return m_Center.IsStateEqual(o.m_Center);
        }

        public override bool ContainsReference(ThemeItem r)
        {
            return m_Center.ContainsReference(r);
        }

        public override void GetReferences(List<ThemeItem> references)
        {
            m_Center.GetReferences(references);
        }

        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // A copy is made only when the center uses oldRef; otherwise the same instance is
            // returned.
            if (!ContainsReference(oldRef)) return this;

            return new RadialGradient((ThemeGradientCenterValue)m_Center.ReplaceReference(oldRef, newRef));
        }

        public bool GetBrushAttrs(out Point center)
        {
            // Succeeds only when the center resolves to a point.
            if (!m_Center.TryGetValue(out center)) return false;
            return true;
        }

        //=====================================================================
        public override bool Equals(object obj)
        {
            RadialGradient o = obj as RadialGradient;
            if (o == null) return false;

            return m_Center.Equals(o.m_Center);
        }

        /// <summary>
        /// Hash and equality both use only the center, so equal instances hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return m_Center.GetHashCode();
        }

        //=====================================================================
        public override GradientModeBase Convert(ThemeBackgroundType newType)
        {
            // Keeps this instance when newType includes the radial flag; otherwise the
            // gradient-mode bits of newType choose the result.
            if ((newType & GradientType) != 0) return this;

            ThemeBackgroundType theType = newType & ThemeBackgroundType.GradientMode;
            switch (theType)
            {
                case ThemeBackgroundType.RadialGradient: return this;

                // A radial gradient becomes a horizontal linear one, and the center is not carried
                // over.
                case ThemeBackgroundType.LinearGradient: return LinearGradient.Horizontal;

                // Reached when those bits name neither radial nor linear.
                default: throw new EShouldNeverBeHere();
            }
        }

        //-------------------------------------------------------------------------
        public ThemeGradientCenterValue Center
        {
            get { return m_Center; }
        }

        public override ThemeBackgroundType GradientType
        {
            get { return ThemeBackgroundType.RadialGradient; }
        }

        public override bool Valid
        {
            // The gradient is valid only while its center resolves.
            get { return m_Center.HasValue; }
        }
    }
}
