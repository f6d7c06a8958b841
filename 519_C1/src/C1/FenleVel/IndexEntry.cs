using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
#if PRINT_CORE
// the see-also entries are other entries of the index, written as references: 019's list of inline references
using IndexEntryListSerializer = InlineListSerializer;
#endif

namespace C1.FenleVel
{
	[C1ClassSerialization(asProperties: true)]
	public class IndexEntryOccurrence : ICloneable, NativeSerialization.IC1NativeSerializable
	{
		internal const byte BoldFlag = (byte)1 << 0;
		internal const byte ItalicFlag = (byte)1 << 1;

		internal const bool BoldDefault = false;
		internal const bool ItalicDefault = false;

		[XmlElement("Target")]
		private C1LinkTarget _target;

		/// <summary>
		/// Bit field holding the Bold (bit 0) and Italic (bit 1) flags.
		/// </summary>
		private byte _sf;

		internal IndexEntryOccurrence()
			: this(null, false, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexEntryOccurrence"/> class. All styling is implied by the preferences of the <see cref="RenderIndex"/> owner of this <see cref="IndexEntry"/>.
		/// </summary>
		/// <param name="target"></param>
		public IndexEntryOccurrence(C1LinkTarget target)
			: this(target, BoldDefault, ItalicDefault)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexEntryOccurrence"/> class with custom styling.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="bold"></param>
		/// <param name="italic"></param>
		public IndexEntryOccurrence(C1LinkTarget target, bool bold, bool italic)
		{
			_target = target;
			Utils.SetByteFlag(ref _sf, BoldFlag, bold);
			Utils.SetByteFlag(ref _sf, ItalicFlag, italic);
		}

		internal virtual void NS_Serialize(NativeWriter context)
		{
			// The target is written before the flags byte, and the reader expects that same order.
			context.WriteObject(_target, false, true);

			context.Write(_sf);
		}

		internal virtual void NS_Deserialize(NativeReader context)
		{
			_target = (C1LinkTarget)context.ReadObject(_target, null, null);

			_sf = context.ReadByte();
			// Unlike IndexEntry, this object reads a fixed sequence and then closes the object
			// explicitly.
			context.EndObject();
		}

		#region XML serialization

		[XmlAttribute("Bold")]
		[System.ComponentModel.DefaultValue(BoldDefault)]
		private bool SerializeBold
		{
			get { return Utils.HasByteFlag(_sf, BoldFlag); }
			set	{ Utils.SetByteFlag(ref _sf, BoldFlag, value); }
		}
		
		[XmlAttribute("Italic")]
		[System.ComponentModel.DefaultValue(ItalicDefault)]
		private bool SerializeItalic
		{
			get { return Utils.HasByteFlag(_sf, ItalicFlag); }
			set { Utils.SetByteFlag(ref _sf, ItalicFlag, value); }
		}
		#endregion //XML serialization

		#region Cloning

		/// <summary>
		/// Creates a clone of the current <see cref="IndexEntryOccurrence"/> object.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public IndexEntryOccurrence Clone()
		{
			// The clone shares the same link target; only the flags are copied.
			return new IndexEntryOccurrence()
				       {
					       _sf = _sf,
					       _target = _target
					   };
		}
		#endregion //Cloning

		#region Public properties
		/// <summary>
		/// Gets the <see cref="C1LinkTarget"/> associated with the current <see cref="IndexEntryOccurrence"/>.
		/// </summary>
		public C1LinkTarget Target
		{
			get { return _target; }
		}

		/// <summary>
		/// Specifies whether the <see cref="Style.Bold"/> for <see cref="Style.FontStyle"/> applied to the index entry pointing to this <see cref="IndexEntryOccurrence"/>.
		/// </summary>
		public bool Bold
		{
			get { return Utils.HasByteFlag(_sf, BoldFlag); }
		}

		/// <summary>
		/// Specifies whether the <see cref="Style.Italic"/> for <see cref="Style.FontStyle"/> applied to the index entry pointing to this <see cref="IndexEntryOccurrence"/>.
		/// </summary>
		public bool Italic
		{
			get { return Utils.HasByteFlag(_sf, ItalicFlag); }
		}
		#endregion //Public properties

		object ICloneable.Clone()
		{
			return Clone();
		}

		void NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter context)
		{
			NS_Serialize(context);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader context)
		{
			NS_Deserialize(context);
		}
	}

