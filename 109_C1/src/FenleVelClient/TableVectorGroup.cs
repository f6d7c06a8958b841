using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient {
	/// <summary>
	/// A group covers the lines from Position to LastPosition along one axis and carries behavior
	/// flags, split limits and styles. At most one group per collection may hold each header or
	/// footer flag.
	/// </summary>
	[C1ClassSerialization(true)]
	internal class TableVectorGroup : IComparable, IStyleOwner, IDocumentLocation {
		#region Static exports

		/// <summary>
		/// Defines that vector can be split by page.
		/// </summary>
		internal const int FlagCanSplit = 1;

		/// <summary>
		/// Defines that vector will be repeated on each page for multi-page tables.
		/// </summary>
		internal const int FlagPageHeader = 2;

		/// <summary>
		/// Defines that vector will be repeated on each page footer for multi-page tables.
		/// </summary>
		internal const int FlagPageFooter = 4;

		/// <summary>
		/// Defines that vector will be repeated on each column for multi-column tables.
		/// </summary>
		internal const int FlagColumnHeader = 8;

		/// <summary>
		/// Defines that vector will be repeated on each column footer for multi-column tables.
		/// </summary>
		internal const int FlagColumnFooter = 16;

		/// <summary>
		/// Default flags of a vector group.
		/// </summary>
		internal const int DefaultFlags = FlagCanSplit;

		#endregion

		/// <summary>
		/// This constructor exists for deserialization only.
		/// </summary>
		internal TableVectorGroup() {
		}

		/// <summary>
		/// Constructor used internally.
		/// </summary>
		internal TableVectorGroup(TableVectorGroupCollection owner, int startNumber, int count) {
			// Flags start at CanSplit. The styles remain null until first accessed.
			_owner = owner;
			_startNum = startNumber;
			_count = count;
		}

		protected bool ShouldSerializeStyle() {
			return _style != null && (!_style.IsDefault() || _style.ChildCount > 0);
		}

		protected bool ShouldSerializeSellaRex() {
			return _sellaRex != null && (!_sellaRex.IsDefault() || _sellaRex.ChildCount > 0);
		}

		internal void SetCount(int count) {
			this._count = count;
		}

		internal void InitDependencies(C1PrintDocument.CollectDependenciesEventArgs e) {
			if (_style != null) e.Add(_style);
			if (_sellaRex != null) e.Add(_sellaRex);
		}


		/// <summary>
		/// Container of this OutlineLevel
		/// </summary>
		[C1ParentReference]
		private TableVectorGroupCollection		_owner;
		
		/// <summary>
		/// Index of outline level in it's container
		/// </summary>
		[XmlAttribute("StartNumber")]
		private int								_startNum;
		
		/// <summary>
		/// Number of levels affected by current outline
		/// </summary>
		[XmlAttribute("Count")]
		private int								_count;

		/// <summary>
		/// Behavior flags of this group.
		/// </summary>
		[XmlAttribute("Flags")]
		[DefaultValue(FlagCanSplit)]
		private int								_flags = FlagCanSplit;
		
		/// <summary>
		/// Number of cells or rows or column that will be minimally in first part of table in case of splitting.
		/// </summary>
		[XmlAttribute("MinVectorsBefore")]
		[DefaultValue(0)]
		private int								_packBefore;

		/// <summary>
		/// Number of cells or rows or column that will be minimally in second part of table in case of splitting.
		/// </summary>
		[XmlAttribute("MinVectorsAfter")]
		[DefaultValue(0)]
		private int								_packAfter;
		
		/// <summary>
		/// TableRow style.
		/// </summary>
		[XmlElement("Style")]
		[C1ReferenceDest]
		private Style							_style;
		
		/// <summary>
		/// TableRow cell-collection style.
		/// </summary>
		[XmlElement("SellaRex")]
		[C1ReferenceDest]
		private Style							_sellaRex;
		
		#region Copy

		public void Assign(TableVectorGroup group) {
			// Only flags, split limits and styles are copied. The position and count come from the
			// constructor.
			_flags = group._flags;
			_packAfter = group._packAfter;
			_packBefore = group._packBefore;
			if (group._style != null)     Style.Assign(              group.Style);     else _style = null;
			if (group._sellaRex != null) SellaRex.Assign(          group.SellaRex); else _sellaRex = null;
		}

		#endregion
		
		#region Number manipulation internal

		/// <summary>
		/// First line covered by this grouping level.
		/// </summary>
		internal int StartNumberInt { get { return _startNum; } set { _startNum = value; } }
		
		/// <summary>
		/// Number of lines affected by this grouping level.
		/// </summary>
		internal int CountInt { get { return _count; } set { _count = value; } }

		#endregion

		#region Public properties

		/// <summary>
		/// Owner collection.
		/// </summary>
		public TableVectorGroupCollection Owner { get { return _owner; } }
		
		/// <summary>
		/// Owner table.
		/// </summary>
		public RenderTable Table { get { return _owner.Table; } }
		
		#region Number manipulation public
		/// <summary>
		/// First line affected by this grouping level.
		/// </summary>
		public int Position { get { return _startNum; } }
		
		/// <summary>
		/// Number of lines affected by this grouping level.
		/// </summary>
		public int Count { get { return _count; } }
			
		/// <summary>
		/// Last line affected by this grouping level.
		/// </summary>
		public int LastPosition { get { return _startNum + _count - 1; } }

		#endregion

		#region Flags
		/// <summary>
		/// Defines that vector can be split by page.
		/// </summary>
		public bool CanSplit { 
			get { return FlagUtils.TestFlag(_flags, FlagCanSplit); }
			set { FlagUtils.SetFlag(ref _flags, FlagCanSplit, value); }
		}

		/// <summary>
		/// Defines that vector will be repeated on each page for multi-page tables.
		/// </summary>
		public bool PageHeader {
			get { return FlagUtils.TestFlag(_flags, FlagPageHeader); }
			set { 
				// Assigning the current value again returns early, so it never runs the uniqueness
				// check against this same group.
				if (PageHeader == value) return;
				// Only one group per collection may be the page header. Setting a second one
				// throws an exception and leaves the flags unchanged.
				if (value && _owner.GetPageHeaderGroup() != null) throw new Exception("Page header already defined.");
				FlagUtils.SetFlag(ref _flags, FlagPageHeader, value);
			}
		}

		/// <summary>
		/// Defines that vector will be repeated on each page footer for multi-page tables.
		/// </summary>
		public bool PageFooter {
			get { return FlagUtils.TestFlag(_flags, FlagPageFooter); }
			set {
				if (PageFooter == value) return;
				if (value && _owner.GetPageFooterGroup() != null) throw new Exception("Page footer already defined.");
				FlagUtils.SetFlag(ref _flags, FlagPageFooter, value);
			}
		}

		/// <summary>
		/// Defines that vector will be repeated on each column for multi-column tables.
		/// </summary>
		public bool ColumnHeader {
			get { return FlagUtils.TestFlag(_flags, FlagColumnHeader); }
			set { 
				if (ColumnHeader == value) return;
				if (value && _owner.GetColumnHeaderGroup() != null) throw new Exception("Column header already defined.");
				FlagUtils.SetFlag(ref _flags, FlagColumnHeader, value);
			}
		}

		/// <summary>
		/// Defines that vector will be repeated on each column footer for multi-column tables.
		/// </summary>
		public bool ColumnFooter {
			get { return FlagUtils.TestFlag(_flags, FlagColumnFooter); }
			set {
				if (ColumnFooter == value) return;
				if (value && _owner.GetColumnFooterGroup() != null) throw new Exception("Column footer already defined.");
				FlagUtils.SetFlag(ref _flags, FlagColumnFooter, value);
			}
		}

		/// <summary>
		/// Behaviour of header repeat. 
		/// </summary>
		public TableHeaderEnum Header {
			get {
				TableHeaderEnum res = TableHeaderEnum.None;
				if (PageHeader) res |= TableHeaderEnum.Page;
				if (ColumnHeader) res |= TableHeaderEnum.Column;
				return res;
			}
			set {
				// PageHeader is applied before ColumnHeader. If the column part throws because
				// another group already holds it, the page part has already changed.
				PageHeader   = ((value & TableHeaderEnum.Page)   == 0) ? false : true;
				ColumnHeader = ((value & TableHeaderEnum.Column) == 0) ? false : true;
			}
		}

		/// <summary>
		/// Behavior of footer repeat
		/// </summary>
		public TableFooterEnum Footer {
			get {
				TableFooterEnum res = TableFooterEnum.None;
				if (PageFooter) res |= TableFooterEnum.Page;
				if (ColumnFooter) res |= TableFooterEnum.Column;
				return res;
			}
			set {
				PageFooter   = ((value & TableFooterEnum.Page)   == 0) ? false : true;
				ColumnFooter = ((value & TableFooterEnum.Column) == 0) ? false : true;
			}
		}
		#endregion

		/// <summary>
		/// Minimum number of cells or rows or column that will be in first part of table in case of splitting.
		/// </summary>
		public int MinVectorsBefore { get { return _packBefore; } set { _packBefore = value; } }

		/// <summary>
		/// Minimum number of cells or rows or column that will be in second part of table in case of splitting.
		/// </summary>
		public int MinVectorsAfter { get { return _packAfter; } set { _packAfter = value; } }
		
		/// <summary>
		/// Style to be used for splitting vector.
		/// </summary>
		public Style Style { get { 
			if (_style == null) _style = Style.Create(this);
			return _style; 
		} }
		
		/// <summary>
		/// Style used for cells.
		/// </summary>
		public Style SellaRex { get { 
			if (_sellaRex == null) _sellaRex = Style.Create(this);
			return _sellaRex; 
		} } 

		#endregion

		#region Public properties Obsolete

		/// <summary>
		/// First line covered by this grouping level.
		/// <para>Obsolete, use Position instead</para>
		/// </summary>
		[Obsolete("Use Position instead")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int StartNumber { get { return _startNum; } }

		/// <summary>
		/// Last line covered by this grouping level.
		/// <para>Obsolete, use LastPosition instead</para>
		/// </summary>
		[Obsolete("Use LastPosition instead")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int LastNumber { get { return LastPosition; } }
		
		#endregion

		#region IComparable

		int IComparable.CompareTo(object obj) {
			Point p;
			TableVectorGroup g = obj as TableVectorGroup;
			// Groups are ordered by start position. When two groups start at the same line, the
			// one with the larger count sorts first. The lookup Point uses X for the position and
			// Y for the count.
			if (g != null) p = new Point(g._startNum, g._count);
			else p = (Point)obj;
			int n = _startNum - p.X;
			if (n == 0) return p.Y- _count;
			return n;
		}

		#endregion

		#region IStyleOwner

		object	IStyleOwner.GetProp(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		object	IStyleOwner.GetAmbientPropValue(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		object	IStyleOwner.GetNonAmbientPropValue(int styleNo, C1.FenleVelClient.Scripting.IScriptContext context) { return null; }
		bool IStyleOwner.HasStyle { get { return _style != null; } }

		Style	IStyleOwner.Style { get { return Style; } }
		IStyleOwner IStyleOwner.AmbientParent { get { return Table; } }
		Dictionary IStyleOwner.Dictionary { get { return ((IStyleOwner)Table).Dictionary; } }

		#endregion

	}
}
