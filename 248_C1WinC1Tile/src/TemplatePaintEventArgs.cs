using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Tile {
	/// <summary>
	/// Provides data for the 'tile template' painting events.
	/// </summary>
	public class TemplatePaintEventArgs : PaintEventArgs {

		/// <summary>
		/// Both references are read-only after construction. The slide is set only by the
		/// four-argument constructor.
		/// </summary>
		private Tile _tile = null;
		private Slide _slide = null;

		/// <summary>
		/// Creates a new instance of the <see cref="TemplatePaintEventArgs"/> class. 
		/// </summary>
		/// <param name="graphics">Graphics implementation.</param>
		/// <param name="clipRect">Area under the current tile template.</param>
		/// <param name="tile">Current <see cref="Tile"/> that is being painted with the template.</param>
		public TemplatePaintEventArgs ( Graphics graphics, Rectangle clipRect, Tile tile ) : base( graphics, clipRect ) {
			// The slide stays null with this overload, so handlers must allow for a missing slide.
			_tile = tile;
		}

		/// <summary>
		/// Creates a new instance of the <see cref="TemplatePaintEventArgs"/> class. 
		/// </summary>
		/// <param name="graphics">Graphics implementation.</param>
		/// <param name="clipRect">Area under the current tile template.</param>
		/// <param name="tile">Current <see cref="Tile"/> that is being painted with the template.</param>
		/// <param name="slide"> Current <see cref="Slide"/> that is being painted <c>Content</c> or <c>Caption</c>.</param>
		public TemplatePaintEventArgs ( Graphics graphics, Rectangle clipRect, Tile tile, Slide slide ) : base ( graphics, clipRect ) {
			// Graphics and clip rectangle go to the PaintEventArgs base. Only tile and slide are
			// stored here.
			_tile = tile;
			_slide = slide;
		}

		/// <summary>
		/// Gets the <see cref="Tile"/> instance that is currently being painted with template.
		/// </summary>
		public Tile Tile {
			get { return _tile; }
		}

		/// <summary>
		/// Gets the <see cref="Slide"/> instance that is currently being painted with template.
		/// </summary>
		/// <remarks>
		/// An instance is not null in case of <c>ContentTemplate</c> and <c>CaptionTemplate</c> painting operations and could be null otherwise.
		/// </remarks>
		public Slide Slide {
			// Null whenever the three-argument constructor was used.
			get { return _slide; }
		}
	}
}
