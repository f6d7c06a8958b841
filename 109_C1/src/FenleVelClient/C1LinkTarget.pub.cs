/*
 * Defines the kinds of destination a hyperlink can point to. The abstract base has no members, and
 * each subclass adds its own data: an anchor name, an anchor name plus a document file, a file to
 * act on, a page jump, or a reference to a document location. The values are set in constructors
 * and exposed through read-only properties. Null strings read back as empty strings, except the
 * file command, which reads back as "open". Data fields are mapped to XML attributes for
 * serialization.
 */
using C1.FenleVelClient.Serialization;


namespace C1.FenleVelClient {
	[C1.FenleVelClient.Serialization.C1ClassSerialization(true)]
	internal abstract class C1LinkTarget {
		public C1LinkTarget() {
		}
	}

	/// <summary>
	/// Carries no data of its own; only its type tells it apart from the other targets.
	/// </summary>
	internal class C1LinkTargetUser: C1LinkTarget {
		public C1LinkTargetUser() {
		}
	}

	internal class C1LinkTargetAnchor: C1LinkTarget {
		#region * fields
		[System.Xml.Serialization.XmlAttribute("AnchorName")]
		private		string _anchorName;
		#endregion * fields

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1LinkTargetAnchor() {
		}
		public C1LinkTargetAnchor(string anchorName) {
			_anchorName = anchorName;
		}
		#endregion ** constructors

		#region ** internal
		/// <summary>
		/// Returns the raw field, null included, and is the only member here that can change the
		/// name after construction; AnchorName maps null to an empty string.
		/// </summary>
		internal string AnchorNameInt {
			get { return _anchorName; }
			set { _anchorName = value; }
		}
		#endregion ** internal

		#region * properties
		public	string AnchorName {
			get {
				if (_anchorName	!= null)
					return _anchorName;
				return string.Empty;
			}
		}
		#endregion * properties
	}

	/// <summary>
	/// Inherits the anchor name storage from C1LinkTargetAnchor. Note the constructor argument
	/// order: the file name comes first, then the anchor name, which is passed to the base.
	/// </summary>
	internal class C1LinkTargetExternalAnchor: C1LinkTargetAnchor {
		#region * fields
		[System.Xml.Serialization.XmlAttribute("DocumentFileName")]
		private		string _documentFileName;		
		#endregion * fields

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1LinkTargetExternalAnchor(){
		}
		public C1LinkTargetExternalAnchor(string documentFileName, string	anchorName) : base(anchorName) {
			_documentFileName =	documentFileName;
		}
		#endregion ** constructors
		#region * properties
		public	string DocumentFileName	{
			get {
				if (_documentFileName != null)
					return _documentFileName;
				return string.Empty;
			}
		}
		#endregion * properties
	}

	/// <summary>
	/// Link to a file; the command defaults to "open".
	/// </summary>
	internal class C1LinkTargetFile: C1LinkTarget {
		#region * fields
		[System.Xml.Serialization.XmlAttribute("FileName")]
		private		string _fileName;
		[System.Xml.Serialization.XmlAttribute("Command")]
		private		string _command;
		[System.Xml.Serialization.XmlAttribute("Parameters")]
		private		string _parameters;
		[System.Xml.Serialization.XmlAttribute("Directory")]
		private		string _directory;
		#endregion * fields

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1LinkTargetFile() {
		}
		public C1LinkTargetFile(string fileName) {
			_fileName =	fileName;
		}
		public C1LinkTargetFile(string fileName, string	command) {
			_fileName =	fileName;
			_command = command;
		}
		public C1LinkTargetFile(string fileName, string	command, string parameters,	string directory) {
			_fileName =	fileName;
			_command = command;
			_parameters	= parameters;
			_directory = directory;
		}
		#endregion ** constructors

		#region * properties
		public	string FileName	{
			get {
				if (_fileName != null)
					return _fileName;
				return string.Empty;
			}
		}
		/// <summary>
		/// Only null falls back to "open"; an explicitly empty command stays empty. For example,
		/// new C1LinkTargetFile("a.txt") reports Command "open", Parameters "" and Directory "".
		/// </summary>
		public string Command {
			get {
				if (_command != null)
					return _command;
				return "open";
			}
   		}
		public string Parameters	{
			get {
				if (_parameters != null)
					return _parameters;
				return string.Empty;
			}
		}
		public string Directory	{
			get {
				if (_directory != null)
					return _directory;
				return string.Empty;
			}
		}
		#endregion * properties
	}

	internal class C1LinkTargetPage: C1LinkTarget {
		#region * fields
		/// <summary>
		/// These constants, the field initializers and the DefaultValue attributes must stay in
		/// step: First and 1.
		/// </summary>
		public const PageJumpTypeEnum DefaultJumpType	= PageJumpTypeEnum.First;
		public const int DefaultPageNo = 1;
		[System.Xml.Serialization.XmlAttribute("PageJumpType")]
		[System.ComponentModel.DefaultValue(PageJumpTypeEnum.First)]
		private PageJumpTypeEnum _pageJumpType = PageJumpTypeEnum.First;
		[System.Xml.Serialization.XmlAttribute("PageNo")]
		[System.ComponentModel.DefaultValue(1)]
		private int _pageNo = DefaultPageNo;
		#endregion * fields

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1LinkTargetPage() {
		}
		/// <summary>
		/// Passing only a number implies an absolute jump; for example, new C1LinkTargetPage(5)
		/// gives PageJumpType Absolute and PageNo 5. No constructor range-checks the page number,
		/// so 0 or negative values are stored as given.
		/// </summary>
		public C1LinkTargetPage(int	pageNo)	{
			this._pageJumpType = PageJumpTypeEnum.Absolute;
			_pageNo	= pageNo;
		}
		/// <summary>
		/// PageNo keeps its default of 1 here.
		/// </summary>
		public C1LinkTargetPage(PageJumpTypeEnum pageJumpType) {
			_pageJumpType =	pageJumpType;
		}
		public C1LinkTargetPage(PageJumpTypeEnum pageJumpType, int pageNo) {
			_pageJumpType =	pageJumpType;
			_pageNo	= pageNo;
		}
		#endregion ** constructors

		#region * properties
		public	PageJumpTypeEnum PageJumpType {
			get { return _pageJumpType; }
		}
		public	int PageNo {
			get { return _pageNo; }
		}
		#endregion * properties
	}

	internal class C1LinkTargetDocumentLocation: C1LinkTarget {
		#region * fields
		/// <summary>
		/// Holds a reference to the location object itself rather than a copy.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute("DocumentLocation")]
		[C1.FenleVelClient.Serialization.C1Reference]
		private IDocumentLocation _documentLocation; 
		#endregion * fields

		#region ** constructors
		/// <summary>
		/// Default constructor to enable serialization and other calls requiring
		/// a default constructor.
		/// </summary>
		public C1LinkTargetDocumentLocation() {
		}
		/// <summary>
		/// A null location is accepted and is returned as null by DocumentLocation.
		/// </summary>
		public C1LinkTargetDocumentLocation(IDocumentLocation documentLocation) : base() {
			_documentLocation =	documentLocation;
		}
		#endregion ** constructors

		#region * properties
		public	IDocumentLocation DocumentLocation {
			get { return _documentLocation; }
		}
		#endregion * properties
	}
}
