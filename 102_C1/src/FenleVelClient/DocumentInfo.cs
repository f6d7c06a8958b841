using System;
using C1.FenleVelClient;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Collections.Generic;

namespace C1.FenleVelClient
{
	/// <summary>
	/// The DocumentInfo object represents informational properties of a C1PrintDocument.
	/// </summary>
	/// <remarks>
	/// The DocumentInfo object is table which contains informational field/value pairs associated with the C1PrintDocument.
	/// </remarks>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=false)]		
	internal class DocumentInfo : ICloneable
	{
		/// <summary>
		/// Placeholder {0} takes the engine version; the result is the default Creator.
		/// </summary>
		private const string		c_DefaultCreator = "TalleRens Engine version {0}";
		private const string		c_EngineVersion = "2.6.20101.54102";
		
		private string				_title=string.Empty;
		private string				_author=string.Empty;
		private string				_operator=string.Empty;
		private string				_manager=string.Empty;
		private string				_company=string.Empty;
		private string				_subject=string.Empty;
		private string				_comment=string.Empty;
		private DateTime			_creationTime=DateTime.MinValue;
		private DateTime			_revisionTime=DateTime.MinValue;
		/// <summary>
		/// Same expression as in ShouldSerializeCreator, so an untouched Creator is never written.
		/// </summary>
		private string				_creator=string.Format(c_DefaultCreator, c_EngineVersion);
		private string				_producer=string.Empty;
		private string[]			_keywords=new string[0];
		private Dictionary<string, string>	_userData = new Dictionary<string, string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentInfo"/> class.
		/// </summary>
		public DocumentInfo()
		{
		}

		#region Serialization support

		/// <summary>
		/// Determines whether some properties has non default value and should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if some properties has non default value and should be serialized; otherwise, <lang cref="false"/>.</returns>
		protected internal bool ShouldSerialize()
		{
			// True if any single field differs from its default; lets the caller skip the whole
			// element. UserData is not considered.
			return ShouldSerializeTitle() ||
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
				ShouldSerializeKeywords();
		}

		/// <summary>
		/// Determines whether Title property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Title property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeTitle()
		{
			return _title != null && _title.Length > 0;
		}

		/// <summary>
		/// Determines whether Author property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Author property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeAuthor()
		{
			return _author != null && _author.Length > 0;
		}

		/// <summary>
		/// Determines whether Operator property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Operator property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeOperator()
		{
			return _operator != null && _operator.Length > 0;
		}

		/// <summary>
		/// Determines whether Subject property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Subject property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeSubject()
		{
			return _subject != null && _subject.Length > 0;
		}

		/// <summary>
		/// Determines whether Creator property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Creator property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeCreator()
		{
			// Compared with the formatted default, not with empty; an empty Creator is non-default
			// and is written.
			return _creator != null && _creator != string.Format(c_DefaultCreator, c_EngineVersion);
		}

		/// <summary>
		/// Determines whether Producer property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Producer property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeProducer()
		{
			return _producer != null && _producer.Length > 0;
		}

		/// <summary>
		/// Determines whether Company property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Company property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeCompany()
		{
			return _company != null && _company.Length > 0;
		}

		/// <summary>
		/// Determines whether CreationTime property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if CreationTime property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[Obfuscation(Exclude=true)]
		protected bool ShouldSerializeCreationTime()
		{
			// MinValue marks a time that was never set.
			return _creationTime != DateTime.MinValue;
		}

		/// <summary>
		/// Determines whether RevisionTime property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if RevisionTime property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeRevisionTime()
		{
			return _revisionTime != DateTime.MinValue;
		}

		/// <summary>
		/// Determines whether Manager property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Manager property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeManager()
		{
			return _manager != null && _manager.Length > 0;
		}

		/// <summary>
		/// Determines whether Comment property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Comment property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeComment()
		{
			return _comment != null && _comment.Length > 0;
		}

