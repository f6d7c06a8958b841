/*
 * Holds a color-key mask as one inclusive min/max range per color component, and tests whether a
 * pixel's components all fall inside their ranges.
 */
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Renderer;
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf.Graphics.Images
{
	// PDF32000-1:2008; Table 87 – Additional Entries Specific to an Image Dictionary 
	class ColorMask
	{
		List<Item> _items = new List<Item>();

		public List<Item> Items => _items;

		public struct Item
		{
			int _min, _max;
			public Item(int min, int max)
			{
				_min = min;
				_max = max;
			}

			public int Min { get => _min; set => _min = value; }
			public int Max { get => _max; set => _max = value; }
		}

		/// <summary>
		/// Pairs consecutive entries into ranges and replaces any earlier ones; for example, [10,
		/// 20, 0, 5] gives 10..20 and 0..5. ReadMask passes only non-empty, even-length arrays.
		/// </summary>
		internal void Read(int[] pa)
		{
			_items.Clear();
			for (int i = 0; i < pa.Length; i += 2)
			{
				_items.Add(new Item(pa[i], pa[i + 1]));
			}
		}

		/// <summary>
		/// Returns true only when every component lies within its range. With the ranges above,
		/// [15, 3] is masked and [25, 3] is not. An empty component array gives true.
		/// </summary>
		internal bool IsMasked(int[] colorComponents)
		{
			for (int i = 0; i < colorComponents.Length; i++)
			{
				var p = colorComponents[i];
				var it = _items[i];
				if (p < it.Min || p > it.Max)
					return false;
			}
			return true;
		}
	}
}
