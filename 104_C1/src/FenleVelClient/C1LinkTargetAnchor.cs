/*
 * Represents a link target that points at a named anchor. The anchor name can be saved in two
 * ways: through native serialization under a numeric property id, or as the "AnchorName" XML
 * attribute. Readers get an empty string instead of null when no name is set.
 */
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    internal class C1LinkTargetAnchor : C1LinkTarget
    {
        [XmlAttribute("AnchorName")]
        private string _anchorName;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        const int pidAnchorName = c_pidFirst;

        public C1LinkTargetAnchor()
            : base()
        {
        }
        public C1LinkTargetAnchor(string anchorName)
        {
            _anchorName = anchorName;
        }

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // The base properties are written first, and the anchor name follows under its own id.
            writer.WriteStringPropIfNotEmpty(pidAnchorName, _anchorName);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            switch (pid)
            {
                case pidAnchorName:
                    _anchorName = reader.ReadString();
                    break;
                default:
                    // Any id not handled here goes to the base class, so properties it wrote are
                    // still restored.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        internal string AnchorNameInt
        {
            get { return _anchorName; }
            set { _anchorName = value; }
        }

        public string AnchorName
        {
            get
            {
                // A target that never got a name, or whose name was not loaded, reads as "" rather
                // than null.
                return _anchorName != null ? _anchorName : string.Empty;
            }
        }
    }
}
