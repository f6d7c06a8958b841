#region Using directives
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
using C1.FenleVel;
using C1.FenleVelClient.NativeSerialization;
using C1.FenleVelClient.Serialization;

#endregion

namespace C1.FenleVelClient
{
#region Class RenderToc

    /// <summary>
    /// The document object that represents a Table Of Contents.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class RenderToc : RenderArea
    {
        #region Public interface
        #region ** constructors

        /// <summary>
        /// Creates empty RenderToc.
        /// </summary>
        public RenderToc()
            : this((C1PrintDocument)null)
        {
        }

        /// <summary>
        /// Creates an empty RenderToc.
        /// </summary>
        /// <param name="document">The owner document of this object.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderToc(C1PrintDocument document)
            : base(document)
        {
        }
        #endregion

        #region ** properties

        /// <summary>
        /// Determines whether to show page numbers as part of the outline.
        /// </summary>
        public bool ShowPageNumbers
        {
            get 
            {
                // The flag values are defined in the Fields region; page numbers are on by default
                // through GetDefaultFlags.
                return GetFlag(c_flgShowPageNumbers);
            }
            set 
            {
                SetFlag(c_flgShowPageNumbers, value); 
            }
        }

        /// <summary>
        /// Determines whether to align page numbers on the right edge of the outline.
        /// </summary>
        public bool PageNumbersAtRight
        {
            get
            {
                // Also on by default through GetDefaultFlags.
                return GetFlag(c_flgPageNumbersAtRight);
            }
            set
            {
                SetFlag(c_flgPageNumbersAtRight, value);
            }
        }

        /// <summary>
        /// Determines whether to insert hyperlinks only on the page numbers.
        /// </summary>
        public bool LinksOnPageNumbersOnly
        {
            get 
            {
                // Not among the default flags, so by default the whole item is a link.
                return GetFlag(c_flgLinksOnPageNumbersOnly);
            }
            set 
            {
                SetFlag(c_flgLinksOnPageNumbersOnly, value); 
            }
        }

        /// <summary>
        /// Gets or sets the fill character
        /// </summary>
        public char FillChar
        {
            get 
            { 
                return _fillChar; 
            }
            set 
            {
                _fillChar = value;
            }
        }

        /// <summary>
        /// Gets or sets the TOC level spacing (absolute units only).
        /// </summary>
        public Unit LevelSpacing
        {
            get
            {
                return _levelSpacing;
            }
            set
            {
                // Only absolute units are accepted, because the spacing is multiplied by the level
                // to give a fixed left indent; a relative value throws and the old spacing is
                // kept.
                if (!value.IsAbs)
                    throw new Exception(string.Format("Only absolute units can be specified as LevelSpacing, [{0}] can't be used.", value.ToString()));
                _levelSpacing = value;
            }
        }

        /// <summary>
        /// The default level spacing value (10 mm).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Unit c_DefLevelSpacing = new Unit(10d, UnitTypeEnum.Mm);
        #endregion
        #endregion

        #region Serialization

        #region ** constants for native serialization
        /// <summary>
        /// The first value of PID range to used by interface IC1NativeSerializable.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 2001;

        /// <summary>
        /// Both identifiers follow from c_pidFirst and are part of the saved format; inserting a
        /// new one between them shifts the second and breaks reading existing documents.
        /// </summary>
        const int c_pidFillChar = c_pidFirst;
        const int c_pidLevelSpacing = c_pidFirst + 1;
        #endregion

        #region ** native serialization
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            // A '.' fill character is the default and is not written.
            writer.WriteCharProp(c_pidFillChar, _fillChar, c_DefFillChar);
            // The spacing is written only when it differs from the 10 mm default.
            writer.WriteStructProp<Unit>(c_pidLevelSpacing, _levelSpacing, c_DefLevelSpacing);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            int pid = reader.PropId;
            switch (pid)
            {
                case c_pidFillChar: _fillChar = reader.ReadChar(); break;
                // Only the fill character and spacing are handled here; every other identifier
                // goes to the base class.
                case c_pidLevelSpacing: reader.ReadStruct<Unit>(ref _levelSpacing); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }
        #endregion

        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        protected bool ShouldSerializeLevelSpacing()
        {
            // Compared by value, so a spacing equal to 10 mm is treated as default and skipped by
            // XML serialization, matching the native writer.
            return !_levelSpacing.Equals(c_DefLevelSpacing);
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Creates an empty object of the same type. Used internally by the AssignFrom methods.
        /// </summary>
        /// <returns>An empty object of the same type.</returns>
        protected override RenderObject CreateSame()
        {
            // The copy is created in the same document as this object.
            return new RenderToc(Document);
        }

        /// <summary>
        /// Inializes the RenderObject.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InitRenderObject()
        {
            base.InitRenderObject();
            // The spacing has no field initializer, so it gets its default here; base
            // initialisation runs first so that a base reset cannot overwrite it.
            _levelSpacing = c_DefLevelSpacing;
        }

        /// <summary>
        /// Gets the default values of flags. Called if the InitRenderObject method is called, or if the style of this object is Normal.
        /// </summary>
        /// <returns>The default values of flags.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override int GetDefaultFlags()
        {
            // Adds show page numbers, numbers at right and horizontal splitting to the base
            // defaults; links on page numbers only stays off.
            return base.GetDefaultFlags() | c_flgShowPageNumbers | c_flgPageNumbersAtRight | c_flgCanSplitHorz;
        }

        /// <summary>
        /// Gets the default value of vertical split behavior.
        /// </summary>
        /// <returns>The default value of vertical split behavior.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override SplitBehaviorEnum GetDefaultSplitVertBehavior()
        {
            // The table of contents may be split across pages vertically as needed.
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        /// <summary>
        /// Overrides the RenderObject.OnChildAdd method to add upgraded styles.
        /// </summary>
        /// <param name="child">A RenderObject that is being added.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void OnChildAdd(RenderObject child)
        {
            // Only forwards to the base; children are restricted to RenderTocItem by
            // RenderTocItem.OnParentAdd, not here.
            base.OnChildAdd(child);
        }

        /// <summary>
        /// Assigns this RenderToc to the specified object.
        /// </summary>
        /// <param name="source">Source object.</param>
        /// <param name="assignDataBinding">Specifies whether the data binding info should be assigned or not.</param>
        /// <param name="assignChildren">Specifies whether the children should be assigned or not.</param>
        /// <param name="assignAnchors">Specifies whether the anchors should be assigned or not.</param>
        /// <param name="assignHyperlink">Specifies whether the hyperlink info should be assigned or not.</param>
        /// <param name="assignName">Specifies whether the name info should be assigned or not.</param>
        /// <param name="assignStyle">Specifies whether the local style should be assigned or not.</param>
        public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            // Base state first, then the two fields of this class; flags such as ShowPageNumbers
            // are left to the base copy.
            base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

            // When the source is not a RenderToc, the fill character and spacing of this object
            // are kept.
            RenderToc src = source as RenderToc;
            if (src != null)
            {
                _fillChar = src._fillChar;
                _levelSpacing = src._levelSpacing;
            }
        }
        #endregion

        #region Added interface
        // Add item to TOC
        /// <summary>
        /// Adds an item to TOC.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="hyperlink">Hyperlink object for the specified item.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, C1Hyperlink hyperlink)
        {
            // Level 1 means no extra left indent.
            return AddItem(text, hyperlink, 1);
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="hyperlink">Hyperlink object for the specified item.</param>
        /// <param name="level">The level of the item. Increases the left indent.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, C1Hyperlink hyperlink, int level)
        {
            // The RenderTocItem constructor adds the item to this table's children, so the item is
            // already in place before its text and link are set.
            RenderTocItem item = new RenderTocItem(this);
            item.Content.AddText(text);
            item.Hyperlink = hyperlink;
            // Levels 1 and below get no indent; level n gets (n - 1) times the spacing, e.g. level
            // 3 with the 10 mm default gives a 20 mm left indent in the spacing's own units.
            if (level > 1)
                item.Style.SetPropValue(Style.c_propIdLeftIndent, new LengthAbs(_levelSpacing.Value * (level - 1), _levelSpacing.Units));
            return item;
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="pageNo">Page to go when user clicks the item.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, int pageNo)
        {
            // A page-number target; the level defaults to 1.
            return AddItem(text, new C1Hyperlink(new C1LinkTargetPage(pageNo)));
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="pageNo">Page to go when user clicks the item.</param>
        /// <param name="level">The level of the item. Increases the left indent.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, int pageNo, int level)
        {
            return AddItem(text, new C1Hyperlink(new C1LinkTargetPage(pageNo)), level);
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="target">RenderObject object that corresponds to the destination of a hyperlink.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, RenderObject target)
        {
            return AddItem(text, target, 1);
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="target">RenderObject object that corresponds to the destination of a hyperlink.</param>
        /// <param name="level">The level of the item. Increases the left indent.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, RenderObject target, int level)
        {
            // The link target is the given render object's location in the document.
            return AddItem(text, new C1Hyperlink(new C1LinkTargetDocumentLocation(target)), level);
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="target">ParagraphObject object that corresponds to the destination of a hyperlink.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, ParagraphObject target)
        {
            return AddItem(text, target, 1);
        }

        /// <summary>
        /// Adds an item to TOC with the specified level.
        /// </summary>
        /// <param name="text">The text of the item.</param>
        /// <param name="target">ParagraphObject object that corresponds to the destination of a hyperlink.</param>
        /// <param name="level">The level of the item. Increases the left indent.</param>
        /// <returns>Created RenderTocItem object.</returns>
        public RenderTocItem AddItem(string text, ParagraphObject target, int level)
        {
            // Same as the render-object overload, with a paragraph object as the target.
            return AddItem(text, new C1Hyperlink(new C1LinkTargetDocumentLocation(target)), level);
        }


        #endregion
        #region Fields

        /// <summary>
        /// Indicates that page numbers should be shown as part of the TOC outline.
        /// </summary>
        internal const int c_flgShowPageNumbers = 0x10;

        /// <summary>
        /// Indicates that page numbers should be aligned on the right edge of the TOC outline.
        /// </summary>
        internal const int c_flgPageNumbersAtRight = 0x20;

        /// <summary>
        /// Indicates that only the page number corresponding to a TOC item, and not the entire item, should be configured as a link.
        /// </summary>
        internal const int c_flgLinksOnPageNumbersOnly = 0x40;

        /// <summary>
        /// Next free bit after this class's flags.
        /// </summary>
        internal const int c_flgRenderTocMax = 0x80;

        /// <summary>
        /// The character to use as the fill character.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public const char c_DefFillChar = '.';

        [XmlAttribute("FillChar")]
        [DefaultValue(c_DefFillChar)]
        private char _fillChar = c_DefFillChar;

        /// <summary>
        /// No field initializer; InitRenderObject sets the 10 mm default.
        /// </summary>
        [XmlAttribute("LevelSpacing")]
        private Unit _levelSpacing;
        #endregion
    }
    #endregion
}
