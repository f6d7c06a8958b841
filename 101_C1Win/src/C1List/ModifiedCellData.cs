/*
 * Holds a cell's text and value as two strings, both set by the constructor.
 */
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using C1.Win.C1List;
using C1.Win.C1List.Functions;
using C1.Win.C1List.ListBase;
using C1.Win.C1List.Design;

namespace C1.Win.C1List
{
	internal class ModifiedCellData
	{
		internal string text;
		internal string value;

		internal ModifiedCellData(string txt, string val)
		{
			text = txt;
			value = val;
		}
	}
}
