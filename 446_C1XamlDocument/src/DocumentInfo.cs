using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Xaml.Document
{
  // DocumentInfo.
  // Represents document properties.

  /// <summary>
  /// Represents document properties.
  /// </summary>
  public class DocumentInfo
  {
    const string c_DefaultCreator = "BeldaTor Engine version {0}";

    #region Object Model

    /// <summary>
    /// Initializes new instance of the <see cref="DocumentInfo"/> class.
    /// </summary>
    public DocumentInfo()
    {
      _title = string.Empty;
      _author = string.Empty;
      _operator = string.Empty;
      _manager = string.Empty;
      _company = string.Empty;
      _subject = string.Empty;
      _comment = string.Empty;
      _creationTime = DateTime.MinValue;
      _revisionTime = DateTime.MinValue;
      // The creator text is built from the format string with a fixed engine version.
      _creator = string.Format(c_DefaultCreator, "8.1.20202.629");
      _producer = string.Empty;
      _keywords = new string[0];
      _userData = new Dictionary<string, string>();
    }

    /// <summary>
    /// Assigns this object properties from specified source object.
    /// </summary>
    /// <param name="source">The object to assign this object properties from.</param>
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

      // A null source keyword array leaves this object's keywords unchanged rather than nulling
      // them.
      if (source.Keywords != null)
        _keywords = (string[])source.Keywords.Clone();

      // A null source dictionary nulls this one, and a later AssignFrom with non-null user data
      // would then throw on Clear.
      if (source.UserData == null)
      {
        _userData = null;
      }
      else
      {
        // Clearing first means keys not present in the source are dropped; the source has unique
        // keys, so Add cannot collide.
        _userData.Clear();
        foreach (KeyValuePair<string, string> kvp in (Dictionary<string, string>)source._userData)
          _userData.Add(kvp.Key, kvp.Value);
      }
    }

    /// <summary>
    /// Returns a new <see cref="DocumentInfo"/> object that is a copy of the object.
    /// </summary>
    /// <returns>A new <see cref="DocumentInfo"/> object that is a copy of the object.</returns>
    public DocumentInfo Clone()
    {
      DocumentInfo documentInfo = new DocumentInfo();
      documentInfo.AssignFrom(this);
      return documentInfo;
    }

    /// <summary>
    /// Gets the document keywords as a one line text.
    /// </summary>
    /// <returns>The document keywords as a one line text.</returns>
    public string GetKeywordsAsText()
    {
      if (_keywords != null)
      {
        StringBuilder sb = new StringBuilder();
        foreach (string keyword in _keywords)
          sb.Append(keyword + " ");
        // Removes the trailing space added after the last keyword.
        if (sb.Length > 0)
          sb.Remove(sb.Length - 1, 1);
        return sb.ToString();
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Sets document keywords according to one line text specified by <i>value</i>.
    /// </summary>
    /// <param name="value">A one line keywords text.</param>
    public void SetKeywordsAsText(string value)
    {
      if (value != null && value.Length > 0)
      {
        _keywords = value.Split(new char[] { ' ' });
        for (int i = 0; i < _keywords.Length; i++)
          _keywords[i] = _keywords[i].Trim();
      }
      else
      {
        _keywords = new string[0];
      }
    }

    #endregion Object Model

    #region Public interface

    public string Title { get { return _title; } set { _title = value; } }
    public string Author { get { return _author; } set { _author = value; } }
    public string Operator { get { return _operator; } set { _operator = value; } }
    public DateTime CreationTime { get { return _creationTime; } set { _creationTime = value; } }
    public DateTime RevisionTime { get { return _revisionTime; } set { _revisionTime = value; } }
    public string Subject { get { return _subject; } set { _subject = value; } }
    public string Producer { get { return _producer; } set { _producer = value; } }
    public string Creator { get { return _creator; } set { _creator = value; } }
    public string Company { get { return _company; } set { _company = value; } }
    public string[] Keywords { get { return _keywords; } set { _keywords = value; } }
    public string Manager { get { return _manager; } set { _manager = value; } }
    public string Comment { get { return _comment; } set { _comment = value; } }
    /// <summary>
    /// Read-only reference; callers edit the dictionary in place.
    /// </summary>
    public Dictionary<string, string> UserData { get { return _userData; } }

    #endregion Public interface

    #region Implementation

    private string _title;
    private string _author;
    private string _operator;
    private string _manager;
    private string _company;
    private string _subject;
    private string _comment;
    private DateTime _creationTime;
    private DateTime _revisionTime;
    private string _creator;
    private string _producer;
    private string[] _keywords;
    private Dictionary<string, string> _userData;

    #endregion Implementation
  }
}
