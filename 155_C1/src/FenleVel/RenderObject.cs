// In no part: the newer engine's bases of every render object and of the fragments a render object lays out
// into, written from their derived classes (015, 017, 019, 519 and 155's RenderArea, RenderTable, RenderField,
// RenderBarCode, RenderSection, RenderRdlChart, RenderInputBase, the text and field fragments ...) and their
// callers: the members the derived classes override and call, with the behaviour of a plain object (no children,
// no content).
using System;
using System.Drawing;
using C1.FenleVel.DataBinding;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Scripting;

namespace C1.FenleVel
{
    /// <summary>The base of the objects a document's body holds: its owner document, its parent, its name, its
    /// size and its split rules, which each kind of object sets through the GetDefault... calls.</summary>
    public abstract partial class RenderObject : IStyleOwner, ICollectionOwner, IOwnedCollectionItem, IResolvedInfoOwner
    {
        private C1PrintDocument _document;
        private RenderObject _parent;
        private string _name;
        private int _flags;
        private Unit _width;
        private Unit _height;
        [System.Xml.Serialization.XmlAttribute("SplitHorzBehavior")]
        private SplitBehaviorEnum _splitHorzBehavior;
        [System.Xml.Serialization.XmlAttribute("SplitVertBehavior")]
        private SplitBehaviorEnum _splitVertBehavior;
        private Unit _x;
        private Unit _y;
        private int _zOrder;
        private Style _style;
        private RenderFragmentCollection _fragments;
        private FragmentResolvedInfo _resolvedInfo;
        private object _owner;
        private int _id = System.Threading.Interlocked.Increment(ref s_lastId);
        private static int s_lastId;
        private RenderObjectCollection _children;
        private RenderObjectList _copies;
        [System.Xml.Serialization.XmlAttribute("Visibility"), System.ComponentModel.DefaultValue(VisibilityEnum.Visible)]
        private VisibilityEnum _visibility = VisibilityEnum.Visible;
        [System.Xml.Serialization.XmlAttribute("Stacking"), System.ComponentModel.DefaultValue(StackingRulesEnum.BlockTopToBottom)]
        private StackingRulesEnum _stacking = StackingRulesEnum.BlockTopToBottom;
        private C1DataBinding _dataBinding;
        private TableCell _tableCell;
        private C1Hyperlink _hyperlink;
        private object _userData;
        private C1AnchorCollection _anchors;
        private RenderObject _original;
        private RenderObject _keepTogether;
        private BreakEnum _breakBefore;
        private BreakEnum _breakAfter;
        private LayoutChangeBase _layoutChangeBefore;
        private LayoutChangeBase _layoutChangeAfter;

        // property ids of the native form (C1WriterBase), below those of the derived classes (1000 and up)
        private const int FieldName = 1;
        private const int FieldFlags = 2;
        private const int FieldSplitHorz = 3;
        private const int FieldSplitVert = 4;

        protected RenderObject(C1PrintDocument document)
        {
            _document = document;
            _flags = GetDefaultFlags();
            _x = Unit.Auto;
            _y = Unit.Auto;
            _width = GetDefaultWidth();
            _height = GetDefaultHeight();
            _splitHorzBehavior = GetDefaultSplitHorzBehavior();
            _splitVertBehavior = GetDefaultSplitVertBehavior();
            InitRenderObject();
        }

        /// <summary>The document the object belongs to (its parent's when it was made without one).</summary>
        public C1PrintDocument Document
        {
            get { return _document ?? (_parent != null ? _parent.Document : null); }
        }

        /// <summary>The object that holds this one, or null at the top of the body.</summary>
        public RenderObject Parent
        {
            get { return _parent; }
        }

        /// <summary>The object's id, unique among the objects made in the process (script expressions and the
        /// fragments' lookup find objects by it).</summary>
        public int Id
        {
            get { return _id; }
            internal set { _id = value; }
        }

        /// <summary>The collection (or the document's header or footer slot) that holds the object.</summary>
        public object Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        // the collection that holds the object (set by the collection after its owner, the body or the parent
        // object, set Owner to itself)
        private object _collection;

        object IOwnedCollectionItem.Owner
        {
            get { return _collection; }
            set { _collection = value; }
        }

