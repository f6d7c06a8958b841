using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using C1.FenleVel.Localization;

namespace C1.TalleRen
{
	/// <summary>
	/// Holds the document information of the report (author, title, subject, keywords and creator).
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDual), Guid("7A5E755B-F982-44c9-A53D-B5842E85A63E")]
	public class ReportInfo
	{
		/// <summary>
		/// Clears all info.
		/// </summary>
		public void Clear()
		{
			_author = string.Empty;
			_title = string.Empty;
			_subject = string.Empty;
			_keywords = string.Empty;
			_creator = string.Empty;
		}

		/// <summary>
		/// Creates a copy of the info.
		/// </summary>
		/// <returns></returns>
		public ReportInfo Clone()
		{
			return (ReportInfo)MemberwiseClone();
		}

		/// <summary>
		/// Provides a string representation of an object.
		/// </summary>
		/// <returns>The report title, or a localized "None" string if there is no title.</returns>
		public override string ToString()
		{
			if (_title != null && _title.Length > 0) 
				return _title;
			return Strings.TalleRenStrings.None;
		}

		/// <summary>
		/// Gets or sets the author of the report.
		/// </summary>
		[DefaultValue("")]
		public string Author
		{
			get { return _author; }
			set { _author = value; }
		}

		/// <summary>
		/// Gets or sets the title of the report.
		/// </summary>
		[DefaultValue("")]
		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}

		/// <summary>
		/// Gets or sets the subject of the report.
		/// </summary>
		[DefaultValue("")]
		public string Subject
		{
			get { return _subject; }
			set { _subject = value; }
		}

		/// <summary>
		/// Gets or sets the keywords for the report.
		/// </summary>
		[DefaultValue("")]
		public string Keywords
		{
			get { return _keywords; }
			set { _keywords = value; }
		}
		/// <summary>
		/// Gets or sets the application that created the original document
		/// </summary>
		[DefaultValue("")]
		public string Creator
		{
			get { return _creator; }
			set { _creator = value; }
		}

		private string _author = string.Empty;
		private string _title = string.Empty;
		private string _subject = string.Empty;
		private string _keywords = string.Empty;
		private string _creator = string.Empty;
	}
}
