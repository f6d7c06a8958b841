using System;
using System.Collections;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.BrateTra
{
	/// <summary>
	/// The <see cref="GridGlyphs"/> defines a collection of images that
	/// are used to display checked, collapsed, and expanded rows in the grid.
	/// </summary>
	public class GridGlyphs
	{
		/// <summary>
		/// Returns an Image for the specified <see cref="GlyphEnum"/>.
		/// </summary>
		public System.Drawing.Image this[GlyphEnum glyph]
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

		internal GridGlyphs(GridCore gi)
		{
            Owner = gi;
		}

		internal static Hashtable GlyphCache = new Hashtable();
		internal GridCore Owner;
		internal Hashtable DefaultGlyphs;
		internal Hashtable CustomGlyphs;

		/// <summary>
		/// Sets the image to use for a specific glyph; a null image removes the custom image.
		/// </summary>
		internal void SetGlyph(GlyphEnum glyph, Image image)
		{
            // The custom table is created only when an image is actually set, so a null image
            // never allocates it.
            if (CustomGlyphs == null && image != null)
                CustomGlyphs = new Hashtable();
            if (image != null)
                CustomGlyphs[glyph] = image;
            else
                if (CustomGlyphs != null && CustomGlyphs.Contains(glyph))
                    CustomGlyphs.Remove(glyph);
            // Raised even when nothing was removed, so the grid always repaints after any
            // assignment.
            Owner.NotifyChangedType(GridChangedTypeEnum.GridChanged);
		}

		/// <summary>
		/// Returns an image for a specific glyph.
		/// </summary>
		internal Image GetGlyph(GlyphEnum glyph)
		{
            if (CustomGlyphs != null && CustomGlyphs.Contains(glyph))
                return (Image)CustomGlyphs[glyph];
			
			// Default glyphs are built lazily on first lookup; if the grid has no owner control
			// yet, this leaves DefaultGlyphs null and the call is retried on the next lookup.
			if (DefaultGlyphs == null) FillGlyphs2();

            if (DefaultGlyphs != null && DefaultGlyphs.Contains(glyph))
                return (Image)DefaultGlyphs[glyph];

			// Falls back to the embedded PNG named after the enum value when neither a custom nor
			// a theme-drawn image exists for this glyph.
			return GetTreeGlyph(glyph);
		}

		Image GetTreeGlyph(GlyphEnum glyph)
		{
            Image img = GlyphCache[glyph] as Image;
            if (img == null)
            {
                bool lockTaken = false;
                Hashtable hashtable = null;
                try
                {
                    // Double-checked lookup: the cache is static and shared by every grid, so the
                    // second read under the lock stops two threads from loading the same resource
                    // twice.
                    Monitor.Enter(hashtable = GlyphCache, ref lockTaken);
                    img = GlyphCache[glyph] as Image;
                    if (img == null)
                    {
                        Bitmap glyps = new Bitmap(GridCore.OpenEmbeddedResource(glyph.ToString() + ".png"));
                        GlyphCache[glyph] = glyps;
                        img = glyps;
                    }
                }
                finally
                {
                    if (lockTaken)
                        Monitor.Exit(hashtable);
                }
            }
			return img;
		}
		internal Image GetCustomGlyph(GlyphEnum glyph)
		{
            // Returns only the user-set image, never a default or embedded one.
            if (CustomGlyphs == null)
                return null;
            return CustomGlyphs[glyph] as Image;
		}		

		/// <summary>
		/// Discards the default glyphs so they are built again on next use.
		/// </summary>
		internal void ClearDefaultGlyphs()
		{
            DefaultGlyphs = null;
		}
		void FillGlyphs2()
		{
			// Without an owner control there is nothing to theme against, so DefaultGlyphs stays
			// null.
			if (Owner == null || Owner.Owner == null) return;
            DefaultGlyphs = new Hashtable();
			// Without visual styles the table stays empty and every glyph falls through to the
			// embedded images.
			if (Application.RenderWithVisualStyles)
			{
				DefaultGlyphs[GlyphEnum.Checked] = Util.ThemeRenderer.GetCheckBoxGlyph(GlyphEnum.Checked);
				DefaultGlyphs[GlyphEnum.Unchecked] = Util.ThemeRenderer.GetCheckBoxGlyph(GlyphEnum.Unchecked);
				DefaultGlyphs[GlyphEnum.Grayed] = Util.ThemeRenderer.GetCheckBoxGlyph(GlyphEnum.Grayed);
				DefaultGlyphs[GlyphEnum.Collapsed] = Util.ThemeRenderer.GetTreeGlyph(GlyphEnum.Collapsed);
				DefaultGlyphs[GlyphEnum.Expanded] = Util.ThemeRenderer.GetTreeGlyph(GlyphEnum.Expanded);
			}
		}
	}
}
