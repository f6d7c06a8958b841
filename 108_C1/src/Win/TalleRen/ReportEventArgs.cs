// Written from their callers (TalleRen.cs, TalleRen.Delegates.cs, ReportSerializer and the export filters): the
// arguments of the report's events, the parameters-dialog event's arguments and the report's publishing
// metadata. No part declares them under C1.Win.TalleRen.
using System;
using System.ComponentModel;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// Arguments of the report's page, section, error and outline events.
	/// </summary>
	public class ReportEventArgs : EventArgs
	{
		readonly int _page;
		readonly int _section = -1;
		readonly Exception _exception;
		readonly bool _exitOnError;
		string _text;
		bool _handled;

		internal ReportEventArgs(int page)
		{
			_page = page;
		}

		internal ReportEventArgs(int page, int section)
		{
			_page = page;
			_section = section;
		}

		internal ReportEventArgs(int page, Exception exception, bool exitOnError)
		{
			_page = page;
			_exception = exception;
			_exitOnError = exitOnError;
		}

		/// <summary>An outline entry about to be added for the group of the given index.</summary>
		internal ReportEventArgs(int page, int group, string text)
		{
			_page = page;
			_section = group;
			_text = text;
		}

		/// <summary>The page being rendered.</summary>
		public int Page { get { return _page; } }

		/// <summary>The section (or, for an outline entry, the group) the event concerns; -1 when none.</summary>
		public int Section { get { return _section; } }

		/// <summary>The error of a ReportError event.</summary>
		public Exception Exception { get { return _exception; } }

		/// <summary>Whether rendering stops after the error.</summary>
		public bool ExitOnError { get { return _exitOnError; } }

		/// <summary>The text of an outline entry; a handler may change it.</summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// Set by a handler: an error it handled is not thrown again; an outline entry it handled is not added.
		/// </summary>
		public bool Handled
		{
			get { return _handled; }
			set { _handled = value; }
		}
	}

	/// <summary>
	/// Arguments of the event raised before the report parameters dialog is shown.
	/// </summary>
	public class DialogEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Publishing metadata of a report (saved with it, passed to the documents it is exported to).
	/// </summary>
	public class ReportInfo
	{
		string _author, _title, _subject, _keywords, _creator;

		[DefaultValue(null)]
		public string Author { get { return _author; } set { _author = value; } }

		[DefaultValue(null)]
		public string Title { get { return _title; } set { _title = value; } }

		[DefaultValue(null)]
		public string Subject { get { return _subject; } set { _subject = value; } }

		[DefaultValue(null)]
		public string Keywords { get { return _keywords; } set { _keywords = value; } }

		[DefaultValue(null)]
		public string Creator { get { return _creator; } set { _creator = value; } }

		/// <summary>Empties every entry (a report being cleared).</summary>
		internal void Clear()
		{
			_author = _title = _subject = _keywords = _creator = null;
		}

		public override string ToString()
		{
			return _title == null ? string.Empty : _title;
		}
	}
}
