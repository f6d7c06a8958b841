/*
 * Extends an anchor with an integer position, stored as the XML attribute "Position". Every
 * constructor forwards name, description and user data to the base, and a constructor without a
 * position argument leaves Position at 0.
 */
namespace C1.FenleVelClient {
	internal class C1AnchorText: C1Anchor {
		[System.Xml.Serialization.XmlAttribute("Position")]
		private int	_position;

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1AnchorText() {
		}	
		public C1AnchorText(string	name) : base(name) {
		}	
		public C1AnchorText(string	name, string description) : base(name, description) {
		}	
		public C1AnchorText(string	name, string description, object userData) : base(name, description, userData) {
		}	
		/// <summary>
		/// From here on the constructors mirror the three base overloads but also take a position;
		/// for example, new C1AnchorText("a", 12) has Name "a", empty Description, null UserData
		/// and Position 12.
		/// </summary>
		public C1AnchorText(string	name, int position) : base(name) {
			_position =	position;
		}	
		public C1AnchorText(string	name, string description, int position) : base(name, description) {
			_position =	position;
		}	
		public C1AnchorText(string	name, string description, object userData, int position) : base(name, description, userData) {
			_position =	position;
		}		
		#endregion 

		#region * properties
		public int Position {
			get {
				return _position;
			}
		}
		#endregion 
	}
}
