using C1.FenleVelClient.Scripting;
using C1.FenleVelClient.Serialization;
using SmartAssembly.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
    /// <summary>
    /// The common items for <see cref="TableRow"/> and <see cref="TableCol"/>
    /// </summary>
    [C1ClassSerialization(true)]
    [DoNotObfuscateType]
    internal abstract class TableVector : IComparable, IStyleOwner, IDocumentLocation, IC1NativeSerializable
    {
        /// <summary>
        /// The bits of _flags. The visible bit is stored inverted, set meaning hidden, so the
        /// default of 0 means visible. c_flgMax is the next free bit, and TableCol uses it.
        /// </summary>
        internal const int c_flgCanSplit = 0x1;
        internal const int c_flgVisible = 0x2;
        internal const int c_flgMax = 4;

        /// <summary>
        /// These defaults must match the values passed to the writer in NS_Serialize and the
        /// DefaultValue attributes, or values equal to the default will be saved or skipped
        /// inconsistently.
        /// </summary>
        internal const PageBreakBehaviorEnum c_DefPageBreakBehavior = PageBreakBehaviorEnum.Default;
        internal const TableSizingModeEnum c_DefSizingMode = TableSizingModeEnum.Default;
        internal const SplitBehaviorEnum c_DefSplitBehavior = SplitBehaviorEnum.Never;
        internal const int c_DefFlags = 0;

        /// <summary>
        /// The back reference to the owning collection is not saved as data. NS_Deserialize
        /// restores it from the serializer's parent object.
        /// </summary>
        [C1ParentReference()]
        TableVectorCollection _owner;

        /// <summary>
        /// The ordinal is the row or column index inside the table. It is the key for cell lookup,
        /// sorting and group style lookup.
        /// </summary>
        [XmlAttribute("Number")]
        int _ordinal;
        int _flags;

        [C1ReferenceDest()]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        [XmlElement("Style")]
        Style _style;

        [C1ReferenceDest()]
        [XmlElement("SellaRex")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        Style _sellaRex;

        /// <summary>
        /// Auto is the unset size. ShouldSerializeSize and NS_Serialize both treat Auto as the
        /// default that is not written.
        /// </summary>
        [XmlAttribute("Size")]
        Unit _size = Unit.Auto;

        /// <summary>
        /// Response for the object where to break the page or row or column.
        /// </summary>
        [DefaultValue(c_DefPageBreakBehavior)]
        [XmlAttribute("PageBreakBehavior")]
        PageBreakBehaviorEnum _pageBreakBehavior;

        /// <summary>
        /// Response how to determine row/col size (specified, default, auto)
        /// </summary>
        [XmlAttribute("SizingMode")]
        [DefaultValue(c_DefSizingMode)]
        TableSizingModeEnum _sizingMode;

        /// <summary>
        /// Response how to behave if the table is split.
        /// </summary>
        [XmlAttribute("SplitBehavior")]
        [DefaultValue(c_DefSplitBehavior)]
        SplitBehaviorEnum _splitBehavior;

        #region Native serialization

        /// <summary>
        /// The starting pidAdd of the <see cref="TableVector"/>
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal const int c_pidFirst = 1;
        /// <summary>
        /// Base ids run from 1 to 8. TableRow and TableCol start at 1001 so their own ids never
        /// collide with these. Saved streams depend on these numbers staying fixed.
        /// </summary>
        const int c_pidOrdinal = c_pidFirst;
        const int c_pidFlags = c_pidFirst + 1;
        const int c_pidSize = c_pidFirst + 2;
        const int c_pidStyle = c_pidFirst + 3;
        const int c_pidSellaRex = c_pidFirst + 4;
        const int c_pidPageBreakBehavior = c_pidFirst + 5;
        const int c_pidSizingMode = c_pidFirst + 6;
        const int c_pidSplitBehavior = c_pidFirst + 7;

        /// <summary>
        /// Every value is written with its default, so the writer can tell when it is unchanged.
        /// Styles are written only when they exist and are not empty, so a style never touched is
        /// not created just to be saved.
        /// </summary>
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            writer.WriteIntProp(c_pidOrdinal, _ordinal, 0);
            writer.WriteIntProp(c_pidFlags, _flags, 0);
            writer.WriteStructProp(c_pidSize, _size, Unit.Auto);
            writer.WriteStylePropIfNotEmpty(c_pidStyle, _style);
            writer.WriteStylePropIfNotEmpty(c_pidSellaRex, _sellaRex);
            writer.WriteEnumProp(c_pidPageBreakBehavior, (long)_pageBreakBehavior, (long)PageBreakBehaviorEnum.Default);
            writer.WriteEnumProp(c_pidSizingMode, (long)_sizingMode, (long)TableSizingModeEnum.Default);
            writer.WriteEnumProp(c_pidSplitBehavior, (long)_splitBehavior, (long)SplitBehaviorEnum.Never);
        }

        /// <summary>
        /// The owner must be set before the properties are read, because later lookups such as
        /// Table and the ambient style go through it.
        /// </summary>
        internal virtual void NS_Deserialize(C1ReaderBase reader)
        {
            _owner = (TableVectorCollection)reader.Serializer.ParentObject;
            while (reader.ReadProp())
                NS_DeserializeProp(reader);
        }

        /// <summary>
        /// Unknown ids are skipped silently, so a stream written with more properties still loads.
        /// Styles are read into the existing instance when one is present.
        /// </summary>
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidOrdinal: _ordinal = reader.ReadInt(); return;
                case c_pidFlags: _flags = reader.ReadInt(); return;
                case c_pidSize: reader.ReadStruct(ref _size); return;
                case c_pidStyle: _style = reader.ReadStyle(_style); return;
                case c_pidSellaRex: _sellaRex = reader.ReadStyle(_sellaRex); return;
                case c_pidPageBreakBehavior: _pageBreakBehavior = (PageBreakBehaviorEnum)reader.ReadEnum(); return;
                case c_pidSizingMode: _sizingMode = (TableSizingModeEnum)reader.ReadEnum(); return;
                case c_pidSplitBehavior: _splitBehavior = (SplitBehaviorEnum)reader.ReadEnum(); return;
                default: return;
            }
        }

        #endregion Native serialization

        internal TableVector() { }

        /// <summary>
        /// Owner and ordinal must be supplied together. Table, GetCell and the ambient style all
        /// fail without an owner.
        /// </summary>
        internal TableVector(TableVectorCollection owner, int ordinal)
        {
            _owner = owner;
            _ordinal = ordinal;
        }

        #region XML serialization

        /// <summary>
        /// This function is called from serializer to see if the Size should be serialized.
        /// </summary>
        /// <returns>True if the XML attribute of Size should be serialized</returns>
        [DoNotObfuscate]
        protected bool ShouldSerializeSize()
        {
            // Only a size that is not Auto is written as an XML attribute.
            return !_size.IsAuto;
        }

        /// <summary>
        /// This function is called from serializer to see if the Style should be serialized.
        /// </summary>
        /// <returns>True if the XML attribute of Style should be serialized</returns>
        [DoNotObfuscate]
        protected bool ShouldSerializeStyle()
        {
            // Checks the field, not the Style property, so that asking whether to save does not
            // create an empty inline style.
            return _style != null && _style.ShouldSerialize();
        }

        /// <summary>
        /// This function is called from serializer to see if the SellaRex should be serialized.
        /// </summary>
        /// <returns>True if the XML attribute of SellaRex should be serialized</returns>
        [DoNotObfuscate]
        protected bool ShouldSerializeSellaRex()
        {
            // Uses the field for the same reason as ShouldSerializeStyle: the SellaRex getter
            // would create a style just to test it.
            return _sellaRex != null && _sellaRex.ShouldSerialize();
        }

        /// <summary>
        /// XML form of the flag bits. Because c_DefFlags is 0, the split test runs only when the
        /// legacy CanSplit bit is set, and then maps it to SplitIfNeeded. A clear bit leaves
        /// SplitBehavior as it is.
        /// </summary>
        [DefaultValue(c_DefFlags)]
        [XmlAttribute("Flags")]
        private int SerializeFlags
        {
            get
            {
                return _flags;
            }
            set
            {
                if ((value & c_flgCanSplit) != (c_DefFlags & c_flgCanSplit))
                {
                    if ((value & c_flgCanSplit) == 0)
                        _splitBehavior = SplitBehaviorEnum.Never;
                    else
                        _splitBehavior = SplitBehaviorEnum.SplitIfNeeded;
                }

                // The raw bits are kept, including the CanSplit bit, which nothing else in this
                // class reads.
                _flags = value | c_DefFlags;
            }
        }

        #endregion XML serialization

        internal bool GetFlag(int flagMask)
        {
            return Utils.GetFlag(_flags, flagMask);
        }

        internal void SetFlag(int flagMask, bool value)
        {
            Utils.SetFlag(ref _flags, flagMask, value);
        }

        /// <summary>
        /// Reads the fields so that fonts are collected without creating empty styles.
        /// </summary>
        internal void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
            if (_style != null)
                fonts.AddStyle(_style);
            if (_sellaRex != null)
                fonts.AddStyle(_sellaRex);
        }

        #region internals

        /// <summary>
        /// The argument is the index along the other axis: a column index for a row, a row index
        /// for a column.
        /// </summary>
        internal abstract TableCell GetCell(int rowColOrdinal);

        internal TableVectorCollection OwnerInt
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        /// <summary>
        /// Setting the ordinal does not move the item inside the owner collection. The caller must
        /// keep the two in step.
        /// </summary>
        internal int OrdinalInt
        {
            get
            {
                return _ordinal;
            }
            set
            {
                _ordinal = value;
            }
        }

        /// <summary>
        /// Tests for a style without creating one, unlike the Style getter.
        /// </summary>
        internal bool HasStyle
        {
            get
            {
                return _style != null;
            }
        }

        internal bool HasSellaRex
        {
            get
            {
                return _sellaRex != null;
            }
        }

        #endregion internals

        /// <summary>
        /// Copies the values of another <see cref="TableVector"/> instance.
        /// </summary>
        /// <param name="source">The source object.</param>
        public virtual void AssignFrom(TableVector source)
        {
            // Owner and ordinal are not copied, so the item stays where it is and only takes on
            // the source's settings.
            _flags = source._flags;
            _pageBreakBehavior = source._pageBreakBehavior;
            _size = source._size;
            _sizingMode = source._sizingMode;
            _splitBehavior = source._splitBehavior;

            // A style on the source is copied into this item's own style, which is created on
            // demand. If the source has no style, this item's style is dropped rather than kept.
            if (source._style != null)
                Style.AssignNonInheritedFrom(source.Style);
            else
                _style = null;

            // Cell style follows the same rule: copy when the source has one, otherwise drop this
            // one.
            if (source._sellaRex != null)
                SellaRex.AssignNonInheritedFrom(source.SellaRex);
            else
                _sellaRex = null;
        }

        #region object model

        /// <summary>
        /// Gets the owning collection.
        /// </summary>
        public TableVectorCollection Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Gets the parent <see cref="RenderTable"/>.
        /// </summary>
        public RenderTable Table { get { return _owner.Owner; } }

        /// <summary>
        /// Gets the ordinal in strings of the table.
        /// </summary>
        public int Ordinal { get { return _ordinal; } }

        /// <summary>
        /// Obsolete. Gets the ordinal in strings of the table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use Ordinal instead.")]
        public int Number { get { return _ordinal; } }

        /// <summary>
        /// Gets or sets the width of table's column or height of table's row.
        /// </summary>
        public Unit Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }

        /// <summary>
        /// Specifies how the <see cref="RenderObject"/> influences the location of real drawing elements.
        /// </summary>
        public PageBreakBehaviorEnum PageBreakBehavior
        {
            get
            {
                return _pageBreakBehavior;
            }
            set
            {
                _pageBreakBehavior = value;
            }
        }

        /// <summary>
        /// Specifies how table cells can be splitted by page (column).
        /// </summary>
        public SplitBehaviorEnum SplitBehavior
        {
            get
            {
                return _splitBehavior;
            }
            set
            {
                _splitBehavior = value;
            }
        }

        /// <summary>
        /// Specifies the column not to paginate inside.
        /// </summary>
        [Obsolete("Use SplitBehavior instead")]
        public bool CanSplit
        {
            get
            {
                // Three split modes read as true and only Never reads as false. Writing true
                // always stores SplitIfLarge, so reading then writing true turns SplitIfNeeded or
                // SplitNewPage into SplitIfLarge.
                return _splitBehavior == SplitBehaviorEnum.SplitIfLarge || _splitBehavior == SplitBehaviorEnum.SplitIfNeeded || _splitBehavior == SplitBehaviorEnum.SplitNewPage;
            }
            set
            {
                _splitBehavior = value ? SplitBehaviorEnum.SplitIfLarge : SplitBehaviorEnum.Never;
            }
        }

        /// <summary>
        /// Gets or sets whether column or row is visible.
        /// </summary>
        public bool Visible
        {
            // The flag bit means hidden. Getter and setter both invert it, so a freshly built item
            // with zero flags is visible.
            get
            {
                return !GetFlag(c_flgVisible);
            }
            set
            {
                SetFlag(c_flgVisible, !value);
            }
        }

        /// <summary>
        /// Gets the style of this table item.
        /// </summary>
        public Style Style
        {
            get
            {
                // Reading this property creates an empty inline style on first access. Use
                // HasStyle when only a test is needed.
                if (_style == null)
                    _style = Style.CreateInlineStyle(this);

                return _style;
            }
        }

        /// <summary>
        /// Gets the style for cells of this table item.
        /// </summary>
        public Style SellaRex
        {
            get
            {
                // Created on first read, just like Style. HasSellaRex tests without creating it.
                if (_sellaRex == null)
                    _sellaRex = Style.CreateInlineStyle(this);

                return _sellaRex;
            }
        }

        /// <summary>
        /// Column or row width or height response with which rules the width or height
        /// of columns or rows should be calculated.
        /// </summary>
        public TableSizingModeEnum SizingMode
        {
            get { return _sizingMode; }
            set { _sizingMode = value; }
        }

        /// <summary>
        /// Accepts another TableVector or a boxed int ordinal. Ordinal 3 compared with 5 gives -2.
        /// Any other type throws InvalidCastException, and null throws NullReferenceException from
        /// the unboxing.
        /// </summary>
        int IComparable.CompareTo(object obj)
        {
            TableVector tv = obj as TableVector;
            if (tv != null)
                return _ordinal - tv._ordinal;
            else
                return _ordinal - (int)obj;
        }

        object IStyleOwner.GetProp(int propKey, IScriptContext context)
        {
            return null;
        }

        /// <summary>
        /// Ambient values come from the owner's groups for this ordinal. This needs an owner.
        /// </summary>
        object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
        {
            return _owner.Groups.GetPropValueNoDefTable(_ordinal, propKey, context);
        }

        object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
        {
            return null;
        }

        bool IStyleOwner.HasStyle { get { return HasStyle; } }
        Style IStyleOwner.Style { get { return this.Style; } }
        /// <summary>
        /// The table is the ambient parent, so values not set on the row or column are inherited
        /// from the table.
        /// </summary>
        IStyleOwner IStyleOwner.AmbientParent { get { return Table; } }
        Dictionary IStyleOwner.Dictionary { get { return ((IStyleOwner)this.Table).Dictionary; } }

        /// <summary>
        /// Both directions go through the virtual NS_ methods, so subclass ids such as Stretch are
        /// included.
        /// </summary>
        void IC1NativeSerializable.Serialize(C1WriterBase writer)
        {
            NS_Serialize(writer);
        }
        void IC1NativeSerializable.Deserialize(C1ReaderBase reader)
        {
            NS_Deserialize(reader);
        }

        #endregion object model
    }

    /// <summary>
    /// Represents the row of columns of <see cref="RenderTable"/>.
    /// </summary>
    [DoNotObfuscateType]
    internal class TableRow : TableVector
    {
        internal const StretchRowEnum c_DefStretch = StretchRowEnum.Default;

        [DefaultValue(c_DefStretch), XmlAttribute("Stretch")]
        StretchRowEnum _stretch;

        #region Native serialization

        /// <summary>
        /// The native serialization of rows starts here
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        /// <summary>
        /// Both TableRow and TableCol use id 1001. That is fine because each class reads only its
        /// own stream, but the id must not clash with base ids 1 to 8.
        /// </summary>
        const int c_pidStretch = c_pidFirst + 0;

        /// <summary>
        /// Base properties are written first, then Stretch. Ids the row does not own go back to the
        /// base in NS_DeserializeProp.
        /// </summary>
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteEnumProp(c_pidStretch, (long)_stretch, (long)c_DefStretch);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidStretch: _stretch = (StretchRowEnum)reader.ReadEnum(); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }
        #endregion Native serialization

        internal TableRow()
        {
        }

        internal TableRow(TableVectorCollection owner, int ordinal)
            : base(owner, ordinal)
        {
        }

        /// <summary>
        /// Copies the values of another <see cref="TableVector"/> instance.
        /// </summary>
        /// <param name="source">The source object.</param>
        public override void AssignFrom(TableVector source)
        {
            // The base settings copy from any TableVector. Stretch is copied only when the source
            // is also a row, because a column's Stretch is a different enum.
            base.AssignFrom(source);
            TableRow tSrc = source as TableRow;
            if (tSrc != null)
            {
                _stretch = tSrc._stretch;
            }
        }

        internal override TableCell GetCell(int rowColOrdinal)
        {
            // Row index first, column second. TableCol.GetCell swaps the two.
            return Table.Cells[Ordinal, rowColOrdinal];
        }

        #region object model

        /// <summary>
        /// Gets the <see cref="TableRowCollection"/> that contains the <see cref="TableRow"/>.
        /// </summary>
        public new TableRowCollection Owner
        {
            get
            {
                return (TableRowCollection)base.Owner;
            }
        }

        /// <summary>
        /// Gets or sets the height of row.
        /// </summary>
        public Unit Height
        {
            get
            {
                // Height is the row's name for Size. Both read and write the same field.
                return Size;
            }
            set
            {
                Size = value;
            }
        }

        /// <summary>
        /// Gets or sets the response for stretching row if it contains a cell
        /// which is longer then width of the printed page.
        /// </summary>
        public StretchRowEnum Stretch
        {
            get
            {
                return _stretch;
            }
            set
            {
                _stretch = value;
            }
        }

        /// <summary>
        /// Gets the cell of row.
        /// </summary>
        /// <param name="col">The ordinal of column.</param>
        public TableCell this[int col]
        {
            get
            {
                // Goes through the owner chain. It needs an owner and throws if the row is
                // detached.
                return Owner.Owner.Cells[Ordinal, col];
            }
        }
        #endregion object model
    }

    /// <summary>
    /// Represents the column of <see cref="RenderTable"/>.
    /// </summary>
    [DoNotObfuscateType]
    internal class TableCol : TableVector
    {
        /// <summary>
        /// Uses the first free bit, 0x4, which is c_flgMax in TableVector. Any new bit in the base
        /// must avoid it.
        /// </summary>
        internal const int c_flgMaxTableCol = 0x4;
        internal const StretchColumnEnum c_DefStretch = StretchColumnEnum.Default;

        [XmlAttribute("Stretch"), DefaultValue(c_DefStretch)]
        StretchColumnEnum _stretch;

        #region Native serialization

        /// <summary>
        /// The native serialization of columns starts here
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal new const int c_pidFirst = 1001;
        const int c_pidStretch = c_pidFirst + 0;

        /// <summary>
        /// Same layout as TableRow: base properties, then Stretch under id 1001.
        /// </summary>
        internal override void NS_Serialize(C1WriterBase writer)
        {
            base.NS_Serialize(writer);
            writer.WriteEnumProp(c_pidStretch, (long)_stretch, (long)c_DefStretch);
        }

        internal override void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case c_pidStretch: _stretch = (StretchColumnEnum)reader.ReadEnum(); break;
                default: base.NS_DeserializeProp(reader); break;
            }
        }
        #endregion Native serialization

        internal TableCol()
        {
        }

        internal TableCol(TableVectorCollection owner, int ordinal)
            : base(owner, ordinal)
        {
        }

        /// <summary>
        /// Copies the values of another <see cref="TableVector"/> instance.
        /// </summary>
        /// <param name="source">The source object.</param>
        public override void AssignFrom(TableVector source)
        {
            // Stretch is copied only from another column. A row source gives the base settings
            // only.
            base.AssignFrom(source);
            TableCol tSrc = source as TableCol;
            if (tSrc != null)
            {
                _stretch = tSrc._stretch;
            }
        }

        internal override TableCell GetCell(int rowColOrdinal)
        {
            // Column index second, row index first: the opposite of TableRow.GetCell.
            return Table.Cells[rowColOrdinal, Ordinal];
        }

        #region object model
        /// <summary>
        /// Gets the the object that represents left-to-right collection of columns of the table.
        /// </summary>
        public new TableColCollection Owner
        {
            get
            {
                return (TableColCollection)base.Owner;
            }
        }

        /// <summary>
        /// Gets or sets the width of column.
        /// </summary>
        public Unit Width
        {
            get
            {
                // Width is the column's name for Size. Both read and write the same field.
                return Size;
            }
            set
            {
                Size = value;
            }
        }

        /// <summary>
        /// Gets or sets the response for stretching column if it contains the cell
        /// which is longer then the width of the printed page.
        /// </summary>
        public StretchColumnEnum Stretch
        {
            get
            {
                return _stretch;
            }
            set
            {
                _stretch = value;
            }
        }

        /// <summary>
        /// Gets the cell of column.
        /// </summary>
        /// <param name="row">The ordinal of row.</param>
        public TableCell this[int row]
        {
            get
            {
                // Needs an owner, the same as TableRow's indexer. The row argument is the first
                // cell index.
                return Owner.Owner.Cells[row, Ordinal];
            }
        }
        #endregion object model
    }
}
