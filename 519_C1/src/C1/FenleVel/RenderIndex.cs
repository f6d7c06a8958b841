/*
 * Builds an alphabetical index from a tree of IndexEntry objects the first time a fragment is
 * created, and stores, copies and serializes the index's formatting settings. CreateFragment calls
 * CreateIndex only while this object has no children. CreateIndex turns the entries into a
 * caption-sorted IndexEntryNode tree, with page occurrences resolved against the document, and
 * starts a new section area for each first letter. It then emits either one paragraph per entry or
 * one run-in paragraph per top-level entry. See-also references are first written as text tagged
 * in UserData with their target entry; they become hyperlinks only after every paragraph exists,
 * because a target needs the Location recorded for its paragraph.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel.Localization;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{

	/// <summary>
	/// Contains the Index document functionality.
	/// </summary>
	[C1ClassSerialization(true)]
	public class RenderIndex : RenderArea, ICollectionOwner
	{
		#region Internal static consts
		/// <summary>
		/// Defaults for the two indents; InitRenderObject copies them into the fields, and
		/// NS_Serialize passes them to Write as the default values.
		/// </summary>
		internal static readonly Unit EntryIndentDefault = new Unit(0.25, UnitTypeEnum.Inch);
		internal static readonly Unit EntryHangingIndentDefault = new Unit(0.125, UnitTypeEnum.Inch);
		#endregion

		#region Internal consts

		/// <summary>
		/// Bit values that PageNumbersAtRight and RunIn pass to GetFlag and SetFlag.
		/// </summary>
		internal const int PageNumbersAtRightFlag = 32;
		internal const int RunInFlag = 64;
		internal const int ReservedFlag = 128;

		internal const bool DefaultBoolFlag = false;
		internal const char DefaultFillChar = '.';
		internal const SplitBehaviorEnum DefaultLetterSplitBehavior = SplitBehaviorEnum.SplitIfNeeded;
		/// <summary>
		/// {0} receives the uppercased first caption letter of a section in CreateIndexHeading.
		/// </summary>
		internal const string DefaultLetterFormat = "{0}";
		/// <summary>
		/// Default separator used between two terms
		/// </summary>
		internal const string DefaultTermDelimiter = ", ";
		/// <summary>
		/// Default separator used between several references in one term
		/// </summary>
		internal const string DefaultOccurrenceDelimiter = ", ";
		/// <summary>
		/// {0} marks where the list of see-also captions goes; CreateSeeAlso falls back to this
		/// format when the user's format throws or expands to an empty string.
		/// </summary>
		internal const string DefaultSeeAlsoFormat = "(see {0})";
		internal const SplitBehaviorEnum DefaultEntrySplitBehavior = SplitBehaviorEnum.SplitIfLarge;
		/// <summary>
		/// {0} and {1} are the first and last page of a run of consecutive pages; CreatePageRanges
		/// falls back to this format when the user's format is invalid or empty.
		/// </summary>
		internal const string DefaultPageRangeFormat = "{0}-{1}";
		/// <summary>
		/// Placed before each caption after the first one inside a single run-in paragraph,
		/// children included.
		/// </summary>
		internal const string DefaultRunInDelimiter = "; ";
		#endregion

		#region Private fields

		/// <summary>
		/// Top-level entries, created lazily by the Entries getter; null means no entries, and
		/// AssignFrom copies a null source as null.
		/// </summary>
		[XmlElement("Entries")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private IndexEntryCollection _entries;
		[XmlAttribute("FillChar")]
		[DefaultValue(DefaultFillChar)]
		private char _fillChar = DefaultFillChar;
		/// <summary>
		/// Indent applied once per nesting level beyond the first; the setter accepts only absolute
		/// units.
		/// </summary>
		[XmlAttribute("EntryIndent")]
		private Unit _entryIndent;
		[XmlAttribute("EntryHangingIndent")]
		private Unit _entryHangingIndent;
		/// <summary>
		/// This style and the see-also style stay null until their getters first run, which also
		/// set this object's Style as ambient parent.
		/// </summary>
		[XmlElement("HeadingStyle")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Style _headingStyle;
		[XmlElement("SeeAlsoStyle")]
		[C1ReferenceDest]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private Style _seeAlsoStyle;
		/// <summary>
		/// Styles per entry level; LinkEntryStyles parents each entry's Style to the element at the
		/// index that FindRootIndex reports.
		/// </summary>
		[XmlElement("EntryStyles")]
		[C1CollectionSerialization(false, true)]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		private IndexEntryStyles _entryStyles;
		[XmlAttribute("LetterSplitBehavior")]
		[DefaultValue(DefaultLetterSplitBehavior)]
		private SplitBehaviorEnum _letterSplitBehavior = DefaultLetterSplitBehavior;
		/// <summary>
		/// The string settings may be null; the public getters return an empty string instead, and
		/// InitRenderObject fills in the defaults.
		/// </summary>
		[XmlAttribute("LetterFormat")]
		private string _letterFormat;
		[XmlAttribute("TermDelimiter")]
		private string _termDelimiter;
		[XmlAttribute("OccurrenceDelimiter")]
		private string _occurrenceDelimiter;
		[XmlAttribute("SeeAlsoFormat")]
		private string _seeAlsoFormat;
		[XmlAttribute("EntrySplitBehavior")]
		[DefaultValue(DefaultEntrySplitBehavior)]
		private SplitBehaviorEnum _entrySplitBehavior = DefaultEntrySplitBehavior;
		[XmlAttribute("PageRangeFormat")]
		private string _pageRangeFormat;
		[XmlAttribute("RunInDelimiter")]
		private string _runInDelimiter;
		#endregion


		#region Serialization
		#region Native Serialization



		#region Serialization ids
		/// <summary>
		/// Ids that tag each stored property in the native format; LegacyEntriesId has the same
		/// value as CdRI_Entries. Changing a value would make existing data read into a different
		/// field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int LegacyEntriesId = 2001;
		const int CdRI_Entries = 2001;
		const int CdRI_FillChar = 2002;
		const int CdRI_EntryIndent = 2003;
		const int CdRI_EntryHangingIndent = 2004;
		const int CdRI_HeadingStyle = 2005;
		const int CdRI_SeeAlsoStyle = 2006;
		const int CdRI_EntryStyles = 2007;
		const int CdRI_LetterSplitBehavior = 2008;
		const int CdRI_LetterFormat = 2009;
		const int CdRI_TermDelimiter = 2010;
		const int CdRI_OccurrenceDelimiter = 2011;
		const int CdRI_SeeAlsoFormat = 2012;
		const int CdRI_EntrySplitBehavior = 2013;
		const int CdRI_PageRangeFormat = 2014;
		const int CdRI_RunInDelimiter = 2015;

		/// <summary>
		/// Base properties are written first, then each field under its id. String fields are
		/// written only when they differ from their defaults. For the other fields the default is
		/// passed to Write as the last argument, and enums go out as ints.
		/// </summary>
		internal override void NS_Serialize(NativeWriter a)
		{
			base.NS_Serialize(a);

			a.Write(CdRI_Entries, _entries, OwnedCollectionSerializer.Instance, false);
			a.Write(CdRI_FillChar, _fillChar, '.');
			a.Write(CdRI_EntryIndent, _entryIndent, EntryIndentDefault);
			a.Write(CdRI_EntryHangingIndent, _entryHangingIndent, EntryHangingIndentDefault);
			a.Write(CdRI_HeadingStyle, _headingStyle);
			a.Write(CdRI_SeeAlsoStyle, _seeAlsoStyle);
			a.Write(CdRI_EntryStyles, _entryStyles, OwnedCollectionSerializer.Instance, false);
			a.Write(CdRI_LetterSplitBehavior, (int)_letterSplitBehavior, (int)DefaultLetterSplitBehavior);
			if (_letterFormat != DefaultLetterFormat)
				a.Write(CdRI_LetterFormat, _letterFormat);
			if (_termDelimiter != DefaultTermDelimiter)
				a.Write(CdRI_TermDelimiter, _termDelimiter);
			if (_occurrenceDelimiter != DefaultOccurrenceDelimiter)
				a.Write(CdRI_OccurrenceDelimiter, _occurrenceDelimiter);
			if (_seeAlsoFormat != DefaultSeeAlsoFormat)
				a.Write(CdRI_SeeAlsoFormat, _seeAlsoFormat);
			a.Write(CdRI_EntrySplitBehavior, (int)_entrySplitBehavior, (int)DefaultEntrySplitBehavior);
			if (_pageRangeFormat != DefaultPageRangeFormat)
				a.Write(CdRI_PageRangeFormat, _pageRangeFormat);
			if (_runInDelimiter != DefaultRunInDelimiter)
				a.Write(CdRI_RunInDelimiter, _runInDelimiter);
		}
		/// <summary>
		/// Handles one property per call, as dispatched by the base NS_Deserialize loop; ids not
		/// listed here go to the base class. Enum values are cast back from ints without a range
		/// check.
		/// </summary>
		internal override void NS_DeserializeProp(NativeReader a)
		{
			switch (a.SubType)
			{
			case CdRI_Entries:
				// The current collection is passed in, and the returned object replaces the field.
				_entries = (IndexEntryCollection)a.Read(_entries, OwnedCollectionSerializer.Instance, typeof(IndexEntryCollection));
				break;
			case CdRI_FillChar:
				_fillChar = a.ReadChar();
				break;
			case CdRI_EntryIndent:
				a.Read(ref _entryIndent);
				break;
			case CdRI_EntryHangingIndent:
				a.Read(ref _entryHangingIndent);
				break;
			case CdRI_HeadingStyle:
				_headingStyle = a.ReadStyle(_headingStyle);
				break;
			case CdRI_SeeAlsoStyle:
				_seeAlsoStyle = a.ReadStyle(_seeAlsoStyle);
				break;
			case CdRI_EntryStyles:
				_entryStyles = (IndexEntryStyles)a.Read(_entryStyles, OwnedCollectionSerializer.Instance, typeof(IndexEntryStyles));
				break;
			case CdRI_LetterSplitBehavior:
				_letterSplitBehavior = (SplitBehaviorEnum)a.ReadInt();
				break;
			case CdRI_LetterFormat:
				_letterFormat = a.ReadString();
				break;
			case CdRI_TermDelimiter:
				_termDelimiter = a.ReadString();
				break;
			case CdRI_OccurrenceDelimiter:
				_occurrenceDelimiter = a.ReadString();
				break;
			case CdRI_SeeAlsoFormat:
				_seeAlsoFormat = a.ReadString();
				break;
			case CdRI_EntrySplitBehavior:
				_entrySplitBehavior = (SplitBehaviorEnum)a.ReadInt();
				break;
			case CdRI_PageRangeFormat:
				_pageRangeFormat = a.ReadString();
				break;
			case CdRI_RunInDelimiter:
				_runInDelimiter = a.ReadString();
				break;
			default:
				base.NS_DeserializeProp(a);
				break;
			}
		}
		#endregion
		#region ShouldSerialize methods

		/// <summary>
		/// Determines whether <see cref="RunInDelimiter"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="RunInDelimiter"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeRunInDelimiter()
		{
			// These methods follow the ShouldSerialize naming pattern; a null field also differs
			// from the default and so counts as needing serialization.
			return _runInDelimiter != DefaultRunInDelimiter;
		}

		/// <summary>
		/// Determines whether <see cref="PageRangeFormat"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="PageRangeFormat"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializePageRangeFormat()
		{
			return _pageRangeFormat != DefaultPageRangeFormat;
		}






		/// <summary>
		/// Determines whether <see cref="SeeAlsoFormat"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="SeeAlsoFormat"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeSeeAlsoFormat()
		{
			return _seeAlsoFormat != DefaultSeeAlsoFormat;
		}



		/// <summary>
		/// Determines whether <see cref="OccurrenceDelimiter"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="OccurrenceDelimiter"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeOccurrenceDelimiter()
		{
			return _occurrenceDelimiter != DefaultOccurrenceDelimiter;
		}

		/// <summary>
		/// Determines whether <see cref="TermDelimiter"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="TermDelimiter"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeTermDelimiter()
		{
			return _termDelimiter != DefaultTermDelimiter;
		}

		/// <summary>
		/// Determines whether <see cref="LetterFormat"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="LetterFormat"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeLetterFormat()
		{
			return _letterFormat != DefaultLetterFormat;
		}
		#endregion
		#endregion

		/// <summary>
		/// Determines whether <see cref="EntryIndent"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="EntryIndent"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeEntryIndent()
		{
			return !_entryIndent.Equals(EntryIndentDefault);
		}

		/// <summary>
		/// Determines whether <see cref="EntryHangingIndent"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="EntryHangingIndent"/> property should be serialized, otherwise - false.</returns>
		protected bool ShouldSerializeEntryHangingIndent()
		{
			return !_entryHangingIndent.Equals(EntryHangingIndentDefault);
		}

		#region Serialization.RenderIndex.ShouldSerializePriorityNodes
		/// <summary>
		/// Determines whether <see cref="HeadingStyle"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="HeadingStyle"/> property should be serialized, otherwise - false.</returns>
		protected virtual bool ShouldSerializeHeadingStyle() { return _headingStyle != null && _headingStyle.ShouldSerialize(); }

		/// <summary>
		/// Determines whether <see cref="SeeAlsoStyle"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="SeeAlsoStyle"/> property should be serialized, otherwise - false.</returns>
		protected virtual bool ShouldSerializeSeeAlsoStyle() { return _seeAlsoStyle != null && _seeAlsoStyle.ShouldSerialize(); }
		#endregion
		#endregion

		#region Public constructors.
		/// <summary>
		/// Initializes a new instance of the RenderIndex class.
		/// </summary>
		public RenderIndex()
			: this(null)
		{ }
		/// <summary>
		/// Initializes a new instance of the RenderIndex class.
		/// </summary>
		/// <param name="document">
		/// The owner document.
		/// </param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderIndex(C1PrintDocument document)
			: base(document)
		{

		}
		#endregion

		#region Protected
		/// <summary>
		/// Returns a new, empty RenderIndex in the same document, not a copy of this object's
		/// settings.
		/// </summary>
		protected override RenderObject CreateSame()
		{
			return new RenderIndex(this.Document);
		}
		/// <summary>
		/// Runs after base initialization and resets the string and indent fields to their
		/// defaults; the fill character and the split behaviors keep their field initializers.
		/// </summary>
		protected override void InitRenderObject()
		{
			base.InitRenderObject();
			_entryIndent = EntryIndentDefault;
			_entryHangingIndent = EntryHangingIndentDefault;
			_letterFormat = DefaultLetterFormat;
			_termDelimiter = DefaultTermDelimiter;
			_occurrenceDelimiter = DefaultOccurrenceDelimiter;
			_seeAlsoFormat = DefaultSeeAlsoFormat;
			_pageRangeFormat = DefaultPageRangeFormat;
			_runInDelimiter = DefaultRunInDelimiter;
		}
		#endregion

		#region Public and internal
		/// <summary>
		/// Walks an entry and its descendants. It makes each entry's SeeAlsoStyle inherit from the
		/// index's SeeAlsoStyle, and its Style from the entry style at the position FindRootIndex
		/// reports. When the entry is not under a RenderIndex or no position is found, it returns
		/// at once, and the children are not visited either.
		/// </summary>
		internal static void LinkEntryStyles(IndexEntry entry)
		{
			RenderIndex index;
			int entryStyleIndex;

			entry.FindRootIndex(out index, out entryStyleIndex);
			if (index == null || entryStyleIndex == -1)
				return;
			entry.SeeAlsoStyle.Parents = index.SeeAlsoStyle;
			entry.Style.Parents = index.EntryStyles[entryStyleIndex];
			if (entry.HasChildren)
			{
				// Each child finds its own root index and style position through FindRootIndex
				// instead of reusing its parent's.
				foreach (IndexEntry child in entry.Children)
					LinkEntryStyles(child);
			}
		}
		/// <summary>
		/// Assigns this RenderIndex from another.
		/// </summary>
		/// <param name="source">The source RenderIndex.</param>
		/// <param name="assignDataBinding">Indicates whether to copy DataBinding.</param>
		/// <param name="assignChildren">Indicates whether to copy child entries.</param>
		/// <param name="assignAnchors">Indicates whether to copy anchors.</param>
		/// <param name="assignHyperlink">Indicates whether to copy hyperlink.</param>
		/// <param name="assignName">Indicates whether to copy name.</param>
		/// <param name="assignStyle">Indicates whether to copy style.</param>
		/// <remarks>Index-specific properties are copied only if the source is a RenderIndex.</remarks>
		public override void AssignFrom(RenderObject source,
			bool assignDataBinding,
			bool assignChildren,
			bool assignAnchors,
			bool assignHyperlink,
			bool assignName,
			bool assignStyle)
		{
			// Base properties are copied first; the index-specific fields are copied only when the
			// source is a RenderIndex, and otherwise keep their current values.
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);
			RenderIndex source_Ri = source as RenderIndex;
			if (source_Ri != null)
			{
				_fillChar = source_Ri._fillChar;
				_entryIndent = source_Ri._entryIndent;
				_entryHangingIndent = source_Ri._entryHangingIndent;
				_letterFormat = source_Ri._letterFormat;
				_termDelimiter = source_Ri._termDelimiter;
				_occurrenceDelimiter = source_Ri._occurrenceDelimiter;
				_seeAlsoFormat = source_Ri._seeAlsoFormat;
				_letterSplitBehavior = source_Ri._letterSplitBehavior;
				_entrySplitBehavior = source_Ri._entrySplitBehavior;
				_pageRangeFormat = source_Ri._pageRangeFormat;
				_runInDelimiter = source_Ri._runInDelimiter;
				// Source styles are copied into this object's own styles through
				// AssignNonInheritedFrom, and the getter creates each style on first access; a
				// null source style sets ours back to null.
				if (source_Ri._headingStyle != null)
					HeadingStyle.AssignNonInheritedFrom(source_Ri._headingStyle);
				else _headingStyle = null;
				if (source_Ri._seeAlsoStyle != null)
					SeeAlsoStyle.AssignNonInheritedFrom(source_Ri.SeeAlsoStyle);
				else _seeAlsoStyle = null;
				if (source_Ri._entryStyles != null)
				{
					EntryStyles.Clear();
					for (int i = 0; i < source_Ri.EntryStyles.Count; ++i)
						EntryStyles[i].AssignNonInheritedFrom(source_Ri.EntryStyles[i]);
				}
				else _entryStyles = null;
				// Each entry is added as the result of entry.Clone(), not as the source object.
				if (source_Ri._entries != null)
				{
					Entries.Clear();
					foreach (IndexEntry entry in source_Ri.Entries)
						Entries.Add(entry.Clone());
				}
				else _entries = null;
			}
		}
		#endregion

		#region Public
		/// <summary>
		/// Gets or sets the splitting behavior for entries.
		/// </summary>
		public SplitBehaviorEnum EntrySplitBehavior { get { return _entrySplitBehavior; } set { _entrySplitBehavior = value; } }
		/// <summary>
		/// Gets or sets a value indicating whether entries are rendered in run-in 
		/// manner (terms are rendered inside paragraph, terms are separated using 
		/// RunInDelimiter string).
		/// </summary>
		public bool RunIn { get { return GetFlag(RunInFlag); } set { SetFlag(RunInFlag, value); } }

		/// <summary>
		/// Gets or sets a value indicating whether page numbers are aligned at the 
		/// right edge of RenderIndex.
		/// </summary>
		public bool PageNumbersAtRight
		{
			get { return GetFlag(PageNumbersAtRightFlag); }
			set { SetFlag(PageNumbersAtRightFlag, value); }
		}
		/// <summary>
		/// Gets or sets the character that is used for filling space between entry 
		/// and page number.
		/// </summary>
		public char FillChar
		{
			get { return this._fillChar; }
			set
			{
				this._fillChar = value;
			}
		}
		/// <summary>
		/// Gets or sets the indentation of entries.
		/// </summary>
		public Unit EntryIndent
		{
			get { return _entryIndent; }
			set
			{
				// Non-absolute units throw an Exception, because CreateIndexEntry builds LengthAbs
				// margins from Value and Units.
				if (!value.IsAbs)
					throw new Exception(string.Format(Strings.RenderToc.Errors.InvalidLineSpacing, value.ToString()));
				_entryIndent = value;
			}
		}
		/// <summary>
		/// Gets or sets the hanging indentation of entries.
		/// </summary>
		public Unit EntryHangingIndent
		{
			get { return _entryHangingIndent; }
			set
			{
				if (!value.IsAbs)
					throw new Exception(string.Format(Strings.RenderToc.Errors.InvalidLineSpacing, value.ToString()));
				_entryHangingIndent = value;
			}
		}
		/// <summary>
		/// Gets a collection of entries.
		/// </summary>
		public IndexEntryCollection Entries
		{
			get
			{
				// Reading Entries on an empty index allocates a collection; HasEntries checks the
				// field directly to avoid that.
				if (_entries == null)
					_entries = new IndexEntryCollection(this);
				return _entries;
			}
		}
		/// <summary>
		/// Boolean value indicating whether RenderIndex contains any entries.
		/// </summary>
		public bool HasEntries { get { return _entries != null && _entries.Count > 0; } }
		/// <summary>
		/// Gets a style for a "See Also" part.
		/// </summary>
		public Style SeeAlsoStyle
		{
			get
			{
				if (this._seeAlsoStyle == null)
				{
					// Created on first access, with this object's Style as ambient parent, so it
					// inherits from the index until set otherwise.
					this._seeAlsoStyle = new Style(this);
					this._seeAlsoStyle.AmbientParent = this.Style;
				}
				return this._seeAlsoStyle;
			}
		}
		/// <summary>
		/// Gets a style for a heading of each section.
		/// </summary>
		public Style HeadingStyle
		{
			get
			{
				if (_headingStyle == null)
				{
					_headingStyle = new Style(this);
					_headingStyle.AmbientParent = this.Style;
				}
				return _headingStyle;
			}
		}
		/// <summary>
		/// Gets a collection of styles for entries.
		/// </summary>
		public IndexEntryStyles EntryStyles
		{
			get
			{
				// Created on first access, in the same way as the two styles above.
				if (_entryStyles == null)
					_entryStyles = new IndexEntryStyles(this);
				return _entryStyles;
			}
		}
		/// <summary>
		/// Gets a style for the first level entries.
		/// </summary>
		public Style EntryStyle { get { return this.EntryStyles[0]; } }
		/// <summary>
		/// Gets or sets the splitting behavior for letter sections.
		/// </summary>
		public SplitBehaviorEnum LetterSplitBehavior
		{
			get { return this._letterSplitBehavior; }
			set { this._letterSplitBehavior = value; }
		}
		/// <summary>
		/// Gets or sets the format string for the capital letter of each section.
		/// </summary>
		public string LetterFormat
		{
			// The getters turn a null field into an empty string, while the setters store null as
			// given.
			get { return _letterFormat ?? string.Empty; }
			set { _letterFormat = value; }
		}
		/// <summary>
		/// Gets or sets the separator used between entry and the page number.
		/// </summary>
		public string TermDelimiter
		{
			get { return _termDelimiter ?? string.Empty; }
			set { _termDelimiter = value; }
		}
		/// <summary>
		/// Gets or sets the separator used between two adjacent links.
		/// </summary>
		public string OccurrenceDelimiter
		{
			get { return _occurrenceDelimiter ?? string.Empty; }
			set { _occurrenceDelimiter = value; }
		}
		/// <summary>
		/// Gets or sets the format string used to render a range of page numbers.
		/// </summary>
		public string PageRangeFormat
		{
			get { return _pageRangeFormat ?? string.Empty; }
			set { _pageRangeFormat = value; }
		}
		/// <summary>
		/// Gets or sets the format string for the "see also" section.
		/// </summary>
		public string SeeAlsoFormat
		{
			get { return _seeAlsoFormat ?? string.Empty; }
			set { _seeAlsoFormat = value; }
		}
		/// <summary>
		/// Gets or sets the separator used in run-in mode between top-level entries.
		/// </summary>
		public string RunInDelimiter
		{
			get { return _runInDelimiter ?? string.Empty; }
			set { _runInDelimiter = value; }
		}
		#endregion

		#region ICollectionOwner Members

		/// <summary>
		/// Change notifications from the owned collections are accepted and ignored.
		/// </summary>
		void ICollectionOwner.OnClear(object sender)
		{
		}
		void ICollectionOwner.OnClearComplete(object sender)
		{
		}
		void ICollectionOwner.OnInsert(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnInsertComplete(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnRemove(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnRemoveComplete(object sender, int index, object value)
		{
		}
		void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
		{
		}
		void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
		{
		}
		#endregion

		#region Private

		/// <summary>
		/// Working node rebuilt on each index generation. It holds an entry, its sorted child
		/// nodes, its resolved pages, and the paragraph made for it, which later becomes the target
		/// of see-also links.
		/// </summary>
		private class IndexEntryNode
		{
			public IndexEntry Entry;
			public List<IndexEntryNode> Children;
			public List<PageOccurrence> Pages;
			public IDocumentLocation Location;
			public IndexEntryNode(IndexEntry entry)
			{
				Entry = entry;
			}
		}
		private class CaptionComparer : IComparer<IndexEntryNode>
		{
			public static readonly CaptionComparer Instance = new CaptionComparer();
			#region IComparer<IndexEntryNode> Members

			/// <summary>
			/// Case-insensitive comparison of captions, using the current culture.
			/// </summary>
			int IComparer<IndexEntryNode>.Compare(IndexEntryNode x, IndexEntryNode y)
			{
				return string.Compare(x.Entry.Caption, y.Entry.Caption, true);
			}

			#endregion
		}
		/// <summary>
		/// One page number, with the occurrence chosen to render it; that occurrence's Bold and
		/// Italic set the number's font, and its Target sets the hyperlink.
		/// </summary>
		private class PageOccurrence
		{
			public int PageNo;
			public IndexEntryOccurrence Occurrence;
			public PageOccurrence(int pageNo, IndexEntryOccurrence occurrence)
			{
				PageNo = pageNo;
				Occurrence = occurrence;
			}
		}
		private class PageNumberComparer : IComparer<PageOccurrence>
		{
			public static readonly PageNumberComparer Instance = new PageNumberComparer();

			#region IComparer<PageOccurrence> Members

			int IComparer<PageOccurrence>.Compare(PageOccurrence x, PageOccurrence y)
			{
				// Orders by page number, ascending.
				return x.PageNo - y.PageNo;
			}

			#endregion
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalClearCalculatedValues(bool clearDataBindingDependent)
		{
			// Clears cached values on each style this index owns, and propagates the flag to the
			// entries, before the base call.
			if (_headingStyle != null)
				_headingStyle.InternalClearCalculatedValues(clearDataBindingDependent);
			if (_seeAlsoStyle != null)
				_seeAlsoStyle.InternalClearCalculatedValues(clearDataBindingDependent);
			if (_entryStyles != null)
			{
				foreach (Style entryStyle in _entryStyles)
					entryStyle.InternalClearCalculatedValues(clearDataBindingDependent);
			}
			if (_entries != null)
			{
				foreach (IndexEntry child in _entries)
					child.PropagateStyleFlag(clearDataBindingDependent);
			}
			base.InternalClearCalculatedValues(clearDataBindingDependent);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalResolveStyles()
		{
			base.InternalResolveStyles();
			// When this object is a copy, the styles stored on Original are resolved into this
			// object's styles. Entry styles and entries are paired by position and skipped when
			// the counts differ; for example, 3 styles on the original against none here gives
			// target_length 0, and nothing is resolved.
			RenderIndex original = Original as RenderIndex;
			Style style = original == null ? _headingStyle : original._headingStyle;
			if (style != null)
				ResolveStyleProperties(style, HeadingStyle);
			style = original == null ? _seeAlsoStyle : original._seeAlsoStyle;
			if (style != null)
				ResolveStyleProperties(style, SeeAlsoStyle);
			IndexEntryStyles entryStyles = original == null ? _entryStyles : original._entryStyles;
			if (entryStyles != null)
			{
				int target_length = _entryStyles == null ? 0 : _entryStyles.Count;
				if (target_length == entryStyles.Count)
					for (int i = 0; i < target_length; ++i)
						ResolveStyleProperties(entryStyles.GetStyleAt(i), _entryStyles.GetStyleAt(i));
			}
			IndexEntryCollection entries = original == null ? _entries : original._entries;
			if (entries != null)
			{
				int target_length = _entries == null ? 0 : _entries.Count;
				if (target_length == entries.Count)
					for (int i = 0; i < target_length; ++i)
						entries[i].ResolveStyles(_entries[i]);
			}
		}

		/// <summary>
		/// Converts an entry collection into nodes recursively, sorting each level by caption. When
		/// FireProgressEvent is set, entries 0, 200, 400 and so on raise the long-operation
		/// callback; if it returns false, the loop stops and only the nodes built so far are sorted
		/// and returned.
		/// </summary>
		List<IndexEntryNode> CreateMoreEntries(IndexEntryCollection entries)
		{
			List<IndexEntryNode> list = new List<IndexEntryNode>();
			for (int i = 0; i < entries.Count; ++i)
			{
				if (FireProgressEvent && i % 200 == 0)
					if (!Document.OnLongOperation(Document.GeneratingComplete, true))
						break;

				IndexEntry entry = entries[i];
				IndexEntryNode item = new IndexEntryNode(entry);
				item.Pages = CreatePageIntervals(entry);
				if (entry.HasChildren)
					item.Children = CreateMoreEntries(entry.Children);
				else item.Children = null;
				list.Add(item);
			}
			list.Sort(CaptionComparer.Instance);
			return list;
		}

		/// <summary>
		/// Collects the pages where the entry's occurrences land. Occurrences with no target, or
		/// whose page resolves to 0, are dropped, and occurrences on the same page collapse into
		/// one item. On a repeated page, a bold or italic occurrence replaces a plain one but never
		/// another emphasized one. Example: plain on 5, plain on 3, bold on 5 gives [3, 5 bold].
		/// Returns null instead of an empty list.
		/// </summary>
		List<PageOccurrence> CreatePageIntervals(IndexEntry entry)
		{
			if (!entry.HasOccurrences)
				return null;
			List<PageOccurrence> list = new List<PageOccurrence>();
			foreach (IndexEntryOccurrence link in entry.Occurrences)
			{
				if (link.Target != null)
				{
					int pageNo = link.Target.GetPageNo(Document.CurrentPage, Document);
					if (pageNo != 0)
					{
						int i = FindInterval(list, pageNo);
						if (i == -1)
							list.Add(new PageOccurrence(pageNo, link));
						else if (link.Italic || link.Bold)
						{
							if (!list[i].Occurrence.Bold && !list[i].Occurrence.Italic)
								list[i].Occurrence = link;
						}

					}
				}
			}
			list.Sort(PageNumberComparer.Instance);
			return list.Count > 0 ? list : null;
		}
		/// <summary>
		/// Linear search by page number; returns -1 when the page is not in the list.
		/// </summary>
		int FindInterval(List<PageOccurrence> list, int pageNo)
		{
			for (int i = 0; i < list.Count; ++i)
				if (list[i].PageNo == pageNo)
					return i;
			return -1;
		}
		/// <summary>
		/// Page-number text with bold or italic taken from the occurrence and a hyperlink to its
		/// target.
		/// </summary>
		ParagraphText CreateHyperlink(PageOccurrence interval)
		{
			ParagraphText text = new ParagraphText(interval.PageNo.ToString());
			if (interval.Occurrence.Bold)
				text.Style.FontBold = true;
			if (interval.Occurrence.Italic)
				text.Style.FontItalic = true;
			text.Hyperlink = new C1Hyperlink(interval.Occurrence.Target);
			return text;
		}
		/// <summary>
		/// Writes the entry's sorted pages. Runs of three or more consecutive pages become one
		/// range, shorter runs are written as single numbers, and OccurrenceDelimiter goes between
		/// items. Example: pages 3,4,5,7,8 produce "3-5, 7, 8" with the default formats.
		/// </summary>
		void CreatePageRanges(RenderParagraph p, IndexEntryNode info)
		{
			for (int i = 0, j; i < info.Pages.Count; )
			{
				j = i++;
				// After this loop, i is one past the last page of the run that starts at j.
				while (i < info.Pages.Count && info.Pages[i].PageNo == info.Pages[j].PageNo + i - j)
					i++;
				if (i - 1 - j > 1)
				{
					// add interval
					string pageRangeFormat = null;
					try
					{
						// The format is expanded with the markers \x00 and \x01 in place of the
						// two pages, then split on them so each page can become its own
						// hyperlinked object. A format that throws or yields an empty string falls
						// back to the default.
						pageRangeFormat = string.Format(this.PageRangeFormat, '\x00', '\x01');
					}
					catch
					{
						/* nop */
					}
					if (string.IsNullOrEmpty(pageRangeFormat))
						pageRangeFormat = string.Format(DefaultPageRangeFormat, '\x00', '\x01');
					// Each pass emits the literal text up to the next marker, then a hyperlink for
					// that marker: \x00 is the run's first page and \x01 its last; the loop's k++
					// steps past the marker.
					for (int k = 0, begin; k < pageRangeFormat.Length; k++)
					{
						// normal text
						begin = k;
						while (k < pageRangeFormat.Length && pageRangeFormat[k] != '\x00' && pageRangeFormat[k] != '\x01') k++;
						if (k > begin)
							p.Content.Add(new ParagraphText(pageRangeFormat.Substring(begin, k - begin)));

						if (k < pageRangeFormat.Length)
						{
							switch (pageRangeFormat[k])
							{
							case '\x00':
								p.Content.Add(CreateHyperlink(info.Pages[j]));
								break;
							case '\x01':
								p.Content.Add(CreateHyperlink(info.Pages[i - 1]));
								break;
							}
						}
					}
				}
				else // add each page number separately
				{
					p.Content.Add(CreateHyperlink(info.Pages[j]));
					// A run of exactly two pages is written one number per pass: moving i back
					// makes the next pass start at the second page.
					if (j == i - 2)
						i--;
				}
				// The delimiter follows every item except the last.
				if (i < info.Pages.Count) // i.e. not the last pageNo
					p.Content.Add(new ParagraphText(this.OccurrenceDelimiter));
			}
		}

		/// <summary>
		/// Writes the see-also part. The format is expanded with a \x00 marker for {0}, and the
		/// literal text around the marker gets the entry's SeeAlsoStyle. At the marker, each
		/// see-also entry with a nonempty caption is added as plain text that carries its target
		/// entry in UserData, which ReplaceSeeAlsoByHyperlinks later turns into a link. A format
		/// that throws or yields an empty string falls back to the default.
		/// </summary>
		void CreateSeeAlso(RenderParagraph p, IndexEntryNode info)
		{
			string seeAlsoFormat = null;
			try
			{
				seeAlsoFormat = string.Format(this.SeeAlsoFormat, '\x00');
			}
			catch
			{
				/* nop */
			}
			if (string.IsNullOrEmpty(seeAlsoFormat))
				seeAlsoFormat = string.Format(DefaultSeeAlsoFormat, '\x00');

			for (int k = 0, begin; k < seeAlsoFormat.Length; k++)
			{
				// normal text before
				begin = k;
				while (k < seeAlsoFormat.Length && seeAlsoFormat[k] != '\x00') k++;
				if (k > begin) {
					ParagraphText seeAlsoText = new ParagraphText(seeAlsoFormat.Substring(begin, k - begin));
					seeAlsoText.Style.Parents = info.Entry.SeeAlsoStyle;
					p.Content.Add(seeAlsoText);
				}

				// add separator and find and add see-also link
				// (we need replace \x00 with link and therefore split SeeAlso-string and store links between them)
				if (k < seeAlsoFormat.Length)
				{
					for (int i = 0; i < info.Entry.SeeAlso.Count; i++)
					{
						IndexEntry seeAlso = info.Entry.SeeAlso[i];
						if (!string.IsNullOrEmpty(seeAlso.Caption))
						{
							ParagraphText text = new ParagraphText(seeAlso.Caption);
							text.UserData = seeAlso;
							p.Content.Add(text);
							if (i < info.Entry.SeeAlso.Count - 1)
								p.Content.Add(new ParagraphText(OccurrenceDelimiter));
						}
					}
				}
			}
		}

		/// <summary>
		/// Layout when run-in is off: one paragraph per entry, added flat to the letter area, with
		/// the children following their parent as separate paragraphs. One margin is EntryIndent
		/// times (level - 1), for example 0.5in at level 3 with the 0.25in default, and another is
		/// the negated hanging indent.
		/// </summary>
		void CreateIndexEntry(RenderArea area, IndexEntryNode info, int level)
		{
			RenderParagraph paragraph = new RenderParagraph(Document);
			area.Children.Add(paragraph);
			paragraph.Style.SetMargins(null,
				new LengthAbs(_entryIndent.Value * (level - 1), _entryIndent.Units),
				new LengthAbs(-_entryHangingIndent.Value, _entryHangingIndent.Units),
				null);
			paragraph.SplitVertBehavior = EntrySplitBehavior;
			paragraph.Style.Parents = info.Entry.Style;
			paragraph.Content.Add(new ParagraphText(info.Entry.Caption));
			if (info.Pages != null && info.Pages.Count > 0)
			{
				// With PageNumbersAtRight, a tab to a right-aligned stop at the paragraph's own
				// width, with FillChar as leader, puts the numbers at the right edge; otherwise
				// TermDelimiter follows the caption.
				if (PageNumbersAtRight)
				{
					paragraph.Content.Add(new ParagraphText("\t"));
					paragraph.TabPositions.Add(new TabPosition(LengthRef.Predefined.SelfWidth, TabAlignmentEnum.Right, _fillChar));
				}
				else
				{
					paragraph.Content.Add(new ParagraphText(TermDelimiter));
				}

				CreatePageRanges(paragraph, info);
			}

			// The see-also text follows OccurrenceDelimiter when page numbers come before it, and
			// TermDelimiter otherwise.
			if (info.Entry.HasSeeAlso)
			{
				if (info.Pages != null && info.Pages.Count > 0)
					paragraph.Content.Add(new ParagraphText(OccurrenceDelimiter));
				else paragraph.Content.Add(new ParagraphText(TermDelimiter));
				CreateSeeAlso(paragraph, info);
			}
			// Records the paragraph so that see-also links to this entry can point at it.
			info.Location = paragraph;
			++Document.TotalDocElements;
			if (info.Children != null && info.Children.Count > 0)
			{
				foreach (IndexEntryNode child in info.Children)
					CreateIndexEntry(area, child, level + 1);
			}
		}

		/// <summary>
		/// Run-in layout: appends this entry and, recursively, all its descendants to one
		/// paragraph, each preceded by RunInDelimiter unless the paragraph is still empty. Page
		/// numbers always follow TermDelimiter here, and PageNumbersAtRight is not used. No
		/// Location is recorded, so see-also references to entries laid out this way get no
		/// hyperlink.
		/// </summary>
		void CreateIndexEntryRunIn(RenderParagraph paragraph, IndexEntryNode info, int level)
		{
			if (paragraph.HasContent)
				paragraph.Content.Add(new ParagraphText(RunInDelimiter));
			paragraph.Content.Add(new ParagraphText(info.Entry.Caption));
			if (info.Pages != null && info.Pages.Count > 0)
			{
				paragraph.Content.Add(new ParagraphText(TermDelimiter));

				CreatePageRanges(paragraph, info);
			}

			if (info.Entry.HasSeeAlso)
			{
				if (info.Pages != null && info.Pages.Count > 0)
					paragraph.Content.Add(new ParagraphText(OccurrenceDelimiter));
				else paragraph.Content.Add(new ParagraphText(TermDelimiter));
				CreateSeeAlso(paragraph, info);
			}

			if (info.Children != null && info.Children.Count > 0)
			{
				foreach (IndexEntryNode child in info.Children)
					CreateIndexEntryRunIn(paragraph, child, level + 1);
			}
		}

		/// <summary>
		/// Starts one paragraph for each top-level entry in run-in mode, styled by that entry and
		/// with only the hanging-indent margin set, then fills it through the overload above.
		/// </summary>
		void CreateIndexEntryRunIn(RenderArea area, IndexEntryNode info, int level)
		{
			RenderParagraph paragraph = new RenderParagraph(Document);
			area.Children.Add(paragraph);
			paragraph.Style.SetMargins(null, null, new LengthAbs(-_entryHangingIndent.Value, _entryHangingIndent.Units), null);
			paragraph.Style.Parents = info.Entry.Style;
			paragraph.SplitVertBehavior = EntrySplitBehavior;
			++Document.TotalDocElements;
			CreateIndexEntryRunIn(paragraph, info, level);
		}
		/// <summary>
		/// Adds a new section area for a letter to this object's children, passing on
		/// FireProgressEvent and the letter split behavior. A heading text styled by HeadingStyle
		/// is added only when LetterFormat yields a nonempty string; a format that throws falls
		/// back to the bare letter, so an empty LetterFormat leaves the section without a heading.
		/// </summary>
		RenderArea CreateIndexHeading(char letter)
		{
			RenderArea area = new RenderArea(Document);
			area.FireProgressEvent = FireProgressEvent;
			area.SplitVertBehavior = LetterSplitBehavior;
			Children.Add(area);
			++Document.TotalDocElements;
			string letterFormat;
			try
			{
				letterFormat = string.Format(this.LetterFormat, letter);
			}
			catch
			{
				letterFormat = new string(letter, 1);
			}
			if (!string.IsNullOrEmpty(letterFormat))
			{
				RenderText text = new RenderText(Document, letterFormat);
				text.Style.Parents = HeadingStyle;
				area.Children.Add(text);
				++Document.TotalDocElements;
			}
			return area;
		}
		#endregion
		/// <summary>
		/// Sets KeepTogether on a section's heading text to the section's next child. Skips null,
		/// sections with fewer than two children, and sections whose first child is not a
		/// RenderText.
		/// </summary>
		void SeparateUnbreakableAreas(RenderArea section)
		{
			if (
				   section != null
					&& section.HasChildren
					&& section.Children.Count > 1
					&& section.Children[0] is RenderText
				)
			{
				section.Children[0].KeepTogether = section.Children[1];
			}
		}
		/// <summary>
		/// Depth-first search for the node that holds the given entry, compared by reference;
		/// returns null when none matches.
		/// </summary>
		IndexEntryNode FindIndexEntryInfo(List<IndexEntryNode> list, IndexEntry entry)
		{
			foreach (IndexEntryNode info in list)
			{
				if (info.Entry == entry)
					return info;
				if (info.Children != null)
				{
					IndexEntryNode result = FindIndexEntryInfo(info.Children, entry);
					if (result != null)
						return result;
				}
			}
			return null;
		}
		/// <summary>
		/// Recursively visits every paragraph in the collection. Each content object tagged with an
		/// IndexEntry in UserData gets a hyperlink to that entry's paragraph, if one was recorded,
		/// and its tag is cleared either way.
		/// </summary>
		void ReplaceSeeAlsoByHyperlinks(RenderObjectCollection col, List<IndexEntryNode> list)
		{
			foreach (RenderObject child in col)
			{
				RenderParagraph p = child as RenderParagraph;
				if (p != null && p.HasContent)
				{
					foreach (ParagraphObject obj in p.Content)
					{
						IndexEntry seeAlso = obj.UserData as IndexEntry;
						if (seeAlso != null)
						{
							IndexEntryNode seeAlso_info = FindIndexEntryInfo(list, seeAlso);
							if (seeAlso_info != null && seeAlso_info.Location != null)
								obj.Hyperlink = new C1Hyperlink(new C1LinkTargetDocumentLocation(seeAlso_info.Location));
							obj.UserData = null;
						}
					}
				}
				if (child.HasChildren)
					ReplaceSeeAlsoByHyperlinks(child.Children, list);
			}
		}

		/// <summary>
		/// Does nothing without entries. Top-level nodes are grouped by the uppercased first
		/// character of their caption, with an empty caption counted as a space. A new section
		/// starts whenever that character changes between consecutive sorted nodes; because sorting
		/// ignores case, "apple" and "Banana" go to sections A and B in that order. Children always
		/// stay in their parent's section.
		/// </summary>
		void CreateIndex()
		{
			if (!this.HasEntries)
				return;
			List<IndexEntryNode> list = CreateMoreEntries(this.Entries);
			char curLetter = ' ';
			RenderArea area = null;
			if (!this.RunIn)
			{
				foreach (IndexEntryNode info in list)
				{
					// The area == null test forces a heading for the first node even when its
					// letter equals the initial space.
					char letter = string.IsNullOrEmpty(info.Entry.Caption) ? ' ' : char.ToUpper(info.Entry.Caption[0]);
					if (area == null || curLetter != letter)
					{
						SeparateUnbreakableAreas(area);
						area = CreateIndexHeading(letter);
						curLetter = letter;
					}
					CreateIndexEntry(area, info, 1);
				}
			}
			else
			{
				foreach (IndexEntryNode info in list)
				{
					char letter = string.IsNullOrEmpty(info.Entry.Caption) ? ' ' : char.ToUpper(info.Entry.Caption[0]);
					if (area == null || curLetter != letter)
					{
						SeparateUnbreakableAreas(area);
						area = CreateIndexHeading(letter);
						curLetter = letter;
					}
					CreateIndexEntryRunIn(area, info, 1);
				}
			}
			// The loop links only the previous section when a new one starts, so the last section
			// is handled here.
			SeparateUnbreakableAreas(area);
			// Runs after all sections exist, because a see-also target may lie in a later section.
			ReplaceSeeAlsoByHyperlinks(Children, list);
		}



		/// <summary>
		/// Generates the index children only while this object has none, so later calls reuse them,
		/// then wraps this object in an area fragment.
		/// </summary>
		internal override RenderFragment CreateFragment()
		{
			if (!HasChildren) CreateIndex();
			RenderFragment fragment = new RenderAreaFragment(this);
			InitFragment(fragment);
			return fragment;
		}
	}
}
