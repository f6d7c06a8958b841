using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Localization;
using System.Windows.Forms;

namespace C1.TalleRen
{
	/// <summary>
	/// A Section corresponds to a visual part of the document to be rendered and provides the report layout. 
	/// There are five pre-defined sections (Header, PageHeader, Detail, PageFooter, Footer) with fixed semantics 
	/// (i.e. they have fixed rules how they are handled) plus an unlimited number of Group sections, which are 
	/// automatically created based on the Groups  defined.
	/// For example, assume a sales report with Country and City grouping levels.
	/// If for each country a sub-total is to be shown, a Group section has to be created for the Country group using the Group object.
	/// If a header and footer row have to be shown for each country and each city a Group  section is necessary for each grouping level then.
	/// The Type property of Sections is read-only so making a distinction between Group-Headers and Group-Footers can be done easily.
	/// 
	/// These pre-defined sections, as far as they are used, are output at a specific position on the page.
	/// 
	/// GroupHeaders and GroupFooters are rendered in ascending order according to the group level they belong to (if the level of the header is GroupLevel = 1,
	/// its footer has to have the same level attribute).
	/// 
	/// Other Properties characterize the behaviour of the Section, eg. if a page break after or in the end of the Section has to be inserted.
	/// Other properties are defining (the order here is just  according to their appearance sorted by alphabet):
	/// 
	/// CanGrow: if  true, a section may grow in height if the contents are too large to be rendered in the defined height.
	/// CanShrink: if true  it may shrink/decrease in height if the contents fit with less height.
	/// ForcePageBreak: determines if and how a page break is inserted before or after the Section (ForcePageBreak Enumeration) or even if two values 
	/// are combined (ForcePageBreak.PageAfter), e.g. this is to make sure the header is rendered on a new page when printing Invoices.
	/// 
	/// Keep together: if true, the rendering engine will always try to render the whole Section on the same page, 
	/// even if this would mean to leave unused space on the previous page(s).
	/// 
	/// Height: holds the height of the Section, for the sections that can grow or shrink, the Height represents the minimum height.
	/// </summary>
	[Guid("4DF89463-AA4C-4188-ABA7-417BA511F74B")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public partial class Section
	{
		// extra page-break flag passed to the layout
		private const int DependingOnSectionLayout = 512;

		// properties
		internal string _name;
		internal double _height;
		internal ForcePageBreakEnum _forcePageBreak;
		internal bool _keepTogether, _visible, _canGrow, _canShrink, _repeat;
		internal Color _backColor;
		internal string _onFormat, _onPrint;

		// internals
		internal TalleRen _ownerReport;
		internal int _index; 
		internal double _heightCG; 
		internal object _tag;
		internal double _remainder = 0;

		internal Section(TalleRen r)
		{
			_ownerReport = r;
			_index = -1;
			_visible = true;
			_canGrow = true;
			_keepTogether = true;
			_backColor = System.Drawing.Color.White;
		}

		/// <summary>
		/// Gets or sets the name of the section.
		/// </summary>
		[ParenthesizePropertyName(true)]
		[C1Category(typeof(TalleRenStrings), "Design")]
		[MergableProperty(false), DefaultValue(null)]
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				if (_name == value)
					return;

				_name = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this section is visible.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return _visible;
			}

			set
			{
				if (_visible == value)
					return;

				_visible = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the type of the section.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[DefaultValue(SectionTypeEnum.Undefined)]
		[Browsable(false)]
		public SectionTypeEnum Type
		{
			get 
			{
				if (_index < 0 && _ownerReport != null)
					_ownerReport.Normalize();
				return (SectionTypeEnum)_index;
			}
		}

		/// <summary>
		/// Gets the fields belonging to this section.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[Browsable(false)]
		public FieldCollection Fields
		{
			get
			{
				return new FieldCollection(this);
			}
		}

		/// <summary>
		/// Gets or sets user data associated with this specific section.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
		public object Tag
		{
			get
			{
				return _tag;
			}

			set
			{
				if (_tag == value)
					return;

				_tag = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets a parent <see cref="TalleRen"/> object that owns this object.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public TalleRen ParentReport
		{
			get
			{
				return _ownerReport;
			}
		}

		/// <summary>
		/// Gets or sets the height of the section. For the sections that can grow or 
		/// shrink, this represents the minimum height.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(0.0)]
		[TypeConverter("C1.TalleRen.Design.PageUnitConverter, " + AssemblyNames.AsmName_TalleRen_4_Design)]
		public double Height
		{
			get
			{
				return _height;
			}

			set
			{
				if (_height == value)
					return;

				_height = Math.Max(0, value);
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets the calculated height at rendering time.
		/// </summary>
		[Browsable(false), DefaultValue(0.0)]
		[C1Category(typeof(TalleRenStrings), "Layout")]
		public double RenderHeight
		{
			get
			{
				if (_heightCG == 0)
					Calculate();

				return _heightCG;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all Fields in this Section should be kept together on the same page 
		/// (i.e. prevent page breaks in the middle of the Section).
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(true)]
		public bool KeepTogether
		{
			get
			{
				return _keepTogether;
			}

			set
			{
				if (_keepTogether == value)
					return;

				_keepTogether = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to force a page break before or after the section.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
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
		/// Gets or sets a value indicating whether the section should grow in height if the content is too long for 
		/// it to fit.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(true)]
		public bool CanGrow
		{
			get 
			{ 
				return _canGrow; 
			}

			set
			{
				if (_canGrow == value)
					return;

				_canGrow = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the section should shrink in height if the content fits in less 
		/// space.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
		public bool CanShrink
		{
			get 
			{ 
				return _canShrink; 
			}

			set
			{
				if (_canShrink == value)
					return;

				_canShrink = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the section should be repeated when a page or column break occurs inside it.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Layout")]
		[DefaultValue(false)]
		public bool Repeat
		{
			get
			{
				return _repeat;
			}

			set
			{
				if (_repeat == value)
					return;

				_repeat = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Appearance")]
		[DefaultValue(typeof(Color), "White")]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}

			set
			{
				if (_backColor == value)
					return;

				_backColor = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the statement block to be executed (optional) when this section is formatted. 
		/// This can be used to modify layout properties (for example, making fonts bold, removing a 
		/// border, etc.). Note that changes to the format of the section object itself will not persist 
		/// across print jobs.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Script")]
		[DefaultValue(null)]
		[Editor("C1.TalleRen.Design.StatementEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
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
		/// Gets or sets the statement block to be executed (optional) before this section is printed. 
		/// This can be used in combination with the HideBefore method (HideBefore(). 
		/// For example, to hide this section if it is a duplicate.
		/// </summary>
		[C1Category(typeof(TalleRenStrings), "Script")]
		[DefaultValue(null)]
		[Editor("C1.TalleRen.Design.StatementEditor, " + AssemblyNames.AsmName_TalleRen_4_Design, typeof(UITypeEditor))]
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

		internal void OnPropertyChanged()
		{
			if (_ownerReport != null)
				_ownerReport.IsDirty = true;
		}

		internal double GetHeightCG()
		{
			if (!_visible)
				return 0;
			else if (!this._canGrow && !this._canShrink)
				return _height;
			else
			{
				Calculate();
				return _heightCG;
			}
		}

		internal void Calculate()
		{
			Calculate(false);
		}

		internal void Calculate(bool subreportsOnly)
		{
			if (_ownerReport == null)
				return;

			bool haveGrowShrink = false;
			bool haveAnchors = false;

			// The section starts at its design height; grow and shrink below adjust it from the
			// difference between the original and recalculated field bottoms.
			_heightCG = _height; // initially use specified height (will shrink or grow later)

			// for fields without grow/shrink, all "default" vertical values for this section have to be calculated;
			// in case there are fields with grow/shrink, all fields have to be re-calculated, since field order within sections is not neccessarily left-to-right (top-to-bottom),
			// and positions might change by growing / shrinking other fields left / top of the current field in rendering order
			foreach (Field f in _ownerReport._sortedFields)
			{
				// Calculated fields are marked dirty so that a subreports-only pass below still
				// re-evaluates them, since page numbers and summaries can change between pages.
				if (f.Calculated && (int)f.Section == _index)
					f._isDirty = true; // force re-calculation at rendering time, since page number or summary function expressions might change in rendering pages
			}
			double oldHeight;
			foreach (Field f in _ownerReport._sortedFields)
			{
				if ((int)f._section == _index)
				{
					// save height and top for restore when growing (since measured field might be a edit field which would return text height)
					if (!subreportsOnly)
					{
						// A full pass resets each field's render height and top to its design
						// values before measuring; a subreports-only pass keeps the values from
						// the earlier full pass.
						f._heightCG = f._height;
						f._topCG = f._top;
					}

					// calculate default vertical size / positions
					if (!subreportsOnly || f._isDirty)
						f.Calculate();
					
					oldHeight = f._heightCG;

					if (f._anchor != AnchorEnum.Top)
						haveAnchors = true;

					if (f.CanGrow || f.CanShrink)
					{
						// In a subreports-only pass, only subreport fields are re-measured; every
						// other grow/shrink field keeps the height it already had.
						f._heightCG = (subreportsOnly && f.Subreport == null) ? oldHeight : f.GetHeightCG();
						haveGrowShrink = true;
					}
				}
			}

			// when a field did grow or shrink vertically, re-calculate the top positions if the height changed:
			// in case that a field grows to the left or right of another field, the height will have changed,
			// so we have to move the upper field down again to be directly above the lower field (ignoring potential overlap left/right)
			double f1;
			double f2;
			// negative values possible when growing/shrinking bottom-spacing, but not when growing top-spacing, so repeat rule and use Math.Max 

			if (haveGrowShrink)
			{
				foreach (Field f in _ownerReport._sortedFields)
				{
					if ((int)f.Section == _index)
					{
						f1 = f.GetGrowShrinkSpacing(false);
						f2 = f.GetGrowShrinkSpacing(true);
						if (f1 != f2)
						{
							// The top moves by the change in spacing above the field caused by
							// growing or shrinking. A negative result is clamped to zero so no
							// field starts above the section.
							f._topCG += f1 - f2;
							if (f._topCG < 0)
								f._topCG = 0;
						}
					}
				}
			}

			if (_canGrow || _canShrink)
			{
				double heightSaved = 0;
				double maxBottom = 0;

				// get maximal bottom of a field (based on original height)
				foreach (Field f in _ownerReport._sortedFields)
				{
					if ((int)f.Section == _index)
					{
						double bottomOld = f._top + f._height;
						double bottomNew = f._topCG + f._heightCG;
						if (bottomOld > heightSaved) heightSaved = bottomOld;
						if (bottomNew > maxBottom) maxBottom = bottomNew;
					}
				}

				// The section grows or shrinks by the same amount its lowest field bottom moved.
				// Example: a height of 2.0, a design bottom of 1.8 and a new bottom of 2.5 give
				// 2.7.
				double height = _height + maxBottom - heightSaved;

				// Growth only applies when CanGrow is set, and shrinking only when CanShrink is
				// set. A section with only one of the two flags never moves the other way.
				if (_canGrow && height > _heightCG) _heightCG = height;
				if (_canShrink && height < _heightCG) _heightCG = height;

				if (haveAnchors)
				{
					foreach (Field f in _ownerReport._sortedFields)
					{
						if ((int)f.Section == _index && f.Visible)
						{
							switch (f._anchor)
							{
								case AnchorEnum.Bottom:
									// Bottom-anchored fields keep their design distance from the
									// section bottom, so they move down by exactly the section's
									// growth.
									f._topCG = _heightCG - _height + (f._top + f._height - f._heightCG);
									break;

								case AnchorEnum.TopAndBottom:
									// Top-and-bottom anchored fields stretch so that their bottom
									// edge keeps its design distance from the section bottom.
									f._heightCG = _heightCG - _height + (f._top + f._height - f._topCG);
									break;
							}
						}
					}
				}

				// note: height must not be smaller than any field inside section (when shrink < 1 under < 0)
				if (_canGrow && _heightCG < maxBottom) _heightCG = maxBottom;

				// forced section keep-together setting must override "field keep together" setting
				foreach (Field f in  _ownerReport._sortedFields)
				{
					if ((int)f.Section == _index)
					{
						// The section's KeepTogether forces it on every field. The loop below can
						// only add keep-together to fields, never clear it.
						f._mustKeepTogether = this.KeepTogether || f.KeepTogether;

						// special handling for text fields which might shrink on different
						// pages/columns than their underlying area; these fields have to be
						// kept toghether entirely to keep it readable
						if (!f._mustKeepTogether)
						{
							// Fields that are not word-wrapped top-to-bottom text are always kept
							// together. Downward wrapped text is kept together only if a field it
							// overlaps was resized.
							if (f.WordWrap
								&& f.TextDirection == TextDirectionEnum.Normal)
							{
								double fieldPos = f.RenderTop;
								double fieldBot = fieldPos + f.RenderHeight;
								foreach (Field c in _ownerReport._sortedFields)
								{
									if ((int)c.Section == _index)
									{
										// never break keep-together fields that are at the same top position
										if (c.RenderTop <= fieldPos && c.KeepTogether)
											continue;

										// no overlap allowed
										if (c.Equals(f) || c.RenderTop >= fieldBot || c.RenderTop + c.RenderHeight <= fieldPos)
											continue;

										// render size other then measured -> grow/shrink happened and might cause
										// re-arrangement of ret renderposition -> make sure all space is available
										// when re-calculated during rendering
										if (c.Height == c.RenderHeight)
											continue;

										f._mustKeepTogether = true;
										break;
									}
								} // fields in section
							}
							else
							{
								f._mustKeepTogether = true;
							}
						}
					}
				}
			}
		}

		internal RectangleD GetRectangle(Layout layout, double x, double y)
		{
			// The rectangle uses the calculated height, so Calculate must have run before this is
			// called.
			RectangleD r = new RectangleD(x, y, layout._width, _heightCG);

			// expand header and footer sections to full page width
			if (layout.Columns > 1)
			{
				// Indices 1 through 4 are the report and page headers and footers. They span every
				// column; group sections span all columns unless the layout snakes horizontally.
				if (_index >= 1 && _index <= 4) // header, footer, page header, page footer
					r.Width *= layout.Columns;
				else if (layout.ColumnLayout != ColumnLayoutEnum.Across && _index >= 5) // group-hdr/ftr sections
					r.Width *= layout.Columns;
			}

			// shrink section if bigger than current page (header and footer sections are excluded)
			if (_index < 1 || _index > 4)
			{
				double spaceLeft = layout.GetSpaceLeft();
				// Only body sections are clipped to the space left on the page. The height is
				// truncated to a whole number of units, not rounded.
				if (r.Height > spaceLeft)
					r.Height = (int)spaceLeft;
			}

			return r;
		}

		private C1.FenleVel.RenderArea RenderRenderArea(Layout layout, RectangleD bounds, string anchorName)
		{
			C1.FenleVel.RenderArea a;
			RenderFragment f;
			RenderRenderArea(layout, bounds, anchorName, out a, out f);
			return a;
		}

		internal void RenderRenderArea(Layout layout, RectangleD bounds, string anchorName, out C1.FenleVel.RenderArea a, out RenderFragment f)
		{
			a = new C1.FenleVel.RenderArea(layout._doc);
			a.SplitVertBehavior = SplitBehaviorEnum.Never;
			a.SplitHorzBehavior = SplitBehaviorEnum.Never;

			// set anchor for Group headers/footers so that document map
			// will work (when exporting to HTML, etc.)
			if(!string.IsNullOrEmpty(anchorName))
				a.Anchors.Add(new C1Anchor(anchorName));

			// apply Section.BackColor
			Layout.AreaStyleProps p = new C1.TalleRen.Layout.AreaStyleProps();
			// A white background is drawn as transparent, so the default colour paints nothing
			// over the page.
			if (this._backColor == Utils.WhiteColor)
				p.BackColor = Utils.TransparentColor.ToWpfColor();
			else
				p.BackColor = this._backColor.ToWpfColor();

			layout._styleCache.SetStyle(a, this, p);

			f = a.InternalBuildFragment();
			layout.RenderDirect(null, a, f, bounds);
		}

		private OutlineNode GetLastNode(OutlineNodeCollection outlines)
		{
			if (outlines == null || outlines.Count < 1)
				return null;

			// This walks down the last child at each level, so the result is the deepest, most
			// recently added outline node, or null if there are none.
			OutlineNode sub = GetLastNode(outlines[outlines.Count - 1].Children);

			if (sub != null)
				return sub;
			else
				return outlines[outlines.Count - 1];
		}

		private OutlineNode AddOutlineNode(Layout layout, string caption, int level)
		{
			OutlineNode node = GetLastNode(layout._doc.Outlines);

			if (node == null)
				return layout._doc.Outlines[layout._doc.Outlines.Add(caption, null)];

			// The incoming level is 1-based and node levels are compared 0-based. The walk climbs
			// to the nearest ancestor not deeper than the target.
			level--;
			for (; node.Parent != null && node.Level > level; node = node.Parent)
			{
				// empty
			}

			// A shallower node gets the caption as a child; otherwise it becomes a sibling in the
			// node's owner collection.
			if (node.Level < level)
				return node.Children[node.Children.Add(caption, null)];
			else
				{ OutlineNodeCollection owner = (OutlineNodeCollection)node.Owner; return owner[owner.Add(caption, null)]; }
		}

		internal void Render(bool keepPage, Group ownerGroup)
		{
			if (_ownerReport.Cancel)
				return;

			ExportFilter filter = _ownerReport.GetExportFilter();
			// b is true when output is paged. Unpaged export filters suppress all page-break
			// handling through keepPage.
			bool b = filter == null || filter.IsPaged();
			if (filter != null && !filter.IsPaged())
				keepPage = true;

			Layout layout = _ownerReport.GetLayout();
			if (layout._isRenderingPageHdrFtr)
			{
				keepPage = true;
				// Page headers and footers never break pages. When paged, they are dropped if the
				// cursor is already below the page bottom.
				if (b && layout._currY > layout._pageHeight) // skip header/footer beyond page bounds
					return;
			}

			// reset height needed when find sections were skipped initially
			foreach(Field fi in _ownerReport._fields)
			{
				// Heights reserved by earlier skipped renders are cleared so that this pass starts
				// fresh.
				if ((int)fi._section == this._index)
					fi._heightSR = 0;
			}

			// keep track of how many pages are being printed by this section
			if (ownerGroup != null)
				ownerGroup._pageCounts.Add(1);

			// FormatSection event
			_ownerReport.FireStartSection(_index);
			if (_ownerReport.Cancel)
				return;

			if (!_visible)
				return;

			// restore section position for single-page-rendering
			int startPage = layout._currPage;

			// adjust size if needed
			Calculate();

			// skip section (because it will not an any way)
			if (_heightCG == 0)
				return;

			// set NextSection (so that fields can decide whether 
			// to call NewPage() or set _pageDirty when rendering)
			if (_index != (int)SectionTypeEnum.PageHeader && _index != (int)SectionTypeEnum.PageFooter)
				layout._nextSection = (SectionTypeEnum)_index;

			if (!keepPage)
			{
				// handle page break before the section
				if (ownerGroup != null)
				{
					// do not mix up counted page numbers of headers/footers and rendered pages of this section
					ownerGroup._countingPages = false;
					// The placeholder page count is removed while breaking before the section, so
					// pages opened by the break are not counted as this section's pages.
					ownerGroup._pageCounts.RemoveAt(ownerGroup._pageCounts.Count - 1);
					HandlePageBreakBefore();
					ownerGroup._pageCounts.Add(1);
					ownerGroup._countingPages = true;
				}
				else
				{
					HandlePageBreakBefore();
				}
			}

			// set CurrentSection
			layout._currSection = (SectionTypeEnum)_index;

			// PrintSection event
			_ownerReport.FirePrintSection(_index);
			if (_ownerReport.Cancel)
				return;

			double x, y;
			layout.GetSectionPosition(this, out x, out y);
			// A positive remainder means the section position lies beyond the space left, so a
			// Detail section is moved to a new page first.
			_remainder = y - layout._currY - layout.GetSpaceLeft();

			// even if sections heights match, the calculation above might skip
			// section if it does not fit exactly in the remaining space
			if (this.Type == SectionTypeEnum.Detail && _remainder > 0)
			{
				// so re-render it to fit it next to the previous output
				layout.NewPage(1);
				layout.GetSectionPosition(this, out x, out y);
			}

			// calculate render section position and size
			RectangleD rs = GetRectangle(layout, x, y);

			OutlineNode node = null;
			string anchorName = null;
			if (ownerGroup != null 
				&& _ownerReport.OutlineRootLevel > -1) // this is a group outline entry
			{
				anchorName = ownerGroup._groupByExpr;
				// The outline caption is the group-by expression's current value, trimmed. A null
				// value gives an empty caption, so no outline entry is added.
				object content = _ownerReport._script.Evaluate(anchorName);
				anchorName = content != null ? content.ToString().Trim() : string.Empty;

				anchorName = _ownerReport.FireAddOutlineTag(anchorName, _index);

				// create outline entry (for current group)
				if (!string.IsNullOrEmpty(anchorName))
				{
						// group levels all below report root level
						int level = layout._renderGroup.Count + _ownerReport.OutlineRootLevel;

						// always add extra rows for groups into document map (remove all text except grouping key)
						node = AddOutlineNode(layout, anchorName, level);

					// keep track of outline entries in the export filter
					if(filter != null)
					{
						filter.AddOutlineEntry(anchorName, 
							level, 
							layout.ToPixelsX(rs.X), 
							layout.ToPixelsX(rs.Y)
							);
					}
				}
			}

			// render Section (as single area, for 'tabular' Sections)
			C1.FenleVel.RenderArea ra = RenderRenderArea(layout, rs, anchorName);
			if (node != null)
				node.Location = ra;

			// determined how much space is left on page if this section has to split up to multiple pages/columns
			_remainder = _heightCG - layout.GetSpaceLeft();

			if (filter != null)
				filter.StartSection(this, x, y);

			// running count of printed pages for this section
			if (ownerGroup != null)
			{
				ArrayList arr = ownerGroup._pageCounts;
				// The running page count restarts at one page for this section.
				arr[arr.Count - 1] = 1;
			}

			// render fields (in sort-section) order (undefined order, but supporting multiple pages and columns)
			System.Collections.IList sorted = _ownerReport._sortedFields;
			foreach (Field f in sorted)
			{
				if ((int)f._section == _index)
				{
					// Field not visible: set last value for group breaking and use next field
					if (!f._visible)
					{
						// Hidden fields still record their value, so group-break comparisons keep
						// working.
						f._lastValue = f._value;
						continue;
					}

					// if page-break was reached in last field, move this one down as needed
					if (!keepPage && f.HandlePageBreakBefore(y)) // NOTE: keepPage suppresses page breaks before headers/footers
					{
						layout.GetSectionPosition(this, out x, out y);

						double maxFieldPos = f._topCG;
						for (int i = sorted.IndexOf(f); i < sorted.Count; i++)
						{
							Field fiterator = (Field)sorted[i];
							if ((int)fiterator._section == _index)
								maxFieldPos = Math.Min(maxFieldPos, fiterator._topCG);
						}
						// The section origin is shifted up by the smallest top of this and later
						// fields, so the remaining fields start at the top of the new page.
						y -= maxFieldPos;

						rs = GetRectangle(layout, x, y);
						rs.Height = _remainder;
						RenderRenderArea(layout, rs, null);
						_remainder -= layout.GetSpaceLeft();
					}

					// need to re-calculate to update page number expressions? (to do that yet would have layouted whole report twice)
					if (layout._currPage != startPage && f._calculated && f._expr != null && f._expr.IndexOf("Pages") > -1)
						f.Calculate(); // for wrapped fields, this re-calculate wastly changes the rendering size, which corrupts the layout when splitting over multiple pages

					// check for page break
					int pageBefore = layout._currPage;
					int colBefore = layout._currCol;

					// render the field [group hdr/ftr pageCount]
					f.Render(layout, x, y);
					if (_ownerReport.Cancel)
						return;

					// update field
					f._lastValue = f._value;

					// mark the page as used (the header only when it forces a break after it)
					if (_index == (int)SectionTypeEnum.Header)
					{
						if (this.ForcePageBreak == ForcePageBreakEnum.After || 
							this.ForcePageBreak == ForcePageBreakEnum.PageAfter) 
							layout._pageDirty = true;
					}
					else if (_index != (int)SectionTypeEnum.Footer && _index != (int)SectionTypeEnum.PageHeader && _index != (int)SectionTypeEnum.PageFooter)
						layout._pageDirty = true;

					// if we printed a new page, update $_ variables and render position
					if (pageBefore != layout._currPage || colBefore != layout._currCol)
					{
						// get new section position
						x = layout._currX;

						// calculate updated remaining page height and render position
						double fieldBottom = f._topCG + f._heightCG; // NOTE: cannot use Height, since Height does not shrink with RenderHeight if fields are not designed to shrink !!!
						// After a field moved to a new page or column, the origin is placed so
						// that the field's bottom lands at the page break position.
						y = layout._pageBrkBottom - fieldBottom;

						_remainder -= layout.GetSpaceLeft();
					}

					if (!keepPage)
						f.HandlePageBreakAfter();
				}
			}

			if (filter != null)
				filter.EndSection(this);

			layout.UpdateSectionPosition(y, _heightCG);

			// even if sections heights match, the calculation above might skip
			// section if it does not fit exactly in the remaining space
			if (this.Type == SectionTypeEnum.Detail && _remainder > 0)
			{
				// so re-render it to fit it next to the previous output
				layout.NewPage(1);
				layout.GetSectionPosition(this, out x, out y);
				rs = GetRectangle(layout, x, y);
				rs.Height = _remainder;
				RenderRenderArea(layout, rs, null);
			}

			if (!keepPage)
				HandlePageBreakAfter();

			// FormatSection event
			_ownerReport.FireEndSection(_index);
		}

		internal void Render()
		{
			Render(false, null);
		}

		// Section break at the beginning of the section (keep-together exempted, since this always relates to the expected beginning of a section)
		internal void HandlePageBreakBefore()
		{
			if (_ownerReport == null)
				return;

			Layout layout = _ownerReport.GetLayout();

			// The DependingOnSectionLayout bit is cleared from any pending break before new flags
			// are added.
			int pendingBreak = layout._pendingPageBreak & ~DependingOnSectionLayout;
			if ((_forcePageBreak & ForcePageBreakEnum.Before) != 0 && layout._pageDirty)
				pendingBreak |= (int)_forcePageBreak;

			// A keep-together section that does not fit forces a break before it. Breaks happen
			// only on a dirty page, so an empty page is never skipped.
			if (_keepTogether && layout.GetSpaceLeft() < _heightCG)
				pendingBreak |= (int)ForcePageBreakEnum.Before;

			// page break needed (could be multiple to force at least the specified space to be available for the upcoming field)
			if (pendingBreak != (int)ForcePageBreakEnum.None && layout._pageDirty)
				layout.NewPage(pendingBreak, true);
		}

		// page break force after this section -> start new page/column
		internal void HandlePageBreakAfter()
		{
			if (_ownerReport == null)
				return;

			Layout layout = _ownerReport.GetLayout();

			// apply page-break (NOTE: always cause a page break, no matter if any space is left on the current page/column)
			if ((_forcePageBreak & ForcePageBreakEnum.After) != 0)
				layout.NewPage((int)_forcePageBreak | DependingOnSectionLayout);
		}
	}

	/// <summary>
	/// Represent the collection of report sections (e.g. data sections like Detail,Header, etc.) of TalleRen.
	/// </summary>
	public class SectionCollection : ICollection
	{
		internal TalleRen _ownerReport;

		internal SectionCollection(TalleRen report)
		{
			_ownerReport = report;
		}

		/// <summary>
		/// Copies sections of reports to an array.
		/// </summary>
		/// <param name="array">Array to which the sections will be copied.</param>
		/// <param name="index">Index from which the sections will be copied.</param>
		public void CopyTo(Section[] array, int index)
		{
			_ownerReport._sections.CopyTo(array, index);
		}

		/// <summary>
		/// Checks to see if the collection contains a section with specified name.
		/// </summary>
		/// <param name="s">Section to look for.</param>
		/// <returns>Boolean indicating whether the collection contains this section.</returns>
		public bool Contains(Section s)
		{
			return _ownerReport._sections.Contains(s);
		}

		/// <summary>
		/// Indexer that accesses a section by its index in the collection.
		/// </summary>
		public Section this[int index]
		{
			get
			{
				return (Section)_ownerReport._sections[index];
			}
		}

		/// <summary>
		/// Indexer that accesses a section by the section type.
		/// </summary>
		public Section this[SectionTypeEnum index]
		{
			get
			{
				// A section type maps directly to a list index, so the report's sections must be
				// stored in enum order.
				return (Section)_ownerReport._sections[(int)index];
			}
		}

		/// <summary>
		/// Indexer that accesses a section by the section name.
		/// </summary>
		public Section this[string name]
		{
			get
			{
				for (int i = 0; i < _ownerReport._sections.Count; i++)
				{
					Section s = (Section)_ownerReport._sections[i];
					// Names match ignoring case in the current culture, and the first match wins.
					// An unknown name throws ArgumentException instead of returning null.
					if (string.Compare(name, s.Name, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
					{
						return s;
					}
				}
				throw new ArgumentException(string.Format(C1.FenleVel.Localization.Strings.SectionCollection.Errors.SectionNotFound, name));
			}
		}

		/// <summary>
		/// Gets the Detail section.
		/// </summary>
		public Section Detail
		{
			get
			{
				return this[SectionTypeEnum.Detail];
			}
		}

		/// <summary>
		/// Gets the Header section.
		/// </summary>
		public Section Header
		{
			get
			{
				return this[SectionTypeEnum.Header];
			}
		}

		/// <summary>
		/// Gets the Footer section.
		/// </summary>
		public Section Footer
		{
			get
			{
				return this[SectionTypeEnum.Footer];
			}
		}

		/// <summary>
		/// Gets the PageHeader section.
		/// </summary>
		public Section PageHeader
		{
			get { return this[SectionTypeEnum.PageHeader]; }
		}

		/// <summary>
		/// Gets the PageFooter section.
		/// </summary>
		public Section PageFooter
		{
			get 
			{ 
				return this[SectionTypeEnum.PageFooter]; 
			}
		}
		#region ** ICollection interface
		/// <summary>
		/// Gets the number of TalleRen.Section objects in the collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int Count
		{
			get { return _ownerReport._sections.Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return ((ICollection)_ownerReport._sections).IsSynchronized; }
		}

		object ICollection.SyncRoot
		{
			get { return ((ICollection)_ownerReport._sections).SyncRoot; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			_ownerReport._sections.CopyTo(array, index);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)_ownerReport._sections).GetEnumerator();
		}
		#endregion
	}
}
