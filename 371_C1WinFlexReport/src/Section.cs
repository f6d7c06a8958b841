/*
 * Section groups report objects under a section type and stores its flags in one int, along with
 * split, auto-height, page-break and script settings and a collection of sub-sections. Its
 * settings arrive from a legacy layout node through Import, from the serialization property table,
 * or from another section through AssignFrom. Before output, InternalCalculateSize runs the
 * owner's format hook, computes this section's field values and sums the heights of the visible
 * sub-sections into _renderHeight. BuildBrick then stacks the visible sub-section bricks into one
 * SectionBrick, and RefreshBrick later attaches the cached style to it. RenderHeight reports the
 * computed height only while the master report is rendering or preparing.
 */
using System;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor;
using C1.Win.Interop;
using C1.Win.FlexReport.Rendering;
using C1.Win.Localization;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Represents a section used to organize report objects in logical groups.
	/// </summary>
	public class Section : VisualReportObject
	{
		#region constants
		/// <summary>
		/// These defaults serve as field initializers, as DefaultValue attribute arguments and as
		/// the default arguments passed to the serialization writers and legacy readers.
		/// </summary>
		private const SectionTypeEnum
			c_DefType = SectionTypeEnum.Undefined;
		private const ForcePageBreakEnum
			c_DefForcePageBreak = ForcePageBreakEnum.None;
		private const SplitBehavior
			c_DefSplitBehavior = SplitBehavior.KeepTogether;
		private const AutoSizeBehavior
			c_DefAutoHeight = AutoSizeBehavior.CanGrow;
		/// <summary>
		/// The boolean defaults must agree with c_DefFlags: Visible and UseColumnLayout default to
		/// true, so only their two bits are set initially.
		/// </summary>
		private const bool
			c_DefVisible = true,
			c_DefRepeat = false,
			c_DefPrintAtPageBottom = false,
			c_DefUseColumnLayout = true;
		#endregion constants

		#region fields
		/// <summary>
		/// The report this section belongs to. It is exposed as ParentReport and is called to raise
		/// the format hook in InternalCalculateSize.
		/// </summary>
		private BraneLia _owner;
		/// <summary>
		/// Null until InternalCalculateSize runs. Calculated tests for null, and RenderHeight
		/// returns -1 while it is null.
		/// </summary>
		private double? _renderHeight;
		#endregion fields

		#region ctor
		/// <summary>
		/// Used by CreateSame. It builds empty collections but adds no sub-section, so a copy gets
		/// its sub-sections from AssignFrom or from deserialization.
		/// </summary>
		private Section()
		{
			_subSections = new SubSectionCollection(this);
			_fields = new SectionFields(this);
		}

		/// <summary>
		/// Seeds exactly one sub-section, whose ParentSection is this section. Import and the
		/// Height getter rely on SubSections[0] existing.
		/// </summary>
		internal Section(BraneLia owner, SectionTypeEnum type, string name, bool visible)
			: this()
		{
			_owner = owner;
			_type = type;

			_name = name;
			// Only the visible bit is overridden here; the other bits keep their values from
			// c_DefFlags.
			SetFlag(c_flgVisible, visible);

			_subSections.Items.Add(new SubSection { ParentSection = this });
		}

		#endregion ctor

		#region data used for serialization oly
		#region underlying members of public properties

		private SectionTypeEnum _type = c_DefType;
		private SubSectionCollection _subSections;
		private SectionFields _fields;
		private ForcePageBreakEnum _forcePageBreak;
		/// <summary>
		/// Holds the Visible, Repeat, PrintAtPageBottom and UseColumnLayout bits, starting from
		/// c_DefFlags.
		/// </summary>
		private int _flags = c_DefFlags;
		private AutoSizeBehavior _autoHeight = c_DefAutoHeight;
		private string _onFormat;
		private string _onPrint;
		private SplitBehavior _splitBehavior = c_DefSplitBehavior;

		#endregion underlying members of public properties

		#region flags

		private bool GetFlag(int mask)
		{
			return Utils.GetFlag(_flags, mask);
		}
		internal void SetFlag(int mask, bool value)
		{
			Utils.SetFlag(ref _flags, mask, value);
		}
		/// <summary>
		/// Evaluates to 1 | 8 = 9, which means visible and using column layout.
		/// </summary>
		private const int c_DefFlags = c_flgVisible | c_flgUseColumnLayout;

		/// <summary>
		/// Each flag occupies its own bit. For example, a visible section that repeats has _flags
		/// &amp; 3 == 3.
		/// </summary>
		private const int
			c_flgVisible = (1 << 0),
			c_flgRepeat = (1 << 1),
			c_flgPrintAtPageBottom = (1 << 2);
		/// <summary>
		/// Internal rather than private, so code outside this class can pass this mask to SetFlag.
		/// </summary>
		internal const int
			c_flgUseColumnLayout = (1 << 3);
		#endregion flags

		#region import from layout file

		/// <summary>
		/// Reads a legacy layout node. Height, a unique name, split behavior and auto height are
		/// written into sub-section 0, so this needs the sub-section that the internal constructor
		/// adds. Each missing attribute falls back to the default passed in.
		/// </summary>
		internal override void Import(C1.Win.BeldaTor.Serialization.XmlNodeWrapperBase node)
		{
			_name = Legacy.Utils.ReadString(node, "Name", null);

			_type = Legacy.Utils.ReadEnum(node, "Type", _type);

			_subSections[0]._height = Legacy.Utils.ReadDouble(node, "Height", 0);
			_subSections[0].Name = _subSections.GetUniqueName();

			// A missing KeepTogether attribute reads as true and maps to KeepTogether; an explicit
			// false maps to SplitIfNeeded.
			if (Legacy.Utils.ReadBool(node, "KeepTogether", true))
			{
				_splitBehavior = SplitBehavior.KeepTogether;
			}
			else
			{
				_splitBehavior = SplitBehavior.SplitIfNeeded;
			}
			// Sub-section 0 receives the same split behavior as the section.
			_subSections[0]._splitBehavior = _splitBehavior;

			// ReadFlag sets or clears only the given bit in _flags and leaves the other bits
			// untouched.
			Legacy.Utils.ReadFlag(ref _flags, c_flgPrintAtPageBottom, node, "PrintAtPageBottom", c_DefPrintAtPageBottom);
			Legacy.Utils.ReadFlag(ref _flags, c_flgVisible, node, "Visible", c_DefVisible);
			
			_forcePageBreak = Legacy.Utils.ReadEnum(node, "ForcePageBreak", c_DefForcePageBreak);

			_autoHeight = Legacy.Utils.ReadAutoHeight(node, c_DefAutoHeight);
			// The first sub-section mirrors the section's auto-height setting.
			_subSections[0]._autoHeight = _autoHeight;

			((C1SolidBrush)Background).SetColor(Legacy.Utils.ReadColor(node, "BackColor", C1Colors.Transparent));

			Legacy.Utils.ReadFlag(ref _flags, c_flgRepeat, node, "Repeat", c_DefRepeat);
			_tag = Legacy.Utils.ReadTag(node, "Tag", null);

			_onFormat = Legacy.Utils.ReadString(node, "OnFormat", null);
			_onPrint = Legacy.Utils.ReadString(node, "OnPrint", null);
		}

		#endregion import from layout file
		#endregion data used for serialization oly

		#region implementation of SerializableObject
		/// <summary>
		/// Every section returns the same static table, which drives both writing and reading.
		/// </summary>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Registers a name, a writer delegate and a reader delegate for each persisted property.
		/// Flag properties are written through their public getters, but they are read straight
		/// into the matching bit of _flags, so reading raises no change notifications.
		/// </summary>
		private class PropsTable : PropsTable<Section>
		{
			private const string
				c_SubSections = "SubSections",
				c_Type = "Type",
				c_ForcePageBreak = "ForcePageBreak",
				c_KeepTogether = "gKeepTogether",
				c_Visible = "Visible",
				c_Repeat = "Repeat",
				c_PrintAtPageBottom = "PrintAtPageBottom",
				c_AutoHeight = "AutoHeight",
				c_OnFormat = "OnFormat",
				c_OnPrint = "OnPrint",
				c_SplitBehavior = "SplitBehavior",
				c_UseColumnLayout = "UseColumnLayout";

			public PropsTable()
			{
				RegisterProp(c_SubSections,
				   delegate(C1WriterBase w, Section o)
				   {
					   // The sub-sections are persisted as a nested collection under the
					   // SubSections name.
					   w.WriteCollection(c_SubSections, o._subSections, false, false, false, true);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   r.ReadCollection(o._subSections);
				   });

				RegisterProp(c_Type,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteEnum(c_Type, o._type, c_DefType);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   // The enum-backed properties are read into their backing fields directly,
					   // bypassing the setters and OnPropertyChanged.
					   o._type = r.ReadEnum<SectionTypeEnum>();
				   });

				RegisterProp(c_ForcePageBreak,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, c_DefForcePageBreak);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>();
				   });

				RegisterProp(c_SplitBehavior,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteEnum(c_SplitBehavior, o._splitBehavior, c_DefSplitBehavior);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   o._splitBehavior = r.ReadEnum<SplitBehavior>();
				   });

				RegisterProp(c_Visible,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteBool(c_Visible, o.Visible, c_DefVisible);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   r.ReadFlag(ref o._flags, c_flgVisible);
				   });

				RegisterProp(c_Repeat,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteBool(c_Repeat, o.Repeat, c_DefRepeat);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   r.ReadFlag(ref o._flags, c_flgRepeat);
				   });

				RegisterProp(c_PrintAtPageBottom,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteBool(c_PrintAtPageBottom, o.PrintAtPageBottom, c_DefPrintAtPageBottom);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   r.ReadFlag(ref o._flags, c_flgPrintAtPageBottom);
				   });

				RegisterProp(c_UseColumnLayout,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteBool(c_UseColumnLayout, o.UseColumnLayout, c_DefUseColumnLayout);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   r.ReadFlag(ref o._flags, c_flgUseColumnLayout);
				   });

				RegisterProp(c_AutoHeight,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteEnum(c_AutoHeight, o._autoHeight, c_DefAutoHeight);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   o._autoHeight = r.ReadEnum<AutoSizeBehavior>();
				   });

				RegisterProp(c_OnFormat,
				   delegate(C1WriterBase w, Section o)
				   {
					   // The script strings are written only when non-empty. When they are absent
					   // on read, the fields keep their current value, which is null for a new
					   // section.
					   w.WriteIfNotNullOrEmpty(c_OnFormat, o._onFormat);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   o._onFormat = r.ReadString();
				   });

				RegisterProp(c_OnPrint,
				   delegate(C1WriterBase w, Section o)
				   {
					   w.WriteIfNotNullOrEmpty(c_OnPrint, o._onPrint);
				   },
				   delegate(C1ReaderBase r, Section o)
				   {
					   o._onPrint = r.ReadString();
				   });
			} // of ctor
		} // of nested class 'PropsTable'

		/// <summary>
		/// A single instance is built once and shared by all Section objects.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		#endregion implementation of SerializableObject

		/// <summary>
		/// Returns a bare section with no owner and no sub-section; AssignFrom is expected to fill
		/// it.
		/// </summary>
		protected internal override ReportObject CreateSame()
		{
			return new Section();
		}

		#region rendering
		/// <summary>
		/// The base class is prepared first, then each sub-section in collection order. AfterRender
		/// below follows the same order.
		/// </summary>
		internal override void BeforeRender()
		{
			base.BeforeRender();
			foreach(SubSection ss in _subSections)
			{
				ss.BeforeRender();
			}
		}
		internal override void AfterRender()
		{
			base.AfterRender();
			foreach(SubSection ss in _subSections)
			{
				ss.AfterRender();
			}
		}

		/// <summary>
		/// Only fields whose Section equals this section's Type are precalculated. ParentReport
		/// must be set, because its FieldList is read.
		/// </summary>
		internal void PrecalculateFields()
		{
			foreach (FieldBase field in ParentReport.FieldList)
			{
				if (field.Section == this.Type)
					field.PrecalculateValues();
			}
		}

		/// <summary>
		/// Clears the outline label and bookmark values, then resets each sub-section, so that
		/// values from a previous pass do not carry over.
		/// </summary>
		internal void ResetState()
		{
			OutlineLabel.ResetValue();
			Bookmark.ResetValue();
			foreach (SubSection ss in _subSections)
			{
				ss.ResetState();
			}
		}

		// calculate size before rendering
		internal void InternalCalculateSize(bool updateRunningValue, bool fireEvents = true)
		{
			ResetState();
			if (fireEvents)
				_owner.DoOnFormatSection(this);
			foreach (FieldBase field in ParentReport.FieldList)
			{
				if (field.Section == this.Type)
				{
					Field f = field as Field;
					if (f != null)
						f.CalculateValue(updateRunningValue);
				}
			}

			// Assigning 0 also makes Calculated true. For example, visible sub-sections of 1.0 and
			// 0.5 with top and bottom borders of 0.02 and 0.04 give 1.5 + 0.01 + 0.02 = 1.53.
			// Hidden sub-sections add nothing.
			_renderHeight = 0;
			foreach (SubSection ss in _subSections)
			{
				if (ss.Visible)
				{
					ss.CalculateSize();
					_renderHeight += ss.RenderHeight;
				}
			}

			_renderHeight += Border.Top.ActualWidth / 2 + Border.Bottom.ActualWidth / 2;
		}

		// build rendering brick
		internal SectionBrick BuildBrick()
		{
			// Copies the section's settings onto a new brick, then builds and stacks a brick for
			// each visible sub-section.
			SectionBrick sectionBrick = new SectionBrick(this);

			sectionBrick.SectionType = Type;

			sectionBrick.SplitVertBehavior = SplitBehavior;
			sectionBrick.Repeat = Repeat;
			sectionBrick.PrintAtPageBottom = PrintAtPageBottom;
			// Header, footer, page header and page footer sections never use column layout,
			// whatever UseColumnLayout says.
			if (_type == SectionTypeEnum.Footer ||
				  _type == SectionTypeEnum.Header ||
				  _type == SectionTypeEnum.PageFooter ||
				  _type == SectionTypeEnum.PageHeader)
			{
				sectionBrick.ColumnLayout = C1.Win.FlexReport.Rendering.ColumnLayout.None;
			}
			else if (UseColumnLayout)
			{
				// A report column layout of Down maps to Vertical; every other value maps to
				// Horizontal.
				sectionBrick.ColumnLayout = (ParentReport.Layout.ColumnLayout == ColumnLayoutEnum.Down) ?
						C1.Win.FlexReport.Rendering.ColumnLayout.Vertical : C1.Win.FlexReport.Rendering.ColumnLayout.Horizontal;
			}
			else
			{
				sectionBrick.ColumnLayout = C1.Win.FlexReport.Rendering.ColumnLayout.None;
			}

			sectionBrick.RenderObject = new RenderArea();
			// The render object's Tag carries the section type as an int.
			sectionBrick.RenderObject.Tag = (int)Type;
			sectionBrick.RenderFragment = new RenderAreaFragment(sectionBrick.RenderObject);

			sectionBrick.RenderObject.BordersSplitVertMode = BordersSplitVertMode;
			sectionBrick.RenderObject.BordersSplitHorzMode = BordersSplitHorzMode;
			sectionBrick.SetBorder(Border);

			sectionBrick.ForcePageBreak = ForcePageBreak;

			// Visible sub-sections are stacked top to bottom. For example, heights 2 and 3 are
			// placed at y = 0 and y = 2, and h ends at 5. w tracks the widest one.
			double h = 0;
			double w = 0;
			foreach (SubSection ss in _subSections)
			{
				if (ss.Visible)
				{
					SubSectionBrick ssb = ss.BuildBrick(sectionBrick);
					sectionBrick.SubSections.Add(ssb);

					Rect r = ssb.Bounds;
					ssb.Bounds = new Rect(0, h, r.Width, r.Height);
					h += r.Height;
					w = Math.Max(w, r.Width);
				}
			}
			// Each sub-section brick is then widened to the common width, so all rows line up.
			foreach (SubSectionBrick ssb in sectionBrick.SubSections)
				ssb.Width = w;

			// The section's height is the stacked height plus the brick's top and bottom offsets.
			sectionBrick.Bounds = new Rect(0, 0, w, h + sectionBrick.TopOffset + sectionBrick.BottomOffset);

			sectionBrick.Outline = OutlineInfo.Build(OutlineLabel, Name, OutlineParent);
			sectionBrick.RenderObject.Bookmark = Bookmark.Value;

			return sectionBrick;
		}

		/// <summary>
		/// The style is built from Border and Background only when the cache holds none. After that
		/// the cached style is reused for as long as m_StyleCache.Style stays non-null.
		/// </summary>
		internal void RefreshBrick(SectionBrick brick)
		{
			if (m_StyleCache.Style == null)
			{
				StyleKey key = new StyleKey();
				key.Border = this.Border;
				key.Background = this.Background;

				m_StyleCache.BuildStyle(key);
			}
			brick.RenderObject.Style.Parents = m_StyleCache.Style;

			// Each sub-section refreshes its own brick, which it reaches through the brick's
			// SubSection reference.
			foreach (SubSectionBrick ssb in brick.SubSections)
			{
				ssb.SubSection.RefreshBrick(ssb);
			}

			// prevent RenderSection holding reference to Report across the time
			brick.Section = null;
		}

		#endregion rendering

		/// <summary>
		/// Calculates the section height for rendering.
		/// </summary>
		public void CalculateSize()
		{
			// Public entry point. It neither updates running values nor raises the format hook.
			InternalCalculateSize(false, false);
		}

		public override void AssignFrom(ReportObject source, bool assignName)
		{
			// The base properties are copied first, then the section-specific fields, but only
			// when the source is also a Section.
			base.AssignFrom(source, assignName);

			Section src = source as Section;
			if (src != null)
			{
				_forcePageBreak = src._forcePageBreak;
				// The whole bit field is copied, so all four flags move together.
				_flags = src._flags;
				_onFormat = src._onFormat;
				_onPrint = src._onPrint;
				_splitBehavior = src._splitBehavior;
				_autoHeight = src._autoHeight;
				// Type and owner are not copied here; only the listed fields and the sub-sections
				// are.
				_subSections.AssignFrom(src._subSections);
			}
		}

		#region public interface
		#region ReportComponent overrides

		/// <summary>
		/// Gets or sets report document.
		/// </summary>
		public override BraneLia ParentReport
		{
			// The same field as _owner, so changing ParentReport also changes the target of the
			// format hook.
			get { return _owner; }
			internal set { _owner = value; }
		}
		/// <summary>
		/// Gets or sets the object's name.
		/// </summary>
		public override string Name
		{
			get { return base.Name; }
			set { base.Name = value; }
		}

		#endregion ReportComponent overrides

		/// <summary>
		/// Gets type of the section.
		/// </summary>
		[Browsable(false)]
		public SectionTypeEnum Type
		{
			get { return _type; }
			internal set { _type = value; }
		}

		/// <summary>
		/// Gets a collection of section's fields.
		/// </summary>
		[Browsable(false)]
		public FieldCollection Fields
		{
			get { return _fields; }
		}

		[Browsable(false)]
		public SubSectionCollection SubSections
		{
			get { return _subSections; }
		}

		[DefaultValue(c_DefVisible)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "Section.Visible", "Specifies whether the section will be rendered in the report.")]
		public bool Visible
		{
			// Each flag property reads and writes a single bit of _flags. Its setter returns early
			// when the value is unchanged, so OnPropertyChanged fires only on a real change.
			get { return GetFlag(c_flgVisible); }
			set
			{
				if (Visible == value) return;

				SetFlag(c_flgVisible, value);
				OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public new double Height
		{
			// Returns the sum of all sub-section heights; reading SubSections[0] first assumes the
			// collection is not empty.
			get
			{
				double result = SubSections[0].Height;
				for(int i = 1; i < _subSections.Count; i++)
					result += SubSections[i].Height;
				return result;
			}

			set
			{
				// With more than one sub-section the total cannot be split among them, so setting
				// it throws. With exactly one, the value is passed to that sub-section.
				if (SubSections.Count > 1)
					throw new Exception(DevStrings.SectionHeightCanNotBeSet);
				else
					SubSections[0].Height = value;
			}
		}

		[DefaultValue(c_DefAutoHeight)]
		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "Section.AutoHeight", "Determines how the height of the section changes depending on its content.")]
		public AutoSizeBehavior AutoHeight
		{
			get { return _autoHeight; }
			set
			{
				if (_autoHeight == value) return;

				_autoHeight = value;
				OnPropertyChanged();
			}
		}

		[Obsolete("Use AutoHeight instead.")]
		[Browsable(false)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public bool CanGrow
		{
			// Tests one bit of the AutoHeight flags. The setter goes through AutoHeight, so the
			// change notification is still raised.
			get { return (AutoHeight & AutoSizeBehavior.CanGrow) != 0; }
			set
			{
				if (value)
					AutoHeight |= AutoSizeBehavior.CanGrow;
				else
					AutoHeight &= ~AutoSizeBehavior.CanGrow;
			}
		}

		[Obsolete("Use AutoHeight instead.")]
		[Browsable(false)]
		[SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public bool CanShrink
		{
			// Works the same as CanGrow, but on the CanShrink bit.
			get { return (AutoHeight & AutoSizeBehavior.CanShrink) != 0; }
			set
			{
				if (value)
					AutoHeight |= AutoSizeBehavior.CanShrink;
				else
					AutoHeight &= ~AutoSizeBehavior.CanShrink;
			}
		}

		[Browsable(false)]
		[Obsolete("Use SplitBehavior instead.")]
		public bool KeepTogether
		{
			// True only for KeepTogether; setting false selects SplitIfNeeded through the
			// SplitBehavior setter.
			get { return _splitBehavior == SplitBehavior.KeepTogether; }
			set { SplitBehavior = value ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded; }
		}

		[DefaultValue(c_DefSplitBehavior)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "Section.SplitBehavior", "Determines how the section behaves when it is too high to fit in the vertical space available on the current page.")]
		public SplitBehavior SplitBehavior
		{
			get { return _splitBehavior; }
			set
			{
				if (_splitBehavior == value) return;

				_splitBehavior = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefForcePageBreak)]
		[C1Category(typeof(AttrStrings), "Behavior")]
		[C1Description(typeof(AttrStrings), "Section.ForcePageBreak", "Determines whether page breaks should be inserted before and/or after the section.")]
		public ForcePageBreakEnum ForcePageBreak
		{
			get { return _forcePageBreak; }
			set
			{
				if (_forcePageBreak == value) return;

				_forcePageBreak = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefRepeat)]
		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "Section.Repeat", "Determines whether the section is repeated at the top or bottom of each page (for GroupHeader, GroupFooter and ReportFooter sections only).")]
		public bool Repeat
		{
			get { return GetFlag(c_flgRepeat); }
			set
			{
				if (Repeat == value) return;

				SetFlag(c_flgRepeat, value);
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefPrintAtPageBottom)]
		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "Section.PrintAtPageBottom", "Determines whether the section prints at the bottom of each page immediately above the page footer (for master report only).")]
		public bool PrintAtPageBottom
		{
			get { return GetFlag(c_flgPrintAtPageBottom); }
			set
			{
				if (PrintAtPageBottom == value) return;

				SetFlag(c_flgPrintAtPageBottom, value);
				OnPropertyChanged();
			}
		}

		[DefaultValue(c_DefUseColumnLayout)]
		[C1Category(typeof(AttrStrings), "Layout")]
		[C1Description(typeof(AttrStrings), "Section.UseColumnLayout", "Determines whether the section uses column layout defined by Layout.Columns and Layout.ColumnLayout properties (for group and detail sections of master report only).")]
		public bool UseColumnLayout
		{
			get { return GetFlag(c_flgUseColumnLayout); }
			set
			{
				if (UseColumnLayout == value) return;

				SetFlag(c_flgUseColumnLayout, value);
				OnPropertyChanged();
			}
		}

		[DefaultValue(null)]
		[C1Category(typeof(AttrStrings), "Script")]
		[C1Description(typeof(AttrStrings), "Section.OnFormat", "The VBScript code executed before the section is formatted.")]
		public string OnFormat
		{
			get { return _onFormat; }
			set
			{
				if (_onFormat == value) return;

				_onFormat = value;
				OnPropertyChanged();
			}
		}

		[DefaultValue(null)]
		[C1Category(typeof(AttrStrings), "Script")]
		[C1Description(typeof(AttrStrings), "Section.OnPrint", "The VBScript code executed before the section is printed (after it is formatted).")]
		public string OnPrint
		{
			get { return _onPrint; }
			set
			{
				if (_onPrint == value) return;

				_onPrint = value;
				OnPropertyChanged();
			}
		}

		[Browsable(false)]
		public bool Calculated
		{
			get
			{
				// Becomes true once InternalCalculateSize has run at least once.
				return _renderHeight != null;
			}
		}

		[Browsable(false)]
		public double RenderHeight
		{
			get {
				// Returns -1 when there is no parent or master report, when the master is neither
				// rendering nor preparing, or when no size has been calculated yet.
				BraneLia masterReport = (ParentReport == null) ? null : ParentReport.MasterReport;
				if (masterReport == null || 
						(masterReport.BusyState != BeldaTorSourceBusyState.Rendering &&
						masterReport.BusyState != BeldaTorSourceBusyState.Preparing)
					)
				{
					return -1;
				}
				if (_renderHeight == null)
					return -1;

				return _renderHeight.Value;
			}
		}

		#endregion public interface
	}
}
