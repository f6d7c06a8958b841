/*
 * Gives each table cell its own style set: a cell style under the key "TableSellaRex", plus a
 * default style chained to it. When the cell style resolves an attribute it asks the row style
 * first, then the band style, then falls back to its base parent lookup. Attach records the cell's
 * row and band and subscribes to the row style's PropertyChange event; Detach unsubscribes.
 * AttachAll and DetachAll apply these to every cell style in the set, so row and band only take
 * part in lookups after an attach.
 */
using System.Collections;
using System.Windows.Forms;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Contains set of styles for cell.
	/// </summary>
	internal class TableSellaRexs : DocumentStyles
	{
		TableCell cell = null;

		/// <summary>
		/// The base constructor reads cell.Document, so cell must not be null; the styles are built
		/// right away in the constructor.
		/// </summary>
		public TableSellaRexs(TableCell cell) : base(cell.Document)
		{
			this.cell = cell;
			InitStyles(cell.Document);
		}

		protected override void InitStyleList(IDocumentElement parentElement)
		{
		}

		private void InitStyles(IDocumentElement parent)
		{
			// Clearing first means the set holds only the two styles added below.
			Styles.Clear();
			TableSellaRex sellaRex = new TableSellaRex(this);
			Styles.Add("TableSellaRex", sellaRex);

			sellaRex.L6(parent.GetStyles()["TableSellaRex"]);
			
			C1DocStyle defaultStyle = new C1DocStyle(Cell.Document, true);
			Styles.Add("", defaultStyle);
			defaultStyle.L6(sellaRex);

			SetStylesForParent(parent);
		}

		protected internal override void SetStylesForParent(IDocumentElement parentElement)
		{
			// A null parent falls back to iqr, so the cell style is always re-linked to some
			// parent's "TableSellaRex" entry.
			if (parentElement == null)
			{
				parentElement = iqr;
			}
			this["TableSellaRex"].L6(parentElement.GetStyles()["TableSellaRex"]);
		}
	
		public TableCell Cell
		{
			get
			{
				return cell;
			}
		}

		protected override C1DocStyle CreateStyle()
		{
			return new TableSellaRex(this);
		}

		internal string GetStyleName(C1DocStyle style)
		{
			// Walks keys and values side by side, so it relies on Keys and Values enumerating in
			// the same order. The last matching key wins, and null is returned when the style is
			// not in the set.
			string name = null;
			IEnumerator keys = Styles.Keys.GetEnumerator();
			foreach (C1DocStyle value in Styles.Values)
			{
				keys.MoveNext();
				if (value == style)
				{
					name = (string)keys.Current;
				}
			}
			return name;
		}

		internal void AttachAll()
		{
			DictionaryEntry entry;
			TableSellaRex style;
			// Entries that are not TableSellaRex, such as the default style, are skipped.
			IDictionaryEnumerator enumerator = Styles.GetEnumerator();
			while (enumerator.MoveNext())
			{
				entry = (DictionaryEntry)enumerator.Current;
				style = entry.Value as TableSellaRex;
				if (style != null)
				{
					style.Attach();
				}
			}
		}

		internal void DetachAll()
		{
			DictionaryEntry entry;
			TableSellaRex style;
			IDictionaryEnumerator enumerator = Styles.GetEnumerator();
			while (enumerator.MoveNext())
			{
				entry = (DictionaryEntry)enumerator.Current;
				style = entry.Value as TableSellaRex;
				if (style != null)
				{
					style.Detach();
				}
			}
		}
	}

	internal class TableSellaRex : C1DocStyle
	{
		TableSellaRexs owner = null;
		TableCell cell = null;
		TableRow row = null;
		TableBand band = null;

		public TableSellaRex(TableSellaRexs ownerStyles) : base(ownerStyles.iqr, true)
		{
			owner = ownerStyles;
			if (owner != null)
			{
				cell = owner.Cell;
			}
		}

		public TableSellaRexs Owner
		{
			get
			{
				return owner;
			}
		}

		public TableCell Cell
		{
			get
			{
				return cell;
			}
		}

		public TableRow Row
		{
			get
			{
				return row;
			}
		}

		public TableBand Band
		{
			get
			{
				return band;
			}
		}
        
        /////////////////////////////////////////////////////////////////////
        // Style implementation
		protected override object GetParentAttribute(int attrIdx)
		{
			// Row, then band, then base: if the row style's KZ returns false for attrIdx, the
			// row's value is returned and the band is never checked. Before Attach, Row is null
			// and the lookup goes straight to base.
			C1DocStyle s = null;
			bool cont = true;
			//Check row style attributes
			if (Row != null)
			{
				s = Row.ioe[StyleKey];
				cont = s.KZ(attrIdx);
				//Check band style attributes
				if (cont && Band != null)
				{
					s = Band.ioe[StyleKey];
					cont = s.KZ(attrIdx);
				}
			}
			if (cont)
			{
				return base.GetParentAttribute(attrIdx);
			}
			else
			{
				return s.GetAttribute(attrIdx);
			}
		}

        protected internal override object GetAttribute(int attrIdx)
        {
            // An own value wins; otherwise aem is tried, then the row/band/base chain. An
            // inherited InheritableValue gets InheritedFrom refreshed on every read.
            object obj = L1(attrIdx);
            if (obj == null)
            {
                obj = aem[attrIdx];
                if (obj != null)
                {
                    return obj;
                }
                return GetParentAttribute(attrIdx);
            }
            else
            {
                InheritableValue attr = obj as InheritableValue;
                if (attr == null)
                {
                    return obj;
                }
                if (attr.IsInherited)
                {
                    attr.InheritedFrom = GetParentAttribute(attrIdx);
                }
                return attr;
            }
        }
        /////////////////////////////////////////////////////////////////////
		
		internal string StyleKey
        {
			get
			{
				return "TableSellaRex";
			}
		}

		internal void Attach()
		{
			// If the cell has no row, band stays unset and no event is hooked, so lookups use the
			// base parent only.
			row = Cell.Row;
			if (row != null)
			{
				band = row.Band;
				// Listen only changes in table row.
                row.ioe[StyleKey].PropertyChange += new PropertyChangeEventHandler(ParentPropertyChangeEH);
			}
		}

		internal void Detach()
		{
			if (Row != null)
			{
				// This uses the Row captured in Attach, and removing an equal delegate
				// unsubscribes the handler that Attach added.
				Row.ioe[StyleKey].PropertyChange -= new PropertyChangeEventHandler(ParentPropertyChangeEH);
			}
		}
	}
}
