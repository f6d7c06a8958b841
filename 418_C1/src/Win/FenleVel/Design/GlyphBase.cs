namespace C1.Win.FenleVel.Design
{
    using System;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using C1.Win.FenleVel;
using C1.Util.Design.Floaties;

	/// <summary>
	/// Glyph states.
	/// </summary>
	[Flags]
	internal enum GlyphStateEnum
	{
		/// <summary>
		/// Default state.
		/// </summary>
		None		= 0,
		/// <summary>
		/// Hot glyph.
		/// </summary>
		UnderMouse	= 0x1,
		/// <summary>
		/// Selected glyph.
		/// </summary>
		Active		= 0x2,
		/// <summary>
		/// Visible glyph.
		/// </summary>
		Visible		= 0x04,
		/// <summary>
		/// Combination of OR flags.
		/// </summary>
		All			= UnderMouse | Active | Visible
	}

    /// <summary>
    /// An interface for an owner of a glyph manager.
    /// </summary>
    internal interface IGlyphCollectionOwner
    {
        /// <summary>
        /// A designer manager.
        /// </summary>
        GlyphManager Manager { get;}
    }
}
