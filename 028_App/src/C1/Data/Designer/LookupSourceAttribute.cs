/*
 * Marks a property with the name of another property on the edited instance; DiagramEntityEditor
 * reads that property to find the current table and gives the name "Parent" special handling.
 */
using System;

namespace C1.Data.Designer
{
	[ 
		AttributeUsage(AttributeTargets.Property),
		System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)
	]
	public sealed class LookupSourceAttribute : Attribute
	{
		private string m_sourceName;

		public LookupSourceAttribute(string lookupSourceName)
		{
			m_sourceName = lookupSourceName;
		}

		public string SourceName
		{
			get { return m_sourceName; }
		}
	}
}
