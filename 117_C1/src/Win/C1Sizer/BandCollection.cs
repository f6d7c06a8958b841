using System;
using System.Globalization;
using System.Collections;
using C1.Util.Localization;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Serves as a base class for typed collections of <see cref="Band"/>s in the C1Sizer control.
	/// </summary>
	public abstract class BandCollection : IEnumerable
	{
		/// <summary>
		/// Gets or sets the number of <see cref="Band"/>s within this collection.
		/// </summary>
		public int Count
		{
			get { return this.Bands.Count; }
			// New bands are added at the front and bands are removed from the front. Each new band
			// is sized like the current first band.
			set 
			{ 
				// insert/remove...
				while (value > this.Count)
					this.Insert(0);
				while (value < this.Count && this.Count > 1)
					this.Remove(0);
			}
		}


		internal ArrayList Bands;
		internal Grid Owner;
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.Bands.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Inserts a new <see cref="Band"/> at a specified position in this collection.
		/// </summary>
		/// <param name="index">The location in this collection where the Band is inserted.</param>
		public void Insert(int index)
		{
			// allow insert at end:
			if (index < 0 || index > Bands.Count)
			{
				string s = Utils.GetString("Cannot insert Band at specified index.");
				throw new ArgumentOutOfRangeException("index", index, s);
			}

			Band b = null;
			if (this is RowCollection)
				b = new Row(this);
			else
				b = new Column(this);

			// inserted band should be sized like next band
			int i = Math.Min(index, Bands.Count - 1);
			int size = (i >= 0 ? ((Band)Bands[i]).Size : 1);
			b.SetSize(size, false);

			Bands.Insert(index, b);
			this.Owner.SaveBandSizes();
			this.Owner.RefreshBandSizes();
			// notify control
			this.Owner.Sizer.OnBandsChanged();
		}

		/// <summary>
		/// Removes the <see cref="Band"/> at a given location from this collection.
		/// </summary>
		/// <param name="index">Location where Band is removed.</param>
		public void Remove(int index)
		{
			if (index < 0 || index >= Bands.Count)
			{
				string s = Utils.GetString("Cannot remove Band at specified index.");
				throw new ArgumentOutOfRangeException("index", index, s);
			}
			// a grid must have at least one row and one column
			if (Bands.Count <= 1) return;

			Bands.RemoveAt(index);
			this.Owner.SaveBandSizes();
			this.Owner.RefreshBandSizes();
			// notify control
			this.Owner.Sizer.OnBandRemoved();
			this.Owner.Sizer.OnBandsChanged();
		}

		/// <summary>
		/// Sets a fixed size in pixels for all <see cref="Band"/>s within this collection.
		/// </summary>
		/// <param name="sizes"></param>
		public void SetSizes(int[] sizes)
		{
			// Negative entries are skipped and leave that band's size unchanged. Entries beyond
			// Count are ignored.
			for (int i = 0; i < sizes.Length && i < this.Count; i++)
				if (sizes[i] >= 0)
				{
					Band b = (Band)Bands[i];
					b.SetSize(sizes[i], false);
				}
			this.Owner.SaveBandSizes();
			this.Owner.RefreshBandSizes();
			// notify control
			this.Owner.Sizer.OnBandsChanged();
		}

		internal void LayoutBands(int total)
		{
			// adjust size of grid to fit within control
			// also, keep fixed-size rows intact

			C1Sizer gm = this.Owner.Sizer;
			// leftmost coord
			int xCoord = gm.BorderWidth;
			// splitter size (so we take into account gaps)
			int size = gm.SplitterWidth;

			// get size of control... row or column resizing has
			// different effects on each
			int rightX = gm.ClientSize.Width;
			int bottomY = gm.ClientSize.Height;

			int bandCount = 0;
			// The space left after borders and gaps. With total 200, border 2, 3 bands and
			// splitter 4, it is 200 - 4 - 8 = 188. Fixed band sizes are subtracted next.
			int totalAvail = total - 2 * xCoord - (this.Bands.Count - 1) * size;
			foreach (Band b in this.Bands)
			{
				if (IsFixedBand(b))
					totalAvail -= b.Size;
				else
					bandCount++;

				if (b is Row)
				{
					(b as Row).Area.X = gm.BorderWidth;
					(b as Row).Area.Width = rightX - 2 * gm.BorderWidth;
				}
				else if (b is Column)
				{
					(b as Column).Area.Y = gm.BorderWidth;
					(b as Column).Area.Height = bottomY - 2 * gm.BorderWidth;
				}
			}
			// When fixed bands overflow the space, the dynamic bands get 0 rather than a negative
			// size.
			if (totalAvail < 0) totalAvail = 0;

			int totalsize = 0; // size of "dynamic" rows
			int total2 = 0; // total size of all bands
			foreach (Band b in this.Bands)
			{
				total2 += b.SavedSize;
				if (IsFixedBand(b))
					continue;
				totalsize += b.SavedSize;
			}

			// If all saved sizes are 0, the space is divided equally and the result is saved. The
			// remainder of the division stays unused.
			if (total2 <= 0)
			{
				// no sizes yet: share the space equally
				if (bandCount > 0)
				{
					int dynSize = totalAvail / bandCount;
					xCoord = gm.BorderWidth;
					foreach (Band b in this.Bands)
					{
						if (IsFixedBand(b)) continue;

						b.Position = xCoord;
						b.SetSize(dynSize, false);
						b.SavedSize = dynSize;
						xCoord += b.Size + size;
					}
				}
				// nothing more to do...
				return;
			}

			// now figure out where each row should go
			float proportion = 1.0f;
			if (totalsize > 0)
				proportion = (float)totalAvail / (float)totalsize;

			int sum = 0;
			int lastPos = 0;
			xCoord = gm.BorderWidth;
			foreach (Band b in this.Bands)
			{
				// iterate fast, adjust as we go
				b.Position = xCoord;
				if (IsFixedBand(b))
				{
					// ignore
				}
				else
				{
					sum += b.SavedSize;
					int x = (int)(proportion * sum + 0.5) - lastPos;
					if (x < 0) x = 0;
					// Dynamic bands with no saved weight, alongside fixed bands that have one,
					// give all the space to the first dynamic band.
					if (totalsize <= 0)
					{
						x = totalAvail;
						totalsize = 1;
					}
					lastPos += x;
					b.SetSize(x, false);
				}

				// next row at next x ;)
				xCoord += b.Size + size;
			}
		}
		
		private bool IsFixedBand(Band b)
		{
			return b.IsFixedSize || IsActuallyFixedBand(b);
		}

		private bool IsActuallyFixedBand(Band b)
		{
			// no fixed-bands...
			if (this.Owner == null) return false;
			if (this.Owner.FixedBands == null ) return false;
			foreach (Band i in this.Owner.FixedBands)
				if (i == b) return true;
			return false;
		}

		/// <summary>
		/// The format is "percent:splitter:fixed;" per band in invariant culture. The trailing ';'
		/// leaves an empty last element after Split.
		/// </summary>
		internal string Serialize()
		{
			System.Text.StringBuilder row = new System.Text.StringBuilder();
			foreach (Band b in this.Bands)
			{
				row.AppendFormat(CultureInfo.InvariantCulture, "{0}:{1}:{2};", b.SizePercent, 
					b.IsSplitter, b.IsFixedSize);
			}
			return row.ToString();
		}

		internal void Deserialize(string rows)
		{
			string rows2 = rows;
			string[] bands = rows2.Split(';');
			Bands.Clear();
			// check if we are columns or rows...
			bool isRow = this is RowCollection;
			// Length - 1 skips the empty element after the final ';'.
			for (int i = 0; i < bands.Length - 1; i++)
			{
				Band b;
				if (isRow) b = new Row(this);
				else b = new Column(this);

				Bands.Add(b);

				string [] specs = bands[i].Split(':');

				// The percentage is converted to pixels using the control's current client size.
				// The saved weight is taken from that result.
				b.SizePercent = double.Parse(specs[0], System.Globalization.CultureInfo.InvariantCulture);
				b.SavedSize = b.Size;
				b.IsSplit = bool.Parse(specs[1]);
				b.IsFixed = bool.Parse(specs[2]);
			}
		}
	}


	/// <summary>
	/// Represents a typed collection of <see cref="Row"/> instances in the C1Sizer control.
	/// </summary>
	public class RowCollection : BandCollection
	{
		internal RowCollection(Grid grid, int nBands)
		{
			this.Owner = grid;
			this.Bands = new ArrayList();
			for (int i = 0; i < nBands; i++)
			{
				this.Bands.Add(new Row(this));
			}
		}

		/// <summary>
		/// Gets the <see cref="Row"/> instance at a given index in this collection.
		/// </summary>
		public Row this[int index]
		{
			get { return this.Bands[index] as Row; }
		}
	}

	/// <summary>
	/// Represents a typed collection of <see cref="Column"/> instances within the C1Sizer control.
	/// </summary>
	public class ColumnCollection : BandCollection
	{
		internal ColumnCollection(Grid grid, int nBands)
		{
			this.Owner = grid;
			this.Bands = new ArrayList();
			for (int i = 0; i < nBands; i++)
			{
				this.Bands.Add(new Column(this));
			}
		}

		/// <summary>
		/// Gets the <see cref="Column"/> instance at a given index in this collection.
		/// </summary>
		public Column this[int index]
		{
			get { return this.Bands[index] as Column; }
		}
	}
}
