using System.Collections.ObjectModel;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Excel
{
	/// <summary>
	/// Defines a collection of <see cref="XLConditionalFormattingRule" /> objects.
	/// </summary>
	public class XLConditionalFormattingRuleCollection : Collection<XLConditionalFormattingRule>
	{
		// internal constructor
		internal XLConditionalFormattingRuleCollection(XLConditionalFormatting cf)
		{
			this.ConditionalFormatting = cf;
		}

		/// <summary>
		/// Gets the parent <see cref="XLConditionalFormatting" /> object.
		/// </summary>
		public XLConditionalFormatting ConditionalFormatting { get; private set; }

		// internal clone method
		internal XLConditionalFormattingRuleCollection Clone(XLConditionalFormatting cf)
		{
			// The copies are parented to cf, not to this collection's owner.
			XLConditionalFormattingRuleCollection nv = new XLConditionalFormattingRuleCollection(cf);
			foreach (XLConditionalFormattingRule item in this)
				nv.Add(item.Clone());
			return nv;
		}
	}
}
