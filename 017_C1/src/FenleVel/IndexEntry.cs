/*
 * Represents one node in a tree of index entries: a caption, a list of occurrences pointing at
 * link targets, child entries, see-also references to other entries, and two styles. The lists and
 * styles are created lazily by their getters, while the Has* properties test the fields directly
 * so they never allocate. An entry's place in the tree is not stored. GetInfo finds it on every
 * call by climbing owner collections until it meets a RenderIndex, and Level, RenderIndex,
 * Document and the style owner's Dictionary and EmbeddedFonts all derive from that walk.
 */
using System;
using System.Collections.Generic;

namespace C1.FenleVel
{
	[C1.FenleVel.Serialization.C1ClassSerialization(true)]
	public class IndexEntry : IOwnedCollectionItem, ICollectionOwner, IStyleOwner, ICloneable
	{
		#region Fields

		//Stuff bellow is serializable
		[C1.FenleVel.Serialization.C1ParentReference()]
		private IndexEntryCollection _owner;
		[System.Xml.Serialization.XmlAttribute("Caption")]
		private string _caption;
		[System.Xml.Serialization.XmlElement("Targets")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private List<IndexEntryOccurrence> _occurrences;
		[C1.FenleVel.Serialization.C1CollectionSerialization(false, true)]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		[System.Xml.Serialization.XmlElement("Children")]
		private IndexEntryCollection _children;
		[System.Xml.Serialization.XmlElement("SeeAlso")]
		[C1.FenleVel.Serialization.C1CollectionSerialization(true, false)]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		private List<IndexEntry> _seeAlso;
		/// <summary>
		/// Both styles stay null until their getters first run, so an entry that never touches them
		/// carries no style objects.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Style")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		[C1.FenleVel.Serialization.C1ReferenceDest()]
		private Style _style;
		[System.Xml.Serialization.XmlElement("SeeAlsoStyle")]
		[C1.FenleVel.Serialization.C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.None)]
		[C1.FenleVel.Serialization.C1ReferenceDest()]
		private Style _seeAlsoStyle;

		#endregion

		#region Constructors

		public IndexEntry()
		{
		}

		public IndexEntry(string caption)
		{
			_caption = caption;
		}

		/// <summary>
		/// A null or empty array leaves _occurrences null, so HasOccurrences stays false and no
		/// list is allocated.
		/// </summary>
		public IndexEntry(string caption, params IndexEntryOccurrence[] occurrences)
		{
			_caption = caption;
			if (occurrences != null && occurrences.Length > 0)
			{
				_occurrences = new List<IndexEntryOccurrence>();
				_occurrences.AddRange(occurrences);
			}
		}

		/// <summary>
		/// Each target is wrapped in a new occurrence with the default bold and italic flags.
		/// </summary>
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
		#endregion

		#region Methods

		/// <summary>
		/// Climbs the owner chain, counting one level per parent entry passed. An entry in a
		/// RenderIndex's own collection gets level 0; its child gets level 1. Any chain that ends
		/// without reaching a RenderIndex yields level -1 and a null index.
		/// </summary>
		internal void GetInfo(out RenderIndex renderIndex, out int level)
		{
			level = 0;
			renderIndex = null;
			IndexEntryCollection owner = _owner;
			while (true)
			{
				if (owner == null || owner.Owner == null) //something wrong, it seems we are in another tree or not in a tree at all ...
				{
					level = -1;
					renderIndex = null;
					return;
				}
				renderIndex = owner.Owner as RenderIndex;
				if (renderIndex != null)
					return;
				IndexEntry entry = owner.Owner as IndexEntry;
				if (entry == null)//something wrong, it seems that our owner is not a IndexEntry not a RenderIndex
				{
					level = -1;
					renderIndex = null;
					return;
				}
				// Moves up from the parent entry to the collection that holds it.
				owner = entry._owner;
				++level;
			}
		}

		/// <summary>
		/// Deep copy: children and occurrences are cloned recursively through AssignFrom; see-also
		/// entries are shared references.
		/// </summary>
		public IndexEntry Clone()
		{
			IndexEntry result = new IndexEntry();
			result.AssignFrom(this);
			return result;
		}

		public void AssignFrom(IndexEntry source)
		{
			// Every part is either copied or reset to null, so nothing from this entry's earlier
			// state survives.
			_caption = source._caption;
			// Reading this.Style creates the target style if needed before the source's
			// non-inherited values are copied into it.
			if (source._style != null)
				this.Style.AssignNonInheritedFrom(source.Style);
			else
				_style = null;
			if (source._seeAlsoStyle != null)
				this.SeeAlsoStyle.AssignNonInheritedFrom(source.SeeAlsoStyle);
			else
				_seeAlsoStyle = null;
			// Existing children are dropped, and each source child is cloned, which recurses
			// through that child's own AssignFrom.
			if (source._children != null)
			{
				this.Children.Clear();
				foreach (IndexEntry child in source.Children)
					this.Children.Add(child.Clone());
			}
			else
			{
				_children = null;
			}
			if (source._seeAlso != null)
			{
				this.SeeAlso.Clear();
				// See-also entries are shared, not cloned, so the copy points at the same entries
				// as those in the source tree.
				foreach (IndexEntry child in source.SeeAlso)
					this.SeeAlso.Add(child);
			}
			else
			{
				_seeAlso = null;
			}
			if (source._occurrences != null)
			{
				this.Occurrences.Clear();
				// Each occurrence is cloned, so bold and italic flags are copied, while the target
				// object is shared.
				foreach (IndexEntryOccurrence occ in source.Occurrences)
					this.Occurrences.Add(occ.Clone());
			}
			else
			{
				_occurrences = null;
			}
		}

