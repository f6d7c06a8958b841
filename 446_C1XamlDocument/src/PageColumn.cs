/*
 * Holds one page column's width and spacing, both fixed when the column is constructed, and an
 * ordered collection of such columns that PageLayout exposes through Columns.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumn
	{
		private double _width;
		private double _spacing;

		public PageColumn(double width, double spacing)
		{
			_width = width;
			_spacing = spacing;
		}

		public double Width
		{
			get { return _width; }
		}

		public double Spacing
		{
			get { return _spacing; }
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PageColumnCollection : Collection<PageColumn>
	{
	}
}
