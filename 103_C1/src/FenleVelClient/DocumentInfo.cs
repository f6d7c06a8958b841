/*
 * Holds document metadata: text fields, creation and revision times, keywords and a
 * string-to-string user dictionary. Each field has a ShouldSerialize check that treats empty text,
 * DateTime.MinValue, an empty array or dictionary, or the built-in creator string as unset.
 * ShouldSerialize reports whether any field is set. NS_Serialize writes each field under a fixed
 * property id, and NS_DeserializeProp reads it back by the same id. AssignFrom copies every field
 * from another instance, and Clone uses it to build a copy.
 */
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;

using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.FenleVelClient
{
	[DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class DocumentInfo : ICloneable, IC1NativeSerializable
	{
		/// <summary>
		/// The {0} placeholder takes a version string. The formatted result is the default of
		/// _creator and the one value ShouldSerializeCreator treats as unset.
		/// </summary>
		private const string c_DefaultCreator = "TalleRens Engine version {0}";

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;

		/// <summary>
		/// The ids run consecutively from c_pidFirst and act as keys in the stream, so renumbering
		/// one would load existing data into the wrong field.
		/// </summary>
		private const int c_pidTitle = c_pidFirst;
		private const int c_pidAuthor = c_pidFirst + 1;
		private const int c_pidOperator = c_pidFirst + 2;
		private const int c_pidManager = c_pidFirst + 3;
		private const int c_pidCompany = c_pidFirst + 4;
		private const int c_pidSubject = c_pidFirst + 5;
		private const int c_pidComment = c_pidFirst + 6;
		private const int c_pidCreationTime = c_pidFirst + 7;
		private const int c_pidRevisionTime = c_pidFirst + 8;
		private const int c_pidCreator = c_pidFirst + 9;
		private const int c_pidProducer = c_pidFirst + 10;
		private const int c_pidKeywords = c_pidFirst + 11;
		private const int c_pidUserData = c_pidFirst + 12;

		public DocumentInfo()
			:base()
		{ }

		virtual internal void NS_Serialize(C1WriterBase writer)
		{
			writer.WriteStringPropIfNotEmpty(c_pidTitle, _title);
			writer.WriteStringPropIfNotEmpty(c_pidAuthor, _author);
			writer.WriteStringPropIfNotEmpty(c_pidOperator, _operator);
			writer.WriteStringPropIfNotEmpty(c_pidManager, _manager);
			writer.WriteStringPropIfNotEmpty(c_pidCompany, _company);
			writer.WriteStringPropIfNotEmpty(c_pidSubject, _subject);
			writer.WriteStringPropIfNotEmpty(c_pidComment, _comment);

			// DateTime.MinValue is passed as the default for both times, matching the fields'
			// initial value.
			writer.WriteDateTimeProp(c_pidCreationTime, _creationTime, DateTime.MinValue);
			writer.WriteDateTimeProp(c_pidRevisionTime, _revisionTime, DateTime.MinValue);

			// The creator is written only when it differs from the built-in default, so a reader
			// that never sees c_pidCreator keeps its own default text.
			if(ShouldSerializeCreator())
				writer.WriteStringPropIfNotEmpty(c_pidCreator, _creator);
			writer.WriteStringPropIfNotEmpty(c_pidProducer, _producer);

			writer.WriteStringArrayProp(c_pidKeywords, _keywords);
			writer.WriteStringDictionaryProp(c_pidUserData, _userData);
		}

		virtual internal void NS_Deserialize(C1ReaderBase reader)
		{
			while(reader.ReadProp())
				NS_DeserializeProp(reader);
		}

		virtual internal void NS_DeserializeProp(C1ReaderBase reader)
		{
			// Ids not listed here fall through without being read.
			switch(reader.PropId)
			{
				case c_pidTitle:
					_title = reader.ReadString();
					break;
				case c_pidAuthor:
					_author = reader.ReadString();
					break;
				case c_pidOperator:
					_operator = reader.ReadString();
					break;
				case c_pidManager:
					_manager = reader.ReadString();
					break;
				case c_pidCompany:
					_company = reader.ReadString();
					break;
				case c_pidSubject:
					_subject = reader.ReadString();
					break;
				case c_pidComment:
					_comment = reader.ReadString();
					break;
				case c_pidCreationTime:
					_creationTime = reader.ReadDateTime();
					break;
				case c_pidRevisionTime:
					_revisionTime = reader.ReadDateTime();
					break;
				case c_pidCreator:
					_creator = reader.ReadString();
					break;
				case c_pidProducer:
					_producer = reader.ReadString();
					break;
				case c_pidKeywords:
					_keywords = reader.ReadStringArray();
					break;
				case c_pidUserData:
					_userData = reader.ReadStringDictionary();
					break;
			}
		}

		/// <summary>
		/// Returns true as soon as any field differs from its default, so a false result means the
		/// whole object holds only defaults.
		/// </summary>
		protected internal bool ShouldSerialize()
		{
			return
				ShouldSerializeTitle() ||
				ShouldSerializeAuthor() ||
				ShouldSerializeOperator() ||
				ShouldSerializeSubject() ||
				ShouldSerializeCreator() ||
				ShouldSerializeProducer() ||
				ShouldSerializeCompany() ||
				ShouldSerializeCreationTime() ||
				ShouldSerializeRevisionTime() ||
				ShouldSerializeManager() ||
				ShouldSerializeComment() ||
				ShouldSerializeKeywords() ||
				ShouldSerializeUserData();
		}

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
		/// The same formatted string is compared against in ShouldSerializeCreator, so the two must
		/// stay identical.
		/// </summary>
		private string _creator = String.Format(DocumentInfo.c_DefaultCreator, "4.6.20142.54730");
		private string _producer = string.Empty;
		/// <summary>
		/// Starts as an empty array rather than null, so keyword code sees an empty list by
		/// default.
		/// </summary>
		private string[] _keywords = new string[0];
		private Dictionary<string, string> _userData = new Dictionary<string, string>();

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeTitle()
		{
			return _title != null && _title.Length > 0;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeAuthor()
		{
			return _author != null && _author.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeOperator()
		{
			return _operator != null && _operator.Length > 0;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeSubject()
		{
			return _subject != null && _subject.Length > 0;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeCreator()
		{
			// A null creator and the default text both count as unset.
			return _creator != null && _creator != String.Format(DocumentInfo.c_DefaultCreator, "4.6.20142.54730");
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeProducer()
		{
			return _producer != null && _producer.Length > 0;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeCompany()
		{
			return _company != null && _company.Length > 0;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeCreationTime()
		{
			return _creationTime != DateTime.MinValue;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeRevisionTime()
		{
			return _revisionTime != DateTime.MinValue;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeManager()
		{
			return _manager != null && _manager.Length > 0;
		}

		[DoNotObfuscate]
		[Obfuscation(Exclude = true)]
		protected bool ShouldSerializeComment()
		{
			return _comment != null && _comment.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		protected bool ShouldSerializeKeywords()
		{
			return _keywords != null && _keywords.Length > 0;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeUserData()
		{
			return _userData.Count > 0;
		}

		/// <summary>
		/// XML carries the user data through this wrapper because the public dictionary is marked
		/// XmlIgnore.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[XmlElement("UserData")]
		private StringDictionarySerilizer SerializeUserData
		{
			get
			{
				return new StringDictionarySerilizer(_userData);
			}
			set
			{
				// Clearing first keeps entries from before the XML load from surviving it, and a
				// null value leaves the dictionary empty.
				_userData.Clear();
				if(value != null)
					value.CopyTo(_userData);
			}
		}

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
			// A null source array leaves this instance's keywords unchanged. Otherwise the array
			// is copied, so the two instances do not share it.
			if(source.Keywords != null)
				_keywords = (string[])source.Keywords.Clone();
			if(source.UserData != null)
			{
				// Entries are copied one by one into this instance's own dictionary, so a later
				// change to either instance does not reach the other.
				_userData.Clear();
				foreach(KeyValuePair<string, string> pair in source._userData)
					_userData.Add(pair.Key, pair.Value);
			}
			else
				_userData = null;
		}

		/// <summary>
		/// Starts from a new instance with defaults and lets AssignFrom overwrite every field.
		/// </summary>
		public DocumentInfo Clone()
		{
			DocumentInfo result = new DocumentInfo();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Joins the keywords with single spaces. For example, {"a","b"} builds "a b " and then
		/// drops the trailing space to give "a b". A null or empty array gives an empty string.
		/// </summary>
		public string GetKeywordsAsText()
		{
			if(_keywords != null)
			{
				StringBuilder result = new StringBuilder();
				foreach(string s in _keywords)
					result.Append(s + " ");
				// The length guard keeps an empty array from removing a character that is not
				// there.
				if(result.Length > 0)
					result.Remove(result.Length - 1, 1);
				return result.ToString();
			}
			else
				return string.Empty;
		}

		/// <summary>
		/// Splits on single spaces and trims each part. "a  b" yields {"a","","b"}, because two
		/// spaces in a row produce an empty entry. Null or empty input gives an empty array.
		/// </summary>
		public void SetKeywordsAsText(string value)
		{
			if(value != null && value.Length > 0)
			{
				_keywords = value.Split(' ');
				for(int i = 0; i < _keywords.Length; i++)
					_keywords[i] = _keywords[i].Trim();
			}
			else
				_keywords = new string[0];
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Author
		{
			get
			{
				return _author;
			}
			set
			{
				_author = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Operator
		{
			get
			{
				return _operator;
			}
			set
			{
				_operator = value;
			}
		}
		
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public DateTime CreationTime
		{
			get
			{
				return _creationTime;
			}
			set
			{
				_creationTime = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public DateTime RevisionTime
		{
			get
			{
				return _revisionTime;
			}
			set
			{
				_revisionTime = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Subject
		{
			get
			{
				return _subject;
			}
			set
			{
				_subject = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Producer
		{
			get
			{
				return _producer;
			}
			set
			{
				_producer = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Creator
		{
			get
			{
				return _creator;
			}
			set
			{
				_creator = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Company
		{
			get
			{
				return _company;
			}
			set
			{
				_company = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string[] Keywords
		{
			get
			{
				return _keywords;
			}
			set
			{
				_keywords = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Manager
		{
			get
			{
				return _manager;
			}
			set
			{
				_manager = value;
			}
		}

		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				_comment = value;
			}
		}

		/// <summary>
		/// The dictionary is returned itself, not copied, so callers edit the stored user data in
		/// place.
		/// </summary>
		[XmlIgnore]
		public Dictionary<string, string> UserData
		{
			get
			{
				return _userData;
			}
		}

		object ICloneable.Clone()
		{
			return this.Clone();
		}

		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			NS_Serialize(writer);
		}

		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			NS_Deserialize(reader);
		}
	}
}
