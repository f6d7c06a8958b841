/*
 * Holds a hyperlink target that points at an IDocumentLocation, kept in one field shared by the
 * public DocumentLocation property, the private XML-facing SerializeDocumentLocation property and
 * the native NS_Serialize/NS_DeserializeProp pair. Native writing stores the base class's
 * properties first, then the location as a reference under id 1002. Reading dispatches on each
 * property id and passes unknown ids to the base class.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class C1LinkTargetDocumentLocation : C1LinkTarget
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		const int c_pidDocumentLocation = 1001;
		const int c_pidIDocumentLocation = 1002;

		IDocumentLocation _documentLocation;

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetDocumentLocation class.
		/// </summary>
		public C1LinkTargetDocumentLocation()
		{
		}

		/// <summary>
		/// Initializes a new instance of the C1LinkTargetDocumentLocation class with specified IDocumentLocation document location.
		/// </summary>
		/// <param name="documentLocation">The IDocumentLocation document location to be associated with.</param>
		public C1LinkTargetDocumentLocation(IDocumentLocation documentLocation)
		{
			_documentLocation = documentLocation;
		}

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Written as a reference, so NS_DeserializeProp must read it with ReadRef under the
            // same id.
            writer.WriteRefProp(c_pidIDocumentLocation, _documentLocation);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidIDocumentLocation:
                    // The field is set inside the callback with the object ReadRef supplies, not
                    // from a return value.
                    reader.ReadRef((v) =>
                        {
                            this._documentLocation = (IDocumentLocation)v;
                        });
                    break;
                // Ids this class does not handle go to C1LinkTarget, so inherited properties still
                // load.
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        /// <summary>
        /// This is a private alias of the same field that carries the XML attribute name and the
        /// C1Reference marker.
        /// </summary>
        [XmlAttribute("DocumentLocation")]
        [C1Reference()]
        IDocumentLocation SerializeDocumentLocation
        {
            get
            {
                return _documentLocation;
            }
            set
            {
                _documentLocation = value;
            }
        }

		[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		bool ShouldSerializeDocumentLocation()
		{
			// Returns false while no location is set, so a serializer that honours this method can
			// skip it.
			return _documentLocation != null;
		}

		/// <summary>
		/// Gets the IDocumentLocation document location.
		/// </summary>
		public IDocumentLocation DocumentLocation
		{
			get
			{
				return _documentLocation;
			}
			set
			{
				_documentLocation = value;
			}
		}
	}
}
