namespace C1.FenleVel
{
	using System;
	using System.Reflection;
	using System.Text;
	using System.ComponentModel;
	using C1.FenleVel.Localization;
	using Dictionary = System.Collections.Generic.Dictionary<string, string>;

	/// <summary>
	/// Contains information that describes C1PrintDocument.
	/// </summary>
	public class DocumentInfo : ICloneable
	{
		/// <summary>
		/// The {0} placeholder takes c_Version; ShouldSerializeCreator compares against this same
		/// formatted text, so both must change together.
		/// </summary>
		private const string c_DefaultCreator = "TalleRens Engine version {0}";
		private const string c_Version = "2.6.20101.54005";

		private string _title = string.Empty;
		private string _author = string.Empty;
		private string _operator = string.Empty;
		private string _manager = string.Empty;
		private string _company = string.Empty;
		private string _subject = string.Empty;
		private string _comment = string.Empty;
		private DateTime _creationTime = DateTime.MinValue;
		private DateTime _revisionTime = DateTime.MinValue;
		/// <summary>
		/// Creator starts at the formatted engine string, so an untouched DocumentInfo does not
		/// serialize Creator.
		/// </summary>
		private string _creator = string.Format(c_DefaultCreator, c_Version);
		private string _producer = string.Empty;
		/// <summary>
		/// Keywords start as an empty array rather than null, so GetKeywordsAsText returns an empty
		/// string on a fresh instance.
		/// </summary>
		private string[] _keywords = new string[0];
		private Dictionary _userData = new Dictionary();

		/// <summary>
		/// Initializes a new instance of the DocumentInfo class.
		/// </summary>
		public DocumentInfo()
		{
		}

