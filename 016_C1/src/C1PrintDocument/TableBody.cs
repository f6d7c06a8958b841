/*
 * The table's body band: a TableBand built internally for a RenderTable, adding no members.
 */
using System.ComponentModel.Design;
using System.Security.Permissions;

using C1.C1PrintDocument.Internal;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Table Body
	/// </summary>
	public class TableBody : TableBand
	{
		internal TableBody(RenderTable table) : base(table)
		{ }
	}
}
