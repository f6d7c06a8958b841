// Written from its callers (the exporters, their option dialogs, DocumentInfoForm and the RTF export), which no part
// declares: the document's properties that an exporter writes into the file it makes, and the set of them a format
// supports.
using System;

namespace C1.C1PrintDocument
{
	[Flags]
	public enum DocumentInfoFields
	{
		None = 0,
		Title = 0x1,
		Author = 0x2,
		Subject = 0x4,
		Keywords = 0x8,
		Creator = 0x10,
		Producer = 0x20,
		Operator = 0x40,
		Manager = 0x80,
		Company = 0x100,
		Comment = 0x200,
		CreationTime = 0x400,
		RevisionTime = 0x800,
		All = 0xfff,
	}

	public class DocumentInfo
	{
		public string Title = string.Empty;
		public string Author = string.Empty;
		public string Subject = string.Empty;
		public string[] Keywords = new string[0];
		public string Creator = string.Empty;
		public string Producer = string.Empty;
		public string Operator = string.Empty;
		public string Manager = string.Empty;
		public string Company = string.Empty;
		public string Comment = string.Empty;
		public DateTime CreationTime = DateTime.Now;
		public DateTime RevisionTime = DateTime.Now;

		public void Assign(DocumentInfo source)
		{
			Title = source.Title;
			Author = source.Author;
			Subject = source.Subject;
			Keywords = (string[])source.Keywords.Clone();
			Creator = source.Creator;
			Producer = source.Producer;
			Operator = source.Operator;
			Manager = source.Manager;
			Company = source.Company;
			Comment = source.Comment;
			CreationTime = source.CreationTime;
			RevisionTime = source.RevisionTime;
		}

		// the keywords as the info form shows them: separated by spaces
		public string GetKeywordsAsText()
		{
			return string.Join(" ", Keywords);
		}

		public void SetKeywordsAsText(string text)
		{
			Keywords = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
