using System;
using System.Collections.Generic;

namespace C1.FenleVelClient
{
	internal partial class C1PrintDocument
	{
		/// <summary>
		/// The styles that the document's elements depend on, which each element adds when asked
		/// (the table cells and groups add their own styles). Written from those callers.
		/// </summary>
		internal class CollectDependenciesEventArgs : EventArgs
		{
			private readonly List<Style> _styles = new List<Style>();

			/// <summary>Adds a style once.</summary>
			public void Add(Style style)
			{
				if (style != null && !_styles.Contains(style))
					_styles.Add(style);
			}

			public IList<Style> Styles
			{
				get { return _styles; }
			}
		}
	}
}
