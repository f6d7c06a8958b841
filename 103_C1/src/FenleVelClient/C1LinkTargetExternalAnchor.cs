using System.ComponentModel;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// An anchor in another document: adds the document file name to the anchor name it inherits.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class C1LinkTargetExternalAnchor : C1LinkTargetAnchor
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 2001;

		/// <summary>
		/// Starts at 2001, above the anchor name's 1001, because unmatched ids fall through to the
		/// base switch. A shared number would be read as the wrong property.
		/// </summary>
		private const int c_pidDocumentFileName = 2001;

		[System.Xml.Serialization.XmlAttribute("DocumentFileName")]
		private string _documentFileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetExternalAnchor"/> class.
        /// </summary>
		public C1LinkTargetExternalAnchor()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetExternalAnchor"/> class.
        /// </summary>
        /// <param name="documentFileName">Name of the document file.</param>
        /// <param name="anchorName">Name of the anchor.</param>
		public C1LinkTargetExternalAnchor(string documentFileName, string anchorName) : base(anchorName)
		{
			_documentFileName = documentFileName;
		}

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Written after the inherited anchor name. It is left out when null or empty.
            writer.WriteStringPropIfNotEmpty(c_pidDocumentFileName, _documentFileName);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidDocumentFileName:
                    _documentFileName = reader.ReadString();
                    break;
                default:
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

		/// <summary>
		/// Gets the name of the document file.
		/// </summary>
		/// <value>The name of the document file.</value>
        public string DocumentFileName
        {
            // Never null; a missing file name gives an empty string.
            get { return _documentFileName == null ? string.Empty : _documentFileName; }
        }
	}
}
