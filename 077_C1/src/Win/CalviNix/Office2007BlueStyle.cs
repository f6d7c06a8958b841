/*
 * Supplies fixed colours to Office2007Scheme for VisualStyle.Office2007Blue. Each override builds
 * a new colour set on every call from packed integers passed to FromRgb, and the class keeps no
 * state of its own beyond what the base constructor holds. The overrides provide a base colour,
 * one item colour set per glyph state, and header, button and tab appearances. Wherever colours
 * come in arrays, each array has as many entries as the float array of positions that goes with
 * it, and those positions rise from 0 to 1.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
	internal class Office2007BlueStyle : Office2007Scheme
	{
		/// <summary>
		/// Passes the control straight to the Office2007Scheme constructor and sets nothing else.
		/// </summary>
		public Office2007BlueStyle(IStyledControl A_0) : base(A_0)
		{
		}

		public override VisualStyle GetVisualStyle()
		{
			return VisualStyle.Office2007Blue;
		}

		public override Color GetBaseColor()
		{
			return FromRgb(15397370u);
		}

		/// <summary>
		/// Writes each state through the indexer, so an entry already stored for Normal, Hot,
		/// Pressed, Default, Checked or CheckedHot is replaced and a missing one is added, while
		/// any other keys are left untouched.
		/// </summary>
		protected override void ApplyStateAppearances(Dictionary<C1.Util.Win.GlyphState, Office2007Scheme.ItemColorSet> A_0)
		{
			// Normal passes the same four colours in both arrays, so the two arrays give the same
			// colour at positions 0, 0.38, 0.42 and 1.
			A_0[C1.Util.Win.GlyphState.Normal] = new Office2007Scheme.ItemColorSet(FromRgb(6656975u), FromRgb(14214902u), FromRgb(5668273u), FromRgb(15397625u), FromRgb(9276813u), new Color[]
			{
				FromRgb(14938111u),
				FromRgb(12967679u),
				FromRgb(11391487u),
				FromRgb(12704767u)
			}, new Color[]
			{
				FromRgb(14938111u),
				FromRgb(12967679u),
				FromRgb(11391487u),
				FromRgb(12704767u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Hot keeps Normal's first four single colours but changes the fifth, and its first
			// array holds one colour at 0, 0.38 and 0.42 and changes only at 1.
			A_0[C1.Util.Win.GlyphState.Hot] = new Office2007Scheme.ItemColorSet(FromRgb(6656975u), FromRgb(14214902u), FromRgb(5668273u), FromRgb(15397625u), FromRgb(1393291u), new Color[]
			{
				FromRgb(9339237u),
				FromRgb(9339237u),
				FromRgb(9339237u),
				FromRgb(16766018u)
			}, new Color[]
			{
				FromRgb(16766629u),
				FromRgb(16759919u),
				FromRgb(16755519u),
				FromRgb(16703867u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Pressed differs from Hot only in the last entry of the first array and in all four
			// entries of the second.
			A_0[C1.Util.Win.GlyphState.Pressed] = new Office2007Scheme.ItemColorSet(FromRgb(6656975u), FromRgb(14214902u), FromRgb(5668273u), FromRgb(15397625u), FromRgb(1393291u), new Color[]
			{
				FromRgb(9339237u),
				FromRgb(9339237u),
				FromRgb(9339237u),
				FromRgb(13944237u)
			}, new Color[]
			{
				FromRgb(16101485u),
				FromRgb(15242066u),
				FromRgb(14777135u),
				FromRgb(16568164u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Default reuses Normal's arrays and its first, second and fourth colours, while its
			// third and fifth colours are both the value Hot and Pressed pass fifth.
			A_0[C1.Util.Win.GlyphState.Default] = new Office2007Scheme.ItemColorSet(FromRgb(6656975u), FromRgb(14214902u), FromRgb(1393291u), FromRgb(15397625u), FromRgb(1393291u), new Color[]
			{
				FromRgb(14938111u),
				FromRgb(12967679u),
				FromRgb(11391487u),
				FromRgb(12704767u)
			}, new Color[]
			{
				FromRgb(14938111u),
				FromRgb(12967679u),
				FromRgb(11391487u),
				FromRgb(12704767u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// The first single colour is also the first entry of the first array, so both start
			// from the same value.
			A_0[C1.Util.Win.GlyphState.Checked] = new Office2007Scheme.ItemColorSet(FromRgb(14536603u), FromRgb(16773818u), FromRgb(1393291u), FromRgb(15397625u), FromRgb(1393291u), new Color[]
			{
				FromRgb(14536603u),
				FromRgb(12955261u),
				FromRgb(12757625u),
				FromRgb(13881276u)
			}, new Color[]
			{
				FromRgb(16709589u),
				FromRgb(16442792u),
				FromRgb(16765000u),
				FromRgb(16770463u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// CheckedHot is the only state with six positions (0, 0.1, 0.16, 0.45, 0.55, 1), so
			// both of its colour arrays grow to six entries to keep their length equal to the
			// positions.
			A_0[C1.Util.Win.GlyphState.CheckedHot] = new Office2007Scheme.ItemColorSet(FromRgb(6656975u), FromRgb(16433249u), FromRgb(5668273u), FromRgb(15397625u), FromRgb(2117001u), new Color[]
			{
				FromRgb(9339237u),
				FromRgb(9339237u),
				FromRgb(9339237u),
				FromRgb(9470824u),
				FromRgb(9470824u),
				FromRgb(16624913u)
			}, new Color[]
			{
				FromRgb(13407846u),
				FromRgb(15181421u),
				FromRgb(16560493u),
				FromRgb(16755270u),
				FromRgb(16747781u),
				FromRgb(16761936u)
			}, new float[]
			{
				0f,
				0.1f,
				0.16f,
				0.45f,
				0.55f,
				1f
			});
		}

		/// <summary>
		/// The three-colour array has equal first and last entries, so with positions 0, 0.5 and 1
		/// both ends match and only the midpoint differs.
		/// </summary>
		protected override Office2007Scheme.BackgroundColorSet CreateHeaderAppearance()
		{
			return new Office2007Scheme.BackgroundColorSet(FromRgb(14938111u), FromRgb(11982591u), FromRgb(14938111u), FromRgb(11522815u), FromRgb(6656975u), FromRgb(11391487u), FromRgb(1393291u), new Color[]
			{
				FromRgb(14084351u),
				FromRgb(14872319u),
				FromRgb(14084351u)
			}, new float[]
			{
				0f,
				0.5f,
				1f
			});
		}

		/// <summary>
		/// Positions 0.49 and 0.5 are one hundredth apart, so each array changes from its second to
		/// its third entry within a very narrow band at the middle.
		/// </summary>
		protected override Office2007Scheme.ButtonAppearance CreateButtonAppearance()
		{
			return new Office2007Scheme.ButtonAppearance(FromRgb(8816262u), FromRgb(15331054u), FromRgb(12961221u), FromRgb(15897910u), FromRgb(16769941u), FromRgb(3290491u), FromRgb(16448250u), FromRgb(0u), FromRgb(6979269u), FromRgb(14542830u), FromRgb(12573695u), FromRgb(0u), new Color[]
			{
				FromRgb(14405273u),
				FromRgb(12691575u),
				FromRgb(12625782u),
				FromRgb(14143667u)
			}, new Color[]
			{
				FromRgb(16776681u),
				FromRgb(16772009u),
				FromRgb(16766311u),
				FromRgb(16770193u)
			}, new float[]
			{
				0f,
				0.49f,
				0.5f,
				1f
			});
		}

		/// <summary>
		/// The second single colour is the same value passed eleventh in CreateButtonAppearance,
		/// and the four positions are 0, 0.4, 0.7 and 1.
		/// </summary>
		protected override Office2007Scheme.TabAppearance CreateTabAppearance()
		{
			return new Office2007Scheme.TabAppearance(FromRgb(14608629u), FromRgb(12573695u), FromRgb(0u), FromRgb(0u), FromRgb(9286371u), FromRgb(15646823u), FromRgb(10075112u), new Color[]
			{
				FromRgb(15989246u),
				FromRgb(14542837u),
				FromRgb(14082802u),
				FromRgb(13359854u)
			}, new Color[]
			{
				FromRgb(12901886u),
				FromRgb(14281214u),
				FromRgb(14408134u),
				FromRgb(14799525u)
			}, new float[]
			{
				0f,
				0.4f,
				0.7f,
				1f
			});
		}
	}
}
