// In no part: the base of 155's RDL importer (src/FenleVel/Import/RdlImporter.cs) under the names the importer
// calls, over 019's XmlImporter (the XML loading, namespace-prefixed XPath selection and node paths) and
// ImporterBase (the document and the messages).
using System;
using System.Xml;

namespace C1.FenleVel
{
    internal abstract class XmlImporterBase : XmlImporter
    {
        /// <summary>How bad a problem found in the imported file is: a fatal one stops the import.</summary>
        internal enum WarningLevel
        {
            Low,
            Medium,
            Fatal,
        }

        /// <summary>The file imported.</summary>
        public string FileName
        {
            get { return FilePath; }
            set { FilePath = value; }
        }

        /// <summary>The loaded file, while the import runs.</summary>
        protected XmlDocument m_xmlDocument
        {
            get { return xmlDocument; }
        }

        /// <summary>The prefixes of the file's namespaces; the importer adds its default one.</summary>
        protected XmlNamespaceManager m_xmlNamespaceManager
        {
            get { return namespaceManager; }
        }

        /// <summary>The prefix of the file's default namespace in the paths the importer selects by.</summary>
        protected abstract string GetDefaultNamespace();

        /// <summary>Reads the loaded file into the document.</summary>
        protected abstract void InternalXmlImport();

        /// <summary>Forgets what an earlier import left: its messages.</summary>
        protected virtual void Clear()
        {
            Messages.Clear();
        }

        protected override string DefaultNamespacePrefix()
        {
            return GetDefaultNamespace();
        }

        protected override void ImportElements()
        {
            Clear();
            InternalXmlImport();
        }

        internal XmlNode SelectSingleNode(XmlNode node, string xpath)
        {
            return SelectNode(node, xpath);
        }

        /// <summary>The text of the child <paramref name="name"/>, or <paramref name="defaultValue"/>.</summary>
        internal string GetString(XmlNode node, string name, string defaultValue)
        {
            return GetNodeText(node, name, defaultValue);
        }

        /// <summary>The whole number the child <paramref name="name"/> holds, or <paramref name="defaultValue"/>.</summary>
        internal int GetInt(XmlNode node, string name, int defaultValue)
        {
            return GetNodeInt(node, name, defaultValue);
        }

        /// <summary>The whole number a node holds, or <paramref name="defaultValue"/>.</summary>
        internal int GetInt(XmlNode node, int defaultValue)
        {
            return ParseInt(node, defaultValue);
        }

        /// <summary>Records a problem: a fatal one as an error, the others as warnings.</summary>
        internal void AddWarning(WarningLevel level, string format, params object[] args)
        {
            MessageKind kind = level == WarningLevel.Fatal ? MessageKind.Error : MessageKind.Warning;
            if (args == null || args.Length == 0)
                AddMessage(kind, format);
            else
                AddMessageFormat(kind, format, args);
        }
    }
}