        /// <summary>The objects this one holds, laid out within it by its Stacking rule.</summary>
        [System.Xml.Serialization.XmlElement("Children")]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
        [C1.FenleVel.Serialization.C1CollectionSerialization(false, true)]
        public RenderObjectCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new RenderObjectCollection(this);
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>How the children are placed: in a column, in a row, or inline.</summary>
        public StackingRulesEnum Stacking
        {
            get { return _stacking; }
            set { _stacking = value; }
        }

        public VisibilityEnum Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        /// <summary>The object's data binding, made on first use: with a data source set, the layout repeats
        /// the object for each record.</summary>
        public C1DataBinding DataBinding
        {
            get
            {
                if (_dataBinding == null)
                    _dataBinding = new C1DataBinding();
                return _dataBinding;
            }
        }

        /// <summary>The copies the layout made of the object for its data records, or null when it made none.</summary>
        public RenderObjectList Copies
        {
            get { return _copies; }
            internal set { _copies = value; }
        }

        /// <summary>The object's hyperlink, or null.</summary>
        public C1Hyperlink Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        /// <summary>The object's named anchors, made on first use.</summary>
        public C1AnchorCollection Anchors
        {
            get
            {
                if (_anchors == null)
                    _anchors = new C1AnchorCollection(this);
                return _anchors;
            }
        }

        public bool HasAnchors
        {
            get { return _anchors != null && _anchors.Count > 0; }
        }

        /// <summary>Data of the program's own that the object carries.</summary>
        public object UserData
        {
            get { return _userData; }
            set { _userData = value; }
        }

        /// <summary>The object this one is a copy of (Clone, the data binding's copies), or null.</summary>
        public RenderObject Original
        {
            get { return _original; }
        }

        /// <summary>An object the layout keeps on the same page as this one, or null.</summary>
        public RenderObject KeepTogether
        {
            get { return _keepTogether; }
            set { _keepTogether = value; }
        }

        /// <summary>The break (page, column, line) the layout makes before the object.</summary>
        public BreakEnum BreakBefore
        {
            get { return _breakBefore; }
            set { _breakBefore = value; }
        }

        /// <summary>The break the layout makes after the object.</summary>
        public BreakEnum BreakAfter
        {
            get { return _breakAfter; }
            set { _breakAfter = value; }
        }

        /// <summary>The change of page layout (new page settings or columns) the layout makes before the object.</summary>
        public LayoutChangeBase LayoutChangeBefore
        {
            get { return _layoutChangeBefore; }
            set { _layoutChangeBefore = value; }
        }

        /// <summary>The change of page layout the layout makes after the object.</summary>
        public LayoutChangeBase LayoutChangeAfter
        {
            get { return _layoutChangeAfter; }
            set { _layoutChangeAfter = value; }
        }

        /// <summary>How many objects the object's subtree holds (the object itself not counted).</summary>
        internal int GetOwnedObjectCount()
        {
            int count = 0;
            if (HasChildren)
                foreach (RenderObject child in _children)
                    count += 1 + child.GetOwnedObjectCount();
            return count;
        }

        /// <summary>The object's main fragment: the first of those the layout made.</summary>
        internal RenderFragment MainFragment
        {
            get { return FirstFragment; }
        }

        // the C1d form (104's writer, the family's form): the document and the cell as references; the object
        // read takes the document it is read into, its cell is set by the cell's RenderObject reference
        [System.Xml.Serialization.XmlAttribute("Document")]
        [C1.FenleVel.Serialization.C1Reference]
        private C1PrintDocument SerializeDocument
        {
            get { return null; }
            set { }
        }

        // the members the binary form keeps (its flags and split rules) where they are not the defaults
        [System.Xml.Serialization.XmlAttribute("Flags")]
        private int SerializeFlags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        private bool ShouldSerializeFlags()
        {
            return _flags != GetDefaultFlags();
        }

        private bool ShouldSerializeSplitHorzBehavior()
        {
            return _splitHorzBehavior != GetDefaultSplitHorzBehavior();
        }

        private bool ShouldSerializeSplitVertBehavior()
        {
            return _splitVertBehavior != GetDefaultSplitVertBehavior();
        }

        [System.Xml.Serialization.XmlAttribute("TableCell")]
        [C1.FenleVel.Serialization.C1Reference]
        private TableCell SerializeTableCell
        {
            get { return _tableCell; }
            set { _tableCell = value; }
        }

