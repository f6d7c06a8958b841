namespace C1.Win.C1Sizer
{
	using System;
	using System.Globalization;
	using System.Collections;
	using System.ComponentModel;
	using System.Text;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.Localization;

	/// <summary>
	/// Base class for RowCollection and ColCollection, holds common operations.
	/// </summary>
	public abstract class BandCollection : IEnumerable
	{
		internal ArrayList _bands;
		internal Grid _grid;

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _bands.GetEnumerator();
		}

		///<summary>Gets or sets the number of items in this collection.</summary>
		public int Count
		{
			get	
			{ 
				return _bands.Count;
			}
			set
			{
				while(value > Count)
				{
					this.Insert(Count);
				}
				while(value < Count && Count > 1)
				{
					this.Remove(Count - 1);
				}
			}
		}

		/// <summary>Inserts a band in this collection at the given position.</summary>
		/// <param name="index">The position in collection in which to insert a band.</param>
		public void Insert(int index)
		{
			if (index < 0 ||  index > _bands.Count)
			{
				string s = Strings.CannotInsertBand;
				throw new System.ArgumentOutOfRangeException("index", index, s);
			}
			Band b = null;
			if (this is RowCollection)
				b = new Row(this);
			else
				b = new Column(this);
			int n = Math.Min(index, _bands.Count - 1);
			int size = (n >= 0) ? ((Band)_bands[n]).Size : 1;
			b.SetSize(size, false);
			_bands.Insert(index, b);
			_grid.SaveBandSizes();
			_grid.UpdateLayout();
			_grid._sizer.SnapToGrid();
		}
		
		/// <summary>
		/// Removes the band at the given position.
		/// </summary>
		public void Remove(int index)
		{
			if (index < 0 ||  index >= _bands.Count)
			{
				string s = Strings.CannotRemoveBand;
				throw new System.ArgumentOutOfRangeException("index", index, s);
			}

			// cannot remove last row/column
			if (_bands.Count > 1)
			{
				this._bands.RemoveAt(index);
				_grid.SaveBandSizes();
				_grid.UpdateLayout();
				_grid._sizer.AssignCtlsToBands();
				_grid._sizer.SnapToGrid();
			}
		}
		
		/// <summary>
		/// Assigns sizes to all the bands in the collection.
		/// </summary>
		/// <param name="sizes">Sizes to be assigned to the bands.</param>
		/// <remarks>
		/// Be careful when using this function outside the C1Sizer Visual Studio designer environment.
		/// To assign specific sizes in columns or rows, you must first resize the Grid control itself
		/// to exactly the size you are expecting.
		/// </remarks>
		public void SetSizes(int[] sizes)
		{
			for (int i = 0; i < sizes.Length && i < Count; i++)
			{
				if (sizes[i] >= 0) // or splitter width will be wrong
					((Band)_bands[i]).SetSize(sizes[i], false);
			}
			_grid.SaveBandSizes();
			_grid.UpdateLayout();
			_grid._sizer.SnapToGrid();
		}
		
		internal void UpdateLayout(bool rows)
		{
			C1Sizer cs = _grid._sizer;
			Padding space = Grid.AddPadding((rows ? cs.Border.Thickness : cs.Border.Thickness), cs.Padding);
			int SplitterWidth = cs.SplitterWidth;
			int width = cs.ClientSize.Width;
			int height = cs.ClientSize.Height;

			// calculate available size
			int available = (rows ? height : width);
			if (available == 0)
				return;

			// subtract fixed sizes, count resized bands
			int NumBandsToResize = 0;
			available -= (_bands.Count - 1) * SplitterWidth; // subtract splitters
			available -= rows ? space.Top + space.Bottom : space.Left + space.Right;

			foreach (Band band in _bands)
			{
				if (this.IsLocked(band))
					available -= band.Size;
				else
					NumBandsToResize++;

				if (band is Row)
				{
					band._rc.X = space.Left;
					band._rc.Width = width - space.Left - space.Right;
				}
				else if (band is Column)
				{
					band._rc.Y = space.Top;
					band._rc.Height = height - space.Top - space.Bottom;
				}
			}
			if (available < 0)
				available = 0;

			// distribute remaining space

			// 1. calculate total refSize we have to work with
			// also calculate total refSize of all resized bands,
			// including bands with non-positive sizes.
			int TotalRefSizeToCalc = 0;
			int TotalResizableRefSize = 0;
			foreach (Band band in _bands)
			{
				TotalRefSizeToCalc += band._refSize;
				if (IsLocked(band) == false)
					TotalResizableRefSize += band._refSize;
			}

			// 2. scale sizes to fill the available size
			int NewBandSizes = 0;
			if (TotalRefSizeToCalc <= 0) // just spread everything
			{
				if (NumBandsToResize > 0)
				{
					int unit = available / NumBandsToResize;
					NewBandSizes = rows ? space.Top : space.Left;
	
					foreach (Band band in _bands)
					{
						if (IsLocked(band))
							continue;
						band.Position = NewBandSizes;
						band.SetSize(unit, false);
						band._refSize = unit;
						NewBandSizes += band.Size + SplitterWidth;
					}
				}
			}
			else // scale sizes to fit
			{
				float factor = 1;
				if (TotalResizableRefSize > 0)
					factor = (float)available / (float)TotalResizableRefSize;

				int refSum = 0;
				int newSizeSum = 0;
				// Layout explanation:
				// * each band has an associated refSize and resultSize;
				// * we loop through the bands and accumulate the sizes:
				//		accumulated_resultsize = accumulated_refSize * available / totalRefSize;
				//		resultsize = accumulated_resultsize - previous_accumulated_resultsize;
				// * this way, messy floating point arithmetics is local, and it's difficult for
				//	some pixels to get lost due to rounding issues.
				NewBandSizes = rows ? space.Top : space.Left;
				foreach (Band band in _bands)
				{
					band.Position = NewBandSizes;
					if (IsLocked(band) == false)
					{
						refSum += band._refSize;
						int newSize = (int)(factor * refSum + 0.5) - newSizeSum;
						if (newSize < 0)
							newSize = 0;
						if (TotalResizableRefSize <= 0)
						{
							newSize = available;
							TotalResizableRefSize = 1;
						}
						newSizeSum += newSize;
						band.SetSize(newSize, false); // note: changes band size BUT NOT band layout rect
					}
					NewBandSizes += band.Size + SplitterWidth;
				}
			}
		}

		#region Private members

		internal string GetDefinition()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Band band in this._bands)
			{
				sb.AppendFormat(CultureInfo.InvariantCulture,
					"{0}:{1}:{2};", 
					 band.SizePercent, 
					 band._isSplitter, 
					 band._isFixedSize);
			}
			return sb.ToString();
		}
		
		internal void SetDefinition(string def)
		{
			string[] cols = def.Split(new char[] { ';' });
			this._bands.Clear();
			bool BandIsRow = this is RowCollection;
			for (int i = 0; i < cols.Length - 1; i++)
			{
				Band band;
				if (BandIsRow)
					band = new Row(this);
				else
					band = new Column(this);
				this._bands.Add( band );
				string[] param = cols[i].Split(new char[] { ':' });
				band.SizePercent = double.Parse(param[0], CultureInfo.InvariantCulture);
				band._refSize = band.Size; // required to preserve sizes order
				band._isSplitter = bool.Parse(param[1]);
				band._isFixedSize = bool.Parse(param[2]);
			}
		}
		
		private bool IsLocked(Band band)
		{
			return band.IsFixedSize || IsSelected(band);
		}
		
		private bool IsSelected(Band band)
		{
			if (_grid == null)
				return false;
			if (_grid._selectedObjects == null)
				return false;
			foreach (object obj in _grid._selectedObjects)
				if ((Band)obj == band)
					return true;
			return false;
		}

		#endregion
	}
	
	/// <summary>
	/// Represents a single row within the layout grid.
	/// </summary>
	/// <remarks>
	/// Contains the row size and a collection of cells in the row.
	/// To be used only within the layout rules.
	/// </remarks>
	public class Row : Band
	{
		internal Row(BandCollection collection) : base(collection) {}
		
		///<summary>Gets or sets the row height in pixels (from the PropertyGrid, you may also use percentages).</summary>
		[C1Description(typeof(Strings), "Row.Size", "Gets or sets the row height in pixels (from the PropertyGrid, you may also use percentages).")]
		[TypeConverter(typeof(C1.Win.C1Sizer.SizeUnitConverter))]
		[Browsable(true)]
		public override int Size
		{
			get { return this._rc.Height; }
			set { this.SetSize(value, true); }
		}

		/// <summary>Returns a string that represents the row.</summary>
		public override string ToString()
		{
			string s = Strings.Row;
			return string.Format("{0} {1}", s, this.Index);
		}

		protected internal override int Position
		{
			get { return _rc.Y; }
			set { _rc.Y = value; }
		}
		protected internal override double SizePercent
		{
			get { return 100d * Size / this._collection._grid._sizer.ClientRectangle.Height; }
			set
			{
				int val = (int)(value * _collection._grid._sizer.ClientRectangle.Height / 100d + .5);
				SetSize(val, false);
			}
		}
		protected internal override void SetSize(int value, bool adjust)
		{
			this._rc.Height = value;
			if (adjust)
			{
				bool fix = this._isFixedSize;
				this._isFixedSize = true;
				_collection._grid.UpdateLayout();
				_collection._grid.SaveBandSizes();
				this._isFixedSize = fix;
				_collection._grid._sizer.SnapToGrid();
			}
		}
	}

	#region Splitter

	/// <summary>
	/// Represents the splitter between two adjacent bands.
	/// </summary>
	/// <remarks>
	/// The C1Sizer designer creates a Splitter object for each splitter between bands.
	/// When the mouse hovers a splitter, the C1Sizer changes the cursor to a double
	/// arrow indicating that splitters can be resized.
	/// To be used only within the layout rules.
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Splitter
	{
		internal Band _band; // band whose size is being resized
		internal Rectangle _rc;
		internal int _initialPos;

		/// <summary>
		/// Creates a new <see cref="Splitter"/> object.
		/// </summary>
		/// <param name="band">The band that shall be resized when the splitter is dragged.</param>
		internal Splitter(Band band)
		{
			this._band = band;
			int w = band._collection._grid._sizer._splitterWidth;
			int x, y, width, height;
			if (band is Row)
			{
				x = band._rc.X;
				y = band.Position + band.Size;
				width = band._rc.Width;
				height = w;
			}
			else
			{
				x = band.Position + band.Size;
				y = band._rc.Y;
				width = w;
				height = band._rc.Height;
			}
			_rc = new Rectangle(x, y, width, height);
			_initialPos = Position;
		}

		///<summary>Gets the Row or Column basic element in a layout.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Band Band
		{
			get { return this._band; }
		}

		///<summary>Top (row) or Left (column) coordinate.</summary>
		internal int Position
		{
			get 
			{ 
				if (_band is Row)
					return _rc.Y; 
				return _rc.X;
			}
			set
			{
				if (_band is Row)
					_rc.Y = value; 
				else
					_rc.X = value; 
			}
		}
	}
	#endregion

	/// <summary>
	/// Type converter that performs unit recognition.
	/// </summary>
	class SizeUnitConverter : Int32Converter
	{
		static readonly string[] _units = new string [] { "in", "\"", "pt", "pix", "cm", "mm", "%" };

		public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo ci, object obj)
		{
			if (obj is string == false)
				return base.ConvertFrom(ctx, ci, obj);

			string s = ((string)obj).ToLower(CultureInfo.CurrentCulture).Trim();
			double size = 0;
			bool converted = false;
			foreach (string unit in _units)
			{
				int i = s.IndexOf(unit);
				if (i >= 0)
				{
					try
					{
						s = s.Substring(0, i);
						size = double.Parse(s, ci);
						switch (unit)
						{
							case "in":
							case "\"":
								size *= 96;
								break;
							case "pt":
								size = size * 96d / 72;
								break;
							case "cm":
								size = size * 96d / 2.54;
								break;
							case "mm":
								size = size * 96d / 25.4;
								break;
							case "%": // percentage, calculate what size to use
							{
								Band b = (ctx.Instance is object[]) ? (Band)(((object[])ctx.Instance)[0]) : (Band)ctx.Instance;
								C1Sizer cs = b._collection._grid._sizer;
								int available = b is Column ? cs.ClientSize.Width : cs.ClientSize.Height;
								available -= (b is Column) 
										? cs.Border.Thickness.Left + cs.Border.Thickness.Right 
										: cs.Border.Thickness.Top + cs.Border.Thickness.Bottom;
								int nCols = b._collection.Count - 1;
								int nSplitter = cs.SplitterWidth;
								available -= nCols * nSplitter;
								size = (size * available / 100);
								break;
							}
						}
						converted = true;
					}
					catch
					{
						continue;
					}
					break;
				}
			}
			// only when failed:
			return converted ? (int)(size + 0.5) : base.ConvertFrom(ctx, ci, obj);
		}
	}
}
