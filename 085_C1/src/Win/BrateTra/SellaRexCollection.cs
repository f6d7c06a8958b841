using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.BrateTra.Util.Styles;
using C1.Win.BrateTra.Design;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Represents a collection of <see cref="SellaRex"/> objects. Use this class to access
	/// and modify cell styles.
	/// </summary>
	/// <seealso cref="SellaRex"/>
	[Editor(typeof(GridStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(GridStyleConverter))]
	public class SellaRexCollection : System.Collections.ICollection
	{
		internal af Grid;
		internal StyleRegistry Registry;
		internal ArrayList Items;

		internal SellaRexCollection(af grid)
		{
			// Initialize builds the registry first so that AttachGrid can subscribe the grid to
			// its events.
			Initialize();
			AttachGrid(grid);
		}

		#region Obsolete
		/// <summary>
		/// Initializes a <see cref="SellaRexCollection"/> instance using a string definition.
		/// </summary>
		/// <param name="str">The string definition of the styles.</param>
		/// <remarks>
		/// Use the <see cref="BuildString"/> method to build a valid string definition.
		/// </remarks>
		[ObsoleteAttribute("Please make a change to the control in the designer and rebuild the project.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public SellaRexCollection(string str)
		{
			Initialize();
			ParseString(str);
		}
		#endregion //obsolete

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return Items.IsSynchronized; }
		}
		object System.Collections.ICollection.SyncRoot
		{
			get { return Items.SyncRoot; }
		}
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			Items.CopyTo(array, index);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new SellaRexEnumerator(Items);
		}

		#region Predefined styles
		/// <summary>
		/// Gets the default style used to paint scrollable cells.
		/// </summary>
		[C1Description("CSC.Normal", "Gets the default style used to paint scrollable cells.")]
		public SellaRex Normal	{ get { return this[SellaRexEnum.Normal]; } }

		/// <summary>
		/// Gets the style used to paint scrollable cells in alternate rows.
		/// </summary>
		[C1Description("CSC.Alternate", "Gets the style used to paint scrollable cells in alternate rows.")]
		public SellaRex Alternate { get { return this[SellaRexEnum.Alternate]; } }

		/// <summary>
		/// Gets the style used to paint fixed cells.
		/// </summary>
		[C1Description("CSC.Fixed", "Gets the style used to paint fixed cells.")]
		public SellaRex Fixed { get { return this[SellaRexEnum.Fixed]; } }

		/// <summary>
		/// Gets the style used to paint selected column headers.
		/// </summary>
		[C1Description("CSC.SelectedColumnHeader", "Gets the style used to paint selected column headers.")]
		public SellaRex SelectedColumnHeader { get { return this[SellaRexEnum.SelectedColumnHeader]; } }

		/// <summary>
		/// Gets the style used to paint selected column headers.
		/// </summary>
		[C1Description("CSC.SelectedRowHeader", "Gets the style used to paint selected column headers.")]
		public SellaRex SelectedRowHeader { get { return this[SellaRexEnum.SelectedRowHeader]; } }

		/// <summary>
		/// Gets the style used to paint highlighted selected cells.
		/// </summary>
		[C1Description("CSC.Highlight", "Gets the style used to paint highlighted selected cells.")]
		public SellaRex Highlight { get { return this[SellaRexEnum.Highlight]; } }

		/// <summary>
		/// Gets the style used to paint the current cell when the control has focus.
		/// </summary>
		[C1Description("CSC.Focus", "Gets the style used to paint the current cell when the control has focus.")]
		public SellaRex Focus { get { return this[SellaRexEnum.Focus]; } }

		/// <summary>
		/// Gets the style used to paint the cell being edited.
		/// </summary>
		[C1Description("CSC.Editor", "Gets the style used to paint the cell being edited.")]
		public SellaRex Editor { get { return this[SellaRexEnum.Editor]; } }

		/// <summary>
		/// Gets the style used to paint the cell selected while auto-searching.
		/// </summary>
		[C1Description("CSC.Search", "Gets the style used to paint the cell selected while auto-searching.")]
		public SellaRex Search { get { return this[SellaRexEnum.Search]; } }

		/// <summary>
		/// Gets the style used to paint frozen cells.
		/// </summary>
		[C1Description("CSC.Frozen", "Gets the style used to paint frozen cells.")]
		public SellaRex Frozen { get { return this[SellaRexEnum.Frozen]; } }

		/// <summary>
		/// Gets the style used to paint cells in the new row at the bottom of the grid.
		/// </summary>
		[C1Description("CSC.NewRow", "Gets the style used to paint cells in the new row at the bottom of the grid.")]
		public SellaRex NewRow	{ get { return this[SellaRexEnum.NewRow]; } }

		/// <summary>
		/// Gets the style used to paint the area of the grid below and to the right of
		/// all the cells.
		/// </summary>
		[C1Description("CSC.EmptyArea", "Gets the style used to paint the area of the grid below and to the right of all the cells.")]
		public SellaRex EmptyArea { get { return this[SellaRexEnum.EmptyArea]; } }

		/// <summary>
		/// Gets the style used to paint the filter editor.
		/// </summary>
		[C1Description("CSC.FilterEditor", "Gets the style used to paint the filter editor.")]
		public SellaRex FilterEditor { get { return this[SellaRexEnum.FilterEditor]; } }
		#endregion

		#region [] overload
		/// <summary>
		/// Gets a <see cref="SellaRex"/> object in this collection by index.
		/// </summary>
		public SellaRex this[int index] { get { return new SellaRex((Style)Items[index]); } }

		/// <summary>
		/// Gets a <see cref="SellaRex"/> object in this collection by <see cref="SellaRexEnum"/>.
		/// </summary>
		public SellaRex this[SellaRexEnum index] { get { return this[(int)index]; } }

		/// <summary>
		/// Gets a <see cref="SellaRex"/> object in this collection by name.
		/// </summary>
		public SellaRex this[string name]
		{
			get
			{
				int i = IndexOfName(name);
				// The returned SellaRex is a new wrapper each time; it is looked up by name in
				// the registry, so the name match here follows IndexOfName.
				return (i < 0) ? null : new SellaRex(Registry.aio(name));
			}
		}
		#endregion

		/// <summary>
		/// Gets the number of <see cref="SellaRex"/> objects in this collection.
		/// </summary>
		[Browsable(false)]
		public int Count { get { return Items.Count; } }

		#region add/remove/clear

		/// <summary>
		/// Adds a new <see cref="SellaRex"/> based on a given one.
		/// </summary>
		/// <param name="name">The name for the new style.</param>
		/// <param name="basedOn">The <see cref="SellaRex"/> used to base the new style on.</param>
		/// <remarks>
		/// The returned style is completely separate from the <i>basedOn</i> style.
		/// </remarks>
		public SellaRex Add(string name, SellaRex basedOn)
		{
			// unnamed styles, not managed
			if (name == null || name.Length == 0)
				return new SellaRex(CreateStyle());

			// is style in the collection?
			int i = IndexOfName(name);
			// An existing name returns that style unchanged; basedOn is then ignored.
			if (i >= 0) return this[i];

			// compose properties
			if (!IsValidName(name))
				throw new ArgumentException(Localizer.a("Invalid style name."));
			// New styles inherit from Normal; basedOn properties are copied onto the new style
			// rather than linked.
			Style style = Registry.a(name, Normal.mw);
			Items.Add(style);

			// copy properties from given style
			if (basedOn != null)
			{
				foreach (object key in basedOn.mw.ais.Keys)
				{
					object v = basedOn.mw.ais[key];
					// Margins are cloned so changing the padding of one style does not change the
					// other.
					if (v is Margins) v = ((Margins)v).Clone();
					style.ais.Add(key, v);
				}
			}

			// return new style
			return new SellaRex(style);
		}

		/// <summary>
		/// Adds a new <see cref="SellaRex"/> based on an existing one identified by name.
		/// </summary>
		/// <param name="name">The name for the new style.</param>
		/// <param name="basedOn">The name of the style used to base the new style on.</param>
		/// <remarks>
		/// The returned style is completely separate from the <i>basedOn</i> style.
		/// </remarks>
		public SellaRex Add(string name, string basedOn)
		{
			return Add(name, this[basedOn]);
		}

		/// <summary>
		/// Adds a new <see cref="SellaRex"/> with the given name.
		/// </summary>
		/// <param name="name">The name for the new style.</param>
		public SellaRex Add(string name)
		{
			return Add(name, (SellaRex)null);
		}

		/// <summary>
		/// Removes a <see cref="SellaRex"/> from the collection by index.
		/// </summary>
		/// <param name="index">The index of the style to remove.</param>
		public void Remove(int index)
		{
			// The first 20 entries are the built-in styles created by Initialize; their indices
			// match SellaRexEnum.
			int builtin = 20;
			if (index < builtin)
				throw new IndexOutOfRangeException(Localizer.a("Cannot remove built-in styles."));

			// remove references to this style
			Style style = (Style)Items[index];
			int row, col;
			// Every row, column and cell that uses the style is reset to null before removal, so
			// no reference to a removed style is left in the grid.
			for (row = 0; row < Grid.hv.Count; row++)
				if (Grid.hv[row].lt == style) Grid.hv[row].lt = null;
			for (col = 0; col < Grid.hw.Count; col++)
				if (Grid.hw[col].lt == style) Grid.hw[col].lt = null;
			for (row = 0; row < Grid.hv.Count; row++)
			for (col = 0; col < Grid.hw.Count; col++)
				if (Grid.r(row, col) == style)
					Grid.a(row, col, (Style)null);

			// remove style from collection
			Registry.a((Style)Items[index]);
			Items.RemoveAt(index);
		}

		/// <summary>
		/// Removes a <see cref="SellaRex"/> from the collection by name.
		/// </summary>
		/// <param name="name">The name of the style to remove.</param>
		public void Remove(string name)
		{
			int i = IndexOfName(name);
			if (i < 0) throw new IndexOutOfRangeException(Localizer.a("Style not found in Collection."));
			Remove(i);
		}

		/// <summary>
		/// Removes a <see cref="SellaRex"/> from the collection.
		/// </summary>
		/// <param name="style">The <see cref="SellaRex"/> to remove.</param>
		public void Remove(SellaRex style)
		{
			int i = IndexOf(style);
			if (i < 0) throw new IndexOutOfRangeException(Localizer.a("Style not found in Collection."));
			Remove(i);
		}

		/// <summary>
		/// Clears the style collection, removing all user styles.
		/// </summary>
		public void Clear()
		{
			// save grid
			af grid = Grid;

			// detach from grid
			AttachGrid(null);

			// re-init styles
			Initialize();

			// restore grid
			AttachGrid(grid);
		}

		/// <summary>
		/// Clears unused styles from the collection.
		/// </summary>
		public void ClearUnused()
		{
			// Collects every style in use by rows, columns and cells; styles not found are
			// candidates for removal.
			Hashtable h = new Hashtable();

			// enum all row/col styles
			foreach (Row r in Grid.hv)
			{
				if (r.Style != null) h[r.Style.mw] = true;
				if (r.StyleFixed != null) h[r.StyleFixed.mw] = true;
			}
			foreach (Column c in Grid.hw)
			{
				if (c.Style != null) h[c.Style.mw] = true;
				if (c.StyleFixed != null) h[c.StyleFixed.mw] = true;
			}

			// enum all cell styles
			int row, col;
			for (row = 0; row < Grid.hv.Count; row++)
			{
				for (col = 0; col < Grid.hw.Count; col++)
				{
					Style s = Grid.r(row, col);
					if (s != null) h[s] = true;
				}
			}

			// remove unused styles
			ICollection en = Registry.f();
			// Copies the registry to an array first because entries are removed while going
			// through them.
			Style[] styl = new Style[en.Count];
			Registry.f().CopyTo(styl, 0);
			foreach (Style s in styl)
			{
				if (!h.Contains(s))
				{
					String name = s.g();
					// Only styles whose names start with a brace are removed; named styles stay
					// even when unused.
					if (name.StartsWith("{"))
						Registry.aig.Remove(name);
				}
			}

			// invalidate view
			Grid.a(GridChangedTypeEnum.RepaintGrid);
		}
		#endregion

		#region misc
		/// <summary>
		/// Returns true if the collection contains a style with the given name.
		/// </summary>
		public bool Contains(string name)
		{
			return IndexOfName(name) >= 0;
		}

		/// <summary>
		/// Returns the index of the given style in the collection.
		/// </summary>
		public int IndexOf(SellaRex style)
		{
			return Items.IndexOf(style.mw);
		}
		#endregion

		#region string serialization
		/// <summary>
		/// Gets a string definition of all styles in this <see cref="SellaRexCollection"/>.
		/// </summary>
		/// <param name="includeEmpty">A value indicating whether to include empty styles.</param>
		/// <remarks>
		/// The format is STYLE1{PROPERTIES}STYLE2{PROPERTIES}. Unnamed styles are excluded
		/// from the string.
		/// </remarks>
		public string BuildString(bool includeEmpty)
		{
			// enum styles
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Count; i++)
			{
				string name = this[i].Name;
				if (name != null && name.Length > 0)
				{
					string s = this[i].BuildString();
					// Empty styles are skipped unless includeEmpty is set; each entry ends with a
					// tab.
					if (includeEmpty || s.Length != 0)
						sb.Append(name + "{" + s + "}\t");
				}
			}

			// return aggregate string
			return sb.ToString();
		}

		/// <summary>
		/// Loads style information into this <see cref="SellaRexCollection"/> from a string
		/// that was retrieved by calling BuildString.
		/// </summary>
		/// <param name="styleDef">The string definition of the styles.</param>
		public bool ParseString(string styleDef)
		{
			// populate style list
			for (; ; )
			{
				// Reads one name{definition} pair per pass; stops when no complete pair is left,
				// so trailing text is ignored.
				int brace1 = styleDef.IndexOf('{');
				int brace2 = styleDef.IndexOf('}');
				if (brace1 < 0 || brace2 < 0) break;

				// get style name and definition
				string name = styleDef.Substring(0, brace1).Trim();
				// Braces cannot be nested, since IsValidName forbids braces in names and the first
				// closing brace ends the definition.
				string s = styleDef.Substring(brace1 + 1, brace2 - brace1 - 1).Trim();

				// clear style and apply the definition
				SellaRex cs = Items.Contains(name) ? this[name] : Add(name);
				// An existing style is cleared first, so properties not in the string go back to
				// inherited values.
				cs.Clear();
				cs.ParseString(s);

				// remove style from string
				styleDef = styleDef.Substring(brace2 + 1);
			}
			return true;
		}
		#endregion

		#region implementation

		// find a style by name, return -1 if not found
		internal int IndexOfName(string name)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				Style style = (Style)Items[i];
				// Names match case-insensitively using the current culture.
				if (string.Compare(name, style.g(), true, System.Globalization.CultureInfo.CurrentCulture) == 0) return i;
			}
			return -1;
		}

		// creates unnamed unmanaged style
		internal Style CreateStyle()
		{
			return Registry.a((string)null, Normal.mw);
		}

		// initialize collection with base styles
		internal void Initialize()
		{
			// root may not be null
			Registry = new StyleRegistry();
			Items = new ArrayList();
			// The root style holds every default property; all other styles inherit from it
			// through Normal.
			Style style = Registry.aio();

			// init properties
			style.a("BackColor", SystemBrushes.Window);
			style.a("ForeColor", SystemBrushes.WindowText);
			style.a("Opaque", true);
			style.a("Font", Control.DefaultFont);
			style.a("Trimming", StringTrimming.None);
			style.a("Wrap", false);
			style.a("Margins", new Margins(0, 0, 0, 0));
			style.a("Padding", new Margins(1, 1, 1, 1));
			style.a("AlignHorz", StyleSource.Value0);
			style.a("AlignVert", StyleAnchor.Value1);
			style.a("AlignImage", ImageAlignment.b);
			style.a("Spacing", 2);
			style.a("Border", new CellBorder(SystemBrushes.Control, 0, 1, 0, 1));
			style.a("DataType", null);
			style.a("Format", string.Empty);
			style.a("EditMask", string.Empty);
			style.a("ComboList", string.Empty);
			style.a("ImageMap", null);
			style.a("DataMap", null);
			style.a("Editor", null);
			style.a("UserData", null);

			// add built-in styles
			Style prev = null;
			// The first enum name becomes the base and every later built-in style inherits from
			// it, so the order of SellaRexEnum sets both the indices and the inheritance.
			foreach (string name in Enum.GetNames(typeof(SellaRexEnum)))
			{
				style = Registry.a(name, prev);
				Items.Add(style);
				if (prev == null) prev = style; // inheritance
			}

			// special settings for built-in styles
			ApplyDefaultColors();
		}

		// special settings for built-in styles
		internal void ApplyDefaultColors()
		{
			Fixed.BackColor = SystemColors.Control;
			Fixed.ForeColor = SystemColors.ControlText;
			Fixed.Border.Style = BorderStyleEnum.Flat;
			Fixed.Border.Width = 1;
			Fixed.Border.Color = SystemColors.ControlDark;
			Fixed.BackgroundImageLayout = ImageAlignEnum.Hide;

			Highlight.BackColor = SystemColors.Highlight;
			Highlight.ForeColor = SystemColors.HighlightText;

			Search.BackColor = SystemColors.Highlight;
			Search.ForeColor = SystemColors.HighlightText;

			Frozen.BackColor = Color.Beige;

			EmptyArea.BackColor = SystemColors.AppWorkspace;
			EmptyArea.Border.Style = BorderStyleEnum.Flat;
			EmptyArea.Border.Width = 1;
			EmptyArea.Border.Color = SystemColors.ControlDarkDark;

			SellaRex cs = this[SellaRexEnum.GrandTotal];
			cs.BackColor = Color.Black;
			cs.ForeColor = Color.White;
			// Indices 13 to 18 are built-in styles set by position, so they depend on the order of
			// SellaRexEnum.
			for (int index = 13; index <= 18; index++)
			{
				cs = this[index];
				cs.BackColor = SystemColors.ControlDarkDark;
				cs.ForeColor = Color.White;
			}

			NewRow.ForeColor = SystemColors.GrayText;
		}

		// bind style list to given grid
		internal void AttachGrid(af grid)
		{
            // The handler is removed from the old grid before the new one is stored, so events
            // never reach a detached grid.
            if (Grid != null && Registry != null)
                Registry.b(new StyleEventHandler(Grid.a));

            // save the control
            Grid = grid;

			if (Grid != null && Registry != null)
			{
				Registry.a(new StyleEventHandler(Grid.a));
				// repaint and update extended properties
				Grid.a(GridChangedTypeEnum.RepaintGrid);

				if (Grid.im != null)
				{
					// Normal takes on the font of the grid's control so that styles follow the
					// control font.
					Normal.Font = Grid.im.Font;
				}
			}
		}

		internal static bool IsValidName(string s)
		{
			// Braces are barred because they delimit definitions in BuildString and ParseString.
			return s.Length > 0 && s.IndexOfAny(invalidStyleNameChars) < 0;
		}

		private static char[] invalidStyleNameChars = new char[]{ '{', '}' };
		#endregion
	}
}