	[C1ClassSerialization(asProperties: true)]
	public class IndexEntry : C1.FenleVel.IOwnedCollectionItem,
                              ICollectionOwner,
                              IStyleOwner,
	                          ICloneable,
	                          NativeSerialization.IC1NativeSerializable
	{
        [C1ParentReference]
		private IndexEntryCollection _collection;		

		#region Fields and constants
        
		[XmlAttribute("Caption")]
		private string _caption;

		[XmlElement("Targets")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private List<IndexEntryOccurrence> _occurrences;

		[XmlElement("Children")]
		[C1CollectionSerialization(flatten: false, asProperties: true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private IndexEntryCollection _children;

		[XmlElement("SeeAlso")]
		[C1CollectionSerialization(flatten: true, asProperties: false)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private List<IndexEntry> _seeAlso;

		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]

		[C1ReferenceDest]
		private Style _style;

		[XmlElement("SeeAlsoStyle")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		[C1ReferenceDest]
        private Style _seeAlsoStyle;
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int CaptionSerialId = 1;
		private const int NP1Caption = 1;
		private const int NP2Occurrences = 2;
		private const int NP3Children = 3;
		private const int NP4SeeAlso = 4;
		private const int NP5Style = 5;
		private const int NP6SeeAlsoStyle = 6;
		#endregion //Fields and constants

		#region Serialization

		/// <summary>
		/// Empty lists are omitted (allowEmpty: false), so a reloaded entry keeps those fields null
		/// and Has* reports false.
		/// </summary>
		internal virtual void NS_Serialize(NativeWriter context)
		{
			context.Write(NP1Caption, _caption);
			context.WriteList(NP2Occurrences, _occurrences, ListSerializer.Instance, allowEmpty: false);
			context.WriteList(NP3Children, _children, OwnedCollectionSerializer.Instance, allowEmpty: false);
			context.WriteList(NP4SeeAlso, _seeAlso, IndexEntryListSerializer.Instance, allowEmpty: false);
			context.WriteObject(NP5Style, _style);
			context.WriteObject(NP6SeeAlsoStyle, _seeAlsoStyle);
		}

		internal virtual void NS_Deserialize(NativeReader context)
		{
			// The owning collection is restored from the reader so that Level and RenderIndex work
			// after loading.
			_collection = (IndexEntryCollection)context.Owner;
			while (context.ContinueReading)
				NS_DeserializeProp(context);
		}

		internal virtual void NS_DeserializeProp(NativeReader context)
		{
			switch (context.ElementID)
			{
				case NP1Caption:
					_caption = context.ReadString();
					break;
				case NP2Occurrences:
					_occurrences = (List<IndexEntryOccurrence>)context.ReadObject(_occurrences, ListSerializer.Instance, typeof(List<IndexEntryOccurrence>));
					break;
				case NP3Children:
					_children = (IndexEntryCollection)context.ReadObject(_children, OwnedCollectionSerializer.Instance, typeof(IndexEntryCollection));
					break;
				case NP4SeeAlso:
					_seeAlso = (List<IndexEntry>)context.ReadObject(_seeAlso, IndexEntryListSerializer.Instance, typeof(List<IndexEntry>));
					break;
				case NP5Style:
					_style = (Style)context.ReadObjectOrReference(_style);
					break;
				case NP6SeeAlsoStyle:
					_seeAlsoStyle = (Style)context.ReadObjectOrReference(_seeAlsoStyle);
					break;
			}
		}
		#endregion //Serialization

		#region Internal methods
		/// <summary>
		/// Walks up through the parent entries until it reaches the RenderIndex. Level counts the
		/// hops, so a top-level entry is level 0 and a grandchild is level 2. A detached entry, or
		/// a chain broken by a non-entry owner, yields level -1 and index null.
		/// </summary>
		internal void FindRootIndex(out RenderIndex index, out int level)
		{
			level = 0;
			index = null;
			IndexEntryCollection collection = _collection;
			while (true)
			{
				if (collection == null || collection.Owner == null)
				{
					level = -1;
					index = null;
					break;
				}

				if ((index = collection.Owner as RenderIndex) != null)
					break;

				var entry = collection.Owner as IndexEntry;
				if (entry == null)
				{
					level = -1;
					index = null;
					break;
				}

				collection = entry._collection;
				++level;
			}
		}
		#endregion //Internal methods

		#region Cloning

		/// <summary>
		/// Creates a clone of the current <see cref="IndexEntry"/> object.
		/// </summary>
		/// <returns>Cloned object.</returns>
		public IndexEntry Clone()
		{
			var clone = new IndexEntry();
			clone.AssignFrom(this);
			return clone;
		}

		/// <summary>
		/// Assigns these the current <see cref="IndexEntry"/> to the target flattening the hierarchy.
		/// </summary>
		/// <param name="source"><see cref="IndexEntry">Target</see> from which to copy the <see cref="IndexEntry"/>.</param>
		public void AssignFrom(IndexEntry source)
		{
			_caption = source._caption;
			
			if(source._style != null)
				Style.AssignNonInheritedFrom(source.Style);
			else
				_style = null;

			if(source._seeAlsoStyle != null)
				SeeAlsoStyle.AssignNonInheritedFrom(source.SeeAlsoStyle);
            else
                _seeAlsoStyle = null;

			if (source._children != null)
			{
				Children.Clear();
				foreach (IndexEntry child in source.Children)
					Children.Add(child.Clone());
			}
			else
				_children = null;

			if (source._seeAlso != null)
			{
				SeeAlso.Clear();
				foreach (IndexEntry seeAlso in source.SeeAlso)
					SeeAlso.Add(seeAlso);
			}
			else
				_seeAlso = null;

			if (source._occurrences != null)
			{
				Occurrences.Clear();
				foreach (IndexEntryOccurrence occurence in source.Occurrences)
					Occurrences.Add(occurence.Clone());
			}
			else
				_occurrences = null;
		}
		#endregion Cloning

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexEntry"/> class.
		/// </summary>
		public IndexEntry()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexEntry"/> class with the specified caption.
		/// </summary>
		/// <param name="caption">Caption.</param>
		public IndexEntry(string caption)
		{
			_caption = caption;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexEntry"/> class with the specified caption and optional occurrences.
		/// </summary>
		/// <param name="caption">Caption.</param>
		/// <param name="occurrences">Occurrences of the entry.</param>
		public IndexEntry(string caption, params IndexEntryOccurrence[] occurrences)
		{
			_caption = caption;
			// An empty or null array leaves _occurrences null, so HasOccurrences stays false.
			if (occurrences != null && occurrences.Length > 0)
			{
				_occurrences = new List<IndexEntryOccurrence>();
				_occurrences.AddRange(occurrences);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IndexEntry"/> class with the specified caption and optional targets.
		/// </summary>
		/// <param name="caption">Caption.</param>
		/// <param name="targets">C1LinkTargets representing occurences of the entry.</param>
		public IndexEntry(string caption, params C1LinkTarget[] targets)
		{
			_caption = caption;
			if (targets != null && targets.Length > 0)
			{
				_occurrences = new List<IndexEntryOccurrence>();
				foreach (C1LinkTarget target in targets)
					_occurrences.Add(new IndexEntryOccurrence(target));
			}
		}
		#endregion Constructors

		#region Public properties

		/// <summary>
		/// Gets or sets the caption for the index entry.
		/// </summary>
		public string Caption
		{
			// A missing caption is read back as an empty string.
			get { return _caption ?? string.Empty; }
			set { _caption = value; }
		}

		/// <summary>
		/// Gets occurrences (list of all <see cref="IndexEntryOccurrence"/> of the current <see cref="IndexEntry"/>).
		/// </summary>
		public List<IndexEntryOccurrence> Occurrences
		{
			get
			{
				// The list is created lazily on first access; HasOccurrences checks without
				// creating it.
				if (_occurrences == null)
					_occurrences = new List<IndexEntryOccurrence>();
				return _occurrences;
			}
		}

		/// <summary>
		/// Tests whether the current <see cref="IndexEntry"/> has any child <see cref="IndexEntryOccurrence"/>.
		/// </summary>
		public bool HasOccurrences
		{
			get { return _occurrences != null && _occurrences.Count > 0; }
		}

		/// <summary>
		/// Gets children of the current <see cref="IndexEntry"/>.
		/// </summary>
		public IndexEntryCollection Children
		{
			get
			{
				if (_children == null)
					_children = new IndexEntryCollection(this);
				return _children;
			}
		}

		/// <summary>
		/// Tests whether the current <see cref="IndexEntry"/> has any child <see cref="IndexEntry"/>.
		/// </summary>
		public bool HasChildren
		{
			get { return _children != null && _children.Count > 0; }
		}

		/// <summary>
		/// Gets indices that are cross-references to the current <see cref="IndexEntry"/>.
		/// </summary>
		public List<IndexEntry> SeeAlso
		{
			get
			{
				if (_seeAlso == null)
					_seeAlso = new List<IndexEntry>();
				return _seeAlso;
			}
		}

		/// <summary>
		/// Tests whether the current <see cref="IndexEntry"/> has any child <see cref="SeeAlso"/> cross-references.
		/// </summary>
		public bool HasSeeAlso
		{
			get { return _seeAlso != null && _seeAlso.Count > 0; }
		}

		/// <summary>
		/// Gets the <see cref="Style"/> of the current <see cref="IndexEntry"/>.
		/// </summary>
		public Style Style
		{
			get
			{
				if (_style == null)
					_style = Style.CreateInlineStyle(this);
				return _style;
			}
		}

		/// <summary>
		/// Gets the <see cref="SeeAlsoStyle"/> of the current <see cref="IndexEntry"/>.
		/// </summary>
		public Style SeeAlsoStyle
		{
			get
			{
				if (_seeAlsoStyle == null)
					_seeAlsoStyle = Style.CreateInlineStyle(this);
				return _seeAlsoStyle;
			}
		}

		/// <summary>
		/// Gets the depth level of the current <see cref="IndexEntry"/> in it's <see cref="C1PrintDocument.RenderIndex">index</see>.
		/// (Top-level entries are on level 0.)
		/// </summary>
		public int Level
		{
			get
			{
				int level;
				RenderIndex _;
				FindRootIndex(out _, out level);
				return level;
			}
		}

		/// <summary>
		/// Gets the <see cref="RenderIndex">index node</see> to which the current <see cref="IndexEntry"/> belongs.
		/// </summary>
		public RenderIndex RenderIndex
		{
			get
			{
				int _;
				RenderIndex index;
				FindRootIndex(out index, out _);
				return index;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1PrintDocument"/> to which the current <see cref="IndexEntry"/> belongs.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				RenderIndex index = RenderIndex;
				if (index != null)
					return index.Document;
				return null;
			}
		}


		#endregion //Public Properties

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get { return _collection; }
			set { _collection = (IndexEntryCollection)value; }
		}
		#endregion

		#region ICollectionOwner Members

		void ICollectionOwner.OnClear(object sender) { }
		void ICollectionOwner.OnClearComplete(object sender) { }
		void ICollectionOwner.OnInsert(object sender, int index, object value) { }
		void ICollectionOwner.OnInsertComplete(object sender, int index, object value) { }
		void ICollectionOwner.OnRemove(object sender, int index, object value) { }
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object value) { }
		void ICollectionOwner.OnSet(object sender, int index, object oldItem, object newItem) { }
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldItem, object newItem) { }
		#endregion

		#region IStyleOwner Members

		object IStyleOwner.GetProp(int idx, C1.FenleVel.Scripting.IScriptContext contextInfo)
		{
			return null;
		}

		object IStyleOwner.GetAmbientPropValue(int idx, C1.FenleVel.Scripting.IScriptContext contextInfo)
		{
			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int idx, C1.FenleVel.Scripting.IScriptContext contextInfo)
		{
			return null;
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get { return null; }
		}

		bool IStyleOwner.HasStyle
		{
			// Reports only whether a style exists, without creating one as the Style getter would.
			get	{ return _style != null;	}
		}

		Style IStyleOwner.Style
		{
			get { return Style; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			get
			{
				var document = Document;
				return document != null ? document.Dictionary : null;
			}
		}

		EmbeddedFontCollection IStyleOwner.EmbeddedFonts
		{
			get
			{
				var document = Document;
				return document != null ? document.EmbeddedFonts : null;
			}
		}
		#endregion //IStyleOwner

		object ICloneable.Clone()
		{
			return Clone();
		}

		void NativeSerialization.IC1NativeSerializable.Serialize(NativeWriter context)
		{
			NS_Serialize(context);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeReader context)
		{
			NS_Deserialize(context);
		}

		/// <summary>
		/// Applies the flag to this entry's styles and to every descendant's styles.
		/// </summary>
		internal void PropagateStyleFlag(bool value)
		{
			if (_style != null)
				_style._TagNoCode(value);
			if (_seeAlsoStyle != null)
				_seeAlsoStyle._TagNoCode(value);
			if (HasChildren) { 
				foreach (IndexEntry item in Children)
					item.PropagateStyleFlag(value);			
			}
		}		
		
		/// <summary>
		/// Recurses into the children only when both trees have the same number of them, pairing
		/// them by position; otherwise the children are skipped. A detached entry does nothing.
		/// </summary>
		internal void ResolveStyles(IndexEntry source)
		{
			var index = RenderIndex;
			if (index == null)
				return;

			if (_style != null)
				index.ResolveStyleProperties(_style, source.Style);
			if (_seeAlsoStyle != null)
				index.ResolveStyleProperties(_seeAlsoStyle, source.SeeAlsoStyle);
			if (HasChildren && source.HasChildren && Children.Count == source.Children.Count)
			{
				for (int i = 0; i < Children.Count; i++)
					Children[i].ResolveStyles(source.Children[i]);
			}					
	}
	}
}
