/*
 * Keeps an ordered list of grid cell styles: fixed styles created from the SellaRexEnum names
 * first, then named styles added later, all owned by one StyleContext that raises style-change
 * events to the attached Grid2. Callers reach styles through indexers and named properties, each
 * of which wraps the stored Style in a new SellaRex. Styles can be added, removed, cleared, pruned
 * and serialized to and from a text form of "name{definition}" entries. Removal and clearing first
 * detach the style from rows, columns and cells of the attached grid. ResetStyles must run before
 * AttachGrid, because AttachGrid only subscribes when a Context exists.
 */
namespace C1.Win.BrateTra
{
    using C1.Win.BrateTra.Design;
    using C1.Win.BrateTra.Util.Styles;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Printing;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Entries of StyleList are Style objects, while callers always receive SellaRex wrappers, so
    /// list positions and the style objects stay internal.
    /// </summary>
    [TypeConverter(typeof(GridStyleConverter)), Editor(typeof(SellaRexCollectionEditor), typeof(UITypeEditor))]
    public class SellaRexCollection : ICollection, IDisposable
    {
        /// <summary>
        /// Set by the first Dispose call, so later calls, including the one from the finalizer,
        /// leave the Context alone.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// The grid whose rows, columns and cells are scanned by Remove, Clear and ClearUnused.
        /// When it is null, those three methods do nothing.
        /// </summary>
        internal Grid2 Grid;
        internal StyleContext Context;
        /// <summary>
        /// Its position order is relied on by this[SellaRexEnum], which casts the enum value to an
        /// int position, so the enum-named styles must stay at the front in enum order.
        /// </summary>
        internal ArrayList StyleList;
        /// <summary>
        /// Braces delimit names from definitions in the text form, so IsValidStyleName rejects any
        /// name that contains them.
        /// </summary>
        private static char[] InvalidNameChars;

        static SellaRexCollection()
        {
            SellaRexCollection.InvalidNameChars = new char[] { '{', '}' };
        }

        /// <summary>
        /// ResetStyles runs first so that AttachGrid finds a Context to subscribe the grid's change
        /// handler to.
        /// </summary>
        internal SellaRexCollection(Grid2 grid)
        {
            this.ResetStyles();
            this.AttachGrid(grid);
        }

        /// <summary>
        /// Builds a collection with no grid attached and fills it from a serialized style string.
        /// </summary>
        [Obsolete("Please make a change to the control in the designer and rebuild the project.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public SellaRexCollection(string str)
        {
            this.ResetStyles();
            this.ParseString(str);
        }

        /// <summary>
        /// Passes false so that the finalizer does not touch the Context, which may already have
        /// been finalized.
        /// </summary>
        ~SellaRexCollection()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // The Context is disposed only on an explicit Dispose call. The finalizer path
                // just marks the object disposed.
                if (disposing && (this.Context != null))
                {
                    this.Context.Dispose();
                }
                this.disposed = true;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return this.StyleList.IsSynchronized;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return this.StyleList.SyncRoot;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            this.StyleList.CopyTo(array, index);
        }

        /// <summary>
        /// The enumerator reads the live StyleList rather than a copy, so it sees changes made
        /// during enumeration.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SellaRexEnumerator(this.StyleList);
        }

        /// <summary>
        /// Like the other named style properties, this calls the enum indexer and returns a new
        /// wrapper on every read.
        /// </summary>
        [C1Description("CSC.Normal", "Gets the default style used to paint scrollable cells.")]
        public SellaRex Normal
        {
            get
            {
                return this[SellaRexEnum.Normal];
            }
        }

        [C1Description("CSC.Alternate", "Gets the style used to paint scrollable cells in alternate rows.")]
        public SellaRex Alternate
        {
            get
            {
                return this[SellaRexEnum.Alternate];
            }
        }

        [C1Description("CSC.Hover", "Gets the style used to paint hovered cells.")]
        public SellaRex Hover
        {
            get
            {
                return this[SellaRexEnum.Hover];
            }
        }