        /// <summary>The table cell the object is the content of, or null.</summary>
        public TableCell TableCell
        {
            get { return _tableCell; }
        }

        /// <summary>The table cell the object is the content of, or null.</summary>
        internal TableCell TableCellInt
        {
            get { return _tableCell; }
            set { _tableCell = value; }
        }

        /// <summary>Gives a deserialized object its document.</summary>
        internal void NS_SetOwner(C1PrintDocument document)
        {
            _document = document;
        }

        /// <summary>The object's name, unique among its siblings where the document looks objects up.</summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [System.Xml.Serialization.XmlAttribute("Width")]
        public Unit Width
        {
            get { return _width; }
            set { _width = value; }
        }

        [System.Xml.Serialization.XmlAttribute("Height")]
        public Unit Height
        {
            get { return _height; }
            set { _height = value; }
        }

        /// <summary>The object's left, auto where the layout places it after its previous sibling.</summary>
        [System.Xml.Serialization.XmlAttribute("X")]
        public Unit X
        {
            get { return _x; }
            set { _x = value; }
        }

        /// <summary>The object's top, auto where the layout places it below its previous sibling.</summary>
        [System.Xml.Serialization.XmlAttribute("Y")]
        public Unit Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>The drawing order among siblings that overlap: a higher one is drawn over a lower one.</summary>
        public int ZOrder
        {
            get { return _zOrder; }
            set { _zOrder = value; }
        }

        // the C1d form (155's XML serializer) writes the children only where there are any
        private bool ShouldSerializeChildren()
        {
            return HasChildren;
        }

        // the C1d form: the object's own style (015's TableCell.ShouldSerializeStyle: when it holds a value)
        private bool ShouldSerializeStyle()
        {
            return _style != null && (!_style.IsEmpty() || _style.ChildCount > 0);
        }

