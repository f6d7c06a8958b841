/*
 * Passes the report document's DocumentInfo metadata through to scripts, with keywords converted
 * to and from one text string. Clear resets every field to empty. ToString shows the title, or the
 * localized None text when the title is empty.
 */
using System;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVel.Localization;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
	internal class ReportInfo
    {
		internal TalleRen Report;

		internal ReportInfo(TalleRen report)
		{
			Report = report;
		}

		private DocumentInfo DocumentInfo
		{
			// Looked up again on each access, so it follows whatever document the report currently
			// holds.
			get { return Report.Document.DocumentInfo; }
		}

		public string Author
		{
			get { return DocumentInfo.Author; }
			set { DocumentInfo.Author = value; }
		}

		public string Title
		{
			get { return DocumentInfo.Title; }
			set { DocumentInfo.Title = value; }
		}

		public string Subject
		{
			get { return DocumentInfo.Subject; }
			set { DocumentInfo.Subject = value; }
		}

		public string Keywords
		{
			get { return DocumentInfo.GetKeywordsAsText(); }
			set { DocumentInfo.SetKeywordsAsText(value); }
		}

		public string Creator
		{
			get { return DocumentInfo.Creator; }
			set { DocumentInfo.Creator = value; }
		}

		public void Clear()
		{
			DocumentInfo.Author		= String.Empty;
			DocumentInfo.Title		= String.Empty;
			DocumentInfo.Subject	= String.Empty;
			// Keywords are reset to an empty array, not to an empty string.
			DocumentInfo.Keywords	= new string[]{};
			DocumentInfo.Creator	= String.Empty;
		}
		//
		// ToString
		//
		public override string ToString()
		{
			// An empty title is shown as Strings.None.
			if (Title.Length <= 0)
				return Strings.None;
			return Title;
		}
	}
}