        [C1Description("CSC.Fixed", "Gets the style used to paint fixed cells.")]
        public SellaRex Fixed
        {
            get
            {
                return this[SellaRexEnum.Fixed];
            }
        }

        [C1Description("CSC.SelectedColumnHeader", "Gets the style used to paint selected column headers.")]
        public SellaRex SelectedColumnHeader
        {
            get
            {
                return this[SellaRexEnum.SelectedColumnHeader];
            }
        }

        [C1Description("CSC.SelectedRowHeader", "Gets the style used to paint selected row headers.")]
        public SellaRex SelectedRowHeader
        {
            get
            {
                return this[SellaRexEnum.SelectedRowHeader];
            }
        }

        [C1Description("CSC.Highlight", "Gets the style used to paint highlighted selected cells.")]
        public SellaRex Highlight
        {
            get
            {
                return this[SellaRexEnum.Highlight];
            }
        }

        [C1Description("CSC.Focus", "Gets the style used to paint the current cell when the control has focus.")]
        public SellaRex Focus
        {
            get
            {
                return this[SellaRexEnum.Focus];
            }
        }

        [C1Description("CSC.Editor", "Gets the style used to paint the cell being edited.")]
        public SellaRex Editor
        {
            get
            {
                return this[SellaRexEnum.Editor];
            }
        }

        [C1Description("CSC.Search", "Gets the style used to paint the cell selected while auto-searching.")]
        public SellaRex Search
        {
            get
            {
                return this[SellaRexEnum.Search];
            }
        }

        [C1Description("CSC.Frozen", "Gets the style used to paint frozen cells.")]
        public SellaRex Frozen
        {
            get
            {
                return this[SellaRexEnum.Frozen];
            }
        }

        [C1Description("CSC.FrozenAlternate", "Gets the style used to paint frozen cells in alternate rows.")]
        public SellaRex FrozenAlternate
        {
            get
            {
                return this[SellaRexEnum.FrozenAlternate];
            }
        }

        [C1Description("CSC.NewRow", "Gets the style used to paint cells in the new row at the bottom of the grid.")]
        public SellaRex NewRow
        {
            get
            {
                return this[SellaRexEnum.NewRow];
            }
        }

        [C1Description("CSC.EmptyArea", "The BackColor and CellBorder.Color properties of this style are used to paint the empty area of the grid.")]
        public SellaRex EmptyArea
        {
            get
            {
                return this[SellaRexEnum.EmptyArea];
            }
        }

        [C1Description("CSC.FilterEditor", "Gets the style used to paint the filter editor.")]
        public SellaRex FilterEditor
        {
            get
            {
                return this[SellaRexEnum.FilterEditor];
            }
        }

        [C1Description("CSC.Footer", "Gets the style used to paint the footers.")]
        public SellaRex Footer
        {
            get
            {
                return this[SellaRexEnum.Footer];
            }
        }

        public SellaRex this[int index]
        {
            get
            {
                // Each access wraps the stored Style in a new SellaRex, so two reads of one index
                // give distinct wrapper objects.
                return new SellaRex((Style)this.StyleList[index]);
            }
        }

        /// <summary>
        /// For example, if SellaRexEnum.Fixed has the value 3, this returns the wrapper for
        /// StyleList[3]. This only works because ResetStyles adds styles in the order that
        /// Enum.GetNames returns, which is ascending value.
        /// </summary>
        public SellaRex this[SellaRexEnum index]
        {
            get
            {
                return this[(int)index];
            }
        }

        public SellaRex this[string name]
        {
            get
            {
                // The name is checked against StyleList case-insensitively. An unknown name gives
                // null rather than an exception.
                if (this.FindStyleIndex(name) < 0)
                {
                    return null;
                }
                // The style itself is fetched from the Context by name, not from the list position
                // found above.
                return new SellaRex(this.Context.o(name));
            }
        }

        [Browsable(false)]
        public int Count
        {
            get
            {
                return this.StyleList.Count;
            }
        }

