using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Xml.Serialization;
using C1.Win.Localization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Serialization;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    /// <summary>
    /// Contains the document information.
    /// </summary>
    public class DocumentInfo : ICloneable, IC1NativeSerializable
    {

        #region Private members

        /// <summary>
        /// Creator is by default "TalleRens Engine version" followed by the assembly version.
        /// </summary>
        private const string c_DefaultCreator = "TalleRens Engine version {0}";
		
		/// <summary>
		/// This equals the lowest id used below, c_pidTitle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1;
		private const int c_pidTitle = 1;
		private const int c_pidAuthor = 2;
		private const int c_pidOperator = 3;
		private const int c_pidManager = 4;
		private const int c_pidCompany = 5;
		private const int c_pidSubject = 6;
		private const int c_pidComment = 7;
		private const int c_pidCreationTime = 8;
		private const int c_pidRevisionTime = 9;
		private const int c_pidCreator = 10;
		private const int c_pidProducer = 11;
		private const int c_pidKeywords = 12;
		private const int c_pidUserData = 13;
		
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
        /// ShouldSerializeCreator compares against this same formatted string, so the two literals
        /// must stay identical. Otherwise the default Creator would be treated as changed and
        /// written out.
        /// </summary>
        private string _creator = string.Format(c_DefaultCreator, "4.0.20203.457"); 
        private string _producer = string.Empty;
        private string[] _keywords = new string[] {};
        private Dictionary<string, string> _userData = new Dictionary<string, string>();
 
        #endregion

        #region Main interface

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentInfo"/> class.
        /// </summary>
        public DocumentInfo() { }

		#endregion

 

        #region Native Serialization

        internal virtual void NS_Serialize(C1WriterBase writer)
        {
		
			writer.WriteStringPropIfNotEmpty(c_pidTitle, _title);
			writer.WriteStringPropIfNotEmpty(c_pidAuthor, _author);
			writer.WriteStringPropIfNotEmpty(c_pidOperator, _operator);
			writer.WriteStringPropIfNotEmpty(c_pidManager, _manager);
			writer.WriteStringPropIfNotEmpty(c_pidCompany, _company);
			writer.WriteStringPropIfNotEmpty(c_pidSubject, _subject);
			writer.WriteStringPropIfNotEmpty(c_pidComment, _comment);
			// DateTime.MinValue is passed as the default, matching the field initializers and
			// ShouldSerializeCreationTime/ShouldSerializeRevisionTime.
			writer.WriteDateTimeProp(c_pidCreationTime, _creationTime, DateTime.MinValue);
			writer.WriteDateTimeProp(c_pidRevisionTime, _revisionTime, DateTime.MinValue);
			// Creator is written only when it differs from the default. On load the field keeps
			// its initializer value when no Creator property is present, so the default
			// round-trips without being stored.
			if (ShouldSerializeCreator())
			{
				writer.WriteStringPropIfNotEmpty(c_pidCreator, _creator);
			}
			writer.WriteStringPropIfNotEmpty(c_pidProducer, _producer);
			writer.WriteStringArrayProp(c_pidKeywords, _keywords);
			writer.WriteStringDictionaryProp(c_pidUserData, _userData);
        }


        /// <summary>
        /// Fields are never reset before reading. Any property missing from the stream keeps its
        /// current value, which is the default only when loading into a fresh instance.
        /// </summary>
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
			while (reader.ReadProp())
			{
				NS_DeserializeProp(reader);
			}		
		}

		/// <summary>
		/// Property ids not listed here are ignored. The method is virtual so a derived class can
		/// handle further ids, and the existing numbers must keep their meaning because they are
		/// matched against saved data.
		/// </summary>
		internal virtual void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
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
				// This replaces the array instance, so an array obtained earlier from Keywords is
				// not updated.
				_keywords = reader.ReadStringArray();
				break;
			case c_pidUserData:
				// This replaces the dictionary instance. A reference obtained earlier from
				// UserData no longer reflects this object after loading.
				_userData = reader.ReadStringDictionary();
				break;
			}
		}
		#endregion


        #region Support functions and properties

        /// <summary>
        /// Passes the ShouldSerialize** test: indicates if this object needs to be serialized.
        /// </summary>
        /// <returns>True if the object should be serialized.</returns>
        protected internal bool ShouldSerialize()
        {
            // True if any single property differs from its default. Creator counts here whenever
            // it is not null and not the default text, including an empty string.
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
                   ShouldSerializeKeywords() ||
                    ShouldSerializeUserData();
        }
        /// <summary>
        /// Passes the ShouldSerialize test: indicates if the Title property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeTitle()
        {
            // Null and empty titles are both treated as unset.
            return _title != null && _title.Length > 0;
        }
        /// <summary>
        /// Passes the ShouldSerialize** test: indicates if the Author property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeAuthor()
        {
            return _author != null && _author.Length > 0;
        }
        /// <summary>
        /// Passes the ShouldSerialize test: indicates if the Operator property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeOperator()
        {
            return _operator != null && _operator.Length > 0;
        }
        /// <summary>
        /// Passes the ShouldSerialize test: indicates if the subject property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeSubject()
        {
            return _subject != null && _subject.Length > 0;
        }

        /// <summary>
        /// Passes the ShouldSerialize test: indicates if the Creator property need to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeCreator()
        {
            // A null Creator is never serialized. Any other value differs from the default only if
            // it is not exactly the formatted default text.
            return _creator != null && _creator != string.Format(c_DefaultCreator, "4.0.20203.457");
        }
        /// <summary>
        /// Passes the ShouldSerialize** test: indicates if the Producer property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeProducer()
        {
            return _producer != null && _producer.Length > 0;
        }
        /// <summary>
        /// Passes the ShouldSerialize** test: indicates if the company property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeCompany()
        {
            return _company != null && _company.Length > 0;
        }
        /// <summary>
        /// Passes the ShouldSerialize test: indicates if the CreationTime property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeCreationTime()
        {
            // DateTime.MinValue marks an unset time, matching the field initializer.
            return _creationTime != DateTime.MinValue;
        }
        /// <summary>
        /// Passes the ShouldSerialize test: indicated if the RevisionTime property needs to be serialized.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeRevisionTime()
        {
            return _revisionTime != DateTime.MinValue;
        }
        /// <summary>
        /// Returns valus whether Manager can be serialized
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeManager()
        {
            return _manager != null && _manager.Length > 0;
        }
        /// <summary>
        /// Returns valus whether Comment can be serialized
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeComment()
        {
            return _comment != null && _comment.Length > 0;
        }
        /// <summary>
        /// Returns valus whether Keywords can be serialized
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeKeywords()
        {
            return _keywords != null && _keywords.Length != 0;
        }
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeUserData()
        {
            // True when at least one custom key/value pair is present.
            return _userData.Count > 0;
        }

        #region ** serialization mockup for UserData dictionary