		#endregion

		#region Public properties

		public string Caption
		{
			get
			{
				// A null caption reads back as an empty string, so callers never see null.
				return _caption != null ? _caption : string.Empty;
			}
			set
			{
				_caption = value;
			}
		}
		public List<IndexEntryOccurrence> Occurrences
		{
			get
			{
				if (_occurrences == null)
					_occurrences = new List<IndexEntryOccurrence>();
				return _occurrences;
			}
		}
		public bool HasOccurrences
		{
			get
			{
				return _occurrences != null && _occurrences.Count > 0;
			}
		}
		public IndexEntryCollection Children
		{
			get
			{
				if (_children == null)
					_children = new IndexEntryCollection(this);
				return _children;
			}
		}
		public bool HasChildren
		{
			get
			{
				return _children != null && _children.Count > 0;
			}
		}

		public List<IndexEntry> SeeAlso
		{
			get
			{
				if (_seeAlso == null)
					_seeAlso = new List<IndexEntry>();
				return _seeAlso;
			}
		}
		public bool HasSeeAlso
		{
			get
			{
				return _seeAlso != null && _seeAlso.Count > 0;
			}
		}
		public Style Style
		{
			get
			{
				// The entry itself is passed as owner, so style lookups come back through the
				// IStyleOwner members below.
				if (_style == null)
					_style = C1.FenleVel.Style.CreateInlineStyle(this);
				return _style;
			}
		}

		public Style SeeAlsoStyle
		{
			get
			{
				if (_seeAlsoStyle == null)
					_seeAlsoStyle = C1.FenleVel.Style.CreateInlineStyle(this);
				return _seeAlsoStyle;
			}
		}

		/// <summary>
		/// Recomputed on each read by walking the tree; -1 means the entry is not under a
		/// RenderIndex.
		/// </summary>
		public int Level
		{
			get
			{
				int level;
				RenderIndex renderInedx;
				GetInfo(out renderInedx, out level);
				return level;
			}
		}

		public RenderIndex RenderIndex
		{
			get
			{
				int level;
				RenderIndex renderInedx;
				GetInfo(out renderInedx, out level);
				return renderInedx;
			}
		}

		/// <summary>
		/// Null whenever the entry is not attached to a RenderIndex.
		/// </summary>
		public C1PrintDocument Document
		{
			get
			{
				RenderIndex index = RenderIndex;
				return index != null ? index.Document : null;
			}
		}
		#endregion

		#region IOwnedCollectionItem Members

		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (IndexEntryCollection)value;
			}
		}

		#endregion


		#region ICollectionOwner Members

		void ICollectionOwner.OnClear(object sender)
		{
		}

		void ICollectionOwner.OnClearComplete(object sender)
		{
		}

		void ICollectionOwner.OnInsert(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemove(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
		{
		}

		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}

		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}

		#endregion

		#region IStyleOwner Members

		/// <summary>
		/// The prop lookups return null and there is no ambient parent, so this entry's styles take
		/// nothing from their owner.
		/// </summary>
		object IStyleOwner.GetProp(int propKey, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}

		object IStyleOwner.GetNonAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context)
		{
			return null;
		}

		IStyleOwner IStyleOwner.AmbientParent
		{
			get { return null; }
		}

		Style IStyleOwner.Style
		{
			get { return Style; }
		}

		Dictionary IStyleOwner.Dictionary
		{
			get 
			{
				// Null while detached, since Document is null then.
				C1PrintDocument document = Document;
				return document != null ? document.Dictionary : null;
			}
		}

		EmbeddedFontCollection IStyleOwner.EmbeddedFonts
		{
			get 
			{
				C1PrintDocument document = Document;
				return document != null ? document.EmbeddedFonts : null;
			}
		}
		#endregion

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
		#region Cleaning of calculated values
		/// <summary>
		/// Recurses only into children. See-also entries are not visited, because they are
		/// references to entries elsewhere in the tree.
		/// </summary>
		internal void ClearCalculatedValues(bool clearDataBindingDependent)
		{
			if (_style != null)
				_style.ClearCalculatedValues(clearDataBindingDependent);
			if (_seeAlsoStyle != null)
				_seeAlsoStyle.ClearCalculatedValues(clearDataBindingDependent);
			if (HasChildren)
			{
				foreach (IndexEntry child in Children)
					child.ClearCalculatedValues(clearDataBindingDependent);
			}
		}
		#endregion

		#region Style preprocessing
		/// <summary>
		/// Walks this subtree and dest's in parallel, children paired by position. Nothing happens
		/// unless this entry is under a RenderIndex. Children are skipped when the two child counts
		/// differ. Reading dest.Style or dest.SeeAlsoStyle creates them on dest when absent.
		/// </summary>
		internal void ResolveStyleProperties(IndexEntry dest)
		{
			RenderIndex renderIndex = RenderIndex;
			if (renderIndex != null)
			{
				if (_style != null)
					renderIndex.ResolveStyleProperties(_style, dest.Style);
				if (_seeAlsoStyle != null)
					renderIndex.ResolveStyleProperties(_seeAlsoStyle, dest.SeeAlsoStyle);
				if (HasChildren && dest.HasChildren && Children.Count == dest.Children.Count)
				{
					for (int i = 0; i < Children.Count; ++i)
						Children[i].ResolveStyleProperties(dest.Children[i]);
				}
			}
		}
		#endregion
	}
}