        /// <summary>The object's own style, made on first use; its unset properties come from the parent.</summary>
        [System.Xml.Serialization.XmlElement("Style")]
        [C1.FenleVel.Serialization.C1ReferenceDest]
        [C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
        public Style Style
        {
            get
            {
                if (_style == null)
                    _style = Style.CreateInlineStyle(this);
                return _style;
            }
        }

        public bool HasStyle
        {
            get { return _style != null; }
        }

        /// <summary>The fragments the layout made of the object, one for each piece on a page.</summary>
        public RenderFragmentCollection Fragments
        {
            get
            {
                if (_fragments == null)
                    _fragments = new RenderFragmentCollection(this);
                return _fragments;
            }
        }

        public bool HasFragments
        {
            get { return _fragments != null && _fragments.Count > 0; }
        }

        /// <summary>The first of the object's fragments, or null before the layout.</summary>
        public RenderFragment FirstFragment
        {
            get { return HasFragments ? _fragments[0] : null; }
        }

        /// <summary>The resolved info, made (CreateResolvedInfo) when the layout first asks for it.</summary>
        internal FragmentResolvedInfo InternalResolvedInfo
        {
            get
            {
                if (_resolvedInfo == null)
                    _resolvedInfo = CreateResolvedInfo();
                return _resolvedInfo;
            }
        }

        /// <summary>What the layout resolved of the object's position and size, kept while it lays it out.</summary>
        internal FragmentResolvedInfo ResolvedInfo
        {
            get { return InternalResolvedInfo; }
            set { _resolvedInfo = value; }
        }

        public SplitBehaviorEnum SplitHorzBehavior
        {
            get { return _splitHorzBehavior; }
            set { SetSplitHorzBehavior(value); }
        }

        public SplitBehaviorEnum SplitVertBehavior
        {
            get { return _splitVertBehavior; }
            set { SetSplitVertBehavior(value); }
        }

        /// <summary>The object's bit flags (their first values from GetDefaultFlags).</summary>
        internal int Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        /// <summary>Called once at the end of the constructor: a derived class makes its parts here.</summary>
        protected virtual void InitRenderObject()
        {
        }

        protected virtual int GetDefaultFlags()
        {
            return 0;
        }

        protected virtual Unit GetDefaultWidth()
        {
            return Unit.Auto;
        }

        protected virtual Unit GetDefaultHeight()
        {
            return Unit.Auto;
        }

        protected virtual SplitBehaviorEnum GetDefaultSplitHorzBehavior()
        {
            return SplitBehaviorEnum.Never;
        }

        protected virtual SplitBehaviorEnum GetDefaultSplitVertBehavior()
        {
            return SplitBehaviorEnum.SplitIfNeeded;
        }

        protected virtual void SetSplitHorzBehavior(SplitBehaviorEnum value)
        {
            _splitHorzBehavior = value;
        }

        protected virtual void SetSplitVertBehavior(SplitBehaviorEnum value)
        {
            _splitVertBehavior = value;
        }

        /// <summary>The height the object takes once laid out; a plain object takes what it was given.</summary>
        internal virtual Unit GetActualHeight()
        {
            return _height;
        }

        /// <summary>A new empty object of this one's kind in the same document.</summary>
        protected virtual RenderObject CreateSame()
        {
            RenderObject result = (RenderObject)Activator.CreateInstance(GetType(), true);
            result._document = _document;
            return result;
        }

        /// <summary>A copy of this object made through CreateSame and AssignFrom.</summary>
        public RenderObject Clone()
        {
            RenderObject result = CreateSame();
            result.AssignFrom(this, true, GetAssignChildren(), true, true, true, true);
            result._original = _original ?? this;
            return result;
        }

        /// <summary>A copy of the object for one record of its data binding: made like Clone, with this object as
        /// its original, and kept in Copies.</summary>
        protected virtual RenderObject CreateDataBindingCopy(OutlineNode parentOutline)
        {
            RenderObject copy = CreateSame();
            copy.AssignFrom(this, false, GetAssignChildren(), true, true, true, true);
            copy._original = this;
            if (_copies == null)
                _copies = new RenderObjectList();
            _copies.Add(copy);
            return copy;
        }

        /// <summary>Resolves the data bindings of the object's subtree; a plain object is not repeated and stands
        /// for itself (the table and the report, which repeat their parts, override this).</summary>
        internal virtual RenderObject ResolveDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
        {
            ResolveChildrenDataBinding(this, parentOutline);
            return this;
        }

        /// <summary>Resolves the data bindings of the children in turn.</summary>
        protected virtual void ResolveChildrenDataBinding(RenderObject copiesParent, OutlineNode parentOutline)
        {
            if (!HasChildren)
                return;
            // a child's resolving may add its copies to this object's children: walk the children there were
            System.Collections.ArrayList children = new System.Collections.ArrayList(_children);
            foreach (RenderObject child in children)
                child.ResolveDataBinding(copiesParent, parentOutline);
        }

        /// <summary>Whether Clone copies the children too.</summary>
        protected virtual bool GetAssignChildren()
        {
            return true;
        }

        /// <summary>Takes the other object's properties; the flags choose which groups of them.</summary>
        public virtual void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (assignName)
                _name = source._name;
            _flags = source._flags;
            _x = source._x;
            _y = source._y;
            _zOrder = source._zOrder;
            _width = source._width;
            _height = source._height;
            _splitHorzBehavior = source._splitHorzBehavior;
            _splitVertBehavior = source._splitVertBehavior;
            _visibility = source._visibility;
            _stacking = source._stacking;
            _clip = source._clip;
            _fireProgressEvent = source._fireProgressEvent;
            if (assignHyperlink)
                _hyperlink = source._hyperlink;
            _userData = source._userData;
            if (assignAnchors && source.HasAnchors)
            {
                Anchors.Clear();
                foreach (C1Anchor anchor in source._anchors)
                    Anchors.Add((C1Anchor)anchor.Clone());
            }
            _breakBefore = source._breakBefore;
            _breakAfter = source._breakAfter;
            if (assignChildren && source.HasChildren)
            {
                Children.Clear();
                foreach (RenderObject child in source.Children)
                    Children.Add(child.Clone());
            }
        }

        /// <summary>Whether the layout makes a copy of the object for each data record even without a data
        /// binding of its own.</summary>
        internal virtual bool ForceCopyCreation
        {
            get { return false; }
        }

        public virtual DataBindingModeEnum DataBindingMode
        {
            get { return default(DataBindingModeEnum); }
        }

        /// <summary>The data binding a child takes from this object (a table gives its rows' and columns').</summary>
        protected virtual C1DataBinding GetDataBindingForChild(RenderObject child)
        {
            return null;
        }

