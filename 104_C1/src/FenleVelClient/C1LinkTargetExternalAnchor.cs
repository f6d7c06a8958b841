/*
 * Represents an anchor target that lives in another document file. It adds a file name to the
 * anchor name it inherits. The file name is saved through the same native property-id scheme and
 * as an XML attribute. When unset, it reads back as an empty string.
 */
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    internal class C1LinkTargetExternalAnchor : C1LinkTargetAnchor
    {
        [XmlAttribute("DocumentFileName")]
        private string _fileName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 2001;
        const int pidFileName = c_pidFirst;

        public C1LinkTargetExternalAnchor()
            : base()
        {
        }

        public C1LinkTargetExternalAnchor(string documentFileName, string anchorName)
            : base(anchorName)
        {
            _fileName = documentFileName;
        }

        internal override void NS_Serialize(C1WriterBase writer)
        {
            // The base chain writes first, including the anchor name, and then the file name is
            // added.
            base.NS_Serialize(writer);
            writer.WriteStringPropIfNotEmpty(pidFileName, _fileName);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            switch (pid)
            {
                case pidFileName:
                    _fileName = reader.ReadString();
                    break;
                default:
                    // Id 1001, the anchor name, and any other unrecognised id fall through to the
                    // anchor and link-target bases.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        public string DocumentFileName
        {
            get { return _fileName != null ? _fileName : string.Empty; }
        }
    }
}
