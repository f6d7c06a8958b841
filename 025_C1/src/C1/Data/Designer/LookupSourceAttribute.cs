using System;

namespace C1.Data.Designer
{
	/// <summary>
	/// This attribute can be used to specify the internal name of a built-in lookup source
	/// in C1FlexDataSource. Lookup sources are stored externally, for them to be able to find each
	/// other after serialization.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class LookupSourceAttribute : Attribute
	{
		/// <summary>
		/// Internal name of the built-in lookup source this attribute marks.
		/// </summary>
		private string lookupSourceName;

		/// <summary>
		/// Used to tag fields with the lookup source's internal name.
		/// </summary>
		public LookupSourceAttribute(string lookupSourceName)
		{
			this.lookupSourceName = lookupSourceName;
		}

		public string SourceName
		{
			get 
			{
				return lookupSourceName;
			}
		}
	}
}