#pragma warning disable 0169 // disable not used warning
		
	    /// <summary>
        /// Serialization mockup proeprty for UserData dictionary.
        /// </summary>
        [System.Xml.Serialization.XmlElement("UserData")]
        [C1.FenleVel.Serialization.C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        private StringDictionarySerilizer SerializeUserData
        {
            // The XML element "UserData" comes from this property, because the public UserData
            // property is excluded from XML. The getter wraps the live dictionary.
            get
            {
                return new StringDictionarySerilizer(_userData);
            }
            set
            {
                // Loading replaces rather than merges: existing entries are dropped first, and a
                // null value leaves the dictionary empty.
                _userData.Clear();
                if (value != null)
                {
                    value.CopyTo(_userData);
                }
            }
        }
        #endregion ** custom serialization mockup for UserData dictionary
#pragma warning restore 0169 // disable not used warning

        /// <summary>
        /// Copies the value of fields from the given object's instance.
        /// </summary>
        /// <param name="source">The source <see cref="DocumentInfo"/> object.</param>
        public void AssignFrom(DocumentInfo source)
        {
            // Strings are immutable, so copying the references is enough for them.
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
            // A null source array leaves this instance's keywords unchanged. A non-null array is
            // cloned so the two objects do not share it.
            if (source.Keywords != null)
            {
                _keywords = (string[])source.Keywords.Clone();
            }
            if (source.UserData == null)
            {
                _userData = null;
            }
            else
            {
                // Entries are copied into this instance's own dictionary so later edits to either
                // object stay separate. Clearing first means Add cannot meet a key left from
                // before, since the source keys are unique.
                _userData.Clear();
                foreach (KeyValuePair<string,string> item in source._userData)
                {
                    _userData.Add(item.Key, item.Value);
                }
            }
        }

        /// <summary>
        /// Returns a clone of this object.
        /// </summary>
        /// <returns>A clone of this object.</returns>
        public DocumentInfo Clone()
        {
            // The new instance starts from the field defaults, and AssignFrom then overwrites
            // every field, including Creator and both dates.
            var newDocInfo = new DocumentInfo();
            newDocInfo.AssignFrom(this);
            return newDocInfo;
        }

        /// <summary>
        /// Gets keywords of document information in one line.
        /// </summary>
        /// <returns>Returns invariant keywords from keywords array.</returns>
        public string GetKeywordsAsText()
        {
            // A null array yields an empty string, so callers never get null here.
            if (_keywords != null)
            {
                var ret = new StringBuilder();
                foreach (var item in _keywords)
                {
                    // Each keyword is followed by one space, and the last space is removed below.
                    // For example, {"a", "b"} gives "a b". An empty array gives "", and a null
                    // element contributes only its space.
                    ret.Append(item + " ");
                }
                if (ret.Length > 0)
                {
                    ret.Remove(ret.Length - 1, 1);
                }
                return ret.ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// Sets invariant keywords to keywords array.
        /// </summary>
        /// <param name="value">Keywords in one line to assign to keywords array.</param>
        public void SetKeywordsAsText(string value)
        {
            if (value != null && value.Length > 0)
            {
                // The text is split on single spaces only, so a keyword containing a space cannot
                // round-trip through GetKeywordsAsText. Repeated spaces produce empty entries: "a
                // b" gives {"a", "", "b"}.
                var array = value.Split(' ');
                for (int i = 0; i < array.Length; i++)
                {
                    // This removes other leading or trailing whitespace, such as tabs or line
                    // breaks, that the split left on each piece.
                    array[i] = array[i].Trim();
                }
                _keywords = array;
            }
            else
            {
                // Null or empty input always leaves an empty array, never null.
                _keywords = new string[] { };
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets document title.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Title", "Specifies the title of a document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// Gets or sets document author.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Author", "Specifies the author of a document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }
        /// <summary>
        /// Gets or sets document operator.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Operator", "Specifies the person who last made changes to a document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }
        /// <summary>
        /// Gets or sets document creation time.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.CreationTime", "Specifies the date and time when a document was created.")]
        [Browsable(false)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public DateTime CreationTime
        {
            get { return _creationTime; }
            set { _creationTime = value; }
        }
        /// <summary>
        /// Gets or sets document last save time.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.RevisionTime", "Specifies the date and time when a document was last modified.")]
        [Browsable(false)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public DateTime RevisionTime
        {
            get { return _revisionTime; }
            set { _revisionTime = value; }
        }
        /// <summary>
        /// Gets or sets document subject.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Subject", "Specifies the subject of a document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }
        /// <summary>
        /// Gets or sets producer.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Producer", "Specifies the application that created a document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Producer
        {
            get { return _producer; }
            set { _producer = value; }
        }
        /// <summary>
        /// Gets or sets creator.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Creator", "Specifies the application that created the original document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Creator
        {
            get { return _creator; }
            set { _creator = value; }
        }
        /// <summary>
        /// Gets or sets company name.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Company", "Specifies the company of a document's author.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }
        /// <summary>
        /// Gets or sets document keywords.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Keywords", "Specifies the keywords for a document.")]
        [Browsable(true)]
        [TypeConverter(typeof(ArrayConverter))]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string[] Keywords
        {
            // The array reference is stored as given, and null is allowed. With null,
            // GetKeywordsAsText returns "" and ShouldSerializeKeywords returns false.
            get { return _keywords; }
            set { _keywords = value; }
        }
        /// <summary>
        /// Gets or sets the name of the manager of the author of the document.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Manager", "Specifies the manager of the author.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Manager
        {
            get { return _manager; }
            set { _manager = value; }
        }
        /// <summary>
        /// Gets or sets document comment.
        /// </summary>
        [C1Description(typeof(Strings), "DocumentInfo.Comment", "Specifies the comment associated with a document.")]
        [Browsable(true)]
        [C1TypeSerialization(Serialization.C1TypeSerializationEnum.None)]
        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        /// <summary>
        /// Gets user data collection.
        /// Use this collection to store custom document properties.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [XmlIgnore()]
        public Dictionary<string, string> UserData
        {
            // Only a getter is exposed, so callers edit the dictionary in place. It is hidden from
            // the designer and from XML; XML storage goes through SerializeUserData.
            get { return _userData; }
        }

        #endregion

		#region ICloneable Implementation

		/// <summary>
		/// This returns the strongly typed Clone result, so both entry points produce the same
		/// copy.
		/// </summary>
		object ICloneable.Clone()
		{
			return this.Clone();
		}

		#endregion

		#region  IC1NativeSerializable Implementation

		/// <summary>
		/// This forwards to the virtual method so that overrides in derived classes are used
		/// through the interface as well.
		/// </summary>
#if PRINT_CORE
		void IC1NativeSerializable.Serialize(NativeWriter writer)
		{
			NativeFormAdapter.Write(writer, this.NS_Serialize);
		}
#else
		void IC1NativeSerializable.Serialize(C1WriterBase writer)
		{
			this.NS_Serialize(writer);
		}
#endif

		/// <summary>
		/// This forwards to the virtual method so that overrides in derived classes are used
		/// through the interface as well.
		/// </summary>
#if PRINT_CORE
		void IC1NativeSerializable.Deserialize(NativeReader reader)
		{
			NativeFormAdapter.Read(reader, this.NS_Deserialize);
		}
#else
		void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
		{
			this.NS_Deserialize(reader);
		}
#endif

		#endregion

    }
}
