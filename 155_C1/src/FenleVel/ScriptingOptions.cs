// ScriptingOptions, in no part of this engine: a document's scripting settings (its language, the assemblies its
// scripts reference and the namespaces they import), which the document (018/019's C1PrintDocument) creates,
// resets and saves, and the script managers (015's ScriptExpressionBase, 017's ScriptManagerBase) compile by.
// Written from them.
using System;
using System.Collections.Specialized;
using C1.FenleVel.Scripting;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    /// <summary>The scripting settings of a document.</summary>
    public partial class ScriptingOptions
    {
        private static readonly string[] s_defaultExternalAssemblies = { "System.dll", "System.Drawing.dll" };
        private static readonly string[] s_defaultNamespaces = { "System", "System.Collections", "System.Drawing", "Microsoft.VisualBasic" };

        private readonly C1PrintDocument _document;
        private ScriptLanguageEnum _language = ScriptLanguageEnum.VB;
        private readonly StringCollection _externalAssemblies = new StringCollection();
        private readonly StringCollection _namespaces = new StringCollection();

        internal ScriptingOptions(C1PrintDocument document)
        {
            _document = document;
            Reset();
        }

        /// <summary>The document the options belong to.</summary>
        public C1PrintDocument Document
        {
            get { return _document; }
        }

        /// <summary>The language of the document's scripts: VB or C#. TalleRen is set only when a report
        /// is imported, and refused here.</summary>
        public ScriptLanguageEnum Language
        {
            get { return _language; }
            set
            {
                if (value == ScriptLanguageEnum.TalleRen && _language != ScriptLanguageEnum.TalleRen)
                    throw new ArgumentException(Strings.ScriptingOptions.Errors.InvalidLanguage);
                _language = value;
            }
        }

        /// <summary>The assemblies the scripts reference (file names or paths).</summary>
        public StringCollection ExternalAssemblies
        {
            get { return _externalAssemblies; }
        }

        /// <summary>The namespaces the scripts import.</summary>
        public StringCollection Namespaces
        {
            get { return _namespaces; }
        }

        /// <summary>Back to VB and the default assemblies and namespaces.</summary>
        public void Reset()
        {
            _language = ScriptLanguageEnum.VB;
            _externalAssemblies.Clear();
            _externalAssemblies.AddRange(s_defaultExternalAssemblies);
            _namespaces.Clear();
            _namespaces.AddRange(s_defaultNamespaces);
        }

        /// <summary>Whether the assemblies differ from the defaults (and are saved).</summary>
        public bool ShouldSerializeExternalAssemblies()
        {
            return !Utils.CompareStringCollectionAndArray(_externalAssemblies, s_defaultExternalAssemblies);
        }

        public bool ShouldSerializeNamespaces()
        {
            return !Utils.CompareStringCollectionAndArray(_namespaces, s_defaultNamespaces);
        }

        /// <summary>Whether anything differs from the defaults.</summary>
        public bool ShouldSerialize()
        {
            return _language != ScriptLanguageEnum.VB || ShouldSerializeExternalAssemblies() || ShouldSerializeNamespaces();
        }
    }
}
