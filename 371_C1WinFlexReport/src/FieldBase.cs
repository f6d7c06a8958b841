/*
 * Abstract base for report fields. It holds a field's box, margins, auto-size and split modes,
 * anchor, z-order, visibility bit, hyperlink and right-to-left setting, and turns them into render
 * bricks. During rendering, CalculateSize combines the stored box with content sizes from the
 * abstract GetContent* methods to fill m_RenderBounds. BuildBrick and RefreshBrick then copy the
 * shared layout onto a brick that a derived class creates in InternalBuildBrick and finishes in
 * InternalRefreshBrick. Setters skip unchanged values and raise OnPropertyChanged, which stays
 * quiet while BeginUpdate/EndUpdate calls are open. Persistence goes through one shared PropsTable
 * of per-property writer/reader pairs, and Import reads an older XML node layout.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Drawing;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Rendering;
using FC = C1.Win.FlexReport.Rendering.FC;
using Font = System.Drawing.Font;
using C1.Win.FlexReport.Serialization;
using C1.Win.Interop;
using C1.Win.Localization;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Base class for all field classes defined in the BraneLia component. 
	/// </summary>
	public abstract class FieldBase : VisualReportObject, ICloneable
	{
		/// <summary>
		/// Bit masks combined into _flags through GetFlag/SetFlag. Only c_flgVisible is read or
		/// written in this class; c_flgMax is the next bit (2).
		/// </summary>
		internal const int c_flgVisible = 1 << 0; // 0000 0001
		internal const int c_flgMax     = 1 << 1; // 0000 0010

		/// <summary>
		/// Default values passed to the serializer writers and used by Import. Code that must
		/// respect subclass defaults calls the virtual GetDef* getters instead of these constants.
		/// </summary>
		private const int c_DefSubSectionIndex = 0;
		internal const bool c_DefVisible = true;
		internal const int c_DefZOrder = 1;

		internal const double c_DefMargin = 0;

		internal const ForcePageBreakEnum c_DefForcePageBreak = ForcePageBreakEnum.None;
		internal const AutoSizeBehavior c_DefAutoHeight = AutoSizeBehavior.None;
		private const AutoSizeBehavior c_DefAutoWidth = AutoSizeBehavior.None;
		internal const AnchorEnum c_DefAnchor = AnchorEnum.Top;
		private const SplitBehavior c_DefSplitVertBehavior = SplitBehavior.SplitIfNeeded;
		private const SplitBehavior c_DefSplitHorzBehavior = SplitBehavior.Never;

		#region Public Instance Fields (protected by Properties and subclassed in derivative objects)

		/// <summary>
		/// Backs ParentReport. It is null while the field is not attached to a report, and
		/// SubSection, SetZOrder and ActualRightToLeft check for that.
		/// </summary>
		private BraneLia _report;
		//report and fields
		internal SectionTypeEnum _section;
		/// <summary>
		/// Index into the SubSections list of the section named by _section. SubSection returns
		/// null when it is out of range.
		/// </summary>
		internal int _subSectionIndex;
		/// <summary>
		/// Bit set read through GetFlag/SetFlag; the serializer reader and Import write the Visible
		/// bit into it directly.
		/// </summary>
		internal int _flags;
		//position and size
		internal double _left;
		/// <summary>
		/// Stored box of the field, in twips per the property descriptions. Right and Bottom are
		/// derived as _left + _width and _top + _height.
		/// </summary>
		internal double _top;
		internal double _width;
		internal double _height;
		//margins
		internal		double _marginLeft;
		/// <summary>
		/// Inner spacing between the field edge and its content. The public setters reject
		/// negatives, but the serializer readers, Import and AssignFrom assign these fields
		/// directly.
		/// </summary>
		internal		double _marginTop;
		internal		double _marginRight;
		internal		double _marginBottom;
		internal ForcePageBreakEnum _forcePageBreak;
		internal AutoSizeBehavior _autoHeight;
		private AutoSizeBehavior _autoWidth;
		internal AnchorEnum _anchor;
		/// <summary>
		/// Initialized here because the constructor does not set the z-order; a new field starts at
		/// 1.
		/// </summary>
		internal int _zOrder = c_DefZOrder;
		//KeepTogether split
		internal SplitBehavior _splitVertBehavior;
		private SplitBehavior _splitHorzBehavior;

		/// <summary>
		/// Created once in the constructor and never replaced. AssignFrom and the serializer reader
		/// fill this existing object.
		/// </summary>
		private ReportHyperlink _hyperlink;

		/// <summary>
		/// Null means inherit: ActualRightToLeft then falls back to the report's setting.
		/// </summary>
		private bool? _rightToLeft;

		#endregion

		#region Private Instance Fields

		/// <summary>
		/// Nesting depth of BeginUpdate calls. While it is above zero, OnPropertyChanged returns
		/// without notifying.
		/// </summary>
		private int _updateCounter;

		#endregion

		#region Internal Instance Fields

		/// <summary>
		/// CalculateSize writes only Width and Height here. The Render* properties expose this
		/// rectangle only while the master report renders or prints.
		/// </summary>
		internal Rect m_RenderBounds;
		//when AutoHeight is set
		internal bool m_WidthAutoCalculated;
		/// <summary>
		/// Set by CalcDimension: true when the render size came from content measurement rather
		/// than the stored size.
		/// </summary>
		internal bool m_HeightAutoCalculated;
		internal int m_RenderIndex = 0;

		#endregion

		#region Constructors

		/// <summary>
		/// Visible by default. The virtual GetDef* getters run here before any derived constructor
		/// body, so overrides must return constants and not depend on derived instance state.
		/// </summary>
		public FieldBase()
		{
			SetFlag(c_flgVisible, true);
			_splitVertBehavior = GetDefSplitVertBehavior();
			_splitHorzBehavior = GetDefSplitHorzBehavior();
			_autoWidth = GetDefAutoWidth();
			_autoHeight = GetDefAutoHeight();
			_hyperlink = new ReportHyperlink { Owner = this };
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reports RightToLeft as worth serializing whenever it was set explicitly, even to the
		/// same value the report would supply. The PropsTable writer checks it, and
		/// ResetRightToLeft returns the field to inheriting.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeRightToLeft()
		{
			return _rightToLeft.HasValue;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected void ResetRightToLeft()
		{
			_rightToLeft = null;
		}

		#region IDE Util Methods

		/// <summary>
		/// These ShouldSerializeX/ResetX pairs follow the System.ComponentModel naming pattern
		/// found by reflection. Each compares against the virtual default getter, so a subclass
		/// with a different default is handled correctly.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeSplitVertBehavior()
		{
			return _splitVertBehavior != GetDefSplitVertBehavior();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetSplitVertBehavior()
		{
			_splitVertBehavior = GetDefSplitVertBehavior();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeSplitHorzBehavior()
		{
			return _splitHorzBehavior != GetDefSplitHorzBehavior();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetSplitHorzBehavior()
		{
			_splitHorzBehavior = GetDefSplitHorzBehavior();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeAutoWidth()
		{
			return _autoWidth != GetDefAutoWidth();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetAutoWidth()
		{
			_autoWidth = GetDefAutoWidth();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeAutoHeight()
		{
			return _autoHeight != GetDefAutoHeight();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private void ResetAutoHeight()
		{
			_autoHeight = GetDefAutoHeight();
		}

		/// <summary>
		/// Hyperlink serialization and reset are delegated to the ReportHyperlink object itself.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeHyperlink()
		{
			return _hyperlink.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal void ResetHyperlink()
		{
			_hyperlink.Reset();
		}

		#endregion

		#endregion

		#region Abstract Methods, Properties

		/// <summary>
		/// InternalBuildBrick creates the type-specific brick, and BuildBrick then applies the
		/// shared settings to it. The GetContent* methods return content sizes without margins or
		/// border halves, because CalculateSize adds those offsets back.
		/// </summary>
		internal abstract FieldBrickBase InternalBuildBrick(SubSectionBrick subSectionBrick);
		internal abstract void InternalRefreshBrick(FieldBrickBase brick);

		internal abstract double GetContentAutoHeight(double width);
		internal abstract double GetContentAutoWidth(double height);
		internal abstract void GetContentAutoSize(out double width, out double height);

		#endregion

		#region Virtual Methods, Properties

		/// <summary>
		/// Every instance shares the static s_PropsTable, which lists the serialized properties.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		// State serialization support

		internal virtual object GetState()
		{
			return null;
		}

		internal virtual void SetState(object state)
		{
		}

		#region Def Values Getters

		/// <summary>
		/// Virtual defaults used by the constructor, the ShouldSerialize/Reset pairs and the
		/// PropsTable writers, so these places always agree on a subclass's defaults.
		/// </summary>
		internal virtual AutoSizeBehavior GetDefAutoWidth()
		{
			return AutoSizeBehavior.None;
		}

		internal virtual AutoSizeBehavior GetDefAutoHeight()
		{
			return AutoSizeBehavior.None;
		}

		internal virtual SplitBehavior GetDefSplitVertBehavior()
		{
			return c_DefSplitVertBehavior;
		}

		internal virtual SplitBehavior GetDefSplitHorzBehavior()
		{
			return c_DefSplitHorzBehavior;
		}

		#endregion

		#endregion

		#region Internal Methods

		/// <summary>
		/// Thin wrappers that apply Utils flag helpers to _flags.
		/// </summary>
		internal bool GetFlag(int mask)
		{
            return Utils.GetFlag(_flags, mask);
		}

		internal void SetFlag(int mask, bool value)
		{
            Utils.SetFlag(ref _flags, mask, value);
		}

		/// <summary>
		/// Content inset on each side is the margin plus half that side's border width. For
		/// example, margin 20 and left border 30 give a left offset of 35.
		/// </summary>
		internal Thickness GetOffsets()
		{
			Thickness offsets = new Thickness(_marginLeft, _marginTop, _marginRight, _marginBottom);
			offsets.Left += Border.Left.ActualWidth / 2;
			offsets.Top += Border.Top.ActualWidth / 2;
			offsets.Right += Border.Right.ActualWidth / 2;
			offsets.Bottom += Border.Bottom.ActualWidth / 2;
			return offsets;
		}

		/// <summary>
		/// Same arithmetic as GetOffsets, applied to the stored size. For example, width 1440,
		/// margins 60 and 60, and borders 20 and 20 give 1440-60-60-10-10 = 1300.
		/// </summary>
		internal double GetClientWidth()
		{
			return _width - _marginLeft - _marginRight - Border.Left.ActualWidth / 2 - Border.Right.ActualWidth / 2;
		}

		internal double GetClientHeight()
		{
			return _height - _marginTop - _marginBottom - Border.Top.ActualWidth / 2 - Border.Bottom.ActualWidth / 2;
		}

		/// <summary>
		/// Turns a content size plus both offsets into a render size. With dim 500 and content 300
		/// plus offsets 40 (340): CanGrow returns 500 with the flag false, CanShrink returns 340
		/// with the flag true, and GrowAndShrink returns 340. An equal size counts as
		/// auto-calculated.
		/// </summary>
		private double CalcDimension(double dim, double autoContentDim, double offsetMin, double offsetMax, AutoSizeBehavior autoSize, out bool sizeAutoCalculated)
		{
			double dimAutoContent = autoContentDim + offsetMin + offsetMax;
			switch (autoSize)
			{
				case AutoSizeBehavior.CanGrow:
					sizeAutoCalculated = FC.GEQ(dimAutoContent, dim);
					return Math.Max(dim, dimAutoContent);
				case AutoSizeBehavior.CanShrink:
					// With empty content and IgnoreMarginsForEmptyFields set, the field collapses
					// to 0, dropping its margins and borders too. CanGrow never collapses.
					if (FC.LEQ(autoContentDim, 0) && ParentReport.BehaviorOptions.IgnoreMarginsForEmptyFields)
					{
						sizeAutoCalculated = true;
						return 0;
					}
					sizeAutoCalculated = FC.LEQ(dimAutoContent, dim);
					return Math.Min(dim, dimAutoContent);
				case AutoSizeBehavior.GrowAndShrink:
					if (FC.LEQ(autoContentDim, 0) && ParentReport.BehaviorOptions.IgnoreMarginsForEmptyFields)
					{
						sizeAutoCalculated = true;
						return 0;
					}
					sizeAutoCalculated = true;
					return dimAutoContent;
				default:
					sizeAutoCalculated = false;
					return dim;
			}
		}

		/// <summary>
		/// Chooses what to measure. A dimension that is not auto-sized uses its stored size minus
		/// offsets, and that value is also the constraint for measuring the other dimension. When
		/// both are auto-sized, GetContentAutoSize measures them together. CalcDimension then adds
		/// the offsets back and applies each mode.
		/// </summary>
		internal void CalculateSize()
		{
			Thickness offsets = GetOffsets();

			double autoWidth, autoHeight;
			if (_autoHeight == AutoSizeBehavior.None)
			{
				// Fixed height: the client height is used as-is, and it is also the height passed
				// to GetContentAutoWidth.
				autoHeight = _height - offsets.Top - offsets.Bottom;
				if (_autoWidth == AutoSizeBehavior.None)
				{
					autoWidth = _width - offsets.Left - offsets.Right;
				}
				else
				{
					autoWidth = GetContentAutoWidth(autoHeight);
				}
			}
			else
			{
				if (_autoWidth == AutoSizeBehavior.None)
				{
					autoWidth = _width - offsets.Left - offsets.Right;
					// Height is measured at the fixed client width from the stored _width, not at
					// any render width.
					autoHeight = GetContentAutoHeight(autoWidth);
				}
				else
				{
					GetContentAutoSize(out autoWidth, out autoHeight);
				}
			}
			m_RenderBounds.Width = CalcDimension(_width, autoWidth, offsets.Left, offsets.Right, _autoWidth, out m_WidthAutoCalculated);
			m_RenderBounds.Height = CalcDimension(_height, autoHeight, offsets.Top, offsets.Bottom, _autoHeight, out m_HeightAutoCalculated);
		}

		/// <summary>
		/// Per-render hooks that do nothing in the base class; derived fields override them.
		/// </summary>
		internal virtual void PrecalculateValues() { }

		internal virtual void ResetSumOverGroupFields() { }

		/// <summary>
		/// Base processing runs first, then the hyperlink's own after-render step.
		/// </summary>
		internal override void AfterRender()
		{
			base.AfterRender();
			_hyperlink.AfterRender();
		}

		/// <summary>
		/// Clears the evaluated values of the outline label, hyperlink and bookmark. The
		/// definitions themselves stay.
		/// </summary>
		internal virtual void ResetState()
		{
			OutlineLabel.ResetValue();
			_hyperlink.ResetValue();
			Bookmark.ResetValue();
		}

		/// <summary>
		/// An explicit width or height wins over measurement. A measured value has 1 added and is
		/// converted from pixels to twips. If measurement throws, each side falls back to the given
		/// value or the field's client size.
		/// </summary>
		internal void GetBarcodeAutoSize(string text, BarCodeEnum barCode, C1TextFormat tf, BarcodeOptions options, double? width, double? height, out double autoWidth, out double autoHeight)
		{
			var barcode = new BarcodeExRenderer(ParentReport.MeasureContext, options, tf, UnitTypeEnum.Twip, false, ActualRightToLeft);
			try
			{
				barcode.GetSize(text, C1.Win.BeldaTor.Utils.BarCodeEnumToCodeType(barCode), out autoWidth, out autoHeight);
				autoWidth = (width != null) ? (double)width : Unit.Convert(autoWidth + 1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip);
				autoHeight = (height != null) ? (double)height : Unit.Convert(autoHeight + 1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip);
			}
			catch
			{
				autoWidth = width ?? GetClientWidth();
				autoHeight = height ?? GetClientHeight();
			}
		}

		/// <summary>
		/// Builds a measuring format from only the font name, size, bold and italic, with normal
		/// stretch. It takes the culture from the report, so parentReport must not be null.
		/// </summary>
		internal static C1TextFormat GetMeasurementTextFormat(BraneLia parentReport, FontHolder fontHolder, bool? rightToLeft)
		{
			C1TextFormat tf = new C1TextFormat();
			Font font = fontHolder.Font;
			tf.FontName = font.Name;
			tf.FontSize = font.Size;
			tf.FontWeight = font.Bold ? C1FontWeight.Bold : C1FontWeight.Normal;
			tf.FontStyle = font.Italic ? C1FontStyle.Italic : C1FontStyle.Normal;
			tf.FontStretch = C1FontStretch.Normal;
			tf.Culture = parentReport.ActualCulture;
			tf.RightToLeft = rightToLeft;
			return tf;
		}

		/// <summary>
		/// Requires ParentReport to be set, since the static overload reads its culture.
		/// </summary>
		internal C1TextFormat GetMeasurementTextFormat(FontHolder fontHolder)
		{
			return GetMeasurementTextFormat(ParentReport, fontHolder, ActualRightToLeft);
		}

		/// <summary>
		/// Fills the style cache key. The margin setters call ResetStyle because margins and
		/// right-to-left are part of the key's equality. Derived overrides add their own members.
		/// </summary>
		internal virtual void BuildStyleKey(StyleKey sk)
		{
			sk.Background = Background;
			sk.Border = Border;
			sk.MarginLeft = MarginLeft;
			sk.MarginTop = MarginTop;
			sk.MarginRight = MarginRight;
			sk.MarginBottom = MarginBottom;
			sk.RightToLeft = ActualRightToLeft;
		}

		/// <summary>
		/// The derived brick is created first, then the shared settings are applied. SubSection is
		/// dereferenced, so the field must be attached to a report with a valid SubSectionIndex.
		/// </summary>
		internal FieldBrickBase BuildBrick(SubSectionBrick subSectionBrick)
		{
			FieldBrickBase brick = InternalBuildBrick(subSectionBrick);
			brick.SetBorder(Border);
			brick.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
			brick.ForcePageBreak = ForcePageBreak;
			brick.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
			brick.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
			brick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
			brick.Anchor = Anchor;
			brick.TopAnchorOffset = Top;
			SubSection subSection = SubSection;
			// Distance from the field's bottom to the sub-section's inner bottom, counting half of
			// each sub-section border. For example, height 2000, borders 20 and 20, and field
			// Bottom 1500 give 2000-10-10-1500 = 480.
			brick.BottomAnchorOffset = subSection.Height - subSection.Border.Top.ActualWidth / 2 - subSection.Border.Bottom.ActualWidth / 2 - Bottom;

			brick.RenderObject.Bookmark = Bookmark.Value;
			brick.RenderObject.Hyperlink = _hyperlink.Build();

			return brick;
		}

		/// <summary>
		/// Z-order is set before the derived refresh. Afterwards the brick's Field link is cleared,
		/// so this must be the last step that needs it.
		/// </summary>
		internal void RefreshBrick(FieldBrickBase brick)
		{
			brick.RenderObject.ZOrder = ZOrder;
			InternalRefreshBrick(brick);
			brick.Field = null;
		}

		/// <summary>
		/// Forwards to the protected virtual hook so internal callers can trigger it.
		/// </summary>
		internal void OnInternalSerialeAdded()
		{
			OnSerializeAdded();
		}

		protected virtual void OnSerializeAdded()
		{
		}

		#endregion

		#region Events

		/// <summary>
		/// A public delegate field rather than an event. It is invoked after the base notification.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public EventHandler PropertyChanged;

		#endregion

		#region Base Class Overrides

		/// <summary>
		/// While an update is open, notifications are dropped, not queued. EndUpdate(true) raises a
		/// single one when the last update closes.
		/// </summary>
		public override void OnPropertyChanged()
		{
			if (_updateCounter != 0)
			{
				return;
			}

			base.OnPropertyChanged();
			if (PropertyChanged != null)
			{
				PropertyChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Public Interface

		[Browsable(false)]
		public Rect Bounds
		{
			// Tolerance-free shortcut: returns a new Rect built from the stored fields each time.
			get
			{
				return new Rect(_left, _top, _width, _height);
			}
			set
			{
				// Skips unchanged boxes. Otherwise it assigns all four values as given and raises
				// a single change notification.
				if (FC.EQ(_left, value.X) && FC.EQ(_top, value.Y) && FC.EQ(_width, value.Width) && FC.EQ(_height, value.Height))
				{
					return;
				}
				_left = value.Left;
				_top = value.Top;
				_width = value.Width;
				_height = value.Height;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Calls must pair with EndUpdate. For example, Begin, Begin, End(true) leaves the counter
		/// at 1 with no event. A following End(false) reaches 0 but raises nothing, because only
		/// the last call's flag counts.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void BeginUpdate()
		{
			_updateCounter++;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void EndUpdate(bool changed)
		{
			_updateCounter--;
			if (_updateCounter != 0)
			{
				return;
			}
			if (changed)
			{
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Copies settings without the name.
		/// </summary>
		public void AssignFrom(FieldBase source)
		{
			AssignFrom(source, false);
		}

		/// <summary>
		/// Copies every FieldBase setting except the parent report and render state, so a copy
		/// stays detached until it is added. The hyperlink is assigned into this field's own
		/// object, not shared.
		/// </summary>
		public override void AssignFrom(ReportObject source, bool assignName)
		{
			base.AssignFrom(source, assignName);
			FieldBase src = source as FieldBase;
			if (src != null)
			{
				_section = src._section;
				_subSectionIndex = src._subSectionIndex;
				_flags = src._flags;
				_left = src._left;
				_top = src._top;
				_width = src._width;
				_height = src._height;
				_splitVertBehavior = src._splitVertBehavior;
				_splitHorzBehavior = src._splitHorzBehavior;
				_zOrder = src._zOrder;
				_marginLeft = src._marginLeft;
				_marginTop = src._marginTop;
				_marginRight = src._marginRight;
				_marginBottom = src._marginBottom;
				_forcePageBreak = src._forcePageBreak;
				_autoHeight = src._autoHeight;
				_autoWidth = src._autoWidth;
				_anchor = src._anchor;
				_rightToLeft = src._rightToLeft;
				_hyperlink.AssignFrom(src._hyperlink);
			}
		}

		#endregion

		#region Implementation of ICloneable

		/// <summary>
		/// CreateSame supplies an instance of the concrete type, and AssignFrom with assignName
		/// true copies the name as well.
		/// </summary>
		public FieldBase Clone()
		{
			FieldBase fb = (FieldBase) CreateSame();
			fb.AssignFrom(this, true);
			return fb;
		}

		#endregion

		/// <summary>
		/// Moves the field past every other field in the report. For example, with other z-orders 1
		/// and 5 and this field at 3, front gives 6 and back gives 0. A lone field moves to its own
		/// value plus or minus 1. The fields are then re-sorted, and no change notification is
		/// raised.
		/// </summary>
		public void SetZOrder(bool front)
		{
			var report = ParentReport;
			if (report == null)
			{
				return;
			}
			int minZOrder, maxZOrder;
			minZOrder = maxZOrder = _zOrder;
			foreach (FieldBase field in report.FieldList)
			{
				if (field != this)
				{
					minZOrder = Math.Min(field._zOrder, minZOrder);
					maxZOrder = Math.Max(field._zOrder, maxZOrder);
				}
			}

			_zOrder = front ? maxZOrder + 1 : minZOrder - 1;
			report.SortFields();
		}

		#region Public Instance Properties (protected by Properties and subclassed in derivative objects)

		/// <summary>
		/// Only internal code attaches or detaches the report.
		/// </summary>
		public override BraneLia ParentReport { get { return _report; } internal set { _report = value; } }

		public override string Name { get { return base.Name; } set { base.Name = value; } }

		[Browsable(false)]
		public SectionTypeEnum Section
		{
			get
			{
				return _section;
			}
			set
			{
				if (_section == value)
				{
					return;
				}
				_section = value;
				OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public int SubSectionIndex
		{
			get
			{
				return _subSectionIndex;
			}
			set
			{
				if (_subSectionIndex == value)
				{
					return;
				}
				_subSectionIndex = value;
				OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public SubSection SubSection
		{
			get
			{
				if (ParentReport == null)
				{
					return null;
				}
				SectionCollection sections = ParentReport.Sections;
				Section section = sections[Section];
				if (_subSectionIndex < 0 || _subSectionIndex >= section.SubSections.Count)
				{
					return null;
				}
				return section.SubSections[_subSectionIndex];
			}
		}

		#region Behavior
		/// <summary>
		/// Stored as the c_flgVisible bit in _flags.
		/// </summary>
		[DefaultValue(c_DefVisible), C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "FieldBase.Visible", "Determines whether the field is visible or hidden.")]
		public bool Visible { get { return GetFlag(c_flgVisible); } set { if (Visible == value) return; SetFlag(c_flgVisible, value); OnPropertyChanged(); } }

		/// <summary>
		/// Returns the live hyperlink object. Assigning has no effect, so change its members
		/// instead.
		/// </summary>
		[C1Category(typeof(AttrStrings), "Navigation")]
		[C1Description(typeof(AttrStrings), "FieldBase.Hyperlink", "The hyperlink associated with the current field.")]
		public ReportHyperlink Hyperlink { get { return _hyperlink; } set { } }

		#endregion

		#region Layout
		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.Left", "The X coordinate of the field's left edge in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double Left { get { return _left; } set { if (Left == value) return; _left = value; OnPropertyChanged(); } }

		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.Top", "The Y coordinate of the field's top edge in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double Top { get { return _top; } set { if (_top == value) return; _top = value; OnPropertyChanged(); } }

		/// <summary>
		/// The equality check runs before clamping. Setting -5 on a width of 0 therefore stores 0
		/// again and still raises a notification.
		/// </summary>
		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.Width", "The width of the field in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double Width { get { return _width; } set { if (_width == value) return; _width = Math.Max(0, value); OnPropertyChanged(); } }

		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.Height", "The height of the field in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double Height { get { return _height; } set { if (_height == value) return; _height = Math.Max(0, value); OnPropertyChanged(); } }

		[Browsable(false)]
		public double Right { get { return _left + _width; } }

		[Browsable(false)]
		public double Bottom { get { return _top + _height; } }

		/// <summary>
		/// Negative margins throw before the equality check. A change calls ResetStyle because
		/// margins are part of StyleKey.
		/// </summary>
		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.MarginLeft", "The spacing between the left edge of the field and its content, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginLeft { get { return _marginLeft; } set { if (value < 0) { throw new ArgumentException(DevStrings.MarginsCannotBeNegative); } if (_marginLeft == value) return; _marginLeft = value; ResetStyle(); OnPropertyChanged(); } }

		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.MarginTop", "The spacing between the top edge of the field and its content, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginTop { get { return _marginTop; } set { if (value < 0) { throw new ArgumentException(DevStrings.MarginsCannotBeNegative); } if (_marginTop == value) return; _marginTop = value; ResetStyle(); OnPropertyChanged(); } }

		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.MarginRight", "The spacing between the right edge of the field and its content, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginRight { get { return _marginRight; } set { if (value < 0) { throw new ArgumentException(DevStrings.MarginsCannotBeNegative); } if (_marginRight == value) return; _marginRight = value; ResetStyle(); OnPropertyChanged(); } }

		[DefaultValue(0.0), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.MarginBottom", "The spacing between the bottom edge of the field and its content, in twips.")]
		[TypeConverter("C1.Win.FlexReport.Design.PageUnitConverter, C1.Win.FlexReport.4.Design, Version=4.0.20212.513")]
		public double MarginBottom { get { return _marginBottom; } set { if (value < 0) { throw new ArgumentException(DevStrings.MarginsCannotBeNegative); } if (_marginBottom == value) return; _marginBottom = value; ResetStyle(); OnPropertyChanged(); } }

		[DefaultValue(ForcePageBreakEnum.None), C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "FieldBase.ForcePageBreak", "Determines whether to insert page breaks before or after the field.")]
		public ForcePageBreakEnum ForcePageBreak { get { return _forcePageBreak; } set { if (_forcePageBreak == value) return; _forcePageBreak = value; OnPropertyChanged(); } }

		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.AutoHeight", "Determines how height of object changes depending on its content.")]
		public AutoSizeBehavior AutoHeight { get { return _autoHeight; } set { if (_autoHeight == value) return; _autoHeight = value; OnPropertyChanged(); } }

		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.AutoWidth", "Determines how width of object changes depending on its content.")]
		public AutoSizeBehavior AutoWidth { get { return _autoWidth; } set { if (_autoWidth == value) return; _autoWidth = value; OnPropertyChanged(); } }

		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "FieldBase.SplitVertBehavior", "Determines how the object is treated when it is too high to fit in the vertical space available on the current page.")]
		public SplitBehavior SplitVertBehavior { get { return _splitVertBehavior; } set { if (_splitVertBehavior == value) return; _splitVertBehavior = value; OnPropertyChanged(); } }

		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "FieldBase.SplitHorzBehavior", "Determines how the object is treated when it is too wide to fit in the horizontal space available on the current page.")]
		public SplitBehavior SplitHorzBehavior { get { return _splitHorzBehavior; } set { if (_splitHorzBehavior == value) return; _splitHorzBehavior = value; OnPropertyChanged(); } }

		/// <summary>
		/// Reads true only for KeepTogether. Writing false sets the constant SplitIfNeeded default,
		/// not the virtual default.
		/// </summary>
		[Browsable(false)]
		[Obsolete("Use SplitVertBehavior instead.")]
		public bool KeepTogether { get { return _splitVertBehavior == SplitBehavior.KeepTogether; } set { SplitVertBehavior = value ? SplitBehavior.KeepTogether : c_DefSplitVertBehavior; } }

		[DefaultValue(c_DefAnchor), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.Anchor", "Determines how the field's vertical position changes relative to its containing SubSection.")]
		public AnchorEnum Anchor { get { return _anchor; } set { if (_anchor == value) return; _anchor = value; OnPropertyChanged(); } }

		[DefaultValue(c_DefZOrder), C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "FieldBase.ZOrder", "The ZOrder of the field.")]
		public int ZOrder { get { return _zOrder; } set { if (_zOrder == value) return; _zOrder = value; OnPropertyChanged(); } }
		#endregion

		#region Appearance
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "FieldBase.RightToLeft", "Indicates whether right-to-left rules should be used when rendering text.")]
		public bool? RightToLeft { get { return _rightToLeft; } set { if (_rightToLeft == value) { return; } _rightToLeft = value; OnPropertyChanged(); } }

		/// <summary>
		/// Resolution order is the field's own value, then the report's ActualRightToLeft, then
		/// BraneLia.DefaultRightToLeft when the field has no report.
		/// </summary>
		[Browsable(false)]
		public bool ActualRightToLeft { get { return _rightToLeft.HasValue ? _rightToLeft.Value : (_report != null) ? _report.ActualRightToLeft : BraneLia.DefaultRightToLeft; } }
		#endregion

		/// <summary>
		/// Returns -1 unless the master report of ParentReport is currently rendering or printing.
		/// RenderTop, RenderWidth and RenderHeight follow the same rule.
		/// </summary>
		[Browsable(false)]
		public double RenderLeft { get { BraneLia report = (ParentReport != null) ? ParentReport.MasterReport : null; return (report != null && (report.BusyState == BeldaTorSourceBusyState.Render || report.BusyState == BeldaTorSourceBusyState.Print)) ? m_RenderBounds.Left : -1; } }

		[Browsable(false)]
		public double RenderTop { get { BraneLia report = (ParentReport != null) ? ParentReport.MasterReport : null; return (report != null && (report.BusyState == BeldaTorSourceBusyState.Render || report.BusyState == BeldaTorSourceBusyState.Print)) ? m_RenderBounds.Top : -1; } }

		[Browsable(false)]
		public double RenderWidth { get { BraneLia report = (ParentReport != null) ? ParentReport.MasterReport : null; return (report != null && (report.BusyState == BeldaTorSourceBusyState.Render || report.BusyState == BeldaTorSourceBusyState.Print)) ? m_RenderBounds.Width : -1; } }

		[Browsable(false)]
		public double RenderHeight { get { BraneLia report = (ParentReport != null) ? ParentReport.MasterReport : null; return (report != null && (report.BusyState == BeldaTorSourceBusyState.Render || report.BusyState == BeldaTorSourceBusyState.Print)) ? m_RenderBounds.Height : -1; } }

		#endregion

		#region <<<<< IMPORT >>>>>

		#region ICloneable

		/// <summary>
		/// The explicit interface member returns the strongly typed Clone result.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion

		#region <<<<< LEGACY HELPERS >>>>>

		/// <summary>
		/// Reads the older XML layout straight into fields, without change notifications or margin
		/// checks. Settings it does not read keep the values the constructor gave them.
		/// </summary>
		internal override void Import(XmlNodeWrapperBase node)
		{
			_name = Legacy.Utils.ReadString(node, "Name", null);

			_section = Legacy.Utils.ReadEnum(node, "Section", SectionTypeEnum.Undefined);
			_left = Legacy.Utils.ReadDouble(node, "Left", 0);
			_top = Legacy.Utils.ReadDouble(node, "Top", 0);
			_width = Legacy.Utils.ReadDouble(node, "Width", 0);
			_height = Legacy.Utils.ReadDouble(node, "Height", 0);

			_zOrder = Legacy.Utils.ReadInt(node, "ZOrder", c_DefZOrder);

			//appearance
			_anchor = Legacy.Utils.ReadEnum(node, "Anchor", c_DefAnchor);

			_forcePageBreak = Legacy.Utils.ReadEnum(node, "ForcePageBreak", c_DefForcePageBreak);

			((C1SolidBrush)Background).SetColor(Legacy.Utils.ReadColor(node, "BackColor", c_DefBackColor));

			// One style, color and width apply to all four sides. When the style is set and the
			// color is visible, the width is raised to at least one pixel in twips.
			BorderStyleEnum border = Legacy.Utils.ReadEnum(node, "BorderStyle", BorderStyleEnum.None);
			Color borderColor = Legacy.Utils.ReadColor(node, "BorderColor", C1Colors.Black);
			double borderwidth = Legacy.Utils.ReadDouble(node, "LineWidth", 0);
			if (border != BorderStyleEnum.None && C1Colors.IsVisible(borderColor))
			{
				//do not allow zero width if border color is visible
				double min = Unit.Convert(1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip);
				if (borderwidth < min)
				{
					borderwidth = min;
				}
			}
			Border.Left.SetProperties(border, borderwidth, borderColor);
			Border.Top.SetProperties(border, borderwidth, borderColor);
			Border.Right.SetProperties(border, borderwidth, borderColor);
			Border.Bottom.SetProperties(border, borderwidth, borderColor);
			_marginLeft = Legacy.Utils.ReadDouble(node, "MarginLeft", c_DefMargin);
			_marginTop = Legacy.Utils.ReadDouble(node, "MarginTop", c_DefMargin);
			_marginRight = Legacy.Utils.ReadDouble(node, "MarginRight", c_DefMargin);
			_marginBottom = Legacy.Utils.ReadDouble(node, "MarginBottom", c_DefMargin);
			Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", c_DefVisible);
			_autoHeight = Legacy.Utils.ReadAutoHeight(node);
			_tag = Legacy.Utils.ReadTag(node, "Tag", null);
			// The older boolean KeepTogether maps to SplitVertBehavior: true gives KeepTogether,
			// and false gives the constant SplitIfNeeded.
			_splitVertBehavior = Legacy.Utils.ReadBool(node, "KeepTogether", false) ? SplitBehavior.KeepTogether : c_DefSplitVertBehavior;
			string strLink = Legacy.Utils.ReadString(node, "LinkTarget", null);
			if (!string.IsNullOrEmpty(strLink))
			{
				if (strLink.IndexOf("www.", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					//url
					((ReportLinkTargetUrl)_hyperlink.LinkTarget).Url.Value = strLink;
				}
				else
				{
					((ReportLinkTargetUrl)_hyperlink.LinkTarget).Url.Expression = strLink;
				}
			}
			_rightToLeft = Legacy.Utils.ReadNullableBool(node, "RightToLeft", null);
		}

		#endregion

		#region Serialization

		/// <summary>
		/// One table shared by all FieldBase instances and returned by GetPropsTable.
		/// </summary>
		private static readonly PropsTable<FieldBase> s_PropsTable = new PropsTable<FieldBase>();

		/// <summary>
		/// Generic so a derived field's table can inherit these registrations with its own T. Each
		/// RegisterProp pairs a property name with a writer and a reader that access the fields
		/// directly.
		/// </summary>
		internal class PropsTable<T> : VisualReportObject.PropsTable<T>
			where T : FieldBase
		{
			private const string c_Section = "Section";
			private const string c_SubSectionIndex = "SubSectionIndex";
			private const string c_Visible = "Visible";
			private const string c_SplitVertBehavior = "SplitVertBehavior";
			private const string c_SplitHorzBehavior = "SplitHorzBehavior";
			private const string c_Left = "Left";
			private const string c_Top = "Top";
			private const string c_Width = "Width";
			private const string c_Height = "Height";
			private const string c_ZOrder = "ZOrder";
			private const string c_MarginLeft = "MarginLeft";
			private const string c_MarginTop = "MarginTop";
			private const string c_MarginRight = "MarginRight";
			private const string c_MarginBottom = "MarginBottom";
			private const string c_ForcePageBreak = "ForcePageBreak";
			private const string c_AutoHeight = "AutoHeight";
			private const string c_AutoWidth = "AutoWidth";
			private const string c_Anchor = "Anchor";
			private const string c_Hyperlink = "Hyperlink";
			private const string c_RightToLeft = "RightToLeft";

			public PropsTable()
			{
				// Section has no default passed, and neither do Left, Top, Width and Height. The
				// other writers pass a default value to the writer.
				RegisterProp(c_Section, delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_Section, o._section);
					}, delegate(C1ReaderBase r, T o)
					{
						o._section = r.ReadEnum<SectionTypeEnum>();
					});
				RegisterProp(c_SubSectionIndex, delegate(C1WriterBase w, T o)
					{
						w.WriteInt(c_SubSectionIndex, o._subSectionIndex, c_DefSubSectionIndex);
					}, delegate(C1ReaderBase r, T o)
					{
						o._subSectionIndex = r.ReadInt();
					});
				RegisterProp(c_Visible, delegate(C1WriterBase w, T o)
					{
						w.WriteBool(c_Visible, o.Visible, c_DefVisible);
					}, delegate(C1ReaderBase r, T o)
					{
						// Sets or clears only the Visible bit, leaving the other bits in _flags
						// untouched.
						r.ReadFlag(ref o._flags, c_flgVisible);
					});
				RegisterProp(c_SplitVertBehavior, delegate(C1WriterBase w, T o)
					{
						// The defaults come from the virtual getters, so a subclass's default
						// behavior matches what its constructor set.
						w.WriteEnum(c_SplitVertBehavior, o._splitVertBehavior, o.GetDefSplitVertBehavior());
					}, delegate(C1ReaderBase r, T o)
					{
						o._splitVertBehavior = r.ReadEnum<SplitBehavior>();
					});
				RegisterProp(c_SplitHorzBehavior, delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_SplitHorzBehavior, o._splitHorzBehavior, o.GetDefSplitHorzBehavior());
					}, delegate(C1ReaderBase r, T o)
					{
						o._splitHorzBehavior = r.ReadEnum<SplitBehavior>();
					});
				RegisterProp(c_Left, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_Left, o._left);
					}, delegate(C1ReaderBase r, T o)
					{
						o._left = r.ReadDouble();
					});
				RegisterProp(c_Top, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_Top, o._top);
					}, delegate(C1ReaderBase r, T o)
					{
						o._top = r.ReadDouble();
					});
				RegisterProp(c_Width, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_Width, o._width);
					}, delegate(C1ReaderBase r, T o)
					{
						o._width = r.ReadDouble();
					});
				RegisterProp(c_Height, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_Height, o._height);
					}, delegate(C1ReaderBase r, T o)
					{
						o._height = r.ReadDouble();
					});
				RegisterProp(c_ZOrder, delegate(C1WriterBase w, T o)
					{
						w.WriteInt(c_ZOrder, o._zOrder, c_DefZOrder);
					}, delegate(C1ReaderBase r, T o)
					{
						o._zOrder = r.ReadInt();
					});
				RegisterProp(c_MarginLeft, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_MarginLeft, o._marginLeft, c_DefMargin);
					}, delegate(C1ReaderBase r, T o)
					{
						o._marginLeft = r.ReadDouble();
					});
				RegisterProp(c_MarginTop, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_MarginTop, o._marginTop, c_DefMargin);
					}, delegate(C1ReaderBase r, T o)
					{
						o._marginTop = r.ReadDouble();
					});
				RegisterProp(c_MarginRight, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_MarginRight, o._marginRight, c_DefMargin);
					}, delegate(C1ReaderBase r, T o)
					{
						o._marginRight = r.ReadDouble();
					});
				RegisterProp(c_MarginBottom, delegate(C1WriterBase w, T o)
					{
						w.WriteDouble(c_MarginBottom, o._marginBottom, c_DefMargin);
					}, delegate(C1ReaderBase r, T o)
					{
						o._marginBottom = r.ReadDouble();
					});
				RegisterProp(c_ForcePageBreak, delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak);
					}, delegate(C1ReaderBase r, T o)
					{
						o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>();
					});
				RegisterProp(c_AutoHeight, delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_AutoHeight, o._autoHeight, o.GetDefAutoHeight());
					}, delegate(C1ReaderBase r, T o)
					{
						o._autoHeight = r.ReadEnum<AutoSizeBehavior>();
					});
				RegisterProp(c_AutoWidth, delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_AutoWidth, o._autoWidth, o.GetDefAutoWidth());
					}, delegate(C1ReaderBase r, T o)
					{
						o._autoWidth = r.ReadEnum<AutoSizeBehavior>();
					});
				RegisterProp(c_Anchor, delegate(C1WriterBase w, T o)
					{
						w.WriteEnum(c_Anchor, o._anchor, c_DefAnchor);
					}, delegate(C1ReaderBase r, T o)
					{
						o._anchor = r.ReadEnum<AnchorEnum>();
					});
				RegisterProp(c_Hyperlink, delegate(C1WriterBase w, T o)
					{
						// Written only when the hyperlink reports it has something to save. The
						// reader fills the existing hyperlink object in place.
						if (o.ShouldSerializeHyperlink())
						{
							w.WriteObject(c_Hyperlink, o._hyperlink);
						}
					}, delegate(C1ReaderBase r, T o)
					{
						r.ReadObject(o._hyperlink);
					});
				RegisterProp(c_RightToLeft, delegate(C1WriterBase w, T o)
					{
						// Written only when set explicitly, so a field that inherits right-to-left
						// stays inheriting after a round trip.
						if (o.ShouldSerializeRightToLeft())
						{
							w.WriteNullableBool(c_RightToLeft, o._rightToLeft);
						}
					}, delegate(C1ReaderBase r, T o)
					{
						o._rightToLeft = r.ReadNullableBool();
					} );
			}
		}

		#endregion

		#region StyleKey

		/// <summary>
		/// Adds the margins and right-to-left setting to the base style key, so fields differing in
		/// these do not share a cached style.
		/// </summary>
		internal class StyleKey : Rendering.StyleKey
		{
			public double MarginLeft;
			public double MarginTop;
			public double MarginRight;
			public double MarginBottom;
			public bool RightToLeft;

			/// <summary>
			/// Margins are compared with FC.EQ, and RightToLeft must match exactly, on top of base
			/// equality.
			/// </summary>
			public override bool Equals(object obj)
			{
				StyleKey sk = obj as StyleKey;
				if (sk == null) { return false; }
				return base.Equals(obj) &&
					FC.EQ(MarginLeft, sk.MarginLeft) && FC.EQ(MarginTop, sk.MarginTop) && FC.EQ(MarginRight, sk.MarginRight) && FC.EQ(MarginBottom, sk.MarginBottom) &&
					this.RightToLeft == sk.RightToLeft;
			}

			/// <summary>
			/// Margins are truncated to int before XOR. For example, 72.5 contributes 72, and
			/// right-to-left contributes 1.
			/// </summary>
			public override int GetHashCode()
			{
				return base.GetHashCode() ^
					(int)MarginLeft ^ (int)MarginTop ^ (int)MarginRight ^ (int)MarginBottom ^
					(this.RightToLeft ? 1 : 0);
			}

			/// <summary>
			/// Padding is set only when some margin differs from the zero default, while
			/// RightToLeft is always applied.
			/// </summary>
			public override void BuildStyle(Style style)
			{
				base.BuildStyle(style);
				if (!FC.EQ(MarginLeft, c_DefMargin) || !FC.EQ(MarginTop, c_DefMargin) || !FC.EQ(MarginRight, c_DefMargin) || !FC.EQ(MarginBottom, c_DefMargin))
				{
					style.Padding = new Thickness(MarginLeft, MarginTop, MarginRight, MarginBottom);
				}
				style.RightToLeft = RightToLeft;
			}
		}

		#endregion

		#endregion
	}
}
