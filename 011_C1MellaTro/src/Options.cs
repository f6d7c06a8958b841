/*
 * Holds the spell checker's options in Visual Studio: the per-file-type settings, dictionary
 * paths, suggestion and word-break options, and whether to check while typing or after a build.
 * GetCategory maps a file's extension to one of the lazily built settings groups, and IsValidItem
 * uses that category to decide whether the file is checked. Load and Save go through the
 * IProfileManager members. Those members open a key under the package's user registry root. They
 * then use the IRegistryPersister members to turn the options into a tree of string values and
 * nested dictionaries through the inherited dictionary Save/Load, and mirror that tree onto
 * registry values and subkeys. Cloning reuses the same dictionary round trip without touching the
 * registry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using C1.MellaTro.Settings;
using C1.Win.LandeRoChecker;
using IOPath = System.IO.Path;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.Win32;

namespace C1.MellaTro
{
    /// <summary>
    /// Class used to represent and handle application's options.
    /// </summary>
    internal class Options : Settings.SpellOptionsBase, IRegistryPersister, IProfileManager, ICloneable
    {
        #region Constants
        /// <summary>
        /// Relative to the package's UserRegistryRoot; GetOptionsRegistryKey opens or creates it
        /// there.
        /// </summary>
        private const string REG_SUBKEY = @"Packages\{1deb34ef-cd05-484e-80e4-c66b42919c87}\Options";

        private const CheckAfterBuild DEF_CHECKAFTERBUILD = CheckAfterBuild.Never;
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

        /// <summary>
        /// Built with no service provider, so GetOptionsRegistryKey returns null for this instance
        /// and its Load and Save leave it unchanged.
        /// </summary>
        public static readonly Options Default = new Options(null);
        /// <summary>
        /// Used only to look up the Package service when a registry key is needed; null turns
        /// storage off.
        /// </summary>
        private IServiceProvider _provider;

        private BaseCodeSettings _cCodeSettings;
        private BaseCodeSettings _vbCodeSettings;
        private HtmlSettings _htmlSettings;
        private BaseSettings _textSettings;
        private BaseSettingsAttr _xmlSettings;
        private BaseSettingsExtReadOnly _cssSettings;
        private BaseSettingsExtReadOnly _resxSettings;
        /// <summary>
        /// Has no initializer, unlike most fields below, so it starts at the enum's zero value
        /// rather than at DEF_CHECKAFTERBUILD.
        /// </summary>
        private CheckAfterBuild _checkAterBuild;
        private bool _checkTyping;
        private bool _useWildcards;
        private bool _multiLingual;
        private string _userDictionary = DEF_USERDICT;
        private string _mainDictionary = DEF_MAINDICT;
        private IgnoreOptions _ignoreOptions = DEF_IGNORE;
        private BreakOptions _breakOptions = DEF_BREAK;
        private WildcardOptions _wildcards = new WildcardOptions();
        private int _maxSuggestions = DEF_MAXSUG;

        public Options(IServiceProvider provider)
        {
            // Picks DEF_CHECKTYPING_UNLIC when there is no engine or the engine reports IsRunTime,
            // otherwise DEF_CHECKTYPING_LIC, matching the two values given to DefaultValueLic on
            // CheckTyping.
            _checkTyping = (MellaTro.Engine == null || MellaTro.Engine.IsRunTime) ? DEF_CHECKTYPING_UNLIC : DEF_CHECKTYPING_LIC;
            _provider = provider;
        }

        /// <summary>
        /// With significantOnly true, CheckAfterBuild, CheckTyping and MaxSuggestions are ignored.
        /// Every other option and every settings group must still match. Neither argument is
        /// checked for null. Reading the group properties creates any group that has not been built
        /// yet.
        /// </summary>
        public static bool Equals(Options a, Options b, bool significantOnly)
        {
            return (significantOnly || a.CheckAfterBuild == b.CheckAfterBuild)
                && a.BreakOptions == b.BreakOptions
                && (significantOnly || a.CheckTyping == b.CheckTyping)
                && a.IgnoreOptions == b.IgnoreOptions
                && a.MainDictionary == b.MainDictionary
                && (significantOnly || a.MaxSuggestions == b.MaxSuggestions)
                && a.MultiLingual == b.MultiLingual
                && a.UserDictionary == b.UserDictionary
                && a.UseWildcards == b.UseWildcards
                && a.Wildcards.Equals(b.Wildcards)
                && a.CCodeSettings.Equals(b.CCodeSettings)
                && a.CssSettings.Equals(b.CssSettings)
                && a.HtmlSettings.Equals(b.HtmlSettings)
                && a.ResxSettings.Equals(b.ResxSettings)
                && a.TextSettings.Equals(b.TextSettings)
                && a.VbCodeSettings.Equals(b.VbCodeSettings)
                && a.XmlSettings.Equals(b.XmlSettings);
        }

        #region public

        [DescriptionResx("Options_CCodeSettingsDesc")]
        [DisplayNameResx("Options_CCodeSettingsDN")]
        public BaseCodeSettings CCodeSettings
        {
            get
            {
                if (_cCodeSettings == null)
                {
                    // Created on first read with defaults. Note that ".js" is listed here and also
                    // in the HTML script-block settings; GetCategory checks this group first, so a
                    // .js file resolves to CSharp.
                    _cCodeSettings = new BaseCodeSettings(FileCategory.CSharp, true,
                        new[] { ".cs", ".cpp", ".h", ".js", ".ts" },
                        CodeElements.Strings | CodeElements.Comments | CodeElements.XmlComments);
                }
                return _cCodeSettings;
            }
        }

        [DisplayNameResx("Options_CssSettingsDN")]
        [DescriptionResx("Options_CssSettingsDesc")]
        public BaseSettingsExtReadOnly CssSettings
        {
            get
            {
                if (_cssSettings == null)
                {
                    _cssSettings = new BaseSettingsExtReadOnly(FileCategory.Text2, true, new[] { ".css" });
                }
                return _cssSettings;
            }
        }

        [DisplayNameResx("Options_HtmlSettingsDN")]
        [DescriptionResx("Options_HtmlSettingsDesc")]
        public HtmlSettings HtmlSettings
        {
            get
            {
                if (_htmlSettings == null)
                {
                    // Besides the page extensions, this takes the attribute names whose values are
                    // checked and a nested script-block settings object for embedded script.
                    _htmlSettings = new HtmlSettings(FileCategory.Html,
                                                     true,
                                                     new[]{".ascx", ".aspx", ".htm", ".html", ".master"},
                                                     new[] { "alt", "text", "tag", "tooltip", "value" },
                                                     new ScriptBlockCodeSettings(FileCategory.CSharp, true,
                                                     new string[] { ".js" },
                                                     SimplifiedCodeElements.Strings | SimplifiedCodeElements.Comments,
                                                     ScriptType.None));
                }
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
                {
                    _resxSettings = new BaseSettingsExtReadOnly(FileCategory.Resource,  true,
                                                                new[] { ".resx" });
                }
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
                {
                    _textSettings = new BaseSettings(FileCategory.Text, true, new[] { ".txt", ".text" });
                }
                return _textSettings;
            }
        }

        [DisplayNameResx("Options_VbCodeSettingsDN")]
        [DescriptionResx("Options_VbCodeSettingsDesc")]
        public BaseCodeSettings VbCodeSettings
        {
            get
            {
                if (_vbCodeSettings == null)
                {
                    _vbCodeSettings = new BaseCodeSettings(FileCategory.VisualBasic, true, new[] { ".vb" },
                        CodeElements.Strings | CodeElements.Comments | CodeElements.XmlComments);
                }
                return _vbCodeSettings;
            }
        }

        [DescriptionResx("Options_XmlSettingsDesc")]
        [DisplayNameResx("Options_XmlSettingsDN")]
        public BaseSettingsAttr XmlSettings
        {
            get
            {
                if (_xmlSettings == null)
                {
                    // Starts with an empty attribute list, so by default no XML attribute names
                    // are singled out.
                    _xmlSettings = new BaseSettingsAttr(FileCategory.Xml, true,
                        new[] { ".config", ".xaml", ".xml" }, new string[0]);
                }
                return _xmlSettings;
            }
        }

        [Browsable(false)]
        [DefaultValue(DEF_USERDICT)]
        public string UserDictionary
        {
            get { return _userDictionary; }
            set { _userDictionary = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_MAINDICT)]
        public string MainDictionary
        {
            get { return _mainDictionary; }
            set { _mainDictionary = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_CHECKAFTERBUILD)]
        public CheckAfterBuild CheckAfterBuild
        {
            get { return _checkAterBuild; }
            set { _checkAterBuild = value; }
        }

        [Browsable(false)]
        [DefaultValueLic(DEF_CHECKTYPING_LIC, DEF_CHECKTYPING_UNLIC)]
        public bool CheckTyping
        {
            get { return _checkTyping; }
            set { _checkTyping = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_IGNORE)]
        public IgnoreOptions IgnoreOptions
        {
            get { return _ignoreOptions; }
            set { _ignoreOptions = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_BREAK)]
        public BreakOptions BreakOptions
        {
            get { return _breakOptions; }
            set { _breakOptions = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_MAXSUG)]
        public int MaxSuggestions
        {
            get { return _maxSuggestions; }
            set { _maxSuggestions = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_MULTILING)]
        public bool MultiLingual
        {
            get { return _multiLingual; }
            set { _multiLingual = value; }
        }

        [Browsable(false)]
        [DefaultValue(DEF_USEWILDCARDS)]
        public bool UseWildcards
        {
            get { return _useWildcards; }
            set { _useWildcards = value; }
        }

        [Browsable(false)]
        public WildcardOptions Wildcards
        {
            get { return _wildcards; }
            set { _wildcards = value; }
        }

        /// <summary>
        /// Extracts the extension with its leading dot and lowercases it, then tests the groups in
        /// a fixed order: C, VB, HTML, text, XML, CSS, resx. The first match wins. For example,
        /// "Main.CS" gives ".cs", which matches CCodeSettings and returns CSharp. A null or empty
        /// moniker returns None.
        /// </summary>
        public FileCategory GetCategory(string moniker)
        {
            if (!string.IsNullOrEmpty(moniker))
            {
                // Lowercasing lets mixed-case file names match the lowercase extension lists the
                // groups are created with.
                string strExt = IOPath.GetExtension(moniker).ToLower();
                if (CCodeSettings.Extensions.Contains(strExt)) return CCodeSettings.FileCategory;
                if (VbCodeSettings.Extensions.Contains(strExt)) return VbCodeSettings.FileCategory;
                if (HtmlSettings.Extensions.Contains(strExt)) return HtmlSettings.FileCategory;
                if (TextSettings.Extensions.Contains(strExt)) return TextSettings.FileCategory;
                if (XmlSettings.Extensions.Contains(strExt)) return XmlSettings.FileCategory;
                if (CssSettings.Extensions.Contains(strExt)) return CssSettings.FileCategory;
                if (ResxSettings.Extensions.Contains(strExt)) return ResxSettings.FileCategory;
            }
            return FileCategory.None;
        }

        /// <summary>
        /// A file counts as checkable only when its category's group is enabled. For the two code
        /// categories, that group must also have at least one code element (strings, comments, XML
        /// comments) selected. Unknown extensions fall to the default branch and are rejected.
        /// </summary>
        public bool IsValidItem(string moniker)
        {
            bool bSupp = false;
            switch (GetCategory(moniker))
            {
                case FileCategory.CSharp:
                    // With CodeElements cleared there is nothing inside a code file to check, so
                    // an enabled group still rejects it.
                    bSupp = CCodeSettings.Enabled && (CCodeSettings.CodeElements != 0);
                    break;

                case FileCategory.Text2:
                    bSupp = CssSettings.Enabled;
                    break;

                case FileCategory.Html:
                    bSupp = HtmlSettings.Enabled;
                    break;

                case FileCategory.Resource:
                    bSupp = ResxSettings.Enabled;
                    break;

                case FileCategory.Text:
                    bSupp = TextSettings.Enabled;
                    break;

                case FileCategory.VisualBasic:
                    bSupp = VbCodeSettings.Enabled && (VbCodeSettings.CodeElements != 0);
                    break;

                case FileCategory.Xml:
                    bSupp = XmlSettings.Enabled;
                    break;

                default:
                    bSupp = false;
                    break;
            }
            return bSupp;
        }

        /// <summary>
        /// Method used to load the options settings from storage
        /// </summary>
        public void Load()
        {
            ((IProfileManager)this).LoadSettingsFromStorage();
        }
        /// <summary>
        /// Method used to save the options settings to storage
        /// </summary>
        public void Save()
        {
            ((IProfileManager)this).SaveSettingsToStorage();
        }

        #region IProfileManager Members
        /// <summary>
        /// Opens the options key read-only and restores from it. If the key is absent, or there is
        /// no provider or package, the current values stay as they are. Any exception during
        /// restore is swallowed, and the key is disposed either way.
        /// </summary>
        void IProfileManager.LoadSettingsFromStorage()
        {
            RegistryKey options = GetOptionsRegistryKey(false);
            if (options != null)
            {
                try
                {
                    ((IRegistryPersister)this).RestoreFrom(options);
                }
                catch (Exception)
                { }
                finally
                {
                    // GetOptionsRegistryKey hands over an open subkey and leaves closing it to the
                    // caller, so it is disposed here.
                    options.Dispose();
                }
                return;
            }
        }

        void IProfileManager.LoadSettingsFromXml(IVsSettingsReader reader)
        {
            // Visual Studio settings import/export through XML is not handled; only the registry
            // store is used.
            throw new NotSupportedException();
        }

        void IProfileManager.ResetSettings()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Asks for a writable key, creating the options subkey if needed, and writes every option
        /// to it. Write errors are swallowed, so a failed save leaves no sign to the caller.
        /// </summary>
        void IProfileManager.SaveSettingsToStorage()
        {
            RegistryKey options = GetOptionsRegistryKey(true);
            if (options != null)
            {
                try
                {
                    ((IRegistryPersister)this).PersistTo(options);
                }
                catch (Exception)
                { }
                finally
                {
                    options.Dispose();
                }
                return;
            }
        }

        void IProfileManager.SaveSettingsToXml(IVsSettingsWriter writer)
        {
            throw new NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Copies by saving into a dictionary and loading that into a fresh instance. The copy has
        /// a null provider, so calling Load or Save on it never reaches the registry.
        /// </summary>
        object ICloneable.Clone()
        {
            Dictionary<string, object> cfg = new Dictionary<string, object>();
            Save(cfg);
            Options copy = new Options(null);
            copy.Load(cfg);
            return copy;
        }
        #endregion

        #region IRegistryPersister Members
        /// <summary>
        /// First flattens the options into a dictionary of strings and nested dictionaries, then
        /// writes that tree under destination.
        /// </summary>
        void IRegistryPersister.PersistTo(RegistryKey destination)
        {
            if (destination != null)
            {
                Dictionary<string, object> pOpts = new Dictionary<string, object>();
                Save(pOpts);
                RegPersistRecursively(pOpts, destination);
            }
        }

        /// <summary>
        /// Reads the whole key tree into a dictionary before applying anything through the
        /// inherited Load. An exception while reading therefore leaves the options untouched.
        /// </summary>
        void IRegistryPersister.RestoreFrom(RegistryKey source)
        {
            if (source != null)
            {
                Dictionary<string, object> pOpts = new Dictionary<string, object>();
                RegRestoreRecursively(source, pOpts);
                // Single-letter CheckAfterBuild values are rewritten to enum names before loading.
                // For example, a stored "b" becomes "Always". Any other string passes through
                // unchanged.
                if (pOpts.ContainsKey("CheckAfterBuild"))
                {
                    string checkAfterBuild = (string)pOpts["CheckAfterBuild"];
                    switch (checkAfterBuild)
                    {
                        case "a":
                            checkAfterBuild = CheckAfterBuild.Never.ToString();
                            break;
                        case "b":
                            checkAfterBuild = CheckAfterBuild.Always.ToString();
                            break;
                        case "c":
                            checkAfterBuild = CheckAfterBuild.ReleaseOnly.ToString();
                            break;
                    }
                    pOpts["CheckAfterBuild"] = checkAfterBuild;
                }
                Load(pOpts);
            }
        }
        #endregion

        #region helpers
        /// <summary>
        /// Each string value becomes a registry string value of the same name. Each nested
        /// dictionary becomes a subkey, opened for writing or created, and is filled recursively.
        /// Values of any other type are skipped.
        /// </summary>
        private void RegPersistRecursively(Dictionary<string, object> source, RegistryKey destination)
        {
            if (source != null && destination != null)
            {
                foreach (KeyValuePair<string, object> obj in source)
                {
                    string key = obj.Key;
                    object val = obj.Value;
                    string sVal = val as string;
                    if (sVal != null)
                    {
                        destination.SetValue(key, sVal);
                    }
                    else
                    {
                        Dictionary<string, object> dVal = val as Dictionary<string, object>;
                        if (dVal != null)
                        {
                            // Opening with write access first reuses an existing subkey;
                            // CreateSubKey runs only when it is missing.
                            RegistryKey dest = destination.OpenSubKey(key, true);
                            if (dest == null)
                            {
                                dest = destination.CreateSubKey(key, RegistryKeyPermissionCheck.ReadWriteSubTree);
                            }
                            if (dest != null)
                            {
                                // Each subkey is disposed as soon as its branch is written, so
                                // only one handle per level stays open during the recursion.
                                using (dest)
                                {
                                    RegPersistRecursively(dVal, dest);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree PersistTo writes: registry values become string entries and subkeys
        /// become nested dictionaries, recursively. Each value is cast to string, so a non-string
        /// registry value throws. A value and a subkey sharing a name would make the second Add
        /// throw. Both cases end up in the caller's catch.
        /// </summary>
        private void RegRestoreRecursively(RegistryKey source, Dictionary<string, object> destination)
        {
            if (source == null || destination == null)
            {
                return;
            }
            foreach (string subValue in source.GetValueNames())
            {
                destination.Add(subValue, (string) source.GetValue(subValue));
            }
            foreach (string subKey in source.GetSubKeyNames())
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                destination.Add(subKey, dict);
                // Opened read-only. If the subkey cannot be opened, the null check at the top of
                // the recursive call leaves its dictionary empty.
                using (RegistryKey newSource = source.OpenSubKey(subKey, false))
                {
                    RegRestoreRecursively(newSource, dict);
                }
            }
        }

        /// <summary>
        /// Returns the open options subkey, or null when there is no provider, no Package service,
        /// or any registry error. When forceCreate is true the key is opened writable and created
        /// if absent. When it is false, a missing key gives null. The caller owns and must dispose
        /// the returned key.
        /// </summary>
        private RegistryKey GetOptionsRegistryKey(bool forceCreate)
        {
            if (_provider != null)
            {
                Microsoft.VisualStudio.Shell.Package package = _provider.GetService(typeof(Microsoft.VisualStudio.Shell.Package)) as Microsoft.VisualStudio.Shell.Package;
                if (package != null)
                {
                    RegistryKey rKey = null;
                    try
                    {
                        rKey = package.UserRegistryRoot;
                        // The writable flag follows forceCreate, so loading never asks for write
                        // access.
                        RegistryKey optionsKey = rKey.OpenSubKey(REG_SUBKEY, forceCreate);
                        if ((optionsKey == null) && forceCreate)
                        {
                            return rKey.CreateSubKey(REG_SUBKEY, RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                        return optionsKey;
                    }
                    catch (Exception)
                    { }

                    finally
                    {
                        // Only the root key is released here; the returned subkey is a separate
                        // handle and stays open for the caller.
                        if (rKey != null)
                            rKey.Dispose();
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
