/*
 * Holds a named marker with an optional description and arbitrary user data, all set only through
 * the constructors and read-only afterwards. The string getters turn a null field into an empty
 * string, so callers never see null for Name or Description, while UserData is returned exactly as
 * stored.
 */
namespace C1.FenleVelClient {
	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	internal class C1Anchor {
		[System.Xml.Serialization.XmlAttribute("Name")]
		private string _name;
		[System.Xml.Serialization.XmlAttribute("Description")]
		private string _description;
		[System.Xml.Serialization.XmlElement("UserData")]
		[C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Native)]
		[C1.FenleVelClient.Serialization.C1CheckSerializable()]
		[C1.FenleVelClient.Serialization.C1IgnoreDeserializeError]
		private object _userData;

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public	C1Anchor() {
		}	
		public C1Anchor(string	name) {
			_name = name;
		}
		public C1Anchor(string	name, string description) {
			_name =	name;
			_description = description;
		}
		public C1Anchor(string	name, string description, object userData) {
			_name =	name;
			_description = description;
			_userData =	userData;
		}
		#endregion 

		#region * properties
		/// <summary>
		/// Because a null name reads as empty, C1AnchorCollection.GetByName("") matches an anchor
		/// built with the default constructor, while GetByName(null) never matches any anchor.
		/// </summary>
		public	string Name {
			get {
				if (_name != null)
					return _name;
				return string.Empty;
			}
		}
		public string Description {
			get {
				if (_description != null)
					return _description;
				return string.Empty;
			}
		}
		public object UserData {
			get {
				return _userData;
			}
		}
		#endregion
	}
}
