/*
 * Suggests fixed strings in the property grid for format patterns, link target frames and group
 * row text. Each subclass constructor fills the shared list through SetList. All three pass false,
 * so values outside the list are still accepted.
 */
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Web.C1WebGrid.Design
{
	abstract class StringListConverter : StringConverter
	{
		protected StandardValuesCollection _common = null;
		protected bool _exclusive = false;

		protected void SetList(bool exclusive, string[] values)
		{
			_common = new StandardValuesCollection(values);
			_exclusive = exclusive;
		}

		/// <summary>
		/// The drop-down is offered only after SetList has run; while _common is null, no list is
		/// shown.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx) { return (_common != null); }

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx) { return _exclusive; }

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx) { return _common; }
	}

	/// <summary>
	/// Summary description for FormatConverter.
	/// </summary>
	internal class FormatConverter : StringListConverter
	{
		public FormatConverter()
		{
			// These are composite format strings where {0} is the cell value; for example
			// "{0:0.00%}" shows 0.125 as 12.50%.
			SetList(false, new string[] 
							{
								"{0:c}", 
								"{0:#}", 
								"{0:0}", 
								"{0:0.00}", 
								"{0:#,##0.00}", 
								"{0:0%}", 
								"{0:0.00%}"
							});
		}
	}

	/// <summary>
	/// Summary description for TargetConverter.
	/// </summary>
	internal class TargetConverter : StringListConverter
	{
		public TargetConverter()
		{
			// HTML target names for links.
			SetList(false, new string[]
							{         
								"_blank",
								"_parent",
								"_search",
								"_self",
								"_top"
							});
		}
	}

	/// <summary>
	/// Summary description for GroupTextConverter.
	/// </summary>
	internal class GroupTextConverter : StringListConverter
	{
		public GroupTextConverter()
		{
			SetList(false, new string[]
							{         
								"{1}: {0}",
								"Summary for <b>{0}</b>",
								"Custom"
							});
		}
	}
}
