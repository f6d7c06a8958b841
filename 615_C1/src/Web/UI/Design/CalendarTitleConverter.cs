/*
 * Supplies a drop-down of suggested values for string properties. A subclass fills the list by
 * calling SetList in its constructor. The calendar title list offers composite format strings that
 * apply date patterns to arguments 0, 1 and 2.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;

namespace C1.Web.UI.Design
{
	internal abstract class StringListConverter : StringConverter
	{
		protected StandardValuesCollection _common;
		protected bool _exclusive;

		protected void SetList(bool exclusive, params string[] values)
		{
			_common = new StandardValuesCollection(values);
			_exclusive = exclusive;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			// Standard values are reported only after SetList has run; until then no list is
			// offered.
			return null != _common;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return _exclusive;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext ctx)
		{
			return _common;
		}
	}

	internal class CalendarTitleConverter : StringListConverter
	{
		public CalendarTitleConverter() : base()
		{
			// Not exclusive, so a format typed by hand is accepted besides the listed ones.
			bool exclusive = false;

			string[] values = new string[]
			{
				"{0:MMMM yyyy}",
				"{0:MMM yyyy}",
				"{0:MM-yyyy}",
				"{1:MMM yyyy}-{2:MMM yyyy}",
				"{1:MMMM yyyy}-{2:MMMM yyyy}",
				"{1:MM-yyyy} to {2:MM-yyyy}"
			};
			SetList(exclusive, values);
		}
	}
}