        /// <summary>A value of an inherited style property that this object gives its child, or null when it
        /// gives none and the child looks further up.</summary>
        protected virtual object GetAmbientPropValueForChild(RenderObject roChild, int propKey)
        {
            return null;
        }

        /// <summary>A value of a not inherited style property that this object sets on its child.</summary>
        protected virtual object GetNonAmbientPropValueForChild(RenderObject roChild, int propKey)
        {
            return null;
        }

        protected internal virtual void OnChildAdd(RenderObject child)
        {
            if (child == null)
                throw new ArgumentNullException("child");
            if (child is RenderTocItem && !(this is RenderToc))
                throw new ArgumentException(string.Format(C1.FenleVel.Localization.Strings.RenderTocItem.Errors.InvalidParent, GetType().Name));
            child._parent = this;
        }

        protected internal virtual void OnChildRemove(RenderObject child)
        {
            if (child != null && child._parent == this)
                child._parent = null;
        }

        /// <summary>How many fragments the layout expects from the object, for its progress.</summary>
        protected internal virtual int GetApproximateCountOfFragmentsToProcess()
        {
            return 1;
        }

        /// <summary>Makes the object's fragment: the one CreateFragment gives, with its resolved info.</summary>
        internal virtual RenderFragment InternalBuildFragment()
        {
            RenderFragment result = CreateFragment();
            BuildMainFragmentProcessChildren(result);
            return result;
        }

        /// <summary>A new empty fragment of the object's kind; a kind that builds its fragments in
        /// InternalBuildFragment itself has none.</summary>
        internal virtual RenderFragment CreateFragment()
        {
            throw new NotSupportedException(string.Format("{0} builds its fragments itself.", GetType().Name));
        }

        /// <summary>Records <paramref name="mainFragment"/> as a fragment of the object, resolves the object's
        /// expressions that need no page (its calculated values: a text's tags, a field's content, which the
        /// fragments and the exporters read) and builds within it a fragment of each visible child.</summary>
        internal void BuildMainFragmentProcessChildren(RenderFragment mainFragment)
        {
            if (mainFragment == null)
                throw new ArgumentNullException("mainFragment");
            Fragments.Add(mainFragment);
            ResolveCalculatedValues();
            if (!HasChildren)
                return;
            foreach (RenderObject child in _children)
                BuildMainFragmenForChild(mainFragment, child);
        }

        internal virtual FragmentResolvedInfo CreateResolvedInfo()
        {
            return new FragmentResolvedInfo(null);
        }

        /// <summary>The data binding the object's expressions read fields from: its own where it has a data
        /// source, else its parent's (null where no object up the tree is bound).</summary>
        internal virtual C1DataBinding GetActiveDataBinding()
        {
            if (_dataBinding != null && _dataBinding.DataSource != null)
                return _dataBinding;
            return _parent != null ? _parent.GetActiveDataBinding() : null;
        }

        /// <summary>The page the object's script context sees; a plain object asks its parent.</summary>
        internal virtual C1Page IScriptContext_Page()
        {
            return _parent != null ? _parent.IScriptContext_Page() : null;
        }

        /// <summary>Adds the fonts the object draws with to the document's set; a plain object draws none.</summary>
        internal virtual void GetFonts(C1PrintDocument.UniqueFonts fonts)
        {
        }

        protected virtual void InternalResetLayoutDimensions(RefDim dimensions)
        {
        }

        protected virtual void InternalClearCalculatedValues(bool clearDataBindingDependent)
        {
        }

        protected virtual void InternalClearTemporaryInfo()
        {
        }

        protected virtual void InternalResolveCalculatedValues()
        {
        }

        protected virtual void InternalResolveStyles()
        {
        }

        protected virtual void InternalResolvingFinished()
        {
        }

        #region ICollectionOwner: the children collection tells its owner of each change
        void ICollectionOwner.OnClear(object sender)
        {
            if (sender == _children)
                foreach (RenderObject child in _children)
                    OnChildRemove(child);
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
            if (sender == _children)
                OnChildAdd((RenderObject)item);
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
            if (sender == _children)
                OnChildRemove((RenderObject)item);
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
            if (sender == _children)
            {
                OnChildRemove((RenderObject)oldValue);
                OnChildAdd((RenderObject)newValue);
            }
        }
        #endregion

