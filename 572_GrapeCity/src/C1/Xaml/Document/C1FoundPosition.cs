using System;
using Windows.Foundation;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents part of the document that has been found and information about its location in the document.
	/// </summary>
	public abstract class C1FoundPosition
	{
		/// <summary>
		/// Gets the page that is a part of the document in which the fragment has been found. 
		/// </summary>
		/// <returns>The page that is a part of the document.</returns>
		public abstract C1Page GetPage();

		/// <summary>
		/// Gets the start position of the found fragment.
		/// </summary>
		/// <returns>The start position of the found fragment.</returns>
		public abstract BeldaTorTextPosition GetStart();

		/// <summary>
		/// Gets the last position of the found fragment.
		/// </summary>
		/// <returns>The last position of the found fragment.</returns>
		public abstract BeldaTorTextPosition GetEnd();

		/// <summary>
		/// Gets the text that has the same style as the found fragment.
		/// </summary>
		public abstract string NearText { get; }

		/// <summary>
		/// Gets the index of the character in the <see cref="C1FoundPosition.NearText"/> with which the found fragment begins.
		/// </summary>
		public abstract int PositionInNearText { get; }

		/// <summary>
		/// Gets the range of the specified <see cref="RenderFragment"/> contained in the found fragment.
		/// </summary>
		/// <param name="fragment">The fragment to get the range for.</param>
		/// <returns>The range of the specified fragment.</returns>
		public abstract object GetFragmentRange(RenderFragment fragment);

		/// <summary>
		/// Gets the bounding rectangle of the found fragment.
		/// </summary>
		/// <returns>The bounding rectangle of the found fragment.</returns>
		public Rect GetBounds()
		{
			// The bounds cover the page coordinates of the start and end carets.
			return C1CaretCoords.GetBounds(GetStart().PageCoords, GetEnd().PageCoords);
		}
	}

	internal class C1FoundPageRange : IC1KeyedItem<int>
	{
		/// <summary>
		/// Orders the found positions by top and then by left. Differences within the FC.EQ
		/// tolerance count as equal.
		/// </summary>
		class MainComparer : System.Collections.Generic.IComparer<C1FoundPosition>
		{
			public static readonly MainComparer Instance = new MainComparer();

			public int Compare(C1FoundPosition x, C1FoundPosition y)
			{
				var xbounds = x.GetBounds();
				var ybounds = y.GetBounds();

				var res = xbounds.Top - ybounds.Top;
				if (!FC.EQ(res, 0))
					return Math.Sign(res);

				res = xbounds.Left - ybounds.Left;
				if (!FC.EQ(res, 0))
					return Math.Sign(res);

				return 0;
			}
		}

		/// <summary>
		/// Orders the positions by left edge only. It is used within a single line.
		/// </summary>
		class HorzComparer : System.Collections.Generic.IComparer<C1FoundPosition>
		{
			public static readonly HorzComparer Instance = new HorzComparer();

			public int Compare(C1FoundPosition x, C1FoundPosition y)
			{
				var res = x.GetBounds().Left - y.GetBounds().Left;
				if (!FC.EQ(res, 0))
				  return Math.Sign(res);

				return 0;
			}
		}

		C1Page _page;
		string _text;
		System.Collections.Generic.List<C1FoundPosition> _positions = new System.Collections.Generic.List<C1FoundPosition>();
		System.Collections.Generic.Dictionary<RenderFragment, object> _fragmentRanges = new System.Collections.Generic.Dictionary<RenderFragment, object>();

		private C1FoundPageRange()
		{
		}

		/// <summary>
		/// Returns null when the fragment holds no match.
		/// </summary>
		public object FindFragmentRange(RenderFragment fragment)
		{
			object value;
			_fragmentRanges.TryGetValue(fragment, out value);
			return value;
		}

		public C1Page Page
		{
			get { return _page; }
		}

		public System.Collections.Generic.List<C1FoundPosition> Positions
		{
			get { return _positions; }
		}

		public static C1FoundPageRange FindText(C1Page page, C1FindTextParams findParams, Util.IC1TextMeasurementContext tmc)
		{
			C1FoundPageRange result = new C1FoundPageRange();
			result._page = page;

			// Collects every match on the page, and saves the range data for each fragment that
			// returned some. Add throws if the same fragment is reported twice.
			page.EnumerateFragments<IC1TextFragment>(page.Bounds, (tf, xOffs, yOffs) =>
			{
				var data = tf.FindText(tmc, findParams, (fp) =>
				{
					result._positions.Add(fp);
				});
				if (data != null)
				{
					result._fragmentRanges.Add(tf.Fragment, data);
				}
				return true;
			});

			var sb = new System.Text.StringBuilder();

			result._positions.Sort(MainComparer.Instance);

			// Groups the positions into lines. Each position whose vertical extent overlaps that
			// of pos1 is moved to index i, so the group sits together at the front. The group is
			// then sorted from left to right.
			int i = 0;
			while (i < result._positions.Count)
			{
				var pos1 = result._positions[i];

				var cnt = 1;
				for (int j = i + 1; j < result._positions.Count; j++)
				{
					var pos2 = result._positions[j];


					var bounds1 = pos1.GetBounds();
					var bounds2 = pos2.GetBounds();

					if (FC.AreIntersecting(bounds1.Top, bounds1.Bottom, bounds2.Top, bounds2.Bottom))
					{
						// After the RemoveAt and Insert, the item that was after j is now at j+1.
						// Because the loop still advances j, that item gets checked.
						result._positions.RemoveAt(j);
						result._positions.Insert(i, pos2);
						cnt++;
					}
				}

				result._positions.Sort(i, cnt, HorzComparer.Instance);

				for (int j = 0; j < cnt; j++)
				{
					var pos3 = result._positions[j + i];

					// Takes the matched text of length findParams.Text.Length from the near text.
					// Matches on a line are separated by spaces, and each line ends with CRLF.
					sb.Append(pos3.NearText.Substring(pos3.PositionInNearText, findParams.Text.Length));

					if (j == cnt - 1)
						sb.Append("\r\n");
					else
						sb.Append(" ");
				}

				i += cnt;
			}

			result._text = sb.ToString();

			return result;
		}

		int IC1KeyedItem<int>.GetKey()
		{
			return _page.PageIndex;
		}
	}
}
