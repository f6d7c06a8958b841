/*
 * Describes a linear gradient by its direction, kept as a theme enum value that may be fixed or
 * come from a reference. Apart from deserialization, nothing changes an instance after
 * construction: ReplaceReference builds a new object, and four shared static instances cover the
 * plain directions. The direction is turned into an angle for brush creation, and Convert switches
 * to a radial gradient when the requested background type excludes linear ones.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Utils;

namespace C1.Win.C1Themes
{
    public class LinearGradient : GradientModeBase
    {
        public static readonly ThemeEnumValue<LinearGradientMode> HorizontalMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.Horizontal);
        public static readonly ThemeEnumValue<LinearGradientMode> VerticalMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.Vertical);
        public static readonly ThemeEnumValue<LinearGradientMode> DiagonalDownMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.DiagonalDown);
        public static readonly ThemeEnumValue<LinearGradientMode> DiagonalUpMode = new ThemeEnumValue<LinearGradientMode>(LinearGradientMode.DiagonalUp);

        /// <summary>
        /// The horizontal direction is the default, and SerializeWrite omits the mode when it
        /// equals this value.
        /// </summary>
        static readonly ThemeEnumValue<LinearGradientMode> sm_ModeDefault = HorizontalMode;

        public static readonly LinearGradient Horizontal = new LinearGradient(HorizontalMode);
        public static readonly LinearGradient Vertical = new LinearGradient(VerticalMode);
        public static readonly LinearGradient DiagonalDown = new LinearGradient(DiagonalDownMode);
        public static readonly LinearGradient DiagonalUp = new LinearGradient(DiagonalUpMode);

        const string c_Mode = "Mode";

        ThemeEnumValue<LinearGradientMode>           m_Mode = sm_ModeDefault;

        public LinearGradient()
        {
        }

        public LinearGradient(ThemeEnumValue<LinearGradientMode> mode)
        {
            // Every member below dereferences m_Mode, so a null mode is rejected here.
            if (mode == null)
                throw new ArgumentException();
            m_Mode = mode;
        }
        
        //=============================================================
        protected override void SerializeReset()
        {
            m_Mode = sm_ModeDefault;
        }

        protected override void SerializeReadProp(Serializer serializer,
                                                  string     propName,
                                                  Type       type,
                                                  string     objectName)
        {
            if (propName == c_Mode) m_Mode = (ThemeEnumValue<LinearGradientMode>)serializer.ReadObject(typeof(ThemeEnumValue<LinearGradientMode>));
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            // Leaving out the default keeps the output short; SerializeReset puts the default back
            // on reading.
            if (!m_Mode.Equals(sm_ModeDefault)) serializer.WriteObjectProp(c_Mode, m_Mode, false);
        }

        //==============================================================================
        public override bool IsStateEqual(object obj)
        {
            LinearGradient o = obj as LinearGradient;
            if (o == null) return false;
            
            return m_Mode.IsStateEqual(o.m_Mode);
        }

        public override bool ContainsReference(ThemeItem r)
        {
            return m_Mode.ContainsReference(r);
        }

        public override void GetReferences(List<ThemeItem> references)
        {
            m_Mode.GetReferences(references);
        }
        
        public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
        {
            // Returns this when oldRef is not used, so no new object is built; otherwise a copy
            // carries the updated mode.
            if (!ContainsReference(oldRef)) return this;

            return new LinearGradient((ThemeEnumValue<LinearGradientMode>)m_Mode.ReplaceReference(oldRef, newRef));
        }

        public bool GetBrushAttrs(out float angle)
        {
            angle = 0;
            LinearGradientMode mode;
            // Fails when the mode value cannot be resolved, leaving angle at 0.
            if (!m_Mode.TryGetValue(out mode)) return false;
            angle = Utils.Utils.GradientModeToAngle((GradientMode)mode);
            return true;
        }

        //=====================================================================
        public override bool Equals(object obj)
        {
            // Equals and GetHashCode both depend only on m_Mode, so equal instances hash alike;
            // Equals is also what skips default values on writing.
            LinearGradient o = obj as LinearGradient;
            if (o == null) return false;

            return m_Mode.Equals(o.m_Mode);
        }

        public override int GetHashCode()
        {
            return m_Mode.GetHashCode();
        }

        //=====================================================================
        public override GradientModeBase Convert(ThemeBackgroundType newType)
        {
            // If newType includes the linear flag the mode is kept; otherwise only the
            // gradient-mode bits of newType decide the result.
            if ((newType & GradientType) != 0) return this;

            ThemeBackgroundType theType = newType & ThemeBackgroundType.GradientMode;
            switch (theType)
            {
                case ThemeBackgroundType.LinearGradient:
                    return this;

                case ThemeBackgroundType.RadialGradient:
                    // Switching from linear to radial drops the direction and uses the default
                    // center.
                    return RadialGradient.Default;

                default:
                    // Reached when the gradient-mode bits of newType match neither case, for
                    // example when none of them are set.
                    throw new EShouldNeverBeHere();
            }
        }

        //-------------------------------------------------------------------------
        public override bool Valid
        {
            // The gradient is valid only while its direction resolves to a value.
            get { return m_Mode.HasValue; }
        }

        public override ThemeBackgroundType GradientType
        {
            get { return ThemeBackgroundType.LinearGradient; }
        }

        public ThemeEnumValue<LinearGradientMode> Mode
        {
            get { return m_Mode; }
        }
    }
}