        #region IStyleOwner: the style chain runs through the parents up to the document
        object IStyleOwner.GetProp(int propKey, IScriptContext context)
        {
            return null;
        }

        object IStyleOwner.GetAmbientPropValue(int propKey, IScriptContext context)
        {
            return _parent != null ? _parent.GetAmbientPropValueForChild(this, propKey) : null;
        }

        object IStyleOwner.GetNonAmbientPropValue(int propKey, IScriptContext context)
        {
            return _parent != null ? _parent.GetNonAmbientPropValueForChild(this, propKey) : null;
        }

        IStyleOwner IStyleOwner.AmbientParent
        {
            get { return _parent != null ? (IStyleOwner)_parent : Document; }
        }

        Dictionary IStyleOwner.Dictionary
        {
            get { return Document != null ? ((IStyleOwner)Document).Dictionary : null; }
        }

        EmbeddedFontCollection IStyleOwner.EmbeddedFonts
        {
            get { return Document != null ? ((IStyleOwner)Document).EmbeddedFonts : null; }
        }
        #endregion

        /// <summary>Writes the object's properties in the native form.</summary>
        internal virtual void NS_Serialize(C1WriterBase writer)
        {
            if (_name != null)
                writer.WriteStringProp(FieldName, _name);
            writer.WriteIntProp(FieldFlags, _flags, GetDefaultFlags());
            writer.WriteEnumProp(FieldSplitHorz, (long)_splitHorzBehavior, (long)GetDefaultSplitHorzBehavior());
            writer.WriteEnumProp(FieldSplitVert, (long)_splitVertBehavior, (long)GetDefaultSplitVertBehavior());
        }

        /// <summary>Reads the property the reader stands on (its PropId).</summary>
        internal virtual void NS_DeserializeProp(C1ReaderBase reader)
        {
            switch (reader.PropId)
            {
                case FieldName:
                    _name = reader.ReadString();
                    break;
                case FieldFlags:
                    _flags = reader.ReadInt();
                    break;
                case FieldSplitHorz:
                    _splitHorzBehavior = (SplitBehaviorEnum)reader.ReadInt();
                    break;
                case FieldSplitVert:
                    _splitVertBehavior = (SplitBehaviorEnum)reader.ReadInt();
                    break;
            }
        }
    }

    /// <summary>A piece of a render object laid out on a page: the object it came from, the part of the
    /// object's content it shows, and the drawing and splitting the layout calls.</summary>
    public abstract partial class RenderFragment : IRenderObjectLookup, IScriptContext
    {
        private RenderObject _renderObject;
        private RenderFragment _parent;
        private RenderFragmentCollection _children;
        private RectangleD _bounds;
        private OffsetsD _borderOffsets;
        private OffsetsD _contentOffsets;
        private PageAreaBase _pageArea;
        private int _pageIndex = -1;

        internal RenderFragment()
        {
        }

        internal RenderFragment(RenderObject ro)
        {
            _renderObject = ro;
        }

        /// <summary>The object this fragment shows.</summary>
        public RenderObject RenderObject
        {
            get { return _renderObject; }
        }

        /// <summary>The document of the fragment's object.</summary>
        public C1PrintDocument Document
        {
            get { return _renderObject != null ? _renderObject.Document : null; }
        }

        /// <summary>The document's comparer of lengths (its tolerance set by the document's unit).</summary>
        internal Utils.FC FC
        {
            get { return Document.FC; }
        }

        /// <summary>The page the fragment is on (null before it is placed).</summary>
        public C1Page Page
        {
            get
            {
                C1PrintDocument document = Document;
                int index = PageIndex;
                if (document == null || index < 0 || index >= document.Pages.Count)
                    return null;
                return document.Pages[index];
            }
        }

        /// <summary>The data binding the fragment's expressions read fields from (its object's).</summary>
        public C1DataBinding GetActiveDataBinding()
        {
            return _renderObject != null ? _renderObject.GetActiveDataBinding() : null;
        }

        C1Hyperlink IScriptContext.Hyperlink
        {
            get { return _renderObject != null ? _renderObject.Hyperlink : null; }
        }

        /// <summary>Where the fragment's hyperlink leads (the [HyperlinkPageNo] tags read it).</summary>
        C1LinkTarget IScriptContext.LinkTarget
        {
            get
            {
                C1Hyperlink hyperlink = _renderObject != null ? _renderObject.Hyperlink : null;
                return hyperlink != null ? hyperlink.LinkTarget : null;
            }
        }

