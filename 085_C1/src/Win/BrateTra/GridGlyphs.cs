namespace C1.Win.BrateTra
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.BrateTra.Util;

	/// <summary>
	/// The GridGlyphs class provides custom images for the standard grid glyphs.
	/// </summary>
	public partial class GridGlyphs
	{
		/// <summary>
		/// Shared by all grids in the process and filled lazily, so the lock below guards writes.
		/// </summary>
		internal static Hashtable GlyphCache = new Hashtable(); // static - glyph library

		internal GridResources Owner;
		internal Hashtable StyleGlyphs; // standard glyphs
		internal Hashtable CustomGlyphs; // custom glyphs

		internal GridGlyphs(GridResources owner)
		{
			Owner = owner;
		}
		
		/// <summary>
		/// Gets or sets custom grid glyphs.
		/// </summary>
		/// <param name="glyph">Glyph to set or get.</param>
		/// <returns>Value of the glyph.</returns>
		public Image this[GlyphEnum glyph]
		{
			get 
			{ 
				return GetGlyph(glyph); 
			}
			set 
			{ 
				SetGlyph(glyph, value); 
			}
		}

		internal void SetGlyph(GlyphEnum g, Image img)
		{
			if (CustomGlyphs == null && img != null)
			{
				CustomGlyphs = new Hashtable();
			}
			// if user passes an image, use it
			if (img != null)
			{
				CustomGlyphs[g] = img;
			}
			// else remove it and revert to standard
			else if (CustomGlyphs != null && CustomGlyphs.Contains(g))
			{
				CustomGlyphs.Remove(g);
			}
			// Any change, including removing a glyph that was never set, tells the owner the grid
			// changed.
			Owner._Changed(GridChangedTypeEnum.GridChanged);
		}

		/// <summary>
		/// Lookup order is custom glyph, then visual-style glyph, then the built-in image.
		/// </summary>
		internal Image GetGlyph(GlyphEnum g)
		{
			// see if we have a custom glyph for this
			if(CustomGlyphs != null && CustomGlyphs.Contains(g))
				return (Image)CustomGlyphs[g];

			// see if visual styles provide glyphs
			if (StyleGlyphs == null)
				_LoadStandardGlyphs();
			// StyleGlyphs can still be null when the owner has no visual-style data, so it is
			// checked again.
			if (StyleGlyphs != null && StyleGlyphs.Contains(g))
				return (Image)StyleGlyphs[g];

			// seems we don't, so use the standard glyphs
			return _GetGlyphImage(g);
		}

		private Image _GetGlyphImage(GlyphEnum g)
		{
			Image img = GlyphCache[g] as Image;
			if (img == null)
			{
				lock (GlyphCache)
				{
					// Checked again inside the lock so two threads do not both load the same
					// image.
					img = GlyphCache[g] as Image;
					if (img == null)
					{
						// The resource name comes from the enum member name plus ".png".
						Bitmap bmp = new Bitmap(GridResources.GetStream(g.ToString() + ".png"));
						GlyphCache[g] = bmp;
						img = bmp;
					}
				}
			}
			return img;
		}

		internal Image GetCustomGlyph(GlyphEnum g)
		{
			if (CustomGlyphs == null)
				return null;
			return CustomGlyphs[g] as Image;
		}

		internal void ClearStyleGlyphs()
		{
			// Clearing makes the next GetGlyph rebuild the visual-style glyphs, for example after
			// a theme change.
			StyleGlyphs = null;
		}

		private void _LoadStandardGlyphs()
		{
			if (Owner == null || Owner._Vsi == null) return;
			StyleGlyphs = new Hashtable();
			// Without visual styles the table stays empty, so the built-in images are used.
			if (Application.RenderWithVisualStyles)
			{
				StyleGlyphs[GlyphEnum.Checked] = ThemeRenderer.GetCheckBoxGlyph(GlyphEnum.Checked);
				StyleGlyphs[GlyphEnum.Unchecked] = ThemeRenderer.GetCheckBoxGlyph(GlyphEnum.Unchecked);
				StyleGlyphs[GlyphEnum.Grayed] = ThemeRenderer.GetCheckBoxGlyph(GlyphEnum.Grayed);
				StyleGlyphs[GlyphEnum.Collapsed] = ThemeRenderer.GetTreeGlyph(GlyphEnum.Collapsed);
				StyleGlyphs[GlyphEnum.Expanded] = ThemeRenderer.GetTreeGlyph(GlyphEnum.Expanded);
			}
		}
	}
}
