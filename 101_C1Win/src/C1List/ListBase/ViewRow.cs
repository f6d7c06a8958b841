/*
 * Holds the cached per-row attributes a split view reads in its key loop: tag, visibility,
 * selection, size, location and ordinal. Height and Width write straight into the m_size field,
 * and Left and Top into m_location, so the stored structs are changed in place.
 */
using System.Drawing;

namespace C1.Win.C1List.ListBase
{
	// these are the row attributes controlled by Split/View
	// the are cached to ease performance in key loop
	internal partial class ViewRow
	{
		// attributes
		private object  m_tag = null;
		private bool	m_visible;
		private bool	m_selected;

		private Size	m_size;
		private Point	m_location;
		private int		m_ordinal;

		/// <summary>
		/// Copies through a constructor that takes the row to copy; being virtual, it lets a
		/// derived row return its own type.
		/// </summary>
		internal virtual ViewRow Clone() {return(new ViewRow(this));}

		internal object Tag { get { return m_tag; } set { m_tag = value; } }
		internal bool Visible { get { return m_visible; } set { m_visible = value; } }
		internal bool Selected { get { return m_selected; } set { m_selected = value; } }
		
		internal int Height { get { return m_size.Height; } set { m_size.Height = value; } }
		internal int Width { get { return m_size.Width; } set { m_size.Width = value; } }
		internal int Left { get { return m_location.X; } set { m_location.X = value; } }
		internal int Top { get { return m_location.Y; } set { m_location.Y = value; } }
		internal int ordinal
		{
			set { m_ordinal = value; }
			get { return m_ordinal; }
		}
	}
}
