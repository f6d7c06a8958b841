/*
 * Describes a hyperlink as a link target plus status text, user data and a state that starts as
 * Normal. The constructor overloads choose the target kind: a RenderObject or ParagraphObject is
 * wrapped in a C1LinkTargetDocumentLocation, and a plain string becomes a C1LinkTargetAnchor.
 * Clone creates an empty hyperlink and then calls CopyFrom. CopyFrom assigns the four fields
 * directly, so a copy shares the same link target and user data objects as its source.
 */
using System;
using System.ComponentModel;


namespace C1.FenleVelClient {

	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	internal class C1Hyperlink : System.ICloneable {
		#region * fields
		/// <summary>
		/// Keep this constant, the field initializer and the DefaultValue attribute on _state in
		/// agreement; all three name Normal.
		/// </summary>
		internal const C1HyperlinkStateEnum DefaultState = C1HyperlinkStateEnum.Normal;
		[System.Xml.Serialization.XmlAttribute("StatusText")]
		private		string _statusText;
		[System.Xml.Serialization.XmlElement("LinkTarget")]
		private		C1LinkTarget _linkTarget;
		[System.Xml.Serialization.XmlElement("UserData")]
		[C1.FenleVelClient.Serialization.C1TypeSerialization(C1.FenleVelClient.Serialization.C1TypeSerializationEnum.Native)]
		[C1.FenleVelClient.Serialization.C1CheckSerializable()]
		[C1.FenleVelClient.Serialization.C1IgnoreDeserializeError]
		private		object _userData;
		[System.Xml.Serialization.XmlAttribute("State")]
		[System.ComponentModel.DefaultValue(C1HyperlinkStateEnum.Normal)]
		private		C1HyperlinkStateEnum _state = C1HyperlinkStateEnum.Normal;
		#endregion * fields

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1Hyperlink() {
		}
		public C1Hyperlink(RenderObject parent) {
			_linkTarget = new C1LinkTargetDocumentLocation(parent);
		}
		public C1Hyperlink(ParagraphObject item) {
			_linkTarget = new C1LinkTargetDocumentLocation(item);
		}
		public C1Hyperlink(	C1LinkTarget linkTarget) {
			_linkTarget = linkTarget;
		}
		public C1Hyperlink(	C1LinkTarget linkTarget, string	statusText) {
			_linkTarget	= linkTarget;
			_statusText = statusText;
		}
		public C1Hyperlink(	C1LinkTarget linkTarget, string	statusText,	object userData) {
			_linkTarget	= linkTarget;
			_statusText = statusText;
			_userData = userData;
		}
		// simplified anchor link
		public C1Hyperlink(	string anchorName) {
			_linkTarget	= new C1LinkTargetAnchor(anchorName);
		}
		
		#endregion ** constructors

		#region ** public
		/// <summary>
		/// from must not be null, because reading from._statusText on null throws
		/// NullReferenceException. Reference fields are copied as references, so changing the
		/// shared target through AnchorNameInt on one hyperlink also changes it for the other.
		/// </summary>
		public void	CopyFrom(C1Hyperlink from) {
			_statusText	= from._statusText;
			_linkTarget	= from._linkTarget;
			_userData = from._userData;
			_state = from._state;
		}
		public	C1Hyperlink	Clone() {
			C1Hyperlink copy = new C1Hyperlink();
			copy.CopyFrom(this);
			return copy;
		}
		#endregion ** public

		#region * properties
		/// <summary>
		/// The setter stores null as given, and the getter then reports an empty string.
		/// </summary>
		public	string StatusText {
			set	{ _statusText =	value; }
			get	{
				if (_statusText	!= null)
					return _statusText;
				return string.Empty;
			}
		}

		/// <summary>
		/// The location linked to.
		/// </summary>
		public	C1LinkTarget LinkTarget	{
			set	{ _linkTarget =	value; }
			get	{ return _linkTarget; }
		}

		/// <summary>
		/// User defined data.
		/// </summary>
		public	object UserData	{
			set	{ _userData	= value; }
			get	{ return _userData;	}
		}
		/// <summary>
		/// The status of a hyperlink.
		/// </summary>
		public	C1HyperlinkStateEnum State {
			set	{ _state = value; }
			get	{ return _state; }
		}
		#endregion * properties

		#region ICloneable Members
		/// <summary>
		/// The ICloneable entry point forwards to the typed Clone, so both ways of copying return
		/// the same result.
		/// </summary>
		object	ICloneable.	Clone()	{ return this.Clone(); }
		#endregion
	}
}
