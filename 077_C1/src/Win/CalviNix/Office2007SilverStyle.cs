/*
 * Supplies fixed colours to Office2007Scheme for VisualStyle.Office2007Silver. Each override
 * builds a new colour set on every call from packed integers passed to FromRgb, and the class
 * keeps no state of its own. Compared with Office2007BlueStyle, every state set here passes a
 * translucent white as its second colour, and every state except Normal passes Color.Empty as its
 * fourth. The colour arrays for Hot, Pressed, Checked and CheckedHot match the blue ones. Each
 * colour array has as many entries as its float array of positions, which runs from 0 to 1.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace C1.Win.CalviNix
{
	internal class Office2007SilverStyle : Office2007Scheme
	{
		/// <summary>
		/// Passes the control straight to the Office2007Scheme constructor and sets nothing else.
		/// </summary>
		public Office2007SilverStyle(IStyledControl A_0) : base(A_0)
		{
		}

		public override VisualStyle GetVisualStyle()
		{
			return VisualStyle.Office2007Silver;
		}

		public override Color GetBaseColor()
		{
			return FromRgb(15396338u);
		}

		/// <summary>
		/// Each state is written through the indexer, replacing any entry already stored under that
		/// key and adding it otherwise.
		/// </summary>
		protected override void ApplyStateAppearances(Dictionary<C1.Util.Win.GlyphState, Office2007Scheme.ItemColorSet> A_0)
		{
			// Color.FromArgb(96, Color.White) keeps white's RGB and sets alpha to 96 of 255, about
			// 38% opacity; here the second colour array differs from the first, unlike Normal in
			// the blue scheme.
			A_0[C1.Util.Win.GlyphState.Normal] = new Office2007Scheme.ItemColorSet(FromRgb(7303284u), Color.FromArgb(96, Color.White), FromRgb(5668273u), FromRgb(15592941u), FromRgb(9276813u), new Color[]
			{
				FromRgb(14938111u),
				FromRgb(12967679u),
				FromRgb(11391487u),
				FromRgb(12704767u)
			}, new Color[]
			{
				FromRgb(15330552u),
				FromRgb(14146533u),
				FromRgb(12961745u),
				FromRgb(13949154u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// Hot puts Color.Empty in the fourth slot, and its first array holds one colour at 0,
			// 0.38 and 0.42, changing only at 1.
			A_0[C1.Util.Win.GlyphState.Hot] = new Office2007Scheme.ItemColorSet(FromRgb(7303284u), Color.FromArgb(96, Color.White), FromRgb(5668273u), Color.Empty, FromRgb(0u), new Color[]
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
			// Pressed matches Hot except for the fifth colour, the last entry of the first array
			// and all of the second array.
			A_0[C1.Util.Win.GlyphState.Pressed] = new Office2007Scheme.ItemColorSet(FromRgb(7303284u), Color.FromArgb(96, Color.White), FromRgb(5668273u), Color.Empty, FromRgb(1393291u), new Color[]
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
			// Default reuses Normal's two arrays and first three colours but takes Color.Empty and
			// the fifth colour that Pressed passes.
			A_0[C1.Util.Win.GlyphState.Default] = new Office2007Scheme.ItemColorSet(FromRgb(7303284u), Color.FromArgb(96, Color.White), FromRgb(5668273u), Color.Empty, FromRgb(1393291u), new Color[]
			{
				FromRgb(14938111u),
				FromRgb(12967679u),
				FromRgb(11391487u),
				FromRgb(12704767u)
			}, new Color[]
			{
				FromRgb(15330552u),
				FromRgb(14146533u),
				FromRgb(12961745u),
				FromRgb(13949154u)
			}, new float[]
			{
				0f,
				0.38f,
				0.42f,
				1f
			});
			// The first single colour is also the first entry of the first array, and it differs
			// from the first colour every other state here uses.
			A_0[C1.Util.Win.GlyphState.Checked] = new Office2007Scheme.ItemColorSet(FromRgb(14536603u), Color.FromArgb(96, Color.White), FromRgb(5668273u), Color.Empty, FromRgb(1393291u), new Color[]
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
			// CheckedHot alone uses six positions (0, 0.1, 0.16, 0.45, 0.55, 1), so both arrays
			// carry six entries; the first array has the same value at 0.45 and 0.55.
			A_0[C1.Util.Win.GlyphState.CheckedHot] = new Office2007Scheme.ItemColorSet(FromRgb(7303284u), Color.FromArgb(96, Color.White), FromRgb(5668273u), Color.Empty, FromRgb(2117001u), new Color[]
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
		/// With equal end colours at 0 and 1, the three-colour array is symmetric about 0.5; the
		/// second and fifth single colours are the value every state set except Checked passes
		/// first.
		/// </summary>
		protected override Office2007Scheme.BackgroundColorSet CreateHeaderAppearance()
		{
			return new Office2007Scheme.BackgroundColorSet(FromRgb(10395063u), FromRgb(7303284u), FromRgb(16119543u), FromRgb(14344167u), FromRgb(7303284u), FromRgb(12961735u), FromRgb(1393291u), new Color[]
			{
				FromRgb(14015463u),
				FromRgb(15922421u),
				FromRgb(14015463u)
			}, new float[]
			{
				0f,
				0.5f,
				1f
			});
		}

		/// <summary>
		/// Identical to the blue button set except for the eleventh single colour, which matches
		/// the second colour passed in CreateTabAppearance.
		/// </summary>
		protected override Office2007Scheme.ButtonAppearance CreateButtonAppearance()
		{
			return new Office2007Scheme.ButtonAppearance(FromRgb(8816262u), FromRgb(15331054u), FromRgb(12961221u), FromRgb(15897910u), FromRgb(16769941u), FromRgb(3290491u), FromRgb(16448250u), FromRgb(0u), FromRgb(6979269u), FromRgb(14542830u), FromRgb(13685981u), FromRgb(0u), new Color[]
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
		/// Keeps the blue tab layout of seven single colours, two four-entry arrays and positions
		/// 0, 0.4, 0.7 and 1, with the same third, fourth and sixth colours; most of the other
		/// values differ.
		/// </summary>
		protected override Office2007Scheme.TabAppearance CreateTabAppearance()
		{
			return new Office2007Scheme.TabAppearance(FromRgb(15001840u), FromRgb(13685981u), FromRgb(0u), FromRgb(0u), FromRgb(12632256u), FromRgb(15646823u), FromRgb(12435137u), new Color[]
			{
				FromRgb(15857401u),
				FromRgb(15264753u),
				FromRgb(14804718u),
				FromRgb(14212583u)
			}, new Color[]
			{
				FromRgb(13883359u),
				FromRgb(14738408u),
				FromRgb(14800829u),
				FromRgb(15191960u)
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
