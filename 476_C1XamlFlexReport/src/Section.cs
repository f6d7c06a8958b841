using System;
using System.ComponentModel;
using System.Linq;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using Strings = C1.Win.FlexReport.Localization.Strings;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
using Windows.Foundation;
using Strings = C1.Xaml.FlexReport.Localization.Strings;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// The <see cref="Section"/> class represents header, footer, page header,
	/// page footer or detail section of the report.
	/// </summary>
	public class Section : VisualReportObject
	{
		#region constants

		private const SectionTypeEnum c_DefType = SectionTypeEnum.Undefined;
		private const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
		private const SplitBehavior c_DefSplitBehavior = SplitBehavior.KeepTogether;
		private const bool c_DefVisible = true;
		private const bool c_DefRepeat = false;
		private const bool c_DefPrintAtPageBottom = false;
		private const bool c_DefUseColumnLayout = true;
		/// <summary>
		/// Default flag word must agree with c_DefVisible and c_DefUseColumnLayout, which are both
		/// true; the other flags start cleared.
		/// </summary>
		private const int c_DefFlags = c_flgVisible | c_flgUseColumnLayout;
		private const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.CanGrow;

		/// <summary>
		/// Bit masks packed into _flags; each must be a distinct power of two so that setting one
		/// never disturbs another.
		/// </summary>
		private const int c_flgVisible = 1;
		private const int c_flgRepeat = 2;
		private const int c_flgPrintAtPageBottom = 4;
		internal const int c_flgUseColumnLayout = 8;

		#endregion

		#region fields

		private BraneLia _owner;

		private SubSectionCollection _subSections;
		private SectionFields _fields;

		private SectionTypeEnum _type = c_DefType;
		private ForcePageBreakEnum _forcePageBreak = c_DefForcePageBreak;
		private int _flags = c_DefFlags;
		private AutoSizeBehavior _autoHeight = c_DefAutoHeight;
		private SplitBehavior _splitBehavior = c_DefSplitBehavior;

		private string _onFormat;
		private string _onPrint;
		private double? _renderHeight;

		#endregion

		#region object model

		/// <summary>
		/// Gets parent report this section belongs to.
		/// </summary>
		public override BraneLia ParentReport
		{
			// Only the internal setter or constructor assigns this; a section made by CreateSame
			// has no owner until one is given.
			get { return _owner; }
			internal set { _owner = value; }
		}

		/// <summary>
		/// Gets or sets section's name.
		/// </summary>
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		/// <summary>
		/// Gets type of this section.
		/// </summary>
		public SectionTypeEnum Type
		{
			get
			{
				return _type;
			}
			internal set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Gets collection of fields belonging to this <see cref="Section"/>.
		/// </summary>
		public FieldCollection Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets collection of report <see cref="SubSection"/>s.
		/// <para>
		///	Report <see cref="SubSection"/>s are rendered as columns on every
		/// occurrence of report <see cref="Section"/>.
		/// </para>
		/// </summary>
		public SubSectionCollection SubSections
		{
			get { return _subSections; }
		}


		/// <summary>
		/// Gets or sets whether this <see cref="Section"/> should be rendered.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return GetFlag(c_flgVisible); }
			set
			{
				// Skipping unchanged values keeps OnPropertyChanged from firing when nothing
				// changed; the other setters follow the same rule.
				if (Visible == value)
					return;
				SetFlag(c_flgVisible, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets section height.
		/// </summary>
		/// <remarks>
		/// Gets the total height of all <see cref="SubSection"/>s of this section.
		/// Can only be set when the section contains a single <see cref="SubSection"/>.
		/// </remarks>
		public double Height
		{
			get
			{
				// Index 0 is always present for sections made by the internal constructor. The sum
				// includes invisible subsections, e.g. 1.0 + 0.5 gives 1.5.
				double height = this.SubSections[0].Height;
				for (var i = 1; i < _subSections.Count; i++)
				{
					height += this.SubSections[i].Height;
				}
				return height;
			}
			set
			{
				// With several subsections there is no single height to assign, so this throws
				// instead of guessing a split.
				if (this.SubSections.Count > 1)
				{
					throw new System.Exception(Strings.SectionHeightCanNotBeSet);
				}
				this.SubSections[0].Height = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the section expands to accommodate data.
		/// </summary>
		[DefaultValue(AutoSizeBehavior.CanGrow)]
		public AutoSizeBehavior AutoHeight
		{
			get
			{
				return _autoHeight;
			}
			set
			{
				if (_autoHeight == value)
					return;
				_autoHeight = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets section splitting behaviour when items content exceed current page height.
		/// </summary>
		[DefaultValue(SplitBehavior.KeepTogether)]
		public SplitBehavior SplitBehavior
		{
			get
			{
				return _splitBehavior;
			}
			set
			{
				if (_splitBehavior == value)
					return;
				_splitBehavior = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets page break behavior before or after section content.
		/// </summary>
		[DefaultValue(ForcePageBreakEnum.None)]
		public ForcePageBreakEnum ForcePageBreak
		{
			get
			{
				return _forcePageBreak;
			}
			set
			{
				if (_forcePageBreak == value)
					return;
				_forcePageBreak = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether this section should be rendered on each new page.
		/// </summary>
		[DefaultValue(false)]
		public bool Repeat
		{
			get
			{
				return GetFlag(c_flgRepeat);
			}
			set
			{
				if (Repeat == value)
					return;
				SetFlag(c_flgRepeat, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether the section should be rendered in bottom of 
		/// the page regardless of any preceding elements.
		/// </summary>
		[DefaultValue(false)]
		public bool PrintAtPageBottom
		{
			get
			{
				return GetFlag(c_flgPrintAtPageBottom);
			}
			set
			{
				if (PrintAtPageBottom == value)
					return;
				SetFlag(c_flgPrintAtPageBottom, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether to use column layout when rendering next to each other.
		/// Only applies to sections Header, Detail and Footer.
		/// </summary>
		[DefaultValue(true)]
		public bool UseColumnLayout
		{
			get
			{
				return GetFlag(c_flgUseColumnLayout);
			}
			set
			{
				if (UseColumnLayout == value)
					return;
				SetFlag(c_flgUseColumnLayout, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// OnFormat script handler.
		/// </summary>
		[DefaultValue(null)]
		public string OnFormat
		{
			get
			{
				return _onFormat;
			}
			set
			{
				if (_onFormat == value)
					return;
				_onFormat = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// OnPrint script handler.
		/// </summary>
		[DefaultValue(null)]
		public string OnPrint
		{
			get
			{
				return _onPrint;
			}
			set
			{
				if (_onPrint == value)
					return;
				_onPrint = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets whether section was calculated prior rendering.
		/// </summary>
		public bool Calculated
		{
			get
			{
				return _renderHeight.HasValue;
			}
		}

		/// <summary>
		/// Gets section size with all <see cref="SubSection"/>s.
		/// </summary>
		public double RenderHeight
		{
			get
			{
				// -1 means "not available": it is returned outside an internal render or export,
				// and before InternalCalculateSize has run.
				var owner = ParentReport?.MasterReport;
				if (owner == null || (owner.BusyState != BeldaTorSourceBusyState.Generating &&
				                      owner.BusyState != BeldaTorSourceBusyState.Exporting))
				{
					return -1;
				}
				return _renderHeight.HasValue ? _renderHeight.Value : -1;
			}
		}

		#endregion

		#region ctors

		/// <summary>
		/// Used by CreateSame; it adds no subsection, so the copy gets its subsections from
		/// AssignFrom or from deserialization.
		/// </summary>
		private Section()
		{
			_subSections = new SubSectionCollection(this);
			_fields = new SectionFields(this);
		}

		/// <summary>
		/// Assigns fields and the flag directly so that construction raises no property-change
		/// notifications.
		/// </summary>
		internal Section(BraneLia owner, SectionTypeEnum type, string name, bool visible) : this()
		{
			_owner = owner;
			_type = type;
			_name = name;
			SetFlag(c_flgVisible, visible);
			var header = new SubSection
			{
				ParentSection = this
			};
			// Every section starts with one subsection, which the Height getter and setter rely
			// on.
			this._subSections.Items.Add(header);
		}

		#endregion

		#region internal interface

		internal override IC1PropsTable GetPropsTable() { return s_PropsTable; }

		private bool GetFlag(int mask)
		{
			return Utils.GetFlag(_flags, mask);
		}

		internal void SetFlag(int mask, bool value)
		{
			Utils.SetFlag(ref _flags, mask, value);
		}

		protected internal override ReportObject CreateSame()
		{
			return new Section();
		}

		/// <summary>
		/// Invoked from <see cref="BraneLia"/> at the begining of render.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();
			foreach (var subSection in _subSections)
			{
				subSection.BeforeRender();
			}
		}

		/// <summary>
		/// Invoked from <see cref="BraneLia"/> at the end of render. 
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();
			foreach (var subSection in _subSections)
			{
				subSection.AfterRender();
			}
		}

		internal void PrecalculateFields()
		{
			// Fields are looked up in the report-wide FieldList by section type, not through this
			// section's own collection.
			foreach (var field in ParentReport.FieldList)
			{
				if (field.Section != this.Type)
					continue;
				field.PrecalculateValues();
			}
		}

		internal void ResetState()
		{
			OutlineLabel.ResetValue();
			Bookmark.ResetValue();
			foreach (var subSection in _subSections)
			{
				subSection.ResetState();
			}
		}

		internal void InternalCalculateSize(bool updateRunningValue, bool fireEvents = true)
		{
			// State is reset before the format event fires, so outline and bookmark values set by
			// the event are kept for this pass.
			ResetState();
			if (fireEvents)
			{
				_owner.DoOnFormatSection(this);
			}
			// Field values are calculated after the format event, so they see whatever the event
			// changed.
			foreach (var field in ParentReport.FieldList)
			{
				if (field.Section != this.Type)
					continue;
				var dataField = field as Field;
				dataField?.CalculateValue(updateRunningValue);
			}
			// Assigning a value here is what makes Calculated return true.
			_renderHeight = 0.0;
			foreach (var subSection in _subSections)
			{
				// Invisible subsections add nothing to the render height, unlike the design-time
				// Height.
				if (!subSection.Visible)
					continue;
				subSection.CalculateSize();
				_renderHeight += subSection.RenderHeight;
			}
			// Adds half of each horizontal border, e.g. top 2 and bottom 4 add 3.
			_renderHeight += Border.Top.ActualWidth / 2 + Border.Bottom.ActualWidth / 2; // paint at half width
		}

		internal SectionBrick BuildBrick()
		{
			var result = new SectionBrick(this) {SectionType = Type};
			result.SplitVertBehavior = SplitBehavior;
			result.Repeat = Repeat;
			result.PrintAtPageBottom = PrintAtPageBottom;
			// Header, footer and page-level sections never get column layout. Other sections use
			// the report's layout only when UseColumnLayout is set.
			if (_type == SectionTypeEnum.Footer || _type == SectionTypeEnum.Header ||
			    _type == SectionTypeEnum.PageFooter || _type == SectionTypeEnum.PageHeader)
			{
				result.ColumnLayout = ColumnLayout.None;
			}
			else if (UseColumnLayout)
			{
				result.ColumnLayout = ParentReport.Layout.ColumnLayout == ColumnLayoutEnum.Across
					? ColumnLayout.RowWise
					: ColumnLayout.ColWise;
			}
			else
			{
				result.ColumnLayout = ColumnLayout.None;
			}
			// The tag carries the section type as an int so the render object can be mapped back
			// to its section kind.
			result.RenderObject = new RenderArea {Tag = (int) Type};
			result.RenderFragment = new RenderAreaFragment(result.RenderObject);
			result.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
			result.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
			result.SetBorder(Border);
			result.ForcePageBreak = this.ForcePageBreak;
			var height = 0d;
			var width = 0d;
			// Visible subsections are stacked top to bottom, e.g. heights 1 and 2 put the second
			// at y = 1 for a total of 3.
			foreach (var subSection in _subSections)
			{
				if (!subSection.Visible)
					continue;
				var subSectionBrick = subSection.BuildBrick(result);
				result.SubSections.Add(subSectionBrick);
				var b = subSectionBrick.Bounds;
				subSectionBrick.Bounds = new Rect(0, height, b.Width, b.Height);
				height += b.Height;
				width = Math.Max(width, b.Width);
			}
			// Every subsection brick is widened to the widest one so that they line up as one
			// block.
			foreach (var subSectionBrick in result.SubSections)
			{
				subSectionBrick.Width = width;
			}
			// The brick's own top and bottom offsets are added to the stacked height.
			result.Bounds = new Rect(0, 0, width, height + result.TopOffset + result.BottomOffset);
			result.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
			result.RenderObject.Bookmark = this.Bookmark.Value;
			return result;
		}



		internal void RefreshBrick(SectionBrick brick)
		{
			// The style is built once and cached; later refreshes reuse it until the cache is
			// cleared.
			if (this.m_StyleCache.Style == null)
			{
				var key = new StyleKey { Border = this.Border, Background = this.Background };
				this.m_StyleCache.BuildStyle(key);
			}
			brick.RenderObject.Style.Parents = this.m_StyleCache.Style;
			foreach (var subSectionBrick in brick.SubSections)
			{
				subSectionBrick.SubSection.RefreshBrick(subSectionBrick);
			}
			// The section reference is dropped only after the subsection bricks are refreshed;
			// nothing may use brick.Section after this.
			brick.Section = null; // free memory
		}

		#endregion

		#region public interface

		/// <summary>
		/// Forces calculation of current report <see cref="Section"/> to determine its size.
		/// </summary>
		public void CalculateSize()
		{
			// Does not update running values or fire script events, so calling it does not change
			// report state beyond this section.
			InternalCalculateSize(false, false);
		}

		/// <summary>
		/// Assign properties of the other Section to current Section instance.
		/// </summary>
		/// <param name="source">Assigned Section instance.</param>
		/// <param name="assignName">Assign report object name together with object properties.</param>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			var s = source as Section;
			if (s != null)
			{
				_forcePageBreak = s._forcePageBreak;
				// The whole flag word is copied, so Visible, Repeat, PrintAtPageBottom and
				// UseColumnLayout come across together.
				_flags = s._flags;
				_onFormat = s._onFormat;
				_onPrint = s._onPrint;
				_splitBehavior = s._splitBehavior;
				_autoHeight = s._autoHeight;
				// A source that is not a Section gets only the base properties copied.
				_subSections.AssignFrom(s._subSections);
			}
		}

		#endregion

		#region PropsTable

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : PropsTable<Section>
		{
			private const string c_SubSections = "SubSections";
			private const string c_Type = "Type";
			private const string c_ForcePageBreak = "ForcePageBreak";
			private const string c_KeepTogether = "gKeepTogether";
			private const string c_Visible = "Visible";
			private const string c_Repeat = "Repeat";
			private const string c_PrintAtPageBottom = "PrintAtPageBottom";
			private const string c_AutoHeight = "AutoHeight";
			private const string c_OnFormat = "OnFormat";
			private const string c_OnPrint = "OnPrint";
			private const string c_SplitBehavior = "SplitBehavior";
			private const string c_UseColumnLayout = "UseColumnLayout";

			public PropsTable()
			{
				RegisterProp(c_SubSections, 
					delegate(C1WriterBase w, Section o) { w.WriteCollection(c_SubSections, o._subSections, false, false, false, true); }, 
					delegate(C1ReaderBase r, Section o) { r.ReadCollection(o._subSections); });
				RegisterProp(c_Type, 
					delegate(C1WriterBase w, Section o) { w.WriteEnum(c_Type, o._type, c_DefType); }, 
					delegate(C1ReaderBase r, Section o) { o._type = r.ReadEnum<SectionTypeEnum>(); });
				RegisterProp(c_ForcePageBreak, 
					delegate(C1WriterBase w, Section o) { w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak); }, 
					delegate(C1ReaderBase r, Section o) { o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>(); });
				RegisterProp(c_SplitBehavior, 
					delegate(C1WriterBase w, Section o) { w.WriteEnum(c_SplitBehavior, o._splitBehavior, c_DefSplitBehavior); }, 
					delegate(C1ReaderBase r, Section o) { o._splitBehavior = r.ReadEnum<SplitBehavior>(); });
				// Flag properties are written through their getters but read straight into _flags,
				// so reading raises no change notifications.
				RegisterProp(c_Visible, 
					delegate(C1WriterBase w, Section o) { w.WriteBool(c_Visible, o.Visible, c_DefVisible); }, 
					delegate(C1ReaderBase r, Section o) { r.ReadFlag(ref o._flags, c_flgVisible); });
				RegisterProp(c_Repeat, 
					delegate(C1WriterBase w, Section o) { w.WriteBool(c_Repeat, o.Repeat, c_DefRepeat); }, 
					delegate(C1ReaderBase r, Section o) { r.ReadFlag(ref o._flags, c_flgRepeat); });
				RegisterProp(c_PrintAtPageBottom, 
					delegate(C1WriterBase w, Section o) { w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom); }, 
					delegate(C1ReaderBase r, Section o) { r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom); });
				RegisterProp(c_UseColumnLayout, 
					delegate(C1WriterBase w, Section o) { w.WriteBool(c_UseColumnLayout, o.UseColumnLayout, c_DefUseColumnLayout); }, 
					delegate(C1ReaderBase r, Section o) { r.ReadFlag(ref o._flags, c_flgUseColumnLayout); });
				RegisterProp(c_AutoHeight, 
					delegate(C1WriterBase w, Section o) { w.WriteEnum(c_AutoHeight, o._autoHeight, c_DefAutoHeight); }, 
					delegate(C1ReaderBase r, Section o) { o._autoHeight = r.ReadEnum<AutoSizeBehavior>(); });
				// Null and empty scripts are not written, and a missing entry leaves the field
				// null.
				RegisterProp(c_OnFormat, 
					delegate(C1WriterBase w, Section o) { w.WriteIfNotNullOrEmpty(c_OnFormat, o._onFormat); }, 
					delegate(C1ReaderBase r, Section o) { o._onFormat = r.ReadString(); });
				RegisterProp(c_OnPrint, 
					delegate(C1WriterBase w, Section o) { w.WriteIfNotNullOrEmpty(c_OnPrint, o._onPrint); }, 
					delegate(C1ReaderBase r, Section o) { o._onPrint = r.ReadString(); });
			}
		}

		#endregion
	}
}
