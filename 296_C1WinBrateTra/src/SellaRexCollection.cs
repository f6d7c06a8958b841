using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;

using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Design;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// A <b>SellaRexCollection</b> contains objects of type <see cref="SellaRex"/>
	/// that represent the styles that the grid cells may have.
	/// </summary>
	/// <remarks>
	/// <p>The style collection includes built-in styles accessible by their name, as shown
	/// in the following table:</p>
	/// <table>
	/// <tr><td></td><td></td><td></td></tr>
	/// <tr><td>Style name</td><td>Property name</td><td>Description</td></tr>
	/// <tr><td rowspan="19">Normal</td><td>Normal</td><td>The default style used to paint scrollable cells.</td></tr>
	/// <tr><td>Alternate</td><td>The style used to paint scrollable cells in alternate rows, see <see cref="BrateTraBase.AlternateStyle"/>.</td></tr>
	/// <tr><td>Hover</td><td> The style used to paint hovered cells.</td></tr>
	/// <tr><td>Fixed</td><td> The style used to paint fixed cells.</td></tr>
	/// <tr><td>SelectedColumnHeader</td><td> The style used to paint selected column headers.</td></tr>
	/// <tr><td>SelectedRowHeader</td><td> The style used to paint selected row headers.</td></tr>
	/// <tr><td>Highlight</td><td> The style used to paint highlighted cells, see <see cref="BrateTraBase.Selection"/>.
	/// The foreground and background colors of this style are used to paint the current row and column bands.</td></tr>
	/// <tr><td>Focus</td><td> The style used to paint the current cell when the control has focus.</td></tr>
	/// <tr><td>Editor</td><td> The style used to paint the cell being edited, see <see cref="BrateTraBase.Editor"/>.
	/// The foreground and background colors of this style are used to paint the current row and column bands.</td></tr>
	/// <tr><td>Search</td><td> The style used to paint the cell selected while auto-searching.</td></tr>
	/// <tr><td>Frozen</td><td> The style used to paint frozen cells, see <see cref="BrateTraBase.Rows.Frozen"/>.</td></tr>
	/// <tr><td>FrozenAlternate</td><td> The style used to paint frozen cells in alternate rows, see <see cref="BrateTraBase.AlternateStyle"/> .</td></tr>
	/// <tr><td>NewRow</td><td> The style used to paint cells in the new row at the bottom of the grid, see <see cref="RowCollection.NewRow"/>.</td></tr>
	/// <tr><td>EmptyArea</td><td>The BackColor and CellBorder.Color properties of this style are used to paint the empty area of the grid.</td></tr>
	/// <tr><td>FilterEditor</td><td> The style used to paint the filter editor, see <see cref="ColumnCollection.AllowFiltering"/>.</td></tr>
	/// <tr><td>SearchPanel</td><td> The style used to paint the search panel, see <see cref="ShowSearchPanel"/>.</td></tr>
	/// <tr><td>Footer</td><td> The style used to paint the footers, total cells and non-empty group headers. It‘s an analog of Fixed style.</td></tr>
	/// <tr><td>Group0</td><td></td><td rowspan="19">The styles used to paint cells with subtotals, see <see cref="Subtotal(AggregateEnum, int, int, int, int, string, string, SubtotalPositionEnum)"/>.
	/// The foreground and background colors of this style are used to paint outline trees.</td></tr>
	/// <tr><td>Group1</td><td></td></tr>
	/// <tr><td>Group2</td><td></td></tr>
	/// <tr><td>Group3</td><td></td></tr>
	/// <tr><td>Group4</td><td></td></tr>
	/// <tr><td>Group5</td><td></td></tr>
	/// <tr><td>Group6</td><td></td></tr>
	/// <tr><td>Group7</td><td></td></tr>
	/// <tr><td>Group8</td><td></td></tr>
	/// <tr><td>Group9</td><td></td></tr>
	/// <tr><td>Group10</td><td></td></tr>
	/// <tr><td>Group11</td><td></td></tr>
	/// <tr><td>Group12</td><td></td></tr>
	/// <tr><td>Group13</td><td></td></tr>
	/// <tr><td>Group14</td><td></td></tr>
	/// <tr><td>Group15</td><td></td></tr>
	/// </table>
	/// </remarks>
	[System.ComponentModel.Editor(typeof(C1.Win.BrateTra.Design.GridStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(GridStyleConverter))]
	public class SellaRexCollection : System.Collections.ICollection, IDisposable
	{
		static char[] _badChars = new char[] { '{', '}' };

		#region Constructor
		internal SellaRexCollection(GridModel grid)
		{
			CreateStyleContext();
			Attach(grid);
		}

        /// <summary>
        /// Obsolete.
        /// </summary>
        /// <param name="str">Style definitions used to initialize the style object.</param>
        [System.Obsolete("Please make a change to the control in the designer and rebuild the project.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SellaRexCollection(string str)
        {
            CreateStyleContext();
            ParseString(str);
        }
		#endregion

		#region IDisposable members
		/// <summary>
		/// Releases the resources used by the <see cref="SellaRexCollection"/>.
		/// </summary>
		~SellaRexCollection() // desktop CLR v2.0.50727 doesn't call base class destructor...
		{
			// Runs from the finalizer with disposing false, so the style context is not touched
			// here.
			Dispose(false);
		}

		/// <summary>
		/// Releases the resources used by the <see cref="SellaRexCollection"/>.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the resources used by the <see cref="SellaRexCollection"/>.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			// The style context is disposed only on an explicit Dispose call, not during
			// finalization.
			if (disposing)
			{
				// free other managed objects that implement
				// IDisposable only
				if (_styleCtx != null)
					_styleCtx.Dispose();
			}

			_disposed = true;
		}

		bool _disposed;
		#endregion

		#region ICollection members
		bool ICollection.IsSynchronized
		{
			get { return _styles.IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return _styles.SyncRoot; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			_styles.CopyTo(array, index);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			// The enumerator walks _styles directly, so anonymous styles are never returned.
			return new SellaRexEnumerator(_styles);
		}
		#endregion

		#region Internal builtin styles
		/// <summary>
		/// Gets the default style used to paint scrollable cells.
		/// </summary>
		[C1Description("CSC.Normal", "Gets the default style used to paint scrollable cells.")]
		public SellaRex Normal
		{
			get { return this[SellaRexEnum.Normal]; }
		}

		/// <summary>
		/// Gets the style used to paint scrollable cells in alternate rows.
		/// </summary>
		[C1Description("CSC.Alternate", "Gets the style used to paint scrollable cells in alternate rows.")]
		public SellaRex Alternate
		{
			get { return this[SellaRexEnum.Alternate]; }
		}

		/// <summary>
		/// Gets the style used to paint hovered cells.
		/// </summary>
		[C1Description("CSC.Hover", "Gets the style used to paint hovered cells.")]
		public SellaRex Hover
		{
			get { return this[SellaRexEnum.Hover]; }
		}

		/// <summary>
		/// Gets the style used to paint fixed cells.
		/// </summary>
		[C1Description("CSC.Fixed", "Gets the style used to paint fixed cells.")]
		public SellaRex Fixed
		{
			get { return this[SellaRexEnum.Fixed]; }
		}

		/// <summary>
		/// Gets the style used to paint selected column headers.
		/// </summary>
		[C1Description("CSC.SelectedColumnHeader", "Gets the style used to paint selected column headers.")]
		public SellaRex SelectedColumnHeader
		{
			get { return this[SellaRexEnum.SelectedColumnHeader]; }
		}

		/// <summary>
		/// Gets the style used to paint selected row headers.
		/// </summary>
		[C1Description("CSC.SelectedRowHeader", "Gets the style used to paint selected row headers.")]
		public SellaRex SelectedRowHeader
		{
			get { return this[SellaRexEnum.SelectedRowHeader]; }
		}

		/// <summary>
		/// Gets the style used to paint highlighted selected cells.
		/// </summary>
		[C1Description("CSC.Highlight", "Gets the style used to paint highlighted selected cells.")]
		public SellaRex Highlight
		{
			get { return this[SellaRexEnum.Highlight]; }
		}

		/// <summary>
		/// Gets the style used to paint the current cell when the control has focus.
		/// </summary>
		[C1Description("CSC.Focus", "Gets the style used to paint the current cell when the control has focus.")]
		public SellaRex Focus
		{
			get { return this[SellaRexEnum.Focus]; }
		}

		/// <summary>
		/// Gets the style used to paint the cell being edited.
		/// </summary>
		[C1Description("CSC.Editor", "Gets the style used to paint the cell being edited.")]
		public SellaRex Editor
		{
			get { return this[SellaRexEnum.Editor]; }
		}

		/// <summary>
		/// Gets the style used to paint the cell selected while auto-searching.
		/// </summary>
		[C1Description("CSC.Search", "Gets the style used to paint the cell selected while auto-searching.")]
		public SellaRex Search
		{
			get { return this[SellaRexEnum.Search]; }
		}

		/// <summary>
		/// Gets the style used to paint frozen cells.
		/// </summary>
		[C1Description("CSC.Frozen", "Gets the style used to paint frozen cells.")]
		public SellaRex Frozen
		{
			get { return this[SellaRexEnum.Frozen]; }
		}

		/// <summary>
		/// Gets the style used to paint frozen cells in alternate rows.
		/// </summary>
		[C1Description("CSC.FrozenAlternate", "Gets the style used to paint frozen cells in alternate rows.")]
		public SellaRex FrozenAlternate
		{
			get { return this[SellaRexEnum.FrozenAlternate]; }
		}

		/// <summary>
		/// Gets the style used to paint cells in the new row at the bottom of the grid.
		/// </summary>
		[C1Description("CSC.NewRow", "Gets the style used to paint cells in the new row at the bottom of the grid.")]
		public SellaRex NewRow
		{
			get { return this[SellaRexEnum.NewRow]; }
		}

		/// <summary>
		/// The BackColor and CellBorder.Color properties of this style are used to paint the empty area of the grid.
		/// </summary>
		[C1Description("CSC.EmptyArea", "The BackColor and CellBorder.Color properties of this style are used to paint the empty area of the grid.")]
		public SellaRex EmptyArea
		{
			get { return this[SellaRexEnum.EmptyArea]; }
		}

		/// <summary>
		/// Gets the style used to paint the filter editor.
		/// </summary>
		[C1Description("CSC.FilterEditor", "Gets the style used to paint the filter editor.")]
		public SellaRex FilterEditor
		{
			get { return this[SellaRexEnum.FilterEditor]; }
		}

		/// <summary>
		/// Gets the style used to paint the footers.
		/// </summary>
		[C1Description("CSC.Footer", "Gets the style used to paint the footers.")]
		public SellaRex Footer
		{
			get { return this[SellaRexEnum.Footer]; }
		}
		#endregion

		#region General styles management
		/// <summary>
		/// Gets the style object at the specified position.
		/// </summary>
		public SellaRex this[int index]
		{
			get
			{
				// Each call wraps the stored Style in a new SellaRex, so two reads return
				// different wrapper objects around the same style.
				return new SellaRex((Style)_styles[index]);
			}
		}

		/// <summary>
		/// Gets the style that has the specified predefined index.
		/// </summary>
		public SellaRex this[SellaRexEnum index]
		{
			get { return this[(int)index]; }
		}

		/// <summary>
		/// Gets the style with the specified name.
		/// </summary>
		public SellaRex this[string name]
		{
			get
			{
				// Returns null when no style has that name.
				if (Find(name) < 0)
					return null;
				else
					return new SellaRex(_styleCtx.GetStyle(name));
			}
		}

		/// <summary>
		/// Gets the number of styles in the collection.
		/// </summary>
		[Browsable(false)]
		public int Count
		{
			get { return _styles.Count; }
		}

		/// <summary>
		/// Adds a new style to the collection.
		/// </summary>
		/// <param name="name">Name of the style to add.</param>
		/// <param name="basedOn">Style object to use as a base for this new style.
		/// The new style will initially have the same attributes as <c>basedOn</c>.</param>
		/// <returns>A reference to the newly inserted style.</returns>
		public SellaRex Add(string name, SellaRex basedOn)
		{
			// A null or empty name gives an anonymous style. It is added to the context but not to
			// _styles, so it is not counted in Count or reachable by index.
			if (name == null || name.Length == 0)
				return new SellaRex(AddInternal());

			int index = Find(name);
			// Asking for a name that already exists, compared without regard to case, returns the
			// existing style unchanged and ignores basedOn.
			if (index >= 0)
				return this[index];

			// Curly braces are rejected because the string format uses them to mark where a style
			// body begins and ends.
			if (!NameIsValid(name))
				throw new ArgumentException(RuntimeStrings.Errors.InvalidStyleName);

			// A new named style always starts as a child of Normal. Attributes from basedOn are
			// then merged on top, so basedOn gives starting values but is not made the parent.
			Style s = _styleCtx.AddStyle(name, Normal._style);
			_styles.Add(s);

			if (basedOn != null)
				s.MergeWith(basedOn.Style, false, true);

			return new SellaRex(s);
		}

		/// <summary>
		/// Adds a new style to the collection.
		/// </summary>
		/// <param name="name">Name of the style to add.</param>
		/// <param name="basedOn">Name of another style object to use as a base for 
		/// this new style. The new style will initially have the same attributes as
		/// the specified base style.</param>
		/// <returns>A reference to the newly inserted style.</returns>
		public SellaRex Add(string name, string basedOn)
		{
			// When basedOn does not name a style, the indexer returns null, and the style is
			// created from Normal alone.
			return Add(name, this[basedOn]);
		}

		/// <summary>
		/// Adds a new style to the collection.
		/// </summary>
		/// <param name="name">Name of the style to add.</param>
		/// <returns>A reference to the newly inserted style.</returns>
		public SellaRex Add(string name)
		{
			return Add(name, (SellaRex)null);
		}

		/// <summary>
		/// Removes the style with the specified index from the collection.
		/// </summary>
		/// <param name="index">The index of the style to remove.</param>
		public void Remove(int index)
		{
			// Indexes below 23 hold the built-in styles; they are always created first, in
			// SellaRexEnum order, so they can never be removed here. The same bound is used by
			// BuildString when only custom styles are wanted.
			int bi = 23;

			if (index < bi)
			{
				throw new IndexOutOfRangeException(RuntimeStrings.Errors.CannotRemoveBuiltinStyle);
			}

			if (_grid == null)
				return;

			// Every row, column and cell that points at this style is reset to null before the
			// style leaves the context, so no grid element keeps painting with a style the
			// collection no longer holds.
			Style s = (Style)_styles[index];

			for (int i = 0; i < _grid._rows.Count; i++)
			{
				if (_grid._rows[i]._style == s)
					_grid._rows[i]._style = null;
			}
			for (int j = 0; j < _grid._cols.Count; j++)
			{
				if (_grid._cols[j]._style == s)
					_grid._cols[j]._style = null;
			}
			for (int i = 0; i < _grid._rows.Count; i++)
			{
				for (int j = 0; j < _grid._cols.Count; j++)
				{
					if (_grid.GetSellaRex(i, j) == s)
						_grid.SetSellaRex(i, j, null);
				}
			}
			// The style is removed from the context before the list entry, while _styles[index]
			// still refers to it.
			_styleCtx.RemoveStyle((Style)_styles[index]);
			_styles.RemoveAt(index);
		}

		/// <summary>
		/// Removes the style with the specified name from the collection.
		/// </summary>
		/// <param name="name">The name of the style to remove.</param>
		public void Remove(string name)
		{
			int index = Find(name);
			if (index < 0)
				throw new IndexOutOfRangeException(RuntimeStrings.Errors.StyleNotFound);
			Remove(index);
		}

		/// <summary>
		/// Removes the specifyed style from the collection.
		/// </summary>
		/// <param name="style">The style to remove from the collection.</param>
		public void Remove(SellaRex style)
		{
			int index = IndexOf(style);
			if (index < 0)
				throw new IndexOutOfRangeException(RuntimeStrings.Errors.StyleNotFound);
			Remove(index);
		}

		/// <summary>
		/// Removes all custom styles from the collection.
		/// </summary>
		public void Clear()
		{
			if (_grid == null)
				return;

			GridModel grid = _grid;

			// Remove all styles with row and column scope
			for (int i = 0; i < grid._rows.Count; i++)
			{
				grid._rows[i]._style = null;
				grid._rows[i]._styleFixed = null;
			}
			for (int j = 0; j < grid._cols.Count; j++)
			{
				grid._cols[j]._style = null;
				grid._cols[j]._styleFixed = null;
			}

			// Remove all styles with range scope
			for (int i = 0; i < grid._rows.Count; i++)
			{
				for (int j = 0; j < grid._cols.Count; j++)
				{
					_grid.SetSellaRex(i, j, null);
				}
			}

			// Create new style context
			this.Attach(null);
			// A fresh context holds only the built-in styles, so this removes every custom style
			// while keeping the built-ins at their default values.
			CreateStyleContext();
			this.Attach(grid);
		}

		/// <summary>
		/// Removes all unused custom styles from the collection.
		/// </summary>
		public void ClearUnused()
		{
			if (_grid == null)
				return;

			// mark styles referenced in rows/cols/cells:
			Hashtable hash = new Hashtable();
			for (int i = 0; i < _grid._rows.Count; i++)
			{
				if (_grid._rows[i].Style != null)
					hash[_grid._rows[i].Style._style] = true;
				if (_grid._rows[i].StyleFixed != null)
					hash[_grid._rows[i].StyleFixed._style] = true;
			}
			for (int j = 0; j < _grid._cols.Count; j++)
			{
				if (_grid._cols[j].Style != null)
					hash[_grid._cols[j].Style._style] = true;
				if (_grid._cols[j].StyleFixed != null)
					hash[_grid._cols[j].StyleFixed._style] = true;
			}
			// jmax is the largest data index of any column. A row's cell list is scanned only when
			// it is longer than jmax, so GetSellaRex is never asked for a cell beyond the stored
			// list.
			int jmax = int.MinValue;
			for (int j = 0; j < _grid._cols.Count; j++)
			{
				jmax = Math.Max(jmax, _grid._cols[j]._dataIndex);
			}
			for (int i = 0; i < _grid._rows.Count; i++)
			{
				ArrayList cells = _grid._rows[i]._cellInfo;
				if (cells != null && jmax < cells.Count)
				{
					for (int j = 0; j < _grid._cols.Count; j++)
					{
						Style cs = _grid.GetSellaRex(i, j);
						if (cs != null)
							hash[cs] = true;
					}
				}
			}

			// cleanup unused styles:
			Style[] arr = new Style[_styleCtx.GetStyles().Count];
			_styleCtx.GetStyles().CopyTo(arr, 0);
			foreach (Style s in arr)
			{
				if (!hash.Contains(s))
				{
					string name = s.GetName();
					// Only anonymous styles, whose names begin with '{', are dropped; named styles
					// stay even when nothing refers to them.
					if (name.StartsWith("{")) // do not remove non-anonymous styles
						_styleCtx._styles.Remove(name);
				}
			}

			// update grid:
			_grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
		}

		/// <summary>
		/// Determines if there is a style wiht the specified name in the <see cref="SellaRexCollection"/>.
		/// </summary>
		/// <param name="name">Name of the style to find.</param>
		/// <returns>true if the specified style is found in the collection, false otherwise.</returns>
		public bool Contains(string name)
		{
			return Find(name) >= 0;
		}

		/// <summary>
		/// Gets the index of the <see cref="SellaRex"/> object.
		/// </summary>
		/// <param name="style">The object to find.</param>
		public int IndexOf(SellaRex style)
		{
			return _styles.IndexOf(style._style);
		}
		#endregion

		#region String conversions
		/// <summary>
		/// Gets the string representation of this <see cref="SellaRexCollection"/> object.
		/// </summary>
		/// <returns>A string that represents this object.</returns>
		public string BuildString(bool includeEmpty)
		{
			return BuildString(includeEmpty, false);
		}

		internal string BuildString(bool includeEmpty, bool customOnly)
		{
			StringBuilder s = new StringBuilder();
			// Starting at 23 skips the built-in styles, so only styles added after construction
			// are written when customOnly is set.
			for (int i = customOnly ? 23 : 0; i < this.Count; i++)
			{
				string name = this[i].Name;
				if (name != null && name.Length > 0)
				{
					string bs = this[i].BuildString();
					if (includeEmpty || bs.Length > 0)
						s.Append(name + "{" + bs + "}\t");
				}
			}
			return s.ToString();
		}

		/// <summary>
		/// Parses the value of the <see cref="SellaRexCollection"/> from a string.
		/// </summary>
		/// <param name="styleDef">String representation of style properties.</param>
		/// <returns>true if the specified string was successfully parsed, or false otherwise.</returns>
		public bool ParseString(string styleDef)
		{
			while (true)
			{
				// Each pass takes the text before the first '{' as the name and the text up to the
				// first '}' as the body. For example, "A{x}\tB{y}" gives A with "x", then B with
				// "y". Parsing stops as soon as either brace is missing.
				int i = styleDef.IndexOf('{');
				int j = styleDef.IndexOf('}');
				if (i < 0 || j < 0)
					break;

				string name = styleDef.Substring(0, i).Trim();
				string cssDef = styleDef.Substring(i + 1, j - i - 1).Trim();

				// add style to collection:
				SellaRex s = _styles.Contains(name) ? this[name] : Add(name);
				// Clearing first means the parsed body replaces the style's earlier attributes
				// instead of adding to them.
				s.Clear();
				s.ParseString(cssDef);

				// next style:
				styleDef = styleDef.Substring(j + 1);
			}
			// This method always reports success; input without braces is simply ignored.
			return true;
		}
		#endregion

		#region Internal
		internal int Find(string name)
		{
			for (int i = 0; i < _styles.Count; i++)
			{
				Style s = (Style)_styles[i];
				// Names are compared without regard to case, using the current culture, so
				// "normal" finds Normal.
				if (string.Compare(name, s.GetName(), true, System.Globalization.CultureInfo.CurrentCulture) == 0)
					return i;
			}
			return -1;
		}

		internal Style AddInternal()
		{
			return _styleCtx.AddStyle(null, Normal._style);
		}

		internal void CreateStyleContext()
		{
			// create style context
			_styleCtx = new StyleContext();
			_styles = new ArrayList();

			// builtin styles:
			Style s = InitBaseStyle();
			Style parent = null;
			// The built-in styles are added in enum declaration order, which sets both their list
			// indexes and the SellaRexEnum casts used by the indexer.
			foreach (string name in Enum.GetNames(typeof(SellaRexEnum)))
			{
				// The first style gets parent null, and every later built-in gets that first style
				// as its parent.
				s = _styleCtx.AddStyle(name, parent);
				_styles.Add(s);

				// the first builtin style is the parent of all the others
				if (parent == null)
					parent = s;
			}

			// initialize builtin styles:
			InitializeBuiltIns();
		}

		internal void ReinitStyleContext(VisualStyle visualStyle)
		{
			// set base style
			Style s = InitBaseStyle();
			Style parent = null;
			foreach (string name in Enum.GetNames(typeof(SellaRexEnum)))
			{
				// init styles:
				if (_styleCtx._styles.ContainsKey(name))
				{
					// reinit standard style:
					s = (Style)_styleCtx._styles[name];
					s.SetParent(parent);
					// The false argument is passed through to Style.Clear.
					s.Clear(false);
				}
				else
				{
					// add standard style:
					s = _styleCtx.AddStyle(name, parent);
					_styles.Add(s);
				}

				// the first builtin style is the parent of all the others
				if (parent == null)
					parent = s;
			}

			// initialize builtin styles:
			InitializeBuiltIns(visualStyle);
			// Default sizes are refreshed last because the newly set attributes can change the row
			// and column sizes.
			_grid.View.UpdateDefaultSizes();
		}

		private Style InitBaseStyle()
		{
			Style sbase = _styleCtx.GetBaseStyle();

			sbase.SetAttribute("BackColor", SystemBrushes.Window);
			sbase.SetAttribute("ForeColor", SystemBrushes.WindowText);
			sbase.SetAttribute("Opaque", true);
			sbase.SetAttribute("Trimming", StringTrimming.None);
			sbase.SetAttribute("Wrap", false);
			sbase.SetAttribute("Margins", new Margins(0, 0, 0, 0));
			sbase.SetAttribute("Padding", new Margins(1, 1, 1, 1));
			sbase.SetAttribute("AlignHorz", AlignHorzEnum.General);
			sbase.SetAttribute("AlignVert", AlignVertEnum.Center);
			sbase.SetAttribute("AlignImage", AlignImageEnum.LeftCenter);
			sbase.SetAttribute("Spacing", 2);
			sbase.SetAttribute("Border", new Border(SystemBrushes.Control, 0, 1, 0, 1));
			sbase.SetAttribute("DataType", null);
			sbase.SetAttribute("Format", string.Empty);
			sbase.SetAttribute("EditMask", string.Empty);
			sbase.SetAttribute("ComboList", string.Empty);
			sbase.SetAttribute("ImageMap", null);
			sbase.SetAttribute("DataMap", null);
			sbase.SetAttribute("Editor", null);
			sbase.SetAttribute("UserData", null);

			return sbase;
		}

		internal void InitializeBuiltIns(VisualStyle visualStyle=VisualStyle.System)
		{
			// fixed cells:
			this.Fixed.BackColor = SystemColors.Control;
			this.Fixed.ForeColor = SystemColors.ControlText;
			Style s = this.Fixed._style;
			if (s != null)
			{
				// The border is rebuilt with a new colour but keeps the existing insets. It is
				// only changed when a Border attribute is present.
				Border b = s.GetAttribute("Border") as Border;
				if (b != null)
				{
					Margins m = b._insets;
					s.SetAttribute("Border",
						new Border(SystemColors.ControlDark, m.Left, m.Right, m.Top, m.Bottom));
					this.Fixed.Border.Style = BorderStyleEnum.Flat;
					this.Fixed.Border.Width = 1;
				}
			}
			this.Fixed.BackgroundImageLayout = ImageAlignEnum.Hide;

			// highlighted selected cells:
            if (visualStyle == VisualStyle.Custom || visualStyle == VisualStyle.System)
            {
                this.Highlight.ForeColor = SystemColors.HighlightText;
            }
            else
            {
                this.Highlight.ForeColor = SystemColors.ControlText;
            }
            this.Highlight.BackColor = SystemColors.Highlight;
            this.Highlight.SearchBackColor = Color.Orange;

			// searched cells:
			this.Search.BackColor = SystemColors.Highlight;
			this.Search.ForeColor = SystemColors.HighlightText;

			// frozen cells:
			this.Frozen.BackColor = Color.Beige;

			// empty area
			this.FrozenAlternate._style.SetParent(this.Frozen._style);
			this.EmptyArea.BackColor = SystemColors.AppWorkspace;
			this.EmptyArea.Border.Style = BorderStyleEnum.Flat;
			this.EmptyArea.Border.Width = 1;
			this.EmptyArea.Border.Color = SystemColors.ControlDarkDark;

			// default group styles:
			SellaRex c = (SellaRex)this[SellaRexEnum.GrandTotal];
			c.BackColor = Color.Black;
			c.ForeColor = Color.White;
			// Built-in indexes 15 through 20 get a dark background and white text.
			for (int i = 15; i <= 20; i++)
			{
				c = (SellaRex)this[i];
				c.BackColor = SystemColors.ControlDarkDark;
				c.ForeColor = Color.White;
			}

			// footer style:
			c = (SellaRex)this[SellaRexEnum.Footer];
			// Footer copies Fixed's values as they are at this moment, so Fixed must already be
			// set up above; later changes to Fixed do not reach Footer.
			c.BackColor = Fixed.BackColor;
			c.ForeColor = Fixed.ForeColor;
			s = c._style;
			if (s != null)
			{
				Border b = s.GetAttribute("Border") as Border;
				if (b != null)
				{
					Margins m = b._insets;
					s.SetAttribute("Border", new Border(
						Fixed.Border.Color, m.Left, m.Right, m.Top, m.Bottom));
					c.Border.Style = Fixed.Border.Style;
					c.Border.Width = Fixed.Border.Width;
				}
			}
			c.BackgroundImageLayout = Fixed.BackgroundImageLayout;

			// new row style
			this.NewRow.ForeColor = SystemColors.GrayText;
		}

		internal void Attach(GridModel grid) 
		{
			// The handler is removed from the old grid before _grid is replaced; otherwise the old
			// grid would keep receiving style events.
			if (_grid != null && _styleCtx != null)
			{
				_styleCtx.StyleChanged -= new StyleEventHandler(_grid.OnStyleChanged);
			}

			_grid = grid;

			if (_grid != null && _styleCtx != null)
			{
				_styleCtx.StyleChanged += new StyleEventHandler(_grid.OnStyleChanged);
				_grid.NotifyViews(GridChangedTypeEnum.RepaintGrid);
				// The grid's font becomes the context default only when the two fonts differ.
				if (_grid.View != null && !Style.FontEquals(_styleCtx.DefaultFont, _grid.View.Font))
					_styleCtx.DefaultFont = _grid.View.Font;
			}
		}

        internal static bool NameIsValid(string name)
        {
			return name.Length > 0 && name.IndexOfAny(_badChars) < 0;
        }

		internal void SetDefaultFont(Font font)
		{
			_styleCtx.DefaultFont = font;
		}

		#endregion

		#region Fields
		internal GridModel _grid;
		internal StyleContext _styleCtx;
		internal ArrayList _styles;
		#endregion
	}

	internal class SellaRexEnumerator : System.Collections.IEnumerator
	{
		private System.Collections.ArrayList _styles;

		int _index;

		internal SellaRexEnumerator(System.Collections.ArrayList styles)
		{
			_styles = styles;
			// Starting at -1 makes the first MoveNext land on index 0. Current is only valid after
			// MoveNext has returned true.
			_index = -1;
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return new SellaRex((Style)_styles[_index]);
			}
		}

		bool System.Collections.IEnumerator.MoveNext()
		{
			_index++;
			return (_index < _styles.Count);
		}

		void System.Collections.IEnumerator.Reset()
		{
			_index = -1;
		}
	}
}