        /// <summary>The fragment that holds this one, or null for a fragment placed on a page area.</summary>
        public RenderFragment Parent
        {
            get { return _parent; }
        }

        /// <summary>The fragments of the object's children laid out within this one.</summary>
        public RenderFragmentCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new RenderFragmentCollection(this);
                return _children;
            }
        }

        public bool HasChildren
        {
            get { return _children != null && _children.Count > 0; }
        }

        /// <summary>Adds a child fragment and makes this one its parent.</summary>
        internal void AddChild(RenderFragment child)
        {
            if (child == null)
                throw new ArgumentNullException("child");
            child._parent = this;
            Children.Add(child);
        }

        /// <summary>The fragment's place and size within its parent (or its page area), in the document's units.</summary>
        public RectangleD Bounds
        {
            get { return _bounds; }
            internal set { _bounds = value; }
        }

        /// <summary>The fragment's bounds on its page: its bounds moved by the places of its parents.</summary>
        public RectangleD BoundsOnPage
        {
            get
            {
                if (_parent == null)
                    return _bounds;
                RectangleD parent = _parent.BoundsOnPage;
                return new RectangleD(parent.X + _bounds.X, parent.Y + _bounds.Y, _bounds.Width, _bounds.Height);
            }
        }

        /// <summary>Where the fragment shows an anchor: a plain fragment shows its object's anchors at its own
        /// bounds on the page.</summary>
        public virtual void GetAnchorRect(C1Anchor anchor, ref RectangleD anchorRect, ref bool anchorVisible)
        {
            anchorVisible = _renderObject != null && _renderObject.HasAnchors && _renderObject.Anchors.Contains(anchor);
            if (anchorVisible)
                anchorRect = BoundsOnPage;
        }

        #region IRenderObjectLookup: the fragments' tree, searched by object name or id
        IRenderObjectLookup IRenderObjectLookup.ParentLink
        {
            get { return _parent; }
        }

        IRenderObjectLookup IRenderObjectLookup.ChildLink
        {
            get { return HasChildren ? _children[0] : null; }
        }

        IRenderObjectLookup IRenderObjectLookup.SiblingLink
        {
            get
            {
                if (_parent == null)
                    return null;
                int index = _parent._children.IndexOf(this);
                return index >= 0 && index + 1 < _parent._children.Count ? _parent._children[index + 1] : null;
            }
        }

        IRenderObjectLookup IRenderObjectLookup.FindByName(string text)
        {
            return Find(f => f._renderObject != null && string.Compare(f._renderObject.Name, text, StringComparison.OrdinalIgnoreCase) == 0);
        }

        IRenderObjectLookup IRenderObjectLookup.FindById(int id)
        {
            return Find(f => f._renderObject != null && f._renderObject.Id == id);
        }

        /// <summary>The first fragment of the subtree (this one first, then its children's in order) that
        /// matches.</summary>
        private RenderFragment Find(Predicate<RenderFragment> match)
        {
            if (match(this))
                return this;
            if (HasChildren)
                foreach (RenderFragment child in _children)
                {
                    RenderFragment found = child.Find(match);
                    if (found != null)
                        return found;
                }
            return null;
        }
        #endregion

        /// <summary>Sets a resolved dimension of the fragment's bounds (its left, top, width or height).</summary>
        internal void ResolveLength(RefDim dim, double value)
        {
            switch (dim)
            {
                case RefDim.Left:
                case RefDim.RelLeft:
                    _bounds.X = value;
                    break;
                case RefDim.Top:
                case RefDim.RelTop:
                    _bounds.Y = value;
                    break;
                case RefDim.Width:
                    _bounds.Width = value;
                    break;
                case RefDim.Height:
                    _bounds.Height = value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("dim");
            }
        }

        /// <summary>The space between the bounds and the inside of the border.</summary>
        public OffsetsD BorderOffsets
        {
            get { return _borderOffsets; }
            internal set { _borderOffsets = value; }
        }

        /// <summary>The space between the bounds and the content (border and padding).</summary>
        public OffsetsD ContentOffsets
        {
            get { return _contentOffsets; }
            internal set { _contentOffsets = value; }
        }

        /// <summary>The page area the fragment was placed on.</summary>
        internal PageAreaBase PageArea
        {
            get { return _pageArea != null ? _pageArea : (_parent != null ? _parent.PageArea : null); }
            set { _pageArea = value; }
        }

        /// <summary>The index of the page the fragment is on, or -1 before it is placed.</summary>
        public int PageIndex
        {
            get { return _pageIndex >= 0 || _parent == null ? _pageIndex : _parent.PageIndex; }
            internal set { _pageIndex = value; }
        }

        /// <summary>A new fragment of this one's kind for the same object.</summary>
        protected virtual RenderFragment CreateSame()
        {
            RenderFragment result = (RenderFragment)Activator.CreateInstance(GetType(), true);
            result._renderObject = _renderObject;
            return result;
        }

        public virtual void AssignFrom(RenderFragment source)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            _renderObject = source._renderObject;
            _bounds = source._bounds;
            _borderOffsets = source._borderOffsets;
            _contentOffsets = source._contentOffsets;
        }

        protected virtual DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            return DrawingFlagsEnum.None;
        }

        protected virtual void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
        {
            InternalDraw(graphics, clipRect, drawRect, renderInputControls, renderChildren);
        }

        protected virtual void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren)
        {
        }

        /// <summary>The hyperlink at a point of the fragment; a plain fragment has none.</summary>
        public virtual C1HyperlinkInfo FindHyperlink(PointD pt)
        {
            return null;
        }

        /// <summary>Adds the fragment's hyperlinks to the collection; a plain fragment has none.</summary>
        public virtual void GetHyperlinks(C1HyperlinkInfoCollection hyperlinks)
        {
        }

        /// <summary>The content's own size when the fragment's size is auto; a plain fragment has none.</summary>
        protected internal virtual void GetContentAutoSize(ref double width, ref double height)
        {
            width = 0;
            height = 0;
        }

        protected internal virtual void GetContentAutoWidth(double height, ref double width)
        {
            width = 0;
        }

        protected internal virtual void GetContentAutoHeight(double width, ref double height)
        {
            height = 0;
        }

        protected internal virtual void CalcLength(RefDim dim)
        {
        }

        /// <summary>Lays the children out in the fragment (each placed where the object's flow stands, from its
        /// content's top left corner on).</summary>
        protected virtual void ResolveChildrenLayout(LengthBase width, LengthBase height)
        {
            if (!HasChildren)
                return;
            FragmentResolvedInfo info = RenderObject.InternalResolvedInfo;
            info.CurPoint = PointD.Empty;
            info.MaxHeight = 0;
            foreach (RenderFragment child in Children)
                child.ResolveLayout();
        }

        protected virtual SplitParams CreateSplitParams()
        {
            return new SplitParams();
        }

        /// <summary>Whether the content can be split where the params say; a plain fragment's content can be
        /// split anywhere.</summary>
        protected virtual bool FindVertSplitPosContent(SplitParams p)
        {
            return true;
        }

        protected virtual bool FindHorzSplitPosContent(SplitParams p)
        {
            return true;
        }

        protected virtual void SplitVertContent(RenderFragment newFragment, SplitParams p)
        {
        }

        protected virtual void SplitHorzContent(RenderFragment newFragment, SplitParams p)
        {
        }

        /// <summary>Adds the positions where the content may be split vertically; a plain fragment adds none.</summary>
        protected virtual void GetVertSplits(System.Collections.Generic.List<double> splits)
        {
        }
    }

    /// <summary>The children of a render object: adding one makes the owner its parent, removing one clears it.</summary>
    public partial class RenderObjectCollection : OwnedCollection
    {
        internal RenderObjectCollection(ICollectionOwner owner)
            : base(owner)
        {
        }

        protected internal override Type GetItemType()
        {
            return typeof(RenderObject);
        }

        public RenderObject this[int index]
        {
            get { return (RenderObject)GetByIndex(index); }
            set { SetByIndex(index, value); }
        }

        public int Add(RenderObject ro)
        {
            return base.Add(ro);
        }

        public void Insert(int index, RenderObject ro)
        {
            base.Insert(index, ro);
        }

        public void Remove(RenderObject ro)
        {
            base.Remove(ro);
        }

        public int IndexOf(RenderObject ro)
        {
            return base.IndexOf(ro);
        }
    }
}
