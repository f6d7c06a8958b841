/*
 * Holds the package's checking options: one lazily built settings object per file category, plus
 * global flags, dictionary paths and wildcard lists. It maps a file name to its category and
 * decides whether that file should be checked. Load and Save store the options under a subkey of
 * the Visual Studio user registry root, which is reached through the service provider; with no
 * provider, as for Default and clones, both do nothing. Registry storage flattens the options into
 * a dictionary of strings and nested dictionaries with the dictionary Persist and Restore, then
 * copies that tree to or from registry values and subkeys. Clone uses the same dictionary round
 * trip without touching the registry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;
using System.ComponentModel.Design;
using EnvDTE;
using C1.MellaTro.Settings;
using CodeElements = C1.MellaTro.Settings.CodeElements;
using C1.Win.LandeRoChecker;
using System.IO;

namespace C1.MellaTro
{
    /// <summary>
    /// Summary description for Options. (interface affects this).
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    internal class Options : SettingsPersister, IRegistryPersister, Microsoft.VisualStudio.Shell.IProfileManager, ICloneable
    {
        #region Static fields

        /// <summary>
        /// Shared instance built with no service provider, so its Load and Save find no registry
        /// key and leave values untouched; its CheckTyping value is fixed by the license state when
        /// the type is first initialised.
        /// </summary>
        public static readonly Options Default = new Options(null);

        #endregion

        #region Const

        // The registry subkey under the Visual Studio hive where we store our settings
        private const string REG_SUBKEY = @"Packages\{1deb34ef-cd05-484e-80e4-c66b42919c87}\Options";

        // Default values
        private const CheckAfterBuild DEF_CHECKAFTERBUILD = CheckAfterBuild.Never;
        /// <summary>
        /// The two CheckTyping defaults: the constructor picks the first when a license is present
        /// and its trial has not expired, otherwise the second; DefaultValueLic on CheckTyping
        /// names the same pair.
        /// </summary>
        private const bool DEF_CHECKTYPING_LIC = true;
        private const bool DEF_CHECKTYPING_UNLIC = false;
        private const IgnoreOptions DEF_IGNORE = (IgnoreOptions)29;
        private const BreakOptions DEF_BREAK = BreakOptions.Underscore;
        private const bool DEF_USEWILDCARDS = false;
        private const bool DEF_MULTILING = false;
        private const int DEF_MAXSUG = 5;
        private const string DEF_USERDICT = "";
        private const string DEF_MAINDICT = "";
        #endregion

        #region Fields

        /// <summary>
        /// Used only to reach the Package for its user registry root; when null, registry load and
        /// save do nothing.
        /// </summary>
        private IServiceProvider _provider;
        /// <summary>
        /// Per-category settings, each null until its property getter first builds it with built-in
        /// defaults.
        /// </summary>
        private BaseCodeSettings _cCodeSettings;
        private BaseCodeSettings _vbCodeSettings;
        private HtmlSettings _htmlSettings;
        private BaseSettings _textSettings;
        private BaseSettingsAttr _xmlSettings;
        private BaseSettingsExtReadOnly _cssSettings;
        private BaseSettingsExtReadOnly _resxSettings;

        private CheckAfterBuild _checkAterBuild;
        private bool _checkTyping;
        /// <summary>
        /// Initialised from the same constants named in the DefaultValue attributes, so a new
        /// instance starts at those declared values.
        /// </summary>
        private IgnoreOptions _ignoreOptions = Options.DEF_IGNORE;
        private BreakOptions _breakOptions = Options.DEF_BREAK;
        private bool _useWildcards;
        /// <summary>
        /// Starts as an empty list; Equals calls Wildcards.Equals, so this must stay non-null for
        /// comparisons to work.
        /// </summary>
        private EncodedStringList _wildcards = new EncodedStringList();
        private int _maxSuggestions = Options.DEF_MAXSUG;
        private bool _multiLingual;
        private string _userDictionary = Options.DEF_USERDICT;
        private string _mainDictionary = Options.DEF_MAINDICT;

        #endregion

        #region Ctor and statics

        public Options(IServiceProvider provider)
        {
            // A null Lic counts the same as an expired trial: either gives false, otherwise
            // CheckTyping starts true.
            _checkTyping = MellaTro.Lic == null || MellaTro.Lic.IsTrialExpired ? Options.DEF_CHECKTYPING_UNLIC : Options.DEF_CHECKTYPING_LIC;
            _provider = provider;
        }

        /// <summary>
        /// Compares two objects of type Options
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="significantOnly">significantOnly==true does not check elements which are not save ed to file</param>
        /// <returns></returns>
        public static bool Equals(Options a, Options b, bool significantOnly)
        {
            // Compares property by property, which builds every lazily created settings object on
            // both sides; neither argument may be null. With significantOnly true,
            // CheckAfterBuild, CheckTyping and MaxSuggestions are skipped, so two instances that
            // differ only there still compare equal.
            return
                (significantOnly || a.CheckAfterBuild == b.CheckAfterBuild) &&
                a.BreakOptions == b.BreakOptions &&
                (significantOnly || a.CheckTyping == b.CheckTyping) &&
                a.IgnoreOptions == b.IgnoreOptions &&
                a.MainDictionary == b.MainDictionary &&
                (significantOnly || a.MaxSuggestions == b.MaxSuggestions) &&
                a.MultiLingual == b.MultiLingual &&
                a.UserDictionary == b.UserDictionary &&
                a.UseWildcards == b.UseWildcards &&
                a.Wildcards.Equals(b.Wildcards) &&
                a.CCodeSettings.Equals(b.CCodeSettings) &&
                a.CssSettings.Equals(b.CssSettings) &&
                a.HtmlSettings.Equals(b.HtmlSettings) &&
                a.ResxSettings.Equals(b.ResxSettings) &&
                a.TextSettings.Equals(b.TextSettings) &&
                a.VbCodeSettings.Equals(b.VbCodeSettings) &&
                a.XmlSettings.Equals(b.XmlSettings);
        }

        #endregion

        #region Properties

        [DescriptionResx("Options_CCodeSettingsDesc")]
        [DisplayNameResx("Options_CCodeSettingsDN")]
        public BaseCodeSettings CCodeSettings
        {
            get
            {
                // Built on first read; the default list covers .cs, .cpp, .h, .js and .ts, and
                // because GetCategory tests this list first, all of them map to CsCode.
                if (_cCodeSettings == null)
                    _cCodeSettings = new BaseCodeSettings(FileCategory.CsCode, true, new string[] { ".cs", ".cpp", ".h", ".js", ".ts" }, CodeElements.Strings | CodeElements.Comments | CodeElements.XmlComments);
                return _cCodeSettings;
            }
        }

        [DescriptionResx("Options_CssSettingsDesc")]
        [DisplayNameResx("Options_CssSettingsDN")]
        public BaseSettingsExtReadOnly CssSettings
        {
            get
            {
                if (_cssSettings == null)
                    _cssSettings = new BaseSettingsExtReadOnly(FileCategory.CssCode, true, new string[] { ".css" });
                return _cssSettings;
            }
        }

        [DescriptionResx("Options_HtmlSettingsDesc")]
        [DisplayNameResx("Options_HtmlSettingsDN")]
        public HtmlSettings HtmlSettings
        {
            get
            {
                // The nested script-block settings also list .js, but GetCategory tests the C code
                // list before this object, so a standalone .js file resolves to CsCode.
                if (_htmlSettings == null)
                    _htmlSettings = new HtmlSettings(FileCategory.Html, true, new string[] { ".ascx", ".aspx", ".htm", ".html", ".master" }, new string[] { "alt", "text", "tag", "tooltip", "value" }, new ScriptBlockCodeSettings(FileCategory.CsCode, true, new string[] { ".js" }, SimplifiedCodeElements.Strings | SimplifiedCodeElements.Comments, ScriptType.None));
                return _htmlSettings;
            }
        }

        [DescriptionResx("Options_ResxSettingsDesc")]
        [DisplayNameResx("Options_ResxSettingsDN")]
        public BaseSettingsExtReadOnly ResxSettings
        {
            get
            {
                if (_resxSettings == null)
                    _resxSettings = new BaseSettingsExtReadOnly(FileCategory.ResX, true, new string[] { ".resx" });
                return _resxSettings;
            }
        }

        [DescriptionResx("Options_TextSettingsDesc")]
        [DisplayNameResx("Options_TextSettingsDN")]
        public BaseSettings TextSettings
        {
            get
            {
                if (_textSettings == null)
                    _textSettings = new BaseSettings(FileCategory.Text, true, new string[] { ".txt", ".text" });
                return _textSettings;
            }
        }

        [DescriptionResx("Options_VbCodeSettingsDesc")]
        [DisplayNameResx("Options_VbCodeSettingsDN")]
        public BaseCodeSettings VbCodeSettings
        {
            get
            {
                if (_vbCodeSettings == null)
                    _vbCodeSettings = new BaseCodeSettings(FileCategory.VbCode, true, new string[] { ".vb" }, CodeElements.Strings | CodeElements.Comments | CodeElements.XmlComments);
                return _vbCodeSettings;
            }
        }

        [DescriptionResx("Options_XmlSettingsDesc")]
        [DisplayNameResx("Options_XmlSettingsDN")]
        public BaseSettingsAttr XmlSettings
        {
            get
            {
                // Starts with an empty attribute-name list, whereas the HTML settings start with
                // five attribute names.
                if (_xmlSettings == null)
                    _xmlSettings = new BaseSettingsAttr(FileCategory.Xml, true, new string[] { ".config", ".xaml", ".xml" }, new string[] { });
                return _xmlSettings;
            }
        }

        [System.ComponentModel.Browsable(false), DefaultValue("")]
        public string UserDictionary
        {
            get { return _userDictionary; }
            set { _userDictionary = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue("")]
        public string MainDictionary
        {
            get { return _mainDictionary; }
            set { _mainDictionary = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue(CheckAfterBuild.Never)]
        public CheckAfterBuild CheckAfterBuild
        {
            get { return _checkAterBuild; }
            set { _checkAterBuild = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValueLic(Options.DEF_CHECKTYPING_LIC, Options.DEF_CHECKTYPING_UNLIC)]
        public bool CheckTyping
        {
            get { return _checkTyping; }
            set { _checkTyping = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue(Options.DEF_IGNORE)]
        public IgnoreOptions IgnoreOptions
        {
            get { return _ignoreOptions; }
            set { _ignoreOptions = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue(Options.DEF_BREAK)]
        public BreakOptions BreakOptions
        {
            get { return _breakOptions; }
            set { _breakOptions = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue(Options.DEF_MAXSUG)]
        public int MaxSuggestions
        {
            get { return _maxSuggestions; }
            set { _maxSuggestions = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue(Options.DEF_MULTILING)]
        public bool MultiLingual
        {
            get { return _multiLingual; }
            set { _multiLingual = value; }
        }

        [System.ComponentModel.Browsable(false), DefaultValue(Options.DEF_USEWILDCARDS)]
        public bool UseWildcards
        {
            get { return _useWildcards; }
            set { _useWildcards = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public EncodedStringList Wildcards
        {
            get { return _wildcards; }
            set { _wildcards = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Lower-cases the extension and returns the category of the first settings object whose
        /// list contains it, in the fixed order C code, VB, HTML, text, XML, CSS, resx. For example
        /// "Default.ASPX" gives ".aspx", which is absent from the C code and VB lists and found in
        /// the HTML list, so Html is returned. Null, empty or unmatched names give Other.
        /// </summary>
        public FileCategory GetCategory(string moniker)
        {
            if(!string.IsNullOrEmpty(moniker))
            {
                // GetExtension returns an empty string for a name with no extension, which none of
                // the default lists contain, so such names fall through to Other.
                string ext = System.IO.Path.GetExtension(moniker).ToLower();
                if (CCodeSettings.Extensions.Contains(ext))
                    return CCodeSettings.FileCategory;
                if (VbCodeSettings.Extensions.Contains(ext))
                    return VbCodeSettings.FileCategory;
                if (HtmlSettings.Extensions.Contains(ext))
                    return HtmlSettings.FileCategory;
                if (TextSettings.Extensions.Contains(ext))
                    return TextSettings.FileCategory;
                if (XmlSettings.Extensions.Contains(ext))
                    return XmlSettings.FileCategory;
                if (CssSettings.Extensions.Contains(ext))
                    return CssSettings.FileCategory;
                if (ResxSettings.Extensions.Contains(ext))
                    return ResxSettings.FileCategory;
            }
            return FileCategory.Other;

        }

        /// <summary>
        /// A file is checkable only when its category's settings are enabled; the two code
        /// categories also need at least one code element selected, so VB code set to
        /// CodeElements.None is rejected even when enabled.
        /// </summary>
        public bool IsValidItem(string moniker)
        {
            bool bRetVal = false;
            switch (GetCategory(moniker))
            {
                case FileCategory.CsCode: bRetVal = CCodeSettings.Enabled && CCodeSettings.CodeElements != CodeElements.None;
                    break;
                case FileCategory.CssCode: bRetVal = CssSettings.Enabled;
                    break;
                case FileCategory.Html: bRetVal = HtmlSettings.Enabled;
                    break;
                case FileCategory.ResX: bRetVal = ResxSettings.Enabled;
                    break;
                case FileCategory.Text: bRetVal = TextSettings.Enabled;
                    break;
                case FileCategory.VbCode: bRetVal = VbCodeSettings.Enabled && VbCodeSettings.CodeElements != CodeElements.None;
                    break;
                case FileCategory.Xml: bRetVal = XmlSettings.Enabled;
                    break;
                // Other, including null or unknown names, is never valid.
                default: bRetVal = false;
                    break;
            }
            return bRetVal;
        }
       #endregion

        #region IProfileManager Members

        /// <summary>
        /// Reads from the registry through the explicit IProfileManager member; does nothing when
        /// no options key exists.
        /// </summary>
        public void Load()
        {
            ((IProfileManager)this).LoadSettingsFromStorage();
        }

        /// <summary>
        /// Writes to the registry through the explicit IProfileManager member, creating the options
        /// key if needed.
        /// </summary>
        public void Save()
        {
            ((IProfileManager)this).SaveSettingsToStorage();
        }

        // @ I have implemented only the registry functionality
        void IProfileManager.LoadSettingsFromStorage()
        {
            // Opened read-only and never created, so when nothing has been stored yet the
            // constructor defaults remain.
            RegistryKey options = GetOptionsRegistryKey(false);
            if (options != null)
            {
                // Any exception while restoring, for example a non-string registry value failing
                // its cast, is caught and discarded, and the instance keeps whatever state it had
                // reached.
                try
                {
                    ((IRegistryPersister)this).Restore(options);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The key returned by GetOptionsRegistryKey belongs to the caller, so it is
                    // released here whether or not restoring succeeded.
                    options.Dispose();
                }
            }
        }

        void IProfileManager.LoadSettingsFromXml(Microsoft.VisualStudio.Shell.Interop.IVsSettingsReader reader)
        {
            throw new NotImplementedException();
        }

        void IProfileManager.ResetSettings()
        {
            throw new NotImplementedException();
        }

        void IProfileManager.SaveSettingsToStorage()
        {
            // Opened writable and created when missing, so the first save builds the key path.
            RegistryKey options = GetOptionsRegistryKey(true);
            if (options != null)
            {
                try
                {
                    ((IRegistryPersister)this).Persist(options);
                }
                catch (Exception)
                {
                }
                finally
                {
                    options.Dispose();
                }
            }
        }

        void IProfileManager.SaveSettingsToXml(Microsoft.VisualStudio.Shell.Interop.IVsSettingsWriter writer)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies by flattening this instance into a dictionary and restoring that into a new
        /// Options, so the copy carries only what the dictionary form holds. The copy has no
        /// service provider and cannot load from or save to the registry itself.
        /// </summary>
        object ICloneable.Clone()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            this.Persist(values);
            Options retVal = new Options(null);
            retVal.Restore(values);
            return retVal;
        }

        #endregion

        #region IPersister Members

        /// <summary>
        /// Writes the dictionary tree to the registry: strings become string values and nested
        /// dictionaries become subkeys, handled recursively, while entries of any other type are
        /// skipped. Registry values and subkeys whose names are not in the dictionary are left as
        /// they are.
        /// </summary>
        private void RegPersistRecursively(Dictionary<string, object> source, RegistryKey destination)
        {
            if (source != null && destination != null)
            {
                foreach (KeyValuePair<string, object> pair in source)
                {
                    string name = pair.Key;
                    object value = pair.Value;
                    string strValue = value as string;
                    if (strValue != null)
                    {
                        destination.SetValue(name, strValue);
                        continue;
                    }
                    Dictionary<string, object> dictValue = value as Dictionary<string, object>;
                    if (dictValue != null)
                    {
                        // A subkey is opened writable first and created only if absent, with
                        // read-write access over the subtree so deeper levels can be written.
                        RegistryKey opened = destination.OpenSubKey(name, true);
                        if (opened == null)
                        {
                            opened = destination.CreateSubKey(name, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        if (opened != null)
                        {
                            // Each subkey handle is disposed once its branch has been written.
                            using (opened)
                                RegPersistRecursively(dictValue, opened);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the nested dictionary form. Every registry value is cast to string, so a value
        /// of another kind, such as a DWORD, throws InvalidCastException; every subkey becomes a
        /// nested dictionary filled recursively. A value and a subkey with the same name make Add
        /// throw on the duplicate key.
        /// </summary>
        private void RegRestoreRecursively(RegistryKey source, Dictionary<string, object> destination)
        {
            if (source == null || destination == null)
                return;
            foreach (string name in source.GetValueNames())
                destination.Add(name, (string)source.GetValue(name));
            foreach (string name in source.GetSubKeyNames())
            {
                Dictionary<string, object> dictValue = new Dictionary<string, object>();
                // The empty dictionary is added before recursing, so the recursive call fills it
                // in place.
                destination.Add(name, dictValue);
                using (RegistryKey subKey = source.OpenSubKey(name, false))
                    RegRestoreRecursively(subKey, dictValue);
            }
        }

        /// <summary>
        /// Flattens with the dictionary Persist first, then mirrors the result into destination; a
        /// null key writes nothing.
        /// </summary>
        void IRegistryPersister.Persist(RegistryKey destination)
        {
            if (destination != null)
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                Persist(values);
                RegPersistRecursively(values, destination);
            }
        }

        /// <summary>
        /// Reads the whole subtree into a dictionary, rewrites the stored CheckAfterBuild text,
        /// then passes the dictionary to the dictionary Restore.
        /// </summary>
        void IRegistryPersister.Restore(RegistryKey source)
        {
            if (source != null)
            {
                // restore the values according to the definition
                Dictionary<string, object> values = new Dictionary<string, object>();
                RegRestoreRecursively(source, values);
                // A subkey named CheckAfterBuild would be a dictionary here and fail the string
                // cast below.
                if (values.ContainsKey("CheckAfterBuild"))
                {
                    // convert from old definition
                    string val = (string)values["CheckAfterBuild"];
                    // The single letters "a", "b" and "c" become the names Never, Always and
                    // ReleaseOnly, so a stored "b" becomes "Always"; any other text, such as a
                    // name that is already stored, passes through unchanged.
                    switch (val)
                    {
                        case "a": val = CheckAfterBuild.Never.ToString(); break;
                        case "b": val = CheckAfterBuild.Always.ToString(); break;
                        case "c": val = CheckAfterBuild.ReleaseOnly.ToString(); break;
                    }
                    values["CheckAfterBuild"] = val;
                }
                Restore(values);
            }
        }

        #endregion

        #region Registry functionality

        /// <summary>
        /// Retrieves the registry key where the settings are stored
        /// </summary>
        /// <param name="forceCreate">to create it or not if does not exist</param>
        /// <returns>return the registry key of the options</returns>
        private RegistryKey GetOptionsRegistryKey(bool forceCreate)
        {
            // take the Visual Studio hive (user)
            if (_provider != null)
            {
                // The Package service supplies the user registry root; without a provider or a
                // package the method returns null.
                Package package = _provider.GetService(typeof(Package)) as Package;
                if (package != null)
                {
                    RegistryKey hive = null;
                    try
                    {
                        // open the user registry root so we can store our settings
                        hive = package.UserRegistryRoot;

                        // Opened writable only when forceCreate is set, so Load gets a read-only
                        // handle.
                        RegistryKey opts = hive.OpenSubKey(Options.REG_SUBKEY, forceCreate);
                        // When forceCreate is false a missing key stays null, which Load treats as
                        // nothing to read.
                        if (opts == null && forceCreate)
                        {
                            // if key does not exist create it
                            return hive.CreateSubKey(Options.REG_SUBKEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        else
                        {
                            return opts;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Only the root handle is disposed here; the returned options key is a
                        // separate handle that stays open and belongs to the caller.
                        if (hive != null)
                        {
                            hive.Dispose();
                        }
                    }
                }
            }
            // Also reached when any registry call throws, because the catch discards the
            // exception.
            return null;
        }

        #endregion
    }
}
