/*
 * DocumentInfo holds a document's metadata: text fields, two timestamps, a keyword array and a
 * string-to-string user data dictionary. NS_Serialize writes each property to the native writer
 * under a fixed integer id. NS_Deserialize reads properties back one at a time and dispatches on
 * the id, so the order they were written in does not matter. The ShouldSerialize methods treat
 * empty strings, DateTime.MinValue, empty collections and the default creator text as unset.
 * AssignFrom copies every field from another instance, Clone is built on it, and two helpers
 * convert the keywords to and from space-separated text.
 */
using System;
using System.Xml.Serialization;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using SmartAssembly.Attributes;

using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	#region DocumentInfo

	/// <summary>
  /// Represents document infos.
  /// </summary>
  [DoNotObfuscate()]
	internal class DocumentInfo : ICloneable, IC1NativeSerializable
	{
    /// <summary>
    /// Formatted with VersionInfo.AssemblyVersion, this gives the default creator text. The
    /// initializer of m_Creator repeats the same literal, and both must match for
    /// ShouldSerializeCreator to recognize a fresh instance's creator as the default.
    /// </summary>
    private const string c_creatorFormat = "TalleRens Engine version {0}";

    // --------------------------------------------------------------------
    // --- Construction

    /// <summary>
    /// Create new instance of the DocumentInfo object.
    /// </summary>
    public DocumentInfo()
    {
    }

    #region IC1NativeSerializable Members

    /// <summary>
    /// Each value is passed with its property id. Strings go through the IfNotEmpty writer calls,
    /// and dates are passed together with DateTime.MinValue.
    /// </summary>
    internal virtual void NS_Serialize(C1WriterBase writer)
    {
			writer.WriteStringPropIfNotEmpty(c_pidTitle, m_Title);
			writer.WriteStringPropIfNotEmpty(c_pidAuthor, m_Author);
			writer.WriteStringPropIfNotEmpty(c_pidOperator, m_Operator);
			writer.WriteStringPropIfNotEmpty(c_pidManager, m_Manager);
			writer.WriteStringPropIfNotEmpty(c_pidCompany, m_Company);
			writer.WriteStringPropIfNotEmpty(c_pidSubject, m_Subject);
			writer.WriteStringPropIfNotEmpty(c_pidComment, m_Comment);
			// DateTime.MinValue is the same value that ShouldSerializeCreationTime and
			// ShouldSerializeRevisionTime treat as unset.
			writer.WriteDateTimeProp(c_pidCreationTime, m_CreationTime, DateTime.MinValue);
			writer.WriteDateTimeProp(c_pidRevisionTime, m_RevisionTime, DateTime.MinValue);
      // Creator is skipped when it is null or equal to the default text. On reading, a missing
      // creator leaves the field at its initializer default.
      if (this.ShouldSerializeCreator())
        writer.WriteStringPropIfNotEmpty(c_pidCreator, m_Creator);
			writer.WriteStringPropIfNotEmpty(c_pidProducer, m_Producer);
			writer.WriteStringArrayProp(c_pidKeywords, m_Keywords);
      writer.WriteStringDictionaryProp(c_pidUserData, m_UserData);
    }

    /// <summary>
    /// Loops while ReadProp reports another property, handling each one through NS_DeserializeProp.
    /// A field with no stored property keeps its initializer value.
    /// </summary>
    internal virtual void NS_Deserialize(C1ReaderBase reader)
    {
      while (reader.ReadProp())
        NS_DeserializeProp(reader);
    }

    /// <summary>
    /// The method is virtual, so a derived class can handle further ids. An id not listed here
    /// matches no case and changes no field.
    /// </summary>
    internal virtual void NS_DeserializeProp(C1ReaderBase reader)
    {
      switch (reader.PropId)
      {
				case c_pidTitle: m_Title = reader.ReadString(); break;
				case c_pidAuthor: m_Author = reader.ReadString(); break;
				case c_pidOperator: m_Operator = reader.ReadString(); break;
				case c_pidManager: m_Manager = reader.ReadString(); break;
				case c_pidCompany: m_Company = reader.ReadString(); break;
				case c_pidSubject: m_Subject = reader.ReadString(); break;
				case c_pidComment: m_Comment = reader.ReadString(); break;
				case c_pidCreationTime: m_CreationTime = reader.ReadDateTime(); break;
				case c_pidRevisionTime: m_RevisionTime = reader.ReadDateTime(); break;
				case c_pidCreator: m_Creator = reader.ReadString(); break;
				case c_pidProducer: m_Producer = reader.ReadString(); break;
				case c_pidKeywords: m_Keywords = reader.ReadStringArray(); break;
        // The dictionary returned by the reader replaces the m_UserData instance rather than being
        // merged into it.
        case c_pidUserData: m_UserData = reader.ReadStringDictionary(); break;
      }
    }

    /// <summary>
    /// The explicit interface methods forward to the virtual internal ones, so overrides in derived
    /// classes take effect through the interface.
    /// </summary>
    void IC1NativeSerializable.Serialize(C1WriterBase writer)
    {
      NS_Serialize(writer);
    }

    void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
    {
      NS_Deserialize(reader);
    }

    #endregion

    /// <summary>
    /// Returns true as soon as any one property differs from its default. For example, an instance
    /// whose only change is one keyword returns true through ShouldSerializeKeywords.
    /// </summary>
    protected internal bool ShouldSerialize()
    {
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

    [DoNotObfuscate()]
    protected bool ShouldSerializeTitle()
    {
      // Null and an empty string both count as unset.
      return m_Title != null && m_Title.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeAuthor()
    {
      return m_Author != null && m_Author.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeOperator()
    {
      return m_Operator != null && m_Operator.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeSubject()
    {
      return m_Subject != null && m_Subject.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeCreator()
    {
      // Unlike the other strings, an empty Creator returns true, because it differs from the
      // default text.
      return m_Creator != null && m_Creator != string.Format(c_creatorFormat, VersionInfo.AssemblyVersion);
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeProducer()
    {
      return m_Producer != null && m_Producer.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeCompany()
    {
      return m_Company != null && m_Company.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeCreationTime()
    {
      // DateTime.MinValue marks a timestamp that was never set.
      return m_CreationTime != DateTime.MinValue;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeRevisionTime()
    {
      return m_RevisionTime != DateTime.MinValue;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeManager()
    {
      return m_Manager != null && m_Manager.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeComment()
    {
      return m_Comment != null && m_Comment.Length > 0;
    }

    [DoNotObfuscate()]
    protected bool ShouldSerializeKeywords()
    {
      return m_Keywords != null && m_Keywords.Length > 0;
    }

    [DoNotObfuscate()]
    private bool ShouldSerializeUserData()
    {
      // An empty dictionary means there is no user data to write.
      return m_UserData.Count > 0;
    }

    /// <summary>
    /// Gets or sets custom user data.
    /// </summary>
    [XmlElement("UserData")]
    [C1TypeSerialization(C1TypeSerializationEnum.None)]
    private StringDictionarySerilizer SerializeUserData
    {
      // Each get wraps the current dictionary in a new StringDictionarySerilizer, which is what
      // the XmlElement attribute exposes as "UserData".
      get
      {
        return new StringDictionarySerilizer(m_UserData);
      }
      set
      {
        // Clears and refills the existing dictionary instead of replacing it, so a reference
        // obtained earlier from UserData still sees the new entries. A null value leaves the
        // dictionary empty.
        m_UserData.Clear();
        if (value != null)
          value.CopyTo(m_UserData);
      }
    }

    /// <summary>
    /// Strings and dates are assigned directly. The keyword array is cloned, so later edits to one
    /// instance's array do not reach the other.
    /// </summary>
    public void AssignFrom(DocumentInfo source)
    {
      this.m_Title = source.Title;
      this.m_Author = source.Author;
      this.m_Operator = source.Operator;
      this.m_CreationTime = source.CreationTime;
      this.m_RevisionTime = source.RevisionTime;
      this.m_Subject = source.Subject;
      this.m_Creator = source.Creator;
      this.m_Producer = source.Producer;
      this.m_Company = source.Company;
      this.m_Manager = source.Manager;
      this.m_Comment = source.Comment;
      // When the source has no keyword array, this instance keeps its current keywords.
      if (source.Keywords != null)
        this.m_Keywords = (string[])source.Keywords.Clone();
      if (source.UserData == null)
        this.m_UserData = null;
      else
      {
        // The dictionary is cleared first, so Add cannot meet a key left over from earlier. Keys
        // from the source dictionary are unique, so none repeats.
        this.m_UserData.Clear();
        foreach (KeyValuePair<string, string> item in source.m_UserData)
          this.m_UserData.Add(item.Key, item.Value);
      }
    }

    /// <summary>
    /// Creates a copy of this instance of DocumentInfo class.
    /// </summary>
    /// <returns>Copy of this instance.</returns>
    public DocumentInfo Clone()
    {
      // The new instance starts with initializer defaults, and AssignFrom then overwrites them
      // with this instance's values.
      DocumentInfo rv = new DocumentInfo();
      rv.AssignFrom(this);
      return rv;
    }

    /// <summary>
    /// Gets keywords as a text in form of 'keyword1 keyword2 keyword3'
    /// </summary>
    public string GetKeywordsAsText()
    {
      // Appends every keyword followed by a space, then drops the final space. For example,
      // {"a","b"} gives "a b", and an empty array gives "".
      if (Keywords != null)
      {
        StringBuilder sb = new StringBuilder();
        foreach (string keyword in Keywords)
          sb.Append(keyword + " ");
        // The check guards the Remove call when nothing was appended, which is the case for an
        // empty array.
        if (sb.Length > 0)
          sb.Remove(sb.Length - 1, 1);
        return sb.ToString();
      }
      else
        return String.Empty;
    }

    /// <summary>
    /// Sets keywords from a text in form of 'keyword1 keyword2 keyword3'
    /// </summary>
    public void SetKeywordsAsText(string value)
    {
      // Null or empty input yields an empty array, not null, matching the initializer.
      if (value == null || value.Length <= 0)
        Keywords = new string[0];
      else
      {
        // Splits on single spaces only, so "a  b" yields {"a","","b"} with the empty entry kept. A
        // keyword that contains a space comes back as two keywords after a round trip through
        // GetKeywordsAsText.
        Keywords = value.Split(' ');
        // Trims the remaining whitespace, such as tabs, from each piece, writing the results back
        // into the array just assigned.
        for (int i = 0; i < Keywords.Length; i++)
          Keywords[i] = Keywords[i].Trim();
      }
    }

    /// <summary>
    /// Gets or sets the title of the document.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Title
    {
      get { return m_Title; }
      set { m_Title = value; }
    }

    /// <summary>
    /// Gets or sets the document author.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Author
    {
      get { return m_Author; }
      set { m_Author = value; }
    }

    /// <summary>
    /// Gets or sets the document operator.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Operator
    {
      get { return m_Operator; }
      set { m_Operator = value; }
    }

    /// <summary>
    /// Gets or sets the document creation time.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public DateTime CreationTime
    {
      get { return m_CreationTime; }
      set { m_CreationTime = value; }
    }

    /// <summary>
    /// Gets or sets the document revision time.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public DateTime RevisionTime
    {
      get { return m_RevisionTime; }
      set { m_RevisionTime = value; }
    }

    /// <summary>
    /// Gets or sets the document subject.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Subject
    {
      get { return m_Subject; }
      set { m_Subject = value; }
    }

    /// <summary>
    /// Gets or sets the document producer.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Producer
    {
      get { return m_Producer; }
      set { m_Producer = value; }
    }

    /// <summary>
    /// Gets or sets the document creator
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Creator
    {
      get { return m_Creator; }
      set { m_Creator = value; }
    }

    /// <summary>
    /// Gets or sets the document company
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		public string Company
    {
      get { return m_Company; }
      set { m_Company = value; }
    }

    /// <summary>
		/// Gets or sets the document keywords.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string[] Keywords
    {
			get { return m_Keywords; }
			set { m_Keywords = value; }
    }

    /// <summary>
    /// Gets or sets the document manager.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Manager
    {
      get { return m_Manager; }
      set { m_Manager = value; }
    }

    /// <summary>
    /// Gets or sets the document comment.
    /// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
    public string Comment
    {
      get { return m_Comment; }
      set { m_Comment = value; }
    }

    /// <summary>
    /// Gets custom user data.
    /// </summary>
    [XmlIgnore]
    public Dictionary<string, string> UserData
    {
      // There is no setter, so callers change the contents of this dictionary rather than
      // replacing it.
      get { return m_UserData; }
    }

    #region ICloneable Members

    object ICloneable.Clone()
    {
      // Returns the result of the typed Clone, so both clone paths produce the same copy.
      return Clone();
    }

    #endregion

    #region Fields

    /// <summary>
    /// Start of serialization private ids.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal const int c_pidFirst = 1;

    /// <summary>
    /// These ids are the tags stored with each property. Changing one would make stored data load
    /// into the wrong field.
    /// </summary>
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

    /// <summary>
    /// String fields start as empty strings, not null, so a new instance reports nothing to
    /// serialize for them.
    /// </summary>
    private string m_Title = string.Empty;
    private string m_Author = string.Empty;
    private string m_Operator = string.Empty;
    private string m_Manager = string.Empty;
    private string m_Company = string.Empty;
    private string m_Subject = string.Empty;
    private string m_Comment = string.Empty;
    /// <summary>
    /// DateTime.MinValue here is the unset marker that serialization compares against.
    /// </summary>
    private DateTime m_CreationTime = DateTime.MinValue;
    private DateTime m_RevisionTime = DateTime.MinValue;
    /// <summary>
    /// Holds the same text as c_creatorFormat formatted with the assembly version, so a fresh
    /// instance does not write Creator.
    /// </summary>
    private string m_Creator = string.Format("TalleRens Engine version {0}", VersionInfo.AssemblyVersion);
		private string m_Producer = string.Empty;
    /// <summary>
    /// Starts as an empty array, so Keywords is not null on a new instance.
    /// </summary>
    private string[] m_Keywords = new string[0];
    /// <summary>
    /// Created once here; the SerializeUserData setter and AssignFrom fill this same instance.
    /// </summary>
    private Dictionary<string, string> m_UserData = new Dictionary<string, string>();

    #endregion
  }
	#endregion
}
