/*
 * Holds a document's descriptive metadata: text fields, creation and revision times, keywords and
 * free-form user data. Its string getters turn a null field into "", and Keywords turns null into
 * an empty array. AssignFrom copies another instance field by field, giving the copy its own
 * keyword array and its own user-data entries. Clone is simply a new instance filled by
 * AssignFrom. Keywords can also be read and written as one space-separated string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace C1.Win.BeldaTor
{
	public class DocumentInfo
	{
		private const string SR_CreatorPrefix = "BeldaTor Engine version {0}";

		private string _title = string.Empty;
		private string _author = string.Empty;
		private string _manager = string.Empty;
		private string _company = string.Empty;
		private string _operator = string.Empty;
		private string _comment = string.Empty;
		private string _subject = string.Empty;
		private DateTime _creationTime = DateTime.MinValue;
		private DateTime _revisionTime = DateTime.MinValue;
		private string _creator = string.Format(SR_CreatorPrefix, "4.8.20242.693");
		private string _producer = string.Empty;

		private string[] _keywords = new string[0];

		private Dictionary<string, string> _userData = new Dictionary<string, string>();

		public DocumentInfo()
		{
		}

		public void AssignFrom(DocumentInfo source)
		{
			// Values are read through the getters, so a null string on the source arrives here as
			// "".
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

			if (source.Keywords != null)
			{
				// Cloning the array keeps later element edits on the source from showing in this
				// copy.
				_keywords = (string[])source.Keywords.Clone();
			}

			if (source.UserData == null)
			{
				_userData = null;
			}
			else
			{
				// The existing dictionary object is kept and refilled, so a reference to UserData
				// taken earlier sees the new pairs.
				_userData.Clear();
				foreach (var pair in source._userData)
				{
					_userData.Add(pair.Key, pair.Value);
				}
			}
		}

		public DocumentInfo Clone()
		{
			DocumentInfo result = new DocumentInfo();
			result.AssignFrom(this);
			return result;
		}

		/// <summary>
		/// Each keyword gets a trailing space and the last one is cut off, so {"a","b"} becomes "a
		/// b ", then "a b".
		/// </summary>
		public string GetKeywordsAsText()
		{
			if (_keywords != null)
			{
				StringBuilder stringBuilder = new StringBuilder();
				foreach (string keyword in _keywords)
				{
					stringBuilder.Append(keyword + " ");
				}
				if (stringBuilder.Length > 0)
					stringBuilder.Remove(stringBuilder.Length - 1, 1);

				return stringBuilder.ToString();
			}
			return string.Empty;
		}
		public void SetKeywordsAsText(string value)
		{
			// A null or empty input gives no keywords, not one empty keyword.
			if (value == null || value.Length <= 0)
			{
				_keywords = new string[0];
				return;
			}
			// Splitting on every single space keeps empty entries, so "a  b" gives {"a","","b"}.
			// Trim then strips only other whitespace such as tabs.
			_keywords = value.Split(' ');
			for (int index = 0; index < _keywords.Length; ++index)
				_keywords[index] = _keywords[index].Trim();
		}

		public string Title
		{
			get { return _title ?? ""; }
			set { _title = value; }
		}
		public string Author
		{
			get { return _author ?? ""; }
			set { _author = value; }
		}
		public string Operator
		{
			get { return _operator ?? ""; }
			set { _operator = value; }
		}
		public DateTime CreationTime
		{
			get { return _creationTime; }
			set { _creationTime = value; }
		}
		public DateTime RevisionTime
		{
			get { return _revisionTime; }
			set { _revisionTime = value; }
		}
		public string Subject
		{
			get { return _subject ?? ""; }
			set { _subject = value; }
		}
		public string Producer
		{
			get { return _producer ?? ""; }
			set { _producer = value; }
		}
		public string Creator
		{
			get { return _creator ?? ""; }
			set { _creator = value; }
		}
		public string Company
		{
			get { return _company ?? ""; }
			set { _company = value; }
		}
		public string[] Keywords
		{
			get { return _keywords ?? new string[0]; }
			set { _keywords = value; }
		}
		public string Manager
		{
			get { return _manager ?? ""; }
			set { _manager = value; }
		}
		public string Comment
		{
			get	{ return _comment ?? ""; }
			set	{ _comment = value;	}
		}

		public Dictionary<string, string> UserData
		{
			get { return _userData; }
		}
	}
}