        /// <summary>
        /// Null or empty name returns a new unnamed style that is not added to StyleList, so Count
        /// and the indexers never see it. An existing name, compared case-insensitively, returns
        /// that style and ignores basedOn.
        /// </summary>
        public SellaRex Add(string name, SellaRex basedOn)
        {
            if ((name == null) || (name.Length == 0))
            {
                return new SellaRex(this.CreateUnnamedStyle());
            }
            int num = this.FindStyleIndex(name);
            if (num >= 0)
            {
                return this[num];
            }
            // Null and empty names were handled above, so only names containing a brace reach this
            // throw.
            if (!IsValidStyleName(name))
            {
                throw new ArgumentException(RuntimeStrings.Errors.InvalidStyleName);
            }
            // A new named style takes Normal as its parent and goes at the end of the list, after
            // all earlier entries.
            Style s = this.Context.h(name, this.Normal.abs);
            this.StyleList.Add(s);
            // The basedOn settings are applied after the style is listed. With basedOn null, the
            // style keeps only what it inherits from Normal.
            if (basedOn != null)
            {
                s.n(basedOn.Style, false, true);
            }
            return new SellaRex(s);
        }

        /// <summary>
        /// If basedOn names no style, this[basedOn] is null and the new style is created without a
        /// base.
        /// </summary>
        public SellaRex Add(string name, string basedOn)
        {
            return this.Add(name, this[basedOn]);
        }

        public SellaRex Add(string name)
        {
            return this.Add(name, (SellaRex)null);
        }

