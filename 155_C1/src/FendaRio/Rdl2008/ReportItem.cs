/*
 * Defines the base report item of an RDL report layout, the collections that hold report items, a
 * two-level lookup keyed by chart series type and subtype, and the chart axis title element. A
 * report item gets its report, contexts and style cache through its owner, which is a ReportItems
 * collection, so most runtime members need the item to be attached first. The ReportItems change
 * hooks keep the owning report's item registry in step with inserts, removals, replacements and
 * clears. Render wraps the subclass's InternalRender: it saves context state, applies the name,
 * document map entry, bookmark anchor, first usable action link, z-order and hidden state to the
 * produced object, then restores state. ReportItemList is a read-only snapshot that can be sorted
 * top-to-bottom, then left-to-right. ChartAxisTitle resolves its caption, position and orientation
 * through the script engine and its bound expression host.
 */
namespace C1.FendaRio.Rdl2008
{
	using System;
	using System.Xml.Serialization;
	using System.Reflection;
	using System.ComponentModel;
	using System.Collections.Generic;
	using C1.FendaRio.Rdl2008.Scripting;
	using C1.FenleVel;
	using C1.FenleVel.Serialization;
	using static C1.FenleVel.Utils;
using SmartAssembly.Attributes;

	public abstract partial class ReportItem : ReportElement, IOwnedCollectionItem, ICollectionOwner, IStyleOwner, IActionInfoOwner, IC1SerializableObject
	{
		private const DataElementOutput c_DefDataElementOutput = DataElementOutput.Auto;