		#region Default serialization
		/// <summary>
		/// Determines if we need to serialize this object.
		/// </summary>
		/// <returns>True if it needed to be serialized, false otherwise.</returns>
		protected internal bool ShouldSerialize()
		{
			// True when any one property differs from its default. UserData is not tested, so an
			// object whose only content is user data reports false.
			return ShouldSerializeTitle() ||
				ShouldSerializeAuthor()	||
				ShouldSerializeOperator() ||
				ShouldSerializeSubject() ||
				ShouldSerializeCreator() ||
				ShouldSerializeProducer() ||
				ShouldSerializeCompany() ||
				ShouldSerializeCreationTime() ||
				ShouldSerializeRevisionTime() ||
				ShouldSerializeManager() ||
				ShouldSerializeComment() ||
				ShouldSerializeKeywords();
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeTitle()
		{
			return _title != null && _title.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeAuthor()
		{
			return _author != null && _author.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeOperator()
		{
			return _operator != null && _operator.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeSubject()
		{
			return _subject != null && _subject.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeCreator()
		{
			// Creator is written only when it differs from the default engine string; an empty
			// Creator counts as non-default and is written.
			return _creator != null && _creator != string.Format(c_DefaultCreator, c_Version);
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeProducer()
		{
			return _producer != null && _producer.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeCompany()
		{
			return _company != null && _company.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeCreationTime()
		{
			// DateTime.MinValue marks a time that was never set.
			return _creationTime != DateTime.MinValue;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeRevisionTime()
		{
			return _revisionTime != DateTime.MinValue;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeManager()
		{
			return _manager != null && _manager.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeComment()
		{
			return _comment != null && _comment.Length > 0;
		}

		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeKeywords()
		{
			return _keywords != null && _keywords.Length > 0;
		}

		#endregion

		/// <summary>
		/// Copies every descriptive field from source. UserData is not copied, so a clone starts
		/// with an empty dictionary.
		/// </summary>
		public void AssignFrom(DocumentInfo source)
		{
			_title = source.Title;
			_author = source.Author;
			_operator = source.Operator;
			_creationTime = source.CreationTime;
			_revisionTime = source.RevisionTime;
			_subject = source.Subject;
			_creator = source.Creator;
			_producer = source.Producer;
			_company = source.Company;
			_manager = source.Manager;
			_comment = source.Comment;
			// A null Keywords on source leaves this instance's current keywords in place rather
			// than clearing them.
			if (source.Keywords != null)
			{
				// The array is cloned so the two instances do not share one keyword array; the
				// strings themselves are shared.
				_keywords = (string[])source.Keywords.Clone();
			}
		}

		/// <summary>
		/// Creates a new copy of this DocumentInfo.
		/// </summary>
		/// <returns>A new copy of this DocumentInfo.</returns>
		public DocumentInfo Clone()
		{
			DocumentInfo di = new DocumentInfo();
			di.AssignFrom(this);
			return di;
		}

		/// <summary>
		/// Returns the keywords as string.
		/// </summary>
		/// <returns>The keywords as string, delimited by spaces.</returns>
		public string GetKeywordsAsText()
		{
			if (_keywords != null)
			{
				StringBuilder sb = new StringBuilder();
				foreach (string word in _keywords)
				{
					sb.Append(word + " ");
				}
				// Drops the trailing space left by the loop, e.g. {"a","b"} gives "a b", not "a b
				// ".
				if (sb.Length > 0)
				{
					sb.Remove(sb.Length - 1, 1);
				}
				return sb.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Sets the Keywords property to the string array by splitting the <paramref name="value"/> string
		/// using spaces.
		/// </summary>
		/// <param name="value">The keywords as string.</param>
		public void SetKeywordsAsText(string value)
		{
			if (value != null && value.Length > 0)
			{
				// Splits on single spaces only, so "a  b" yields {"a", "", "b"}; empty entries are
				// kept.
				_keywords = value.Split(' ');
				for (int i = 0; i < _keywords.Length; i++)
				{
					_keywords[i] = _keywords[i].Trim();
				}
			}
			else
			{
				// Null or empty input clears the keywords to an empty array, never null.
				_keywords = new string[0];
			}
		}

		/// <summary>
		/// Gets or sets the title of a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Title", "Gets or sets the title of a document."), Browsable(true)]public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		/// <summary>
		/// Gets or sets the author of a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Author", "Gets or sets the author of a document."), Browsable(true)]public string Author
		{
			get { return _author; }
			set { _author = value; }
		}

		/// <summary>
		/// Gets or sets the person who last made changes to a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Operator", "Gets or sets the person who last made changes to a document."), Browsable(true)]public string Operator
		{
			get { return _operator; }
			set { _operator = value; }
		}

		/// <summary>
		/// Gets or sets the date and time when a document was created.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.CreationTime", "Gets or sets the date and time when a document was created."), Browsable(true)]public DateTime CreationTime
		{
			get { return _creationTime; }
			set { _creationTime = value; }
		}

		/// <summary>
		/// Gets or sets the date and time when a document was last modified.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.RevisionTime", "Gets or sets the date and time when a document was last modified."), Browsable(true)]public DateTime RevisionTime
		{
			get { return _revisionTime; }
			set { _revisionTime = value; }
		}

		/// <summary>
		/// Gets or sets the subject of a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Subject", "Gets or sets the subject of a document."), Browsable(true)]public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		/// <summary>
		/// Gets or sets the application that created a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Producer", "Gets or sets the application that created a document."), Browsable(true)]public string Producer
		{
			get { return _producer; }
			set { _producer = value; }
		}

		/// <summary>
		/// Gets or sets the application that created the original document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Creator", "Gets or sets the application that created the original document."), Browsable(true)]public string Creator
		{
			get { return _creator; }
			set { _creator = value; }
		}

		/// <summary>
		/// Gets or sets the company of a document's author.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Company", "Gets or sets the company of a document's author."), Browsable(true)]public string Company
		{
			get { return _company; }
			set { _company = value; }
		}

		/// <summary>
		/// Gets or sets the keywords for a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Keywords", "Gets or sets the keywords for a document."), Browsable(true), TypeConverter(typeof(ArrayConverter))]
		public string[] Keywords
		{
			get { return _keywords; }
			// Accepts null; GetKeywordsAsText and ShouldSerializeKeywords both treat null as no
			// keywords.
			set { _keywords = value; }
		}

		/// <summary>
		///  Gets or sets the manager of the author.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Manager", "Gets or sets the manager of the author."), Browsable(true)]public string Manager
		{
			get { return _manager; }
			set { _manager = value; }
		}

		/// <summary>
		/// Gets or sets the comment associated with a document.
		/// </summary>
		[C1Description(typeof(Strings), "DocumentInfo.Comment", "Gets or sets the comment associated with a document."), Browsable(true)]public string Comment
		{
			get { return _comment; }
			set { _comment = value; }
		}

		/// <summary>
		/// Gets a custom user data in the form of key-value string pair.
		/// </summary>
		[Browsable(true)]
		public Dictionary UserData
		{
			// Read-only reference: callers edit the dictionary in place and cannot replace it.
			get { return _userData; }
		}

		object ICloneable.Clone()
		{
			return Clone();
		}
	}
}