        /// <summary>
        /// Indices below 0x17 (23) always throw. Above that, the style is removed only when a grid
        /// is attached. Row, column and cell references to it are set to null first, so nothing in
        /// the grid still points at the removed style.
        /// </summary>
        public void Remove(int index)
        {
            int num = 0x17;
            if (index < num)
            {
                throw new IndexOutOfRangeException(RuntimeStrings.Errors.CannotRemoveBuiltinStyle);
            }
            if (this.Grid != null)
            {
                Style s = (Style)this.StyleList[index];
                for (int i = 0; i < this.Grid.uj.Count; i++)
                {
                    if (this.Grid.uj[i].aaa == s)
                    {
                        this.Grid.uj[i].aaa = null;
                    }
                }
                for (int j = 0; j < this.Grid.uk.Count; j++)
                {
                    if (this.Grid.uk[j].aaa == s)
                    {
                        this.Grid.uk[j].aaa = null;
                    }
                }
                // Every row and column pair is visited, so the cost grows with rows times columns.
                for (int k = 0; k < this.Grid.uj.Count; k++)
                {
                    for (int m = 0; m < this.Grid.uk.Count; m++)
                    {
                        if (this.Grid.bq(k, m) == s)
                        {
                            this.Grid.br(k, m, null);
                        }
                    }
                }
                // The style is dropped from the Context and from the list by the same index,
                // keeping the two in step.
                this.Context.RemoveStyle((Style)this.StyleList[index]);
                this.StyleList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Looks the name up case-insensitively and throws when no style matches.
        /// </summary>
        public void Remove(string name)
        {
            int index = this.FindStyleIndex(name);
            if (index < 0)
            {
                throw new IndexOutOfRangeException(RuntimeStrings.Errors.StyleNotFound);
            }
            this.Remove(index);
        }

        /// <summary>
        /// Matches on the underlying Style, so any wrapper of the same style finds it.
        /// </summary>
        public void Remove(SellaRex style)
        {
            int index = this.IndexOf(style);
            if (index < 0)
            {
                throw new IndexOutOfRangeException(RuntimeStrings.Errors.StyleNotFound);
            }
            this.Remove(index);
        }

        /// <summary>
        /// Nulls both style references on every row and column and every cell style, then rebuilds
        /// the default set. The grid is detached during ResetStyles so its handler is removed from
        /// the old Context and then added to the new one.
        /// </summary>
        public void Clear()
        {
            if (this.Grid != null)
            {
                Grid2 grid = this.Grid;
                for (int i = 0; i < grid.uj.Count; i++)
                {
                    grid.uj[i].aaa = null;
                    grid.uj[i].aab = null;
                }
                for (int j = 0; j < grid.uk.Count; j++)
                {
                    grid.uk[j].aaa = null;
                    grid.uk[j].aab = null;
                }
                for (int k = 0; k < grid.uj.Count; k++)
                {
                    for (int m = 0; m < grid.uk.Count; m++)
                    {
                        this.Grid.br(k, m, null);
                    }
                }
                this.AttachGrid(null);
                this.ResetStyles();
                this.AttachGrid(grid);
            }
        }

        /// <summary>
        /// Marks styles as in use when a row, column or cell refers to them, then removes from the
        /// Context's name table every unmarked style whose name starts with '{'. Names added
        /// through Add cannot contain braces, and enum names are identifiers, so those styles are
        /// never removed here.
        /// </summary>
        public void ClearUnused()
        {
            if (this.Grid != null)
            {
                Hashtable hashtable = new Hashtable();
                for (int i = 0; i < this.Grid.uj.Count; i++)
                {
                    if (this.Grid.uj[i].Style != null)
                    {
                        hashtable[this.Grid.uj[i].Style.abs] = true;
                    }
                    if (this.Grid.uj[i].StyleFixed != null)
                    {
                        hashtable[this.Grid.uj[i].StyleFixed.abs] = true;
                    }
                }
                for (int j = 0; j < this.Grid.uk.Count; j++)
                {
                    if (this.Grid.uk[j].Style != null)
                    {
                        hashtable[this.Grid.uk[j].Style.abs] = true;
                    }
                    if (this.Grid.uk[j].StyleFixed != null)
                    {
                        hashtable[this.Grid.uk[j].StyleFixed.abs] = true;
                    }
                }
                // Tracks the largest zx over all columns. With columns whose zx is 0, 3 and 5 this
                // ends at 5, so only rows whose aad list holds more than 5 entries have their cell
                // styles scanned. With no columns it stays at int.MinValue.
                int num4 = -2147483648;
                for (int k = 0; k < this.Grid.uk.Count; k++)
                {
                    num4 = Math.Max(num4, this.Grid.uk[k].zx);
                }
                for (int m = 0; m < this.Grid.uj.Count; m++)
                {
                    ArrayList rowData = this.Grid.uj[m].aad;
                    if ((rowData != null) && (num4 < rowData.Count))
                    {
                        for (int n = 0; n < this.Grid.uk.Count; n++)
                        {
                            Style style = this.Grid.bq(m, n);
                            if (style != null)
                            {
                                hashtable[style] = true;
                            }
                        }
                    }
                }
                // The loop walks a copy of what q() returns, so removing entries from aga does not
                // change the sequence being iterated.
                Style[] array = new Style[this.Context.q().Count];
                this.Context.q().CopyTo(array, 0);
                foreach (Style style2 in array)
                {
                    if (!hashtable.Contains(style2))
                    {
                        string str = style2.GetName();
                        if (str.StartsWith("{"))
                        {
                            this.Context.aga.Remove(str);
                        }
                    }
                }
                // One repaint after all removals, rather than one for each removed style.
                this.Grid.bh(GridChangedTypeEnum.RepaintGrid);
            }
        }

        public bool Contains(string name)
        {
            return (this.FindStyleIndex(name) >= 0);
        }

        /// <summary>
        /// Compares the wrapped Style, so two different wrappers of one style give the same index.
        /// The result is -1 when the style is not in the list.
        /// </summary>
        public int IndexOf(SellaRex style)
        {
            return this.StyleList.IndexOf(style.abs);
        }

        public string BuildString(bool includeEmpty)
        {
            return this.BuildStringWithOptions(includeEmpty, false);
        }

        /// <summary>
        /// Writes each named style as name, '{', its definition, '}' and a tab. For example, Normal
        /// with definition "x" becomes "Normal{x}\t". Unnamed styles are always skipped, and styles
        /// with an empty definition are skipped unless includeEmpty is set.
        /// </summary>
        internal string BuildStringWithOptions(bool includeEmpty, bool skipBuiltin)
        {
            StringBuilder builder = new StringBuilder();
            // With skipBuiltin set, output starts at index 0x17 (23), the same bound Remove uses.
            int num = skipBuiltin ? 0x17 : 0;
            for (int i = num; i < this.Count; i++)
            {
                string name = this[i].Name;
                if ((name != null) && (name.Length != 0))
                {
                    string str2 = this[i].BuildString();
                    if (includeEmpty || (str2.Length != 0))
                    {
                        builder.Append(name + "{" + str2 + "}\t");
                    }
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns only named styles at index 0x17 (23) or above whose DataMap is set, keyed by the
        /// style name.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, IDictionary> GetDataMaps()
        {
            var result = new System.Collections.Generic.Dictionary<string, IDictionary>();
            for (int i = 0x17; i < this.Count; i++)
            {
                string name = this[i].Name;
                if ((name != null) && (name.Length != 0))
                {
                    SellaRex style = this[i];
                    if (style.DataMap != null)
                        result.Add(name, style.DataMap);
                }
            }
            return result;
        }

        /// <summary>
        /// Consumes one "name{definition}" entry per pass, using the first '{' and the first '}' in
        /// what remains. For example, "A{x}\tB{y}" first yields name "A" and definition "x",
        /// leaving "\tB{y}". The next pass trims that to name "B" and definition "y". Text without
        /// a brace pair ends the loop, and the method returns true in every case.
        /// </summary>
        public bool ParseString(string styleDef)
        {
            while (true)
            {
                int index = styleDef.IndexOf('{');
                int num2 = styleDef.IndexOf('}');
                if ((index < 0) || (num2 < 0))
                {
                    break;
                }
                string name = styleDef.Substring(0, index).Trim();
                string strDef = styleDef.Substring(index + 1, (num2 - index) - 1).Trim();
                // If the name already exists, Add returns that style, so an entry replaces the
                // style's contents rather than adding a duplicate.
                SellaRex style = this.StyleList.Contains(name) ? this[name] : this.Add(name);
                style.Clear();
                style.ParseString(strDef);
                // Drops the text up to and including this '}', so the next pass starts after it.
                styleDef = styleDef.Substring(num2 + 1);
            }
            return true;
        }

        /// <summary>
        /// Linear scan using a case-insensitive, current-culture compare, so "normal" finds
        /// "Normal". The first match wins, and -1 means no match.
        /// </summary>
        internal int FindStyleIndex(string name)
        {
            for (int i = 0; i < this.StyleList.Count; i++)
            {
                Style style = (Style)this.StyleList[i];
                if (string.Compare(name, style.GetName(), true, CultureInfo.CurrentCulture) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Created in the Context with Normal as parent but never added to StyleList.
        /// </summary>
        internal Style CreateUnnamedStyle()
        {
            return this.Context.h(null, this.Normal.abs);
        }

        /// <summary>
        /// Creates a fresh Context and list, carrying over only cz_ from the old Context. Then one
        /// style is created for each enum name, in value order. The first has no parent, and every
        /// later one takes the first as its parent.
        /// </summary>
        internal void ResetStyles()
        {
            StyleContext oldContext = this.Context;
            this.Context = new StyleContext();
            this.StyleList = new ArrayList();
            if (oldContext != null)
            {
                this.Context.cz_ = oldContext.cz_;
            }
            Style s = this.CreateBaseStyle();
            Style parent = null;
            // The base style from CreateBaseStyle lives in the Context. The variable s holding it
            // is overwritten here, and later styles are chained to the first enum style.
            foreach (string str in Enum.GetNames(typeof(SellaRexEnum)))
            {
                s = this.Context.h(str, parent);
                this.StyleList.Add(s);
                if (parent == null)
                {
                    parent = s;
                }
            }
            this.ApplyDefaultColors(VisualStyle.System);
        }

        /// <summary>
        /// Style names already in the Context are reused: they are reparented and cleared instead
        /// of replaced, so existing references to them stay valid. Only missing names are created
        /// and appended. Grid must be non-null here because of the final call.
        /// </summary>
        internal void ApplyVisualStyle(VisualStyle visualStyle)
        {
            Style s = this.CreateBaseStyle();
            Style parent = null;
            foreach (string str in Enum.GetNames(typeof(SellaRexEnum)))
            {
                if (this.Context.aga.ContainsKey(str))
                {
                    s = (Style)this.Context.aga[str];
                    s.h(parent);
                    s.Clear(false);
                }
                else
                {
                    s = this.Context.h(str, parent);
                    this.StyleList.Add(s);
                }
                if (parent == null)
                {
                    parent = s;
                }
            }
            this.ApplyDefaultColors(visualStyle);
            this.Grid.bb_.bx();
        }

        /// <summary>
        /// Sets the full attribute set on the Context's base style, so every later style has a
        /// value for each attribute to inherit.
        /// </summary>
        private Style CreateBaseStyle()
        {
            Style s = this.Context.n();
            s.SetAttribute("BackColor", SystemBrushes.Window, true);
            s.SetAttribute("ForeColor", SystemBrushes.WindowText, true);
            s.SetAttribute("Opaque", true, true);
            s.SetAttribute("Trimming", StringTrimming.None, true);
            s.SetAttribute("Wrap", false, true);
            s.SetAttribute("Margins", new Margins(0, 0, 0, 0), true);
            s.SetAttribute("Padding", new Margins(1, 1, 1, 1), true);
            s.SetAttribute("AlignHorz", CellHorzAlign.a, true);
            s.SetAttribute("AlignVert", CellVertAlign.b, true);
            s.SetAttribute("AlignImage", CellImageAlignment.b, true);
            s.SetAttribute("Spacing", 2, true);
            s.SetAttribute("Border", new BorderInfo(SystemBrushes.Control, 0, 1, 0, 1), true);
            s.SetAttribute("DataType", null, true);
            s.SetAttribute("Format", string.Empty, true);
            s.SetAttribute("EditMask", string.Empty, true);
            s.SetAttribute("ComboList", string.Empty, true);
            s.SetAttribute("ImageMap", null, true);
            s.SetAttribute("DataMap", null, true);
            s.SetAttribute("Editor", null, true);
            s.SetAttribute("UserData", null, true);
            return s;
        }

        /// <summary>
        /// Order matters here: Footer copies Fixed's colors and border after Fixed has been set
        /// above, so moving the Footer block earlier would copy values that are not yet set.
        /// </summary>
        internal void ApplyDefaultColors(VisualStyle visualStyle = VisualStyle.System)
        {
            this.Fixed.BackColor = SystemColors.Control;
            this.Fixed.ForeColor = SystemColors.ControlText;
            Style fixedStyle = this.Fixed.abs;
            if (fixedStyle != null)
            {
                BorderInfo border = fixedStyle.GetAttribute("Border") as BorderInfo;
                if (border != null)
                {
                    Margins margins = border.e;
                    fixedStyle.SetAttribute("Border", new BorderInfo(SystemColors.ControlDark, margins.Left, margins.Right, margins.Top, margins.Bottom), true);
                    this.Fixed.Border.Style = BorderStyleEnum.Flat;
                    this.Fixed.Border.Width = 1;
                }
            }
            this.Fixed.BackgroundImageLayout = ImageAlignEnum.Hide;
            // Custom and System keep the usual highlight text color. Every other visual style uses
            // ControlText on the highlight background.
            this.Highlight.ForeColor = (visualStyle == VisualStyle.Custom || visualStyle == VisualStyle.System) ? SystemColors.HighlightText : SystemColors.ControlText;
            this.Highlight.BackColor = SystemColors.Highlight;
            this.Highlight.SearchBackColor = Color.Orange;
            this.Search.BackColor = SystemColors.Highlight;
            this.Search.ForeColor = SystemColors.HighlightText;
            this.Frozen.BackColor = Color.Beige;
            // Reparents FrozenAlternate to Frozen, so it inherits the Beige background set just
            // above.
            this.FrozenAlternate.abs.h(this.Frozen.abs);
            this.EmptyArea.BackColor = SystemColors.AppWorkspace;
            this.EmptyArea.Border.Style = BorderStyleEnum.Flat;
            this.EmptyArea.Border.Width = 1;
            this.EmptyArea.Border.Color = SystemColors.ControlDarkDark;
            SellaRex cs = this[SellaRexEnum.GrandTotal];
            cs.BackColor = Color.Black;
            cs.ForeColor = Color.White;
            // Covers indices 15 through 20 inclusive, six styles, all given the same dark
            // background and white text.
            for (int i = 15; i <= 20; i++)
            {
                cs = this[i];
                cs.BackColor = SystemColors.ControlDarkDark;
                cs.ForeColor = Color.White;
            }
            cs = this[SellaRexEnum.Footer];
            cs.BackColor = this.Fixed.BackColor;
            cs.ForeColor = this.Fixed.ForeColor;
            Style footerStyle = cs.abs;
            if (footerStyle != null)
            {
                BorderInfo footerBorder = footerStyle.GetAttribute("Border") as BorderInfo;
                if (footerBorder != null)
                {
                    Margins margins2 = footerBorder.e;
                    footerStyle.SetAttribute("Border", new BorderInfo(this.Fixed.Border.Color, margins2.Left, margins2.Right, margins2.Top, margins2.Bottom), true);
                    cs.Border.Style = this.Fixed.Border.Style;
                    cs.Border.Width = this.Fixed.Border.Width;
                }
            }
            cs.BackgroundImageLayout = this.Fixed.BackgroundImageLayout;
            this.NewRow.ForeColor = SystemColors.GrayText;
        }

        /// <summary>
        /// Moves the change handler from the old grid to the new one. It does nothing when there is
        /// no Context, which is why constructors call ResetStyles first.
        /// </summary>
        internal void AttachGrid(Grid2 grid)
        {
            if ((this.Grid != null) && (this.Context != null))
            {
                // Unsubscribing the previous grid first stops a detached grid from still receiving
                // style changes.
                this.Context.a -= new StyleChangedHandler(this.Grid.e);
            }
            this.Grid = grid;
            if ((this.Grid != null) && (this.Context != null))
            {
                this.Context.a += new StyleChangedHandler(this.Grid.e);
                this.Grid.bh(GridChangedTypeEnum.RepaintGrid);
                // The Context's base font is replaced only when Style.ag reports that it differs
                // from the grid's font.
                if ((this.Grid.bb_ != null) && !Style.ag(this.Context.da_, this.Grid.bb_.Font))
                {
                    this.Context.da_ = this.Grid.bb_.Font;
                }
            }
        }

        /// <summary>
        /// Requires a non-null name, which Add has already checked.
        /// </summary>
        internal static bool IsValidStyleName(string name)
        {
            return ((name.Length > 0) && (name.IndexOfAny(InvalidNameChars) < 0));
        }

        /// <summary>
        /// Replaces the Context's base font directly, without the comparison AttachGrid makes.
        /// </summary>
        internal void SetBaseFont(Font font)
        {
            this.Context.da_ = font;
        }
    }
}


/// <summary>
/// Steps through a style list, yielding a new SellaRex wrapper for the entry at each position.
/// </summary>
internal class SellaRexEnumerator : System.Collections.IEnumerator
{
    // Fields
    private System.Collections.ArrayList list;
    /// <summary>
    /// Starts at -1, so the first MoveNext moves to position 0. An empty list makes that first call
    /// return false.
    /// </summary>
    private int index;

    // Methods
    internal SellaRexEnumerator(System.Collections.ArrayList list)
    {
        this.list = list;
        this.index = -1;
    }

    // Properties
    object System.Collections.IEnumerator.Current
    {
        get
        {
            // Returns a new SellaRex wrapper each time it is read.
            return new C1.Win.BrateTra.SellaRex((C1.Win.BrateTra.Util.Styles.Style)this.list[this.index]);
        }
    }

    // Methods
    bool System.Collections.IEnumerator.MoveNext()
    {
        // Advances before checking, so the end is reported once index reaches the list's current
        // Count.
        this.index++;
        return (this.index < this.list.Count);
    }

    void System.Collections.IEnumerator.Reset()
    {
        this.index = -1;
    }
}