		/// <summary>
		/// The private fields carry the XML element names, so the serializer reads and writes these
		/// fields rather than the public properties.
		/// </summary>
		[XmlAttribute("Name")]
		private string _name;
		[XmlElement("ActionInfo"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private ActionInfo _actionInfo;
		[XmlElement("Top")]
		private ReportSize _top = c_DefaultTop;
		[XmlElement("Left")]
		private ReportSize _left = c_DefaultLeft;
		[XmlElement("Height")]
		private ReportSize _height;
		[XmlElement("Width")]
		private ReportSize _width;
		[XmlElement("ZIndex")]
		private int _zIndex;
		[XmlElement("Visibility"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Visibility _visibility;
		[XmlElement("ToolTip")]
		private RdlString _toolTip;
		[XmlElement("DocumentMapLabel")]
		private RdlString _documentMapLabel;
		[XmlElement("Bookmark")]
		private RdlString _bookmark;
		[XmlElement("RepeatWith")]
		private string _repeatWith;
		/// <summary>
		/// Has no XmlElement attribute of its own; it is serialized through the
		/// SerializeCustomProperties property below.
		/// </summary>
		private CustomProperties _customProperties;
		[XmlElement("DataElementName")]
		private string _dataElementName;
		[XmlElement("DataElementOutput"), DefaultValue(DataElementOutput.Auto)]
		private DataElementOutput _dataElementOutput;

		/// <summary>
		/// Expression host bound by ScriptHostOwnerSetHost; passed to the script engine when the
		/// document map label and bookmark expressions are evaluated.
		/// </summary>
		private ReportItemHostBase _host;

		/// <summary>
		/// Action info, visibility and custom properties are created here and exposed by
		/// getter-only properties. They are never replaced, only filled by AssignFrom or
		/// deserialization, so callers can rely on them being non-null.
		/// </summary>
		public ReportItem()
		{
			_actionInfo = new ActionInfo(this);
			_visibility = new Visibility();
			_customProperties = new CustomProperties();
		}

		/// <summary>
		/// Routes the CustomProperties XML element through the collection's own serialize data, in
		/// both directions.
		/// </summary>
		[XmlElement("CustomProperties"), C1TypeSerialization(C1TypeSerializationEnum.None)]
		CustomPropertiesData SerializeCustomProperties
		{
			get { return _customProperties.GetSerializeData(); }
			set { _customProperties.SetSerializeData(value); }
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeCustomProperties()
		{
			return _customProperties.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeVisibility()
		{
			return _visibility.ShouldSerialize();
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeActionInfo()
		{
			return _actionInfo.ShouldSerialize();
		}

		/// <summary>
		/// Top and Left start at zero inches, and the check below writes them out only when they
		/// differ from that default.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeTop()
		{
			return _top != c_DefaultTop;
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeLeft()
		{
			return _left != c_DefaultLeft;
		}

		private static readonly ReportSize c_DefaultTop = new ReportSize(ReportSizeType.Inch, 0);
		private static readonly ReportSize c_DefaultLeft = new ReportSize(ReportSizeType.Inch, 0);

		/// <summary>
		/// Converts an origin and a size to report units. When the check on the size against zero
		/// holds, the origin moves by the size and the size becomes its absolute value, so the pair
		/// always describes a span with a non-negative length. For example, origin 5 and size -2
		/// give origin 3 and size 2.
		/// </summary>
		private void GetDim(ReportSize c, ReportSize s, out double cc, out double ss)
		{
			cc = ToRU(c);
			ss = ToRU(s);
			if (FC.L(ss, 0))
			{
				cc = cc + ss;
				ss = Math.Abs(ss);
			}
		}

		/// <summary>
		/// Builds the item's rectangle from Left/Width and Top/Height, with any reversed size
		/// handled by GetDim.
		/// </summary>
		internal RectangleD GetBounds()
		{
			double x, dx;
			GetDim(_left, _width, out x, out dx);
			double y, dy;
			GetDim(_top, _height, out y, out dy);
			return new RectangleD(x, y, dx, dy);
		}

		/// <summary>
		/// Evaluates the label expression against the current context and host. defaultValue is
		/// returned when the expression gives nothing.
		/// </summary>
		internal string GetDocumentMapLabel(string defaultValue)
		{
			return RdlReportScriptEngine.GetString(this, _documentMapLabel, CurrentContext, _host, ReportItemHostBase.c_DocumentMapLabel, defaultValue);
		}

		internal string GetBookMark(string defaultValue)
		{
			return RdlReportScriptEngine.GetString(this, _bookmark, CurrentContext, _host, ReportItemHostBase.c_Bookmark, defaultValue);
		}

		internal double ToRU(ReportSize size)
		{
			return Report.ToRU(size);
		}

		/// <summary>
		/// The add/remove/clear/enumerate hooks here are empty by default; container items override
		/// them to reach their nested items.
		/// </summary>
		internal virtual void RemoveChildrenFromReport(FendaRioReport report)
		{
		}

		internal virtual void AddChildrenToReport(FendaRioReport report)
		{
		}

		internal abstract RenderResult InternalRender(IProgressNotify progressNotify);

		internal virtual void ClearTemporaryInfo()
		{
		}

		/// <summary>
		/// Context state is saved first and restored last. The document map label is pushed only
		/// when a label exists, and it is popped before the state is restored, in the reverse order
		/// of setup.
		/// </summary>
		internal virtual RenderResult Render(IProgressNotify progressNotify)
		{
			CurrentContext.SaveState();
			OutlineNode docMapNdoe = null;
			if (!RdlString.IsNullOrEmpty(_documentMapLabel))
			{
				// The item's Name is the default, so an empty evaluated label still yields a map
				// entry.
				docMapNdoe = CurrentContext.SetCurrentDocumentMapLabel(GetDocumentMapLabel(Name));
			}
			RenderResult result = InternalRender(progressNotify);
			if (result.RenderObject != null)
			{
				result.RenderObject.Name = Name;
				if (docMapNdoe != null)
				{
					// Points the document map entry at the rendered object so that navigating the
					// map lands on it.
					docMapNdoe.LinkTarget = new C1.FenleVel.C1LinkTargetDocumentLocation(result.RenderObject);
				}
				if (!RdlString.IsNullOrEmpty(_bookmark))
				{
					var mark = GetBookMark(null);
					if (!string.IsNullOrEmpty(mark))
					{
						result.RenderObject.Anchors.Add(new C1Anchor(mark));
					}
				}
				// Actions are scanned in order. Within each action a hyperlink is tried before a
				// bookmark link, and the first one that evaluates to a non-empty string becomes
				// the object's only hyperlink; the break stops any later action from overriding
				// it.
				foreach (Action action in _actionInfo.Actions)
				{
					if (!RdlString.IsNullOrEmpty(action.Hyperlink))
					{
						var link = action.GetHyperlink(CurrentContext, null);
						if (!string.IsNullOrEmpty(link))
						{
							result.RenderObject.Hyperlink = new C1.FenleVel.C1Hyperlink(new C1LinkTargetFile(link));
							break;
						}
					}
					if (!RdlString.IsNullOrEmpty(action.BookmarkLink))
					{
						var link = action.GetBookmarkLink(CurrentContext, null);
						if (!string.IsNullOrEmpty(link))
						{
							result.RenderObject.Hyperlink = new C1.FenleVel.C1Hyperlink(new C1LinkTargetAnchor(link));
							break;
						}
					}
				}
				result.RenderObject.ZOrder = ZIndex;
				// Hidden is applied only when visibility is defined and its expression evaluates
				// true in the current context. Otherwise the object keeps its default visibility.
				if (Visibility.Defined && Visibility.GetHidden(CurrentContext, false))
				{
					result.RenderObject.Visibility = C1.FenleVel.VisibilityEnum.Hidden;
				}
			}
			if (docMapNdoe != null)
			{
				CurrentContext.RestoreCurrentDocumentMapLabel();
			}
			CurrentContext.RestoreState();
			return result;
		}

		internal virtual bool BuildData(DataNode parentDataNode)
		{
			return true;
		}

		/// <summary>
		/// By default a leaf item adds itself to the parent structure node and reports success.
		/// </summary>
		internal virtual bool BuildStructure(StructureNode parent)
		{
			parent.Items.Add(this);
			return true;
		}

		internal virtual bool InternalUpdateDataVisibility()
		{
			return true;
		}

		/// <summary>
		/// The try/finally restores the body context even if a subclass override throws. Subclasses
		/// override InternalUpdateDataVisibility, not this method.
		/// </summary>
		internal bool UpdateDataVisibility()
		{
			BodyContext.SaveState();
			try
			{
				return InternalUpdateDataVisibility();
			}
			finally
			{
				BodyContext.RestoreState();
			}
		}

		internal virtual void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
		{
		}

		internal virtual int GetProgressIterationCount()
		{
			return 0;
		}

		protected override Type ScriptContextHostType
		{
			get { return typeof(ReportItemHostBase); }
		}

		/// <summary>
		/// Collects every nested object that needs its own expression host: visibility, each
		/// action, and the custom properties' owners, after the base owners.
		/// </summary>
		protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
		{
			base.ScriptHostOwnerGetChildren(children);
			children.Add(_visibility);
			foreach (Action action in _actionInfo.Actions)
			{
				children.Add(action);
			}
			_customProperties.GetScriptHostOwners(children);
		}

		protected override void ScriptHostOwnerSetHost(ExpressionHostBase host)
		{
			this._host = (ReportItemHostBase)host;
		}

		/// <summary>
		/// These accessors return null when the item is not attached to a report.
		/// </summary>
		protected C1PrintDocument Doc
		{
			get
			{
				var report = Report;
				return report == null ? null : report.Doc;
			}
		}

		/// <summary>
		/// Unlike the accessors around it, this one dereferences Report directly, so it is only
		/// usable on an attached item.
		/// </summary>
		internal FC FC
		{
			get { return Report.FC; }
		}

		internal StyleCache StyleCache
		{
			get
			{
				var report = Report;
				return report == null ? null : report.StyleCache;
			}
		}

		internal DataRuntime DataRuntime
		{
			get
			{
				var report = Report;
				return report == null ? null : report.DataRuntime;
			}
		}

		internal BodyContext BodyContext
		{
			get
			{
				var report = Report;
				return report == null ? null : report.BodyContext;
			}
		}

		internal ReportContextBase CurrentContext
		{
			get
			{
				var report = Report;
				return report == null ? null : report.CurrentContext;
			}
		}

		internal IReportItemOwner Owner
		{
			get { return (IReportItemOwner)base.Owner; }
			set { base.Owner = value; }
		}

		/// <summary>
		/// Owned sub-objects (action info, visibility, custom properties) are copied into this
		/// item's existing instances with AssignFrom. The remaining fields are assigned directly. A
		/// source that is not a ReportItem copies only the base part.
		/// </summary>
		public override void AssignFrom(ReportElement source)
		{
			base.AssignFrom(source);
			var src = source as ReportItem;
			if (src != null)
			{
				_actionInfo.AssignFrom(src._actionInfo);
				_top = src._top;
				_left = src._left;
				_height = src._height;
				_width = src._width;
				_zIndex = src._zIndex;
				_visibility.AssignFrom(src._visibility);
				_toolTip = src._toolTip;
				_documentMapLabel = src._documentMapLabel;
				_bookmark = src._bookmark;
				_repeatWith = src._repeatWith;
				_customProperties.AssignFrom(src._customProperties);
				_dataElementName = src._dataElementName;
				_dataElementOutput = src._dataElementOutput;
			}
		}

		/// <summary>
		/// Null until the item is placed in an owner that belongs to a report.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				return Owner != null ? Owner.Report : null;
			}
		}

		public string Name
		{
			get { return _name; }
			// Rejects a null or empty name with ArgumentException. When the item is attached, the
			// report validates the new name before it is stored. Detached items skip that check.
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					throw new ArgumentException();
				}
				var report = Report;
				if (report != null)
				{
					report.CheckReportItemName(this, value);
				}
				_name = value;
			}
		}

		public ActionInfo ActionInfo
		{
			get { return _actionInfo; }
		}

		public ReportSize Top
		{
			get { return _top; }
			set { _top = value; }
		}

		public ReportSize Left
		{
			get { return _left; }
			set { _left = value; }
		}

		public ReportSize Width
		{
			get { return _width; }
			set { _width = value; }
		}

		public ReportSize Height
		{
			get { return _height; }
			set { _height = value; }
		}

		/// <summary>
		/// A missing Left or Width counts as empty. With a negative width, Right stays at Left:
		/// Left 2in and Width -1in gives Right 2in, while Width 1in gives 3in.
		/// </summary>
		public ReportSize Right
		{
			get
			{
				ReportSize l = (_left == null) ? ReportSize.Empty : _left;
				ReportSize w = (_width == null) ? ReportSize.Empty : _width;
				return (w.IsNeg) ? l : l + w;
			}
		}

		/// <summary>
		/// Same rule as Right, applied vertically to Top and Height.
		/// </summary>
		public ReportSize Bottom
		{
			get
			{
				ReportSize t = (_top == null) ? ReportSize.Empty : _top;
				ReportSize h = (_height == null) ? ReportSize.Empty : _height;
				return (h.IsNeg) ? t : t + h;
			}
		}

		public int ZIndex
		{
			get { return _zIndex; }
			set { _zIndex = value; }
		}

		public Visibility Visibility
		{
			get { return _visibility; }
		}

		public RdlString ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}

		public RdlString DocumentMapLabel
		{
			get { return _documentMapLabel; }
			set { _documentMapLabel = value; }
		}

		public RdlString Bookmark
		{
			get { return _bookmark; }
			set { _bookmark = value; }
		}

		public string RepeatWith
		{
			get { return _repeatWith; }
			set { _repeatWith = value; }
		}

		public CustomProperties CustomProperties
		{
			get { return _customProperties; }
		}

		public string DataElementName
		{
			get { return _dataElementName; }
			set { _dataElementName = value; }
		}

		public DataElementOutput DataElementOutput
		{
			get { return _dataElementOutput; }
			set { _dataElementOutput = value; }
		}

		/// <summary>
		/// Assigning an owner of any other type fails at this cast.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get
			{
				return Owner;
			}
			set
			{
				Owner = (IReportItemOwner)value;
			}
		}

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

		void IC1SerializableObject.SetParent(object parent)
		{
		}

		/// <summary>
		/// Registers the freshly read item with its report. Report is reached through Owner, so the
		/// owner must already be set when this runs.
		/// </summary>
		void IC1SerializableObject.AfterDeserialization(SerializerBase serializer)
		{
			Report.ReportItems.Add(this);
		}

		string IC1SerializableObject.Text
		{
			get { return null; }
			set { }
		}
	}

	/// <summary>
	/// Owned collection of report items whose change hooks mirror inserts, removals, replacements
	/// and clears into the owning report.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ReportItems : OwnedCollection, IReportItemOwner, IReportElementOwner
	{
		public ReportItems(ICollectionOwner owner) : base(owner)
		{
		}

		/// <summary>
		/// When the collection belongs to a report, each item still in the inner list is removed
		/// from that report.
		/// </summary>
		protected override void OnClear()
		{
			base.OnClear();
			var report = Report;
			if (report != null)
			{
				foreach (ReportItem ri in InnerList)
				{
					report.RemoveReportItem(ri);
				}
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			var report = Report;
			if (report != null)
			{
				report.RemoveReportItem((ReportItem)value);
			}
		}

		/// <summary>
		/// A replacement unregisters the old item before registering the new one.
		/// </summary>
		protected override void OnSet(int index, object oldValue, object newValue)
		{
			base.OnSet(index, oldValue, newValue);
			var report = Report;
			if (report != null)
			{
				report.RemoveReportItem((ReportItem)oldValue);
				report.AddReportItem((ReportItem)newValue);
			}
		}

		protected override void OnInsert(int index, object value)
		{
			base.OnInsert(index, value);
			var report = Report;
			if (report != null)
			{
				report.AddReportItem((ReportItem)value);
			}
		}

		protected internal override Type GetItemType()
		{
			return typeof(ReportItem);
		}

		/// <summary>
		/// Returns a new, sorted copy. The collection's own order is left unchanged.
		/// </summary>
		internal ReportItemList Sort()
		{
			ReportItemList riList = new ReportItemList();
			foreach (ReportItem ri in this)
			{
				riList.Add(ri);
			}
			riList.Sort();
			return riList;
		}

		public int Add(ReportItem item)
		{
			return AddInt(item);
		}

		public void Remove(ReportItem item)
		{
			RemoveInt(item);
		}

		public void Insert(int index, ReportItem item)
		{
			InsertInt(index, item);
		}

		/// <summary>
		/// Null when the collection's owner is not an IReportElementOwner or has no report.
		/// </summary>
		public FendaRioReport Report
		{
			get
			{
				var owner = Owner as IReportElementOwner;
				return owner == null ? null : owner.Report;
			}
		}

		public ReportItem this[int index]
		{
			get
			{
				return (ReportItem)GetByIndex(index);
			}
			set
			{
				SetByIndex(index, value);
			}
		}

		FendaRioReport IReportElementOwner.Report
		{
			get
			{
				return Report;
			}
		}
	}

	/// <summary>
	/// Snapshot list exposed as read-only through IList: every interface mutator throws
	/// NotSupportedException or reports IsReadOnly, and only the internal methods change it.
	/// </summary>
	public class ReportItemList : IList<ReportItem>
	{
		List<ReportItem> _list = new List<ReportItem>();

		internal void Add(ReportItem ri)
		{
			_list.Add(ri);
		}

		internal void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		internal void Remove(ReportItem ri)
		{
			_list.Remove(ri);
		}

		internal void Sort()
		{
			_list.Sort(RenderComparer.s_Instance);
		}

		/// <summary>
		/// Returns the index of the first item whose name matches by ordinal string equality, or -1
		/// when none matches.
		/// </summary>
		public int IndexByName(string name)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				if (_list[i].Name == name)
				{
					return i;
				}
			}
			return -1;
		}

		public int IndexOf(ReportItem ri)
		{
			return _list.IndexOf(ri);
		}

		public ReportItem this[int index]
		{
			get { return _list[index]; }
		}

		int IList<ReportItem>.IndexOf(ReportItem item)
		{
			return _list.IndexOf(item);
		}

		void IList<ReportItem>.Insert(int index, ReportItem item)
		{
			throw new NotSupportedException();
		}

		void IList<ReportItem>.RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		ReportItem IList<ReportItem>.this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		void ICollection<ReportItem>.Add(ReportItem item)
		{
			throw new NotSupportedException();
		}

		void ICollection<ReportItem>.Clear()
		{
			throw new NotSupportedException();
		}

		bool ICollection<ReportItem>.Contains(ReportItem item)
		{
			return _list.Contains(item);
		}

		void ICollection<ReportItem>.CopyTo(ReportItem[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		int ICollection<ReportItem>.Count
		{
			get { return _list.Count; }
		}

		bool ICollection<ReportItem>.IsReadOnly
		{
			get { return true; }
		}

		bool ICollection<ReportItem>.Remove(ReportItem item)
		{
			throw new NotSupportedException();
		}

		IEnumerator<ReportItem> IEnumerable<ReportItem>.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		/// <summary>
		/// Orders items by their real top edge, then by their real left edge. Equal positions
		/// compare as 0, so their relative order after List.Sort is not guaranteed.
		/// </summary>
		private class RenderComparer : IComparer<ReportItem>
		{
			public static readonly RenderComparer s_Instance = new RenderComparer();

			/// <summary>
			/// Mirrors GetDim: when the check on the size holds, the size is added to the
			/// coordinate. For example, top 4 with height -1 sorts at 3.
			/// </summary>
			private double GetRealCoord(ReportItem ri, ReportSize coord, ReportSize size)
			{
				double s = ri.ToRU(size);
				if (ri.FC.L(s, 0))
				{
					return ri.ToRU(coord) + s;
				}
				else
				{
					return ri.ToRU(coord);
				}
			}

			int IComparer<ReportItem>.Compare(ReportItem x, ReportItem y)
			{
				int vc = Math.Sign(GetRealCoord(x, x.Top, x.Height) - GetRealCoord(y, y.Top, y.Height));
				if (vc == 0)
				{
					return Math.Sign(GetRealCoord(x, x.Left, x.Width) - GetRealCoord(y, y.Left, y.Width));
				}
				else
				{
					return vc;
				}
			}
		}
	}

	/// <summary>
	/// Internal semi-static wrapper on Dictionary to access to Dictionary through
	/// Enum values in storage/retrieval functions.
	/// </summary>
	/// <typeparam name="T">The type of the Dictionary value.</typeparam>
	internal class RdlChartTypeDict<T>
	{
		/// <summary>
		/// Outer key is the series type and inner key the subtype. Inner dictionaries are created
		/// the first time a value is set for that type.
		/// </summary>
		Dictionary<ChartSeriesType, Dictionary<ChartSeriesSubtype, T>> _data = new Dictionary<ChartSeriesType, Dictionary<ChartSeriesSubtype, T>>();

		public void SetValue(ChartSeriesType type, ChartSeriesSubtype subtype, T value)
		{
			Dictionary<ChartSeriesSubtype, T> col;
			if (!_data.TryGetValue(type, out col))
			{
				col = new Dictionary<ChartSeriesSubtype, T>();
				_data.Add(type, col);
			}
			// Setting an existing pair overwrites its value rather than throwing.
			col[subtype] = value;
		}

		/// <summary>
		/// Outputs default(T) and returns false when either the type or the subtype is absent.
		/// </summary>
		public bool TryGetValue(ChartSeriesType type, ChartSeriesSubtype subtype, out T value)
		{
			value = default(T);
			Dictionary<ChartSeriesSubtype, T> col;
			if (!_data.TryGetValue(type, out col))
			{
				return false;
			}
			return col.TryGetValue(subtype, out value);
		}

		public bool ContainsValue(ChartSeriesType type, ChartSeriesSubtype subtype)
		{
			Dictionary<ChartSeriesSubtype, T> col;
			if (!_data.TryGetValue(type, out col))
			{
				return false;
			}
			return col.ContainsKey(subtype);
		}
	}

	// ChartAxisTitle defines various features of a chart axis title.
	[C1ClassSerialization(true)]
	public partial class ChartAxisTitle : IStyleOwner, IScriptHostOwner
	{
		/// <summary>
		/// The property setters map null to these defaults, so the fields are never null.
		/// </summary>
		private static readonly RdlString c_DefCaption = RdlString.Empty;
		private static readonly RdlEnum<ChartAxisTitlePosition> c_DefPosition = new RdlEnum<ChartAxisTitlePosition>(ChartAxisTitlePosition.Center);
		private static readonly RdlEnum<ChartTextOrientation> c_DefTextOrientation = new RdlEnum<ChartTextOrientation>(ChartTextOrientation.Auto);

		[XmlElement("Caption")]
		private RdlString _caption = c_DefCaption;
		[XmlElement("Position"), TypeConverter(typeof(RdlEnum<ChartAxisTitlePosition>.TypeConverter))]
		private RdlEnum<ChartAxisTitlePosition> _position = c_DefPosition;
		[XmlElement("TextOrientation"), TypeConverter(typeof(RdlEnum<ChartTextOrientation>.TypeConverter))]
		private RdlEnum<ChartTextOrientation> _textOrientation = c_DefTextOrientation;
		[XmlElement("Style"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Style _style;

		private ChartAxisTitleHostBase _host;

		public ChartAxisTitle()
		{
			_style = new Style(this);
		}

		/// <summary>
		/// True when any member differs from its default or the style has content, which decides
		/// whether the whole title is written.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return _caption != c_DefCaption
				|| ShouldSerializePosition()
				|| ShouldSerializeStyle()
				|| ShouldSerializeTextOrientation();
		}

		/// <summary>
		/// The caption is always written whenever the title itself is written.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeCaption()
		{
			return true;
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializePosition()
		{
			return _position != c_DefPosition;
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeTextOrientation()
		{
			return _textOrientation != c_DefTextOrientation;
		}

		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		/// <summary>
		/// Each getter evaluates its expression through the bound host in the given context,
		/// falling back to the stored default.
		/// </summary>
		internal string GetCaption(IScriptContext context)
		{
			return RdlReportScriptEngine.GetString(this, _caption, context, _host, ChartAxisTitleHostBase.c_Caption, c_DefCaption);
		}

		internal ChartAxisTitlePosition GetPosition(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _position, context, _host, ChartAxisTitleHostBase.c_Position, (ChartAxisTitlePosition)c_DefPosition);
		}

		internal ChartTextOrientation GetTextOrientation(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _textOrientation, context, _host, ChartAxisTitleHostBase.c_TextOrientation, (ChartTextOrientation)c_DefTextOrientation);
		}

		/// <summary>
		/// Values are assigned directly, while the style is copied into this title's own Style
		/// instance.
		/// </summary>
		public void AssignFrom(ChartAxisTitle source)
		{
			_caption = source._caption;
			_position = source._position;
			_textOrientation = source._textOrientation;
			_style.AssignFrom(source._style);
		}

		public RdlString Caption
		{
			get { return _caption; }
			set { _caption = value == null ? c_DefCaption : value; }
		}

		public RdlEnum<ChartAxisTitlePosition> Position
		{
			get { return _position; }
			set { _position = value == null ? c_DefPosition : value; }
		}

		public RdlEnum<ChartTextOrientation> TextOrientation
		{
			get { return _textOrientation; }
			set { _textOrientation = value == null ? c_DefTextOrientation : value; }
		}

		public Style Style
		{
			get { return _style; }
		}

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartAxisTitleHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartAxisTitleHostBase)host;
		}

		/// <summary>
		/// The style is the only child that needs its own expression host.
		/// </summary>
		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return new IScriptHostOwner[] { _style };
		}

		/// <summary>
		/// Default colors supplied to the style: black for text and border, transparent for the
		/// background and gradient end.
		/// </summary>
		RdlColor IStyleOwner.DefBorderColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefBackgroundColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}

		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}
	}
}
