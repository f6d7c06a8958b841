namespace C1.FenleVelClient
{
	using System;
	using System.ComponentModel;
	using System.Xml.Serialization;
	using SmartAssembly.Attributes;

	using C1.FenleVelClient.NativeSerialization;
	using C1.FenleVelClient.Serialization;
	using C1.FenleVelClient.Scripting;

	/// <summary>
	/// Table of content item.
	/// </summary>
	/// <remarks>
	/// All RenderTocItem instances must be child of RenderToc.
	/// </remarks>
	[DoNotObfuscateType]
    internal class RenderTocItem : RenderParagraph
	{
		public RenderTocItem() { }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderTocItem(RenderToc renderToc) : base(renderToc.Document)
		{
			renderToc.Children.Add(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void OnParentAdd(RenderObject parent)
		{
			base.OnParentAdd(parent);
			// A null parent is allowed so the item can be detached; any parent other than
			// RenderToc throws after the base handler has already run.
			if (parent != null && !(parent is RenderToc))
			{
				throw new Exception(string.Format("The [{0}] object can't be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.", parent.GetType().Name));
			}
		}

		public RenderToc RenderToc
		{
			get { return Parent as RenderToc; }
		}

		public override bool HasText
		{
			// An item with no content still has text when the TOC shows page numbers.
			get { return HasContent || (RenderToc != null && RenderToc.ShowPageNumbers); }
		}

		public override int TextLength
		{
			get
			{
				// Three extra characters are counted on top of the item's own text.
				return base.TextLength + "???".Length;
			}
		}

		/// <summary>
		/// The level is derived from the indent stored in style property 0 and the TOC's
		/// LevelSpacing, both converted to inches. Example: a 20 mm indent with 10 mm spacing gives
		/// 20/10 = 2, plus 1, so level 3. An indent smaller than one spacing, or none at all, is
		/// level 1.
		/// </summary>
		public int Level
		{
			get
			{
				LengthAbs indent = (LengthAbs)Style.GetPropValue(0, null);
				if (indent == null)
					return 1;
				// Assumes the item has a RenderToc parent and an absolute LevelSpacing, which the
				// LevelSpacing setter guarantees.
				LengthAbs levelSpacing = RenderToc.LevelSpacing.AsUnit as LengthAbs;
				double levelSpacingInch = Utils.ConvertUnits(levelSpacing.Value, levelSpacing.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);
				double indentInch = Utils.ConvertUnits(indent.Value, indent.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);
				if (indentInch < levelSpacingInch)
					return 1;
				return (int)Math.Round(indentInch / levelSpacingInch) + 1;
			}
			set
			{
				// Level 1 clears the indent rather than storing zero, so the getter's null check
				// returns 1.
				if (value == 1)
				{
					Style.SetPropValue(0, null);
					return;
				}
				
				LengthAbs levelSpacing = RenderToc.LevelSpacing.AsUnit as LengthAbs;
				// Stores (level - 1) times the spacing, in the spacing's own units, the inverse of
				// the getter.
				Style.SetPropValue(0, new LengthAbs(levelSpacing.Value * (value - 1), levelSpacing.Units));
			}
		}
	}

	/// <summary>
	/// Table of content for C1PrintDocument.
	/// </summary>
	/// <remarks>
	/// RenderToc can contains only RenderTocItem.
	/// </remarks>
    [DoNotObfuscateType]
    internal class RenderToc : RenderArea
	{
        #region Native Serialization

        #region Fields

		internal const int c_flgShowPageNumbers = 0x0010;
		internal const int c_flgPageNumbersAtRight = 0x0020;
		internal const int c_flgLinksOnPageNumbersOnly = 0x0040;
        /// <summary>
        /// Flag bits used here are 0x10 to 0x40; this value appears to bound this class's flag
        /// range.
        /// </summary>
        internal const int c_flgRenderTocMax = 128;
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Unit c_DefLevelSpacing = new Unit(10, UnitTypeEnum.Mm);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public const char c_DefFillChar = '.';

        [XmlAttribute("LevelSpacing")]
		private Unit _levelSpacing;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 2001;

        private const int c_pidFillChar = 2001;
        private const int c_pidLevelSpacing = 2002;

        #endregion

        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);

			writer.WriteCharProp(c_pidFillChar, _fillChar, c_DefFillChar);
			// LevelSpacing is written only when it differs from the 10 mm default.
			writer.WriteStructProp(c_pidLevelSpacing, _levelSpacing, c_DefLevelSpacing);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
				case c_pidFillChar:
					_fillChar = reader.ReadChar();
					break;
				case c_pidLevelSpacing:
					reader.ReadStruct<Unit>(ref _levelSpacing);
					break;
				default:
					// Ids not handled here are passed to the base so inherited properties still
					// load.
					base.NS_DeserializeProp(reader); break;
            }
        }

        #endregion

		public RenderToc() : this(null) { }

		[DefaultValue(c_DefFillChar)]
		[XmlAttribute("FillChar")]
		private char _fillChar = c_DefFillChar;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderToc(C1PrintDocument document) : base(document) { }

		[DoNotObfuscate]
		protected bool ShouldSerializeLevelSpacing()
		{
			return !_levelSpacing.Equals(c_DefLevelSpacing);
		}

        #region Overridable stuff

        protected override RenderObject CreateSame()
		{
			return new RenderToc(Document);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InitRenderObject()
		{
			base.InitRenderObject();

			// The spacing default is set here instead of at the field, so it is in place whenever
			// InitRenderObject runs.
			_levelSpacing = c_DefLevelSpacing;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override int GetDefaultFlags()
		{
			// Page numbers are shown and right-aligned by default; bit 1 comes from this class,
			// not the named constants.
			return base.GetDefaultFlags() | c_flgShowPageNumbers | c_flgPageNumbersAtRight | 1;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
		{
			// toc is split by default
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void OnChildAdd(RenderObject child)
		{
			base.OnChildAdd (child);
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom (source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			RenderToc src = source as RenderToc;
			if (src != null)
			{
				_fillChar = src._fillChar;
				_levelSpacing = src._levelSpacing;
			}
		}
		#endregion

		/// <summary>
		/// Add item to the TOC with the specified text and hyperlink.
		/// </summary>
		public RenderTocItem AddItem(string text, C1Hyperlink hyperlink)
		{
			return AddItem(text, hyperlink, 1);
		}

		/// <summary>
		/// Add item to the TOC with the specified text, hyperlink and level.
		/// </summary>
		public RenderTocItem AddItem(string text, C1Hyperlink hyperlink, int level)
		{
			// The item is attached to the TOC before its text, link and indent are set.
			RenderTocItem item = new RenderTocItem(this);
			item.Content.AddText(text);
			item.Hyperlink = hyperlink;
			// Level 1 or lower leaves the indent unset, so the item reads back as level 1.
			if (level > 1)
			{
				item.Style.SetPropValue(0, new LengthAbs(_levelSpacing.Value * (level - 1), _levelSpacing.Units));
			}
			return item;
		}

		/// <summary>
		/// Add item to the TOC with the specified text and hyperlink (go to the page).
		/// </summary>
		public RenderTocItem AddItem(string text, int pageNo)
		{
			return AddItem(text, new C1Hyperlink(new C1LinkTargetPage(pageNo)));
		}

		/// <summary>
		/// Add item to the TOC with the specified text, hyperlink (go to the page) and level.
		/// </summary>
		public RenderTocItem AddItem(string text, int pageNo, int level)
		{
			return AddItem(text, new C1Hyperlink(new C1LinkTargetPage(pageNo)), level);
		}

		/// <summary>
		/// Add item to the TOC with the specified text and hyperlink (go to the RenderObject).
		/// </summary>
		public RenderTocItem AddItem(string text, RenderObject target)
		{
			return AddItem(text, target, 1);
		}

		/// <summary>
		/// Add item to the TOC with the specified text, hyperlink (go to the RenderObject) and level.
		/// </summary>
		public RenderTocItem AddItem(string text, RenderObject target, int level)
		{
			return AddItem(text, new C1Hyperlink(new C1LinkTargetDocumentLocation(target)), level);
		}

		/// <summary>
		/// Add item to the TOC with the specified text and hyperlink (go to the ParagraphObject).
		/// </summary>
		public RenderTocItem AddItem(string text, ParagraphObject target)
		{
			return AddItem(text, target, 1);
		}

		/// <summary>
		/// Add item to the TOC with the specified text, hyperlink (go to the ParagraphObject) and level.
		/// </summary>
		public RenderTocItem AddItem(string text, ParagraphObject target, int level)
		{
			return AddItem(text, new C1Hyperlink(new C1LinkTargetDocumentLocation(target)), level);
		}

		public bool ShowPageNumbers
		{
			set { SetFlag(c_flgShowPageNumbers, value); }
			get { return GetFlag(c_flgShowPageNumbers); }
		}
		public bool PageNumbersAtRight
		{
			set { SetFlag(c_flgPageNumbersAtRight, value); }
			get { return GetFlag(c_flgPageNumbersAtRight); }
		}

		public bool LinksOnPageNumbersOnly
		{
			set { SetFlag(c_flgLinksOnPageNumbersOnly, value); }
			get { return GetFlag(c_flgLinksOnPageNumbersOnly); }
		}

		/// <summary>
		/// Fill char that used to fill "lines" between HeaderText and PageNumber.
		/// </summary>
		public char FillChar
		{
			get { return _fillChar; }
			set { _fillChar = value; }
		}

		public Unit LevelSpacing
		{
			get { return _levelSpacing; }
			set
			{
				// Only absolute units are accepted because Level converts the spacing to inches.
				if (!value.IsAbs)
					throw new Exception(string.Format("Only absolute units can be specified as LevelSpacing, [{0}] can't be used.", value.ToString()));
				_levelSpacing = value;
			}
		}
	}
}
