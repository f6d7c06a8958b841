/*
 * Holds one int per StyleConst member, indexed by the enum value cast to int, clamps negative
 * values to zero and reports each effective change to the owning ScrollBarStyle through
 * NotifyChanged.
 */
using System;

namespace C1.Win.C1ScrollBar.Style
{
	/// <summary>
	/// Represents a collection of <see cref="StyleConst"/> style constants.
	/// </summary>
	public class StyleConstSet
	{
		private static string[] s_names;
		private static int s_count;

		private ScrollBarStyle _scrollBarStyle;
		/// <summary>
		/// The array is sized by the count of enum names, and the setter never writes slot 0.
		/// </summary>
		private int[] _styleConstValues;

		static StyleConstSet()
		{
			s_names = Enum.GetNames(typeof(StyleConst));
			s_count = s_names.Length;
		}

		private static bool TryGetIndex(string name, out int value)
		{
			if (!string.IsNullOrEmpty(name))
			{
				// The loop starts at 1, so the first enum name never matches; a miss returns false
				// with value 0.
				for (int i = 1; i < StyleConstSet.s_count; i++)
				{
					if (name.Equals(StyleConstSet.s_names[i], StringComparison.OrdinalIgnoreCase))
					{
						value = i;
						return true;
					}
				}
			}

			value = 0;
			return false;
		}

		internal StyleConstSet(ScrollBarStyle scrollBarStyle)
		{
			_scrollBarStyle = scrollBarStyle;
			_styleConstValues = new int[s_count];
		}


		/// <summary>
		/// Gets or sets an integer style constant from the collection.
		/// </summary>
		public int this[StyleConst styleConst]
		{
			get { return _styleConstValues[(int)styleConst]; }
			set
			{
				int i = (int)styleConst;

				// Negative input is clamped, so -5 is stored as 0. A write equal to the current
				// value, or one aimed at index 0, is dropped without notifying.
				if (value < 0)
				{
					value = 0;
				}

				if (_styleConstValues[i] != value && i > 0)
				{
					_styleConstValues[i] = value;

					_scrollBarStyle.NotifyChanged();
				}
			}
		}

		internal void ClearValues()
		{
			// This zeroes every slot without calling NotifyChanged, so the caller must raise the
			// change itself.
			Array.Clear(_styleConstValues, 0, StyleConstSet.s_count);
		}
	}
}
