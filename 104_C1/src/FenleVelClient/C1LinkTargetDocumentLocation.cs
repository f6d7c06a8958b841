/*
 * Represents a link target that points at an IDocumentLocation object. The location is saved as a
 * reference, not as an inline value. Native serialization writes the reference under a property
 * id. Loading hands the resolved object to a callback, which stores it. For XML, the location goes
 * through a private property marked as a reference.
 */
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using System.ComponentModel;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
    [DoNotObfuscate]
    internal class C1LinkTargetDocumentLocation : C1LinkTarget
    {
        private IDocumentLocation _documentLocation;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        const int pidDocumentLocation = c_pidFirst;
        /// <summary>
        /// The reference is written and read under this id.
        /// </summary>
        const int pidDocumentLocation2 = pidDocumentLocation + 1;

        public C1LinkTargetDocumentLocation()
            : base()
        {
        }

        public C1LinkTargetDocumentLocation(IDocumentLocation documentLocation)
            : base()
        {
            _documentLocation = documentLocation;
        }

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Only a reference to the location is written. The object itself is serialized
            // wherever the writer keeps referenced objects.
            writer.WriteRefProp(pidDocumentLocation2, _documentLocation);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            switch (pid)
            {
                case pidDocumentLocation2:
                    // ReadRef is given a callback rather than returning the object, so the field
                    // is set whenever the reader delivers the referenced object.
                    reader.ReadRef(OnLoadDocumentLocation2);
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        /// <summary>
        /// Gives the XML path access to the same field that the public DocumentLocation property
        /// uses.
        /// </summary>
        [C1Reference]
        [XmlAttribute("DocumentLocation")]
        private IDocumentLocation SerializeDocumentLocation
        {
            get { return _documentLocation; }
            set { _documentLocation = value; }
        }

        [DoNotObfuscate]
        bool ShouldSerializeDocumentLocation() { return _documentLocation != null; }

        public IDocumentLocation DocumentLocation
        {
            get { return _documentLocation; }
            set { _documentLocation = value; }
        }

        void OnLoadDocumentLocation2(object referencedObject)
        {
            // This cast throws InvalidCastException if the delivered object does not implement
            // IDocumentLocation.
            _documentLocation = (IDocumentLocation)referencedObject;
        }
    }
}
