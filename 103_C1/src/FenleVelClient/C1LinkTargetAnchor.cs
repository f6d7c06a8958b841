using System.ComponentModel;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// C1LinkTargetAnchor is a class which defines a fixed target of hyperlink.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class C1LinkTargetAnchor : C1LinkTarget
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1001;

		/// <summary>
		/// Property ids begin at c_pidFirst (1001). C1LinkTargetExternalAnchor derives from this
		/// class and numbers its own from 2001, so the two ranges never overlap in the shared
		/// switch chain.
		/// </summary>
		private const int c_pidAnchorName = 1001;

		/// <summary>
		/// Name of a hyperlink anchor.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("AnchorName")]
		private string _anchorName;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetAnchor"/> class.
        /// </summary>
		public C1LinkTargetAnchor()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinkTargetAnchor"/> class.
        /// </summary>
        /// <param name="anchorName">Name of the anchor.</param>
		public C1LinkTargetAnchor(string anchorName)
		{
			this._anchorName = anchorName;
		}

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // Base properties are written first. A null or empty name writes nothing, so after a
            // reload the field stays null and AnchorName gives an empty string.
            writer.WriteStringPropIfNotEmpty(c_pidAnchorName, _anchorName);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidAnchorName:
                    _anchorName = reader.ReadString();
                    break;
                default:
                    // Ids this class does not own go to the base class, which reads its own
                    // properties.
                    base.NS_DeserializeProp(reader);
                    break;
            }
        }

        internal string AnchorNameInt
        {
            get { return _anchorName; }
            set { _anchorName = value; }
        }
		/// <summary>
		/// Gets the name of the anchor.
		/// </summary>
		/// <value>The name of the anchor.</value>
        public string AnchorName
        {
            // Never null; a missing name comes back as an empty string.
            get { return _anchorName == null ? string.Empty : _anchorName; }
        }
	}
}
