/*
 * Supplies the colors of the Office2007Black style by overriding the hooks of Office2007Scheme.
 * Each factory method builds and returns a new color set from integers passed through GetColor.
 * ApplyStateAppearances fills a caller-supplied dictionary with one entry per glyph state.
 * Office2010BlackTheme derives from this class, calls these methods through base and then
 * overwrites single fields, so a value changed here also reaches that style unless the derived
 * class replaces it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// A class that implements the Office2007Black visual style colors.
	/// </summary>
	internal class Office2007BlackTheme : Office2007Scheme
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Office2007BlackTheme"/> class.
		/// </summary>
		/// <param name="mgr">A <see cref="IStyledControl"/> instance.</param>
		public Office2007BlackTheme(IStyledControl mgr) : base(mgr) { }

		#region Public

		/// <summary>
		/// Returns a <see cref="VisualStyle"/> enumeration value.
		/// </summary>
		public override VisualStyle GetVisualStyle()
		{
			// Office2010BlackTheme overrides this to report its own style, so this value is
			// reported by this class alone and not by its subclass.
			return VisualStyle.Office2007Black;
		}

		#endregion

		#region Protected

		/// <summary>
		/// Returns the base <see cref="Color"/> of the style.
		/// </summary>
		public override Color GetBaseColor()
		{
			// Office2010BlackTheme returns a different base color, so a change here does not alter
			// that style.
			return GetColor(14935529);
		}

		/// <summary>
		/// Fills the per-state <see cref="ItemColorSet" /> dictionary.
		/// </summary>
		/// <param name="colors">A dictionary of <see cref="ItemColorSet"/> instances.</param>
		protected override void ApplyStateAppearances(Dictionary<GlyphState, ItemColorSet> colors)
		{
			// Each state entry pairs two color arrays with one position array of the same length,
			// rising from 0 to 1. Here four colors meet four stops at 0, 0.38, 0.42 and 1, and
			// both color arrays of Normal hold the same values. The dictionary indexer adds the
			// key or overwrites an existing entry, so calling this twice leaves one entry per
			// state.
			colors[GlyphState.Normal] = new ItemColorSet(
				GetColor(5002076), Color.FromArgb(96, Color.White), GetColor(5668273), GetColor(15592941), GetColor(9276813),
				new Color[] { GetColor(16316665), GetColor(14869735), GetColor(13093841), GetColor(14475234) },
				new Color[] { GetColor(16316665), GetColor(14869735), GetColor(13093841), GetColor(14475234) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// From Hot onward the fourth argument is Color.Empty, where Normal passes a real
			// color.
			colors[GlyphState.Hot] = new ItemColorSet(
				GetColor(5002076), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(0),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(16766018) },
				new Color[] { GetColor(16766629), GetColor(16759919), GetColor(16755519), GetColor(16703867) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			colors[GlyphState.Pressed] = new ItemColorSet(
				GetColor(5002076), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(1393291),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(13944237) },
				new Color[] { GetColor(16101485), GetColor(15242066), GetColor(14777135), GetColor(16568164) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// As with Normal, Checked passes identical values for both color arrays.
			colors[GlyphState.Checked] = new ItemColorSet(
				GetColor(5002076), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(4605510),
				new Color[] { GetColor(15790321), GetColor(14014426), GetColor(12764876), GetColor(14146269) },
				new Color[] { GetColor(15790321), GetColor(14014426), GetColor(12764876), GetColor(14146269) },
				new float[] { 0, 0.38f, 0.42f, 1 });
			// Exposed moves its third stop to 0.62 instead of 0.42 and has a different first color
			// from the other states.
			colors[GlyphState.Exposed] = new ItemColorSet(
				GetColor(14536603), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(1393291),
				new Color[] { GetColor(14536603), GetColor(12955261), GetColor(12757625), GetColor(13881276) },
				new Color[] { GetColor(16772768), GetColor(16769383), GetColor(16769902), GetColor(16775096) },
				new float[] { 0, 0.38f, 0.62f, 1 });
			// ExposedHot uses six colors per array against six stops at 0, 0.10, 0.16, 0.45, 0.55
			// and 1. Every entry here keeps the color and stop counts equal, so adding a color
			// also means adding a stop.
			colors[GlyphState.ExposedHot] = new ItemColorSet( 
				GetColor(5002076), Color.FromArgb(96, Color.White), GetColor(5668273), Color.Empty, GetColor(2117001),
				new Color[] { GetColor(9339237), GetColor(9339237), GetColor(9339237), GetColor(9470824), GetColor(9470824), GetColor(16624913) },
				new Color[] { GetColor(13407846), GetColor(15181421), GetColor(16560493), GetColor(16755270), GetColor(16747781), GetColor(16761936) },
				new float[] { 0, 0.10f, 0.16f, 0.45f, 0.55f, 1 });
		}

		/// <summary>
		/// Returns a <see cref="BackgroundColorSet"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="BackgroundColorSet"/> class.</returns>
		protected override BackgroundColorSet CreateHeaderAppearance()
		{
			// Three colors at stops 0, 0.5 and 1, with the first and last color the same.
			return new BackgroundColorSet(
				GetColor(15790578), GetColor(12896462), GetColor(15658992), GetColor(12436169), GetColor(5002076),
				GetColor(13093841), GetColor(0),
				new Color[] { GetColor(14541027), GetColor(15790578), GetColor(14541027) },
				new float[] { 0, 0.5f, 1 });
		}

		/// <summary>
		/// Returns a <see cref="ButtonAppearance"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="ButtonAppearance"/> class.</returns>
		protected override ButtonAppearance CreateButtonAppearance()
		{
			// Office2010BlackTheme takes this instance from base and then replaces Inner, both
			// border blends and the outside border positions, so edits to those fields here never
			// reach that style.
			return new ButtonAppearance(
				GetColor(8816262), GetColor(15331054), GetColor(12961221), GetColor(15897910), GetColor(16769941),
				GetColor(3290491), GetColor(16448250), GetColor(0), 
				GetColor(6979269), GetColor(14542830), GetColor(5460819), GetColor(16777215), 
				new Color[] { GetColor(14405273), GetColor(12691575), GetColor(12625782), GetColor(14143667) },
				new Color[] { GetColor(16776681), GetColor(16772009), GetColor(16766311), GetColor(16770193) },
				new float[] { 0, 0.49f, 0.5f, 1 });
		}

		/// <summary>
		/// Returns a <see cref="TabAppearance"/> instance.
		/// </summary>
		/// <returns>An instance of the <see cref="TabAppearance"/> class.</returns>
		protected override TabAppearance CreateTabAppearance()
		{
			// Office2010BlackTheme replaces TabBackgroundPositions with three stops and sets the
			// inactive arrays to three colors, so this four-stop layout is kept by this style
			// alone.
			return new TabAppearance(
				GetColor(13817308), GetColor(5460819), GetColor(0), GetColor(16777215), GetColor(12500670), 
				GetColor(15579496), GetColor(10460310), 
				new Color[] { GetColor(15724784), GetColor(14278114), GetColor(13751515), GetColor(13488854) },
				new Color[] { GetColor(10000534), GetColor(8946032), GetColor(10784328), GetColor(15516456) },
				new float[] { 0, 0.4f, 0.7f, 1 });
		}

		#endregion
	}
}