		/// <summary>
		/// Determines whether Keywords property should be serialized.
		/// </summary>
		/// <returns><lang cref="true"/> if Keywords property should be serialized; otherwise, <lang cref="false"/>.</returns>
		[Obfuscation(Exclude=true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		protected bool ShouldSerializeKeywords()
		{
			return _keywords != null && _keywords.Length > 0;
		}

		#endregion

		/// <summary>
		/// Copies the state of the  DocumentInfo object from the specified source <see cref="DocumentInfo"/> object.
		/// </summary>
		/// <param name="source">DocumentInfo object that is the source of values to be assigned to this instance.</param>
		public void AssignFrom(DocumentInfo source)
		{
			// Copies through the public getters; UserData is not copied.
			this._title = source.Title;
			this._author = source.Author;
			this._operator = source.Operator;
			this._creationTime	= source.CreationTime;
			this._revisionTime = source.RevisionTime;
			this._subject = source.Subject;
			this._creator = source.Creator;
			this._producer = source.Producer;
			this._company = source.Company;
			this._manager = source.Manager;
			this._comment = source.Comment;
			// A null source keeps this instance's previous keywords instead of copying the null.
			if(source.Keywords != null)
			{
				// The array is cloned so the copies do not share the keyword array; the strings
				// inside are shared.
				this._keywords = (string[])source.Keywords.Clone();
			}
		}

		/// <summary>
		/// Creates an DocumentInfo object that is a copy of the current DocumentInfo object.
		/// </summary>
		/// <returns>An DocumentInfo object that is a copy of this DocumentInfo object.</returns>
		public DocumentInfo Clone()
		{
			DocumentInfo diNew = new DocumentInfo();
			diNew.AssignFrom(this);
			return diNew;
		}

		/// <summary>
		/// Converts the value of the Keywords property to its equivalent string representation.
		/// </summary>
		/// <returns>The value of the Keywords property as a string.</returns>
		public string GetKeywordsAsText()
		{
			// check
			if(_keywords != null)
			{
				// Joins keywords with single spaces, e.g. {"a","b"} gives "a b".
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach(string s in _keywords)
				{
					sb.Append(s+" ");
				}
				// remove trailing space character
				if(sb.Length > 0)
				{
					// Drops the trailing space added after the last keyword.
					sb.Remove(sb.Length-1, 1);
				}
				return sb.ToString();
			} 
			else 
			{
				return string.Empty;
			}
		}
		/// <summary>
		/// Converts the specified string, which contains a Keywords value, to the equivalent Keywords property. Keywords could be delimited by space character.
		/// </summary>
		/// <param name="value">A string containing a set of keywords. Could be null.</param>
		public void SetKeywordsAsText(string value)
		{
			// check
			if(value == null || value.Length <= 0)
			{
				// Null or empty text gives an empty array, never null.
				_keywords = new string[0];
				return;
			}

			// Split on single spaces keeps empty entries, e.g. "a  b" gives {"a","","b"}.
			this._keywords = value.Split(' ');
			// Trim entries
			for(int i=0; i<_keywords.Length; i++)
			{
				_keywords[i] = _keywords[i].Trim();
			}
		}

		#region public members
		/// <summary>
		/// Gets or sets the document title.
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				this._title = value;
			}
		}

		/// <summary>
		/// Gets or sets the author of the document.
		/// </summary>
		public string Author
		{
			get
			{
				return _author;
			}
			set
			{
				this._author = value;
			}
		}

		/// <summary>
		/// Gets or sets the last operator.
		/// </summary>
		public string Operator
		{
			get
			{
				return _operator;
			}
			set
			{
				this._operator = value;
			}
		}

		/// <summary>
		/// Gets or sets the creation time of the document.
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				return _creationTime;
			}
			set
			{
				this._creationTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the revision time of the document.
		/// </summary>
		public DateTime RevisionTime
		{
			get
			{
				return _revisionTime;
			}
			set
			{
				this._revisionTime = value;
			}
		}

		/// <summary>
		/// Gets or sets the subject.
		/// </summary>
		public string Subject
		{
			get
			{
				return _subject;
			}
			set
			{
				this._subject = value;
			}
		}

		/// <summary>
		/// Gets or sets the producer.
		/// </summary>
		public string Producer
		{
			get
			{
				return _producer;
			}
			set
			{
				this._producer = value;
			}
		}

		/// <summary>
		/// Gets or sets the creator.
		/// </summary>
		public string Creator
		{
			get
			{
				return _creator;
			}
			set
			{
				this._creator = value;
			}
		}

		/// <summary>
		/// Gets or sets the company.
		/// </summary>
		public string Company
		{
			get
			{
				return _company;
			}
			set
			{
				this._company = value;
			}
		}

		/// <summary>
		/// Gets or sets the keywords.
		/// </summary>
		public string[] Keywords
		{
			get
			{
				// Returns the stored array itself; callers that change it change this object.
				return _keywords;
			}
			set
			{
				this._keywords = value;
			}
		}

		/// <summary>
		/// Gets or sets the manager.
		/// </summary>
		public string Manager
		{
			get
			{
				return _manager;
			}
			set
			{
				this._manager = value;
			}
		}

		/// <summary>
		/// Gets or sets the comment.
		/// </summary>
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				this._comment = value;
			}
		}

		/// <summary>
		/// Gets user data.
		/// </summary>
		public Dictionary<string, string> UserData { get { return _userData; } }
		#endregion

		object ICloneable.Clone()
		{
			// Explicit ICloneable so the typed Clone can be public.
			return Clone();
		}
	}
}
