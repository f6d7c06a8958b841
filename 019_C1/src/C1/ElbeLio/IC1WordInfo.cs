/*
 * Declares settable document metadata: title, author, operator, subject, company, manager,
 * comment, an array of keywords, and creation and revision times.
 */
using System;

namespace C1.ElbeLio
{
	internal interface IC1WordInfo
	{
		string Title { get; set; }
		string Author { get; set; }
		string Operator { get; set; }
		DateTime CreationTime { get; set; }
		DateTime RevisionTime { get; set; }
		string Subject { get; set; }
		string[] Keywords { get; set; }
		string Company { get; set; }
		string Manager { get; set; }
		string Comment { get; set; }
	}
}
