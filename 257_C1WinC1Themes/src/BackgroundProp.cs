/*
 * Stores a theme background value together with two attributes: a mask of allowed background types
 * and a transparency flag. Values taken from a referenced property pass through
 * ConvertReferenceValue, which hands them to CheckBackgroundType with the allowed mask; locally
 * set values are used as they were set. Serialization writes each attribute only when it differs
 * from the default that SerializeReset restores, and writes the value only when it was set
 * locally. AssignAttrsFrom copies both attributes from another property of the same class.
 */
using System;
using C1.Win.C1Themes.Serialization;
using C1.Win.C1Themes.Utils;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
    //<Prop Name="Background" Type="ThemeBackground" Conv="Background" DDesc="">
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BackgroundProp : ThemeProp<ThemeBackground>
    {
        /// <summary>
        /// All background types are allowed unless the mask is narrowed, and SerializeWrite omits
        /// the mask when it still equals this default.
        /// </summary>
        const ThemeBackgroundType   c_AllowedTypesDefault = ThemeBackgroundType.All;
        const BackgroundFlags       c_FlagsDefault = BackgroundFlags.AllowTransparent;

        const string                c_str_AllowedTypes = "AllowedTypes";
        const string                c_str_AllowTransparent = "AllowTransparent";

        ThemeBackgroundType         m_AllowedTypes = c_AllowedTypesDefault;
        BackgroundFlags             m_Flags = c_FlagsDefault;

        //=============================================================
        protected override void SerializeReset()
        {
            // The defaults are restored before the base reset, so attributes that SerializeWrite
            // skipped read back as their defaults.
            m_AllowedTypes = c_AllowedTypesDefault;
            m_Flags = c_FlagsDefault;
            base.SerializeReset();
        }

        protected override void SerializeReadProp(Serializer serializer,
                                                  string     propName,
                                                  Type       type,
                                                  string     objectName)
        {
            switch (propName)
            {
                case c_propValue:
                    Value = (ThemeBackground)serializer.ReadObject();
                    break;

                case c_str_AllowedTypes:
                    m_AllowedTypes = (ThemeBackgroundType)serializer.ReadEnum(typeof(ThemeBackgroundType));
                    break;

                case c_str_AllowTransparent:
                    // Only the transparency bit is set or cleared; any other bits of m_Flags stay
                    // as they were.
                    if (serializer.ReadBool()) m_Flags |= BackgroundFlags.AllowTransparent;
                    else m_Flags &= ~BackgroundFlags.AllowTransparent; ;
                    break;

                default:
                    base.SerializeReadProp(serializer, propName, type, objectName);
                    break;
            }
        }

        protected override void SerializeWrite(Serializer serializer)
        {
            if (m_AllowedTypes != c_AllowedTypesDefault)
                serializer.WriteEnumProp<ThemeBackgroundType>(c_str_AllowedTypes, m_AllowedTypes);

            // The flag is written only when the transparency bit is cleared, so the written value
            // is always false; stored data that lacks it leaves the bit set.
            if ((m_Flags & BackgroundFlags.AllowTransparent) != BackgroundFlags.AllowTransparent)
                serializer.WriteBoolProp(c_str_AllowTransparent, (m_Flags & BackgroundFlags.AllowTransparent) != 0);

            // A value that comes from a reference or a default is not stored here; only a locally
            // set value is written.
            if (IsValueConst)
                serializer.WriteObjectProp(c_propValue, m_Value, true);

            base.SerializeWrite(serializer);
        }

        protected override object ConvertReferenceValue(object value)
        {
            // Referenced values, unlike locally set ones, go through CheckBackgroundType with
            // m_AllowedTypes after the base conversion.
            return ((ThemeBackground)base.ConvertReferenceValue(value)).CheckBackgroundType(m_AllowedTypes);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AssignAttrsFrom(ThemeItem source)
        {
            base.AssignAttrsFrom(source);

            BackgroundProp prop = source as BackgroundProp;
            if (prop != null)
            {
                m_AllowedTypes = prop.m_AllowedTypes;
                m_Flags = prop.m_Flags;
            }
        }
        //------------------------------------------------------------
        public override ValueConverter Converter
        {
            get { return ValueConverter.Background; }
        }

        public override bool HasValue
        {
            get 
            {
                ThemeBackground theBackground;
                // A property that resolves to a null or invalid background counts as having no
                // value, even though TryGetValue succeeded.
                if (!TryGetValue(out theBackground)) return false;
                return theBackground != null && theBackground.Valid;
            }
        }

        //<DesignProp Name="AllowedTypes" Type="ThemeBackgroundType" Default="All">
        public ThemeBackgroundType AllowedTypes
        {
            get { return m_AllowedTypes; }
            set { m_AllowedTypes = value; }
        }
        //</DesignProp>

        //<Prop Name="Flags" Type="BackgroundFlags" Default="AllowTransparent">
        public BackgroundFlags Flags
        {
            get { return m_Flags; }
            set { m_Flags = value; }
        }
        //</Prop>
    }
    //</Prop>
}
