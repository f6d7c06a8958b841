/*
 * Holds per-file-category settings objects shown in a property grid. The base type keeps an
 * enabled flag, an extension list and a category, and the derived types add an attribute list,
 * checked code elements or checked script types. Display names and descriptions come from resource
 * keys on each property. Browsable, ReadOnly, Editor and DefaultValue attributes on overrides
 * change how the grid shows or edits an inherited property without changing its value. Equality is
 * layered: each Equals calls its base first, then compares its own fields only when the other
 * object is of its own type.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace C1.MellaTro.Settings
{
    //---------------------------------------------------------------------------
    [Obfuscation(Exclude = true)]
    [TypeConverter(typeof(BaseSettings._ExpandableObjectConverter))]
    internal class BaseSettings : SettingsPersister
    {

        //---------------------------------------------------------------------------
        class _ExpandableObjectConverter : ExpandableObjectConverter
        {
            /// <summary>
            /// Converting to string yields an empty string, so a settings object's collapsed row
            /// shows no summary text. Every other destination type goes to
            /// ExpandableObjectConverter, which still lets the row expand into its properties.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                return destinationType == typeof(string) ? String.Empty : base.ConvertTo(context, culture, value, destinationType);
            }
        }

        //---------------------------------------------------------------------------
        public const bool DEF_ENABLED = true;

        /// <summary>
        /// Backs Enabled, including the ScriptBlockCodeSettings override, which routes through
        /// base.Enabled.
        /// </summary>
        private bool _enabled;
        /// <summary>
        /// Assigned only in the constructor. Extensions has no setter, so callers change the
        /// extensions through this one list object.
        /// </summary>
        private StringList _extensions;
        /// <summary>
        /// Set once in the constructor. It is hidden from the grid and from designer serialization,
        /// and Equals does not look at it.
        /// </summary>
        private FileCategory _fileCategory;

        //---------------------------------------------------------------------------
        public BaseSettings(FileCategory category, bool enabled, string[] extensions)
        {
            _fileCategory = category;
            _enabled = enabled;
            // Every subclass constructor passes its extensions through here, so the list is built
            // in this one place.
            _extensions = new StringList(extensions);
        }

        //---------------------------------------------------------------------------
        [DescriptionResx("BaseSettings_EnabledDescr")]
        [DisplayNameResx("BaseSettings_EnabledDN")]
        [DefaultValue(true)]
        
        public virtual bool Enabled
        {
            // Virtual so that ScriptBlockCodeSettings can hide the flag from the grid while
            // keeping this storage.
            get
            {
                return _enabled;
            }
            set
            {
                _enabled = value;
            }
        }

        //---------------------------------------------------------------------------
        [DescriptionResx("BaseSettings_ExtensionsDescr")]
        [DisplayNameResx("BaseSettings_ExtensionsDN")]
        [Editor(typeof(StringList._EditorExtensions), typeof(UITypeEditor))]
        
        public virtual StringList Extensions
        {
            // Virtual so that subclasses can override only the grid attributes (read-only or
            // hidden) while still returning this same list.
            get
            {
                return _extensions;
            }
        }

        //---------------------------------------------------------------------------
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public FileCategory FileCategory
        {
            get
            {
                return _fileCategory;
            }
        }

        //---------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // A null obj also fails the is test, so Equals(null) returns false.
            if (!(obj is BaseSettings)) return false;
            BaseSettings settings = (BaseSettings)obj;
            // Compares only Enabled and the extension lists, the latter through StringList.Equals.
            // FileCategory is left out, so settings for two categories with the same flag and
            // extensions compare equal. Both values are read through the virtual getters, so an
            // override changes what is compared.
            return Enabled == settings.Enabled && Extensions.Equals(settings.Extensions);
        }

        //---------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    //---------------------------------------------------------------------------
    [Obfuscation(Exclude = true)]
    internal class BaseSettingsExtReadOnly : BaseSettings
    {
        //---------------------------------------------------------------------------
        public BaseSettingsExtReadOnly(FileCategory category, bool enabled, string[] extensions)
            : base(category, enabled, extensions)
        { }

        //---------------------------------------------------------------------------
        [ReadOnly(true)]
        [Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
        public override StringList Extensions
        {
            // Only the attributes differ from the base. ReadOnly together with the plain
            // UITypeEditor, whose default edit style is None, leaves the grid no way to edit the
            // list; the getter returns the same base list.
            get
            {
                return base.Extensions;
            }
        }
    }

    //---------------------------------------------------------------------------
    [Obfuscation(Exclude = true)]
    internal class BaseSettingsAttr : BaseSettings
    {
        /// <summary>
        /// Set once in the constructor and exposed through a getter-only property, like the
        /// extension list.
        /// </summary>
        private StringList _attributes;

        //---------------------------------------------------------------------------
        public BaseSettingsAttr(FileCategory category, bool enabled, string[] extensions, string[] attributes)
            : base(category, enabled, extensions)
        {
            _attributes = new StringList(attributes);
        }

        //---------------------------------------------------------------------------
        [DescriptionResx("BaseSettingsAttr_AttributesDescr")]
        [DisplayNameResx("BaseSettingsAttr_AttributesDN")]
        public virtual StringList Attributes
        {
            get
            {
                return _attributes;
            }
        }

        //---------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // Attributes are compared only when base equality already holds and obj is also a
            // BaseSettingsAttr. Against a plain BaseSettings, the result is the base result alone.
            bool b = base.Equals(obj);
            if (b)
            {
                BaseSettingsAttr settAttr = obj as BaseSettingsAttr;
                if (settAttr != null)
                    b &= Attributes.Equals(settAttr.Attributes);
            }
            return b;
        }

        //---------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    //---------------------------------------------------------------------------
    [Obfuscation(Exclude = true)]
    internal class BaseCodeSettings : BaseSettingsExtReadOnly
    {
        /// <summary>
        /// Same flag combination as the DefaultValue on CodeElements and as the field initializer
        /// below.
        /// </summary>
        public const CodeElements DEF_CODEELEMENTS = CodeElements.Strings | CodeElements.Comments | CodeElements.XmlComments;

        private CodeElements _codeElementsToCheck = CodeElements.Strings |
                                                    CodeElements.Comments | CodeElements.XmlComments;

        //---------------------------------------------------------------------------
        public BaseCodeSettings(FileCategory category, bool enabled, string[] extensions, CodeElements elements)
            : base(category, enabled, extensions)
        {
            // Replaces the initializer's value, so the stored elements are always the ones passed
            // in.
            _codeElementsToCheck = elements;
        }

        //---------------------------------------------------------------------------
        [DescriptionResx("BaseCodeSettings_CodeElementsDescr")]
        [DisplayNameResx("BaseCodeSettings_CodeElementsDN")]
        [DefaultValue(CodeElements.Strings | CodeElements.Comments | CodeElements.XmlComments)]
        [Editor(typeof(FlagsUITypeEditor), typeof(UITypeEditor))]
        public CodeElements CodeElements
        {
            get
            {
                return _codeElementsToCheck;
            }
            set
            {
                _codeElementsToCheck = value;
            }
        }

        //---------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // Goes through BaseSettingsExtReadOnly, which has no Equals of its own, to
            // BaseSettings.Equals. It then adds the CodeElements flags, but only when obj is a
            // BaseCodeSettings.
            bool retVal = base.Equals(obj);
            if (retVal)
            {
                BaseCodeSettings bSett = obj as BaseCodeSettings;
                if (bSett != null)
                {
                    retVal &= CodeElements == bSett.CodeElements;
                }
            }

            return retVal;
        }

        //---------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    //---------------------------------------------------------------------------
    [Obfuscation(Exclude = true)]
    internal class ScriptBlockCodeSettings : BaseSettingsExtReadOnly
    {
        /// <summary>
        /// Referenced by the DefaultValue attribute on CodeElements; the grid compares the current
        /// value against it to decide whether the value counts as changed.
        /// </summary>
        internal const SimplifiedCodeElements DEF_CODEELEMENTS = SimplifiedCodeElements.Strings | SimplifiedCodeElements.Comments;

        /// <summary>
        /// Referenced by the DefaultValue attribute on ScriptsToCheck.
        /// </summary>
        internal const ScriptType DEF_SCRIPTSTOCHECK = ScriptType.None;

        private ScriptType _scriptsToCheck;
        private SimplifiedCodeElements _codeElementsToCheck = DEF_CODEELEMENTS;

        //---------------------------------------------------------------------------
        public ScriptBlockCodeSettings(FileCategory category, bool enabled, string[] extensions, SimplifiedCodeElements elements, ScriptType scriptsToCheck)
            : base(category, enabled, extensions)
        {
            _codeElementsToCheck = elements;
            _scriptsToCheck = scriptsToCheck;
        }

        //---------------------------------------------------------------------------
        [Browsable(false)]
        public override bool Enabled
        {
            // Only Browsable(false) is added. The flag is still stored and compared by the base,
            // but the grid no longer lists it.
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        //---------------------------------------------------------------------------
        [DescriptionResx("BaseCodeSettings_CodeElementsDescr")]
        [DisplayNameResx("BaseCodeSettings_CodeElementsDN")]
        [DefaultValue(DEF_CODEELEMENTS)]
        [Editor(typeof(FlagsUITypeEditor), typeof(UITypeEditor))]
        public SimplifiedCodeElements CodeElements
        {
            // This class derives from BaseSettingsExtReadOnly, not BaseCodeSettings, so this is
            // its own CodeElements property and uses the SimplifiedCodeElements flags.
            get
            {
                return _codeElementsToCheck;
            }
            set
            {
                _codeElementsToCheck = value;
            }
        }

        //---------------------------------------------------------------------------
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override StringList Extensions
        {
            // The extension list stays part of Equals through the base, but it is hidden from the
            // grid and skipped by designer serialization.
            get
            {
                return base.Extensions;
            }
        }

        //---------------------------------------------------------------------------
        [DescriptionResx("ScriptBlockCodeSettings_ScriptsToCheckDescr")]
        [DisplayNameResx("ScriptBlockCodeSettings_ScriptsToCheckDN")]
        [DefaultValue(DEF_SCRIPTSTOCHECK)]
        [Editor(typeof(FlagsUITypeEditor), typeof(UITypeEditor))]
        public ScriptType ScriptsToCheck
        {
            get
            {
                return _scriptsToCheck;
            }
            set
            {
                _scriptsToCheck = value;
            }
        }


        //---------------------------------------------------------------------------
        public override bool Equals(object obj)
        {
            // Adds the simplified code elements and the script types to the inherited Enabled and
            // extensions comparison, only when obj is a ScriptBlockCodeSettings.
            bool retVal = base.Equals(obj);
            if (retVal)
            {
                ScriptBlockCodeSettings bSett = obj as ScriptBlockCodeSettings;
                if (bSett != null)
                {
                    retVal &= CodeElements == bSett.CodeElements;
                    retVal &= ScriptsToCheck == bSett.ScriptsToCheck;
                }
            }

            return retVal;
        }

        //---------------------------------------------------------------------------
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A single shared instance held in a static field. It is built with Enabled false, no
        /// extensions, None for both code elements and scripts, and category Other.
        /// </summary>
        internal static ScriptBlockCodeSettings DisabledSettings = new ScriptBlockCodeSettings(FileCategory.Other, false, new string[0], SimplifiedCodeElements.None, ScriptType.None);
    }
}
