namespace C1.Win.TalleRen
{
	#region Using directives

	using System;
	using System.Data;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Runtime.InteropServices;

	using System.Collections;
	using System.ComponentModel;
	using C1.Win.TalleRen.Design;
	using C1.Util.Localization;

	#endregion

	/// <summary>
	/// Represents a report section.
	/// </summary>
	[Guid("4DF89463-AA4C-4188-ABA7-417BA511F74B"), ClassInterface(ClassInterfaceType.AutoDual)]
	public class Section 
	{
		#region fields

		// public:
		internal string			sName		= null;
		internal double			dHeight		= 0;
		internal ForcePageBreakEnum eForceNewPage = 0;
		internal bool			bKeepTogether;
		internal bool			bVisible;
		internal bool			bCanGrow;
		internal bool			bCanShrink;
		internal bool			bRepeat;
		internal Color			cBackColor  = Color.White;

		// non-public:
		internal string			sJs_OnFormat;
		internal string			sJs_OnPrint;
		internal TalleRen		cParent;
		internal int			nType  = -1;
		internal double			dResizedHeight;
		internal object			oTag;
		internal double			dRTop;

		#endregion

		#region ctor

		/// <summary>
		/// Creates <see cref="Section"/>.
		/// </summary>
		/// <param name="parent">Parent <see cref="TalleRen"/> of <see cref="Section"/>.</param>
		internal Section(TalleRen parent)
		{
			this.cParent	 = parent;
			// nType stays -1 until it is assigned, and Type reads it as unset.
			this.nType		 = -1;
			this.bVisible	 = true;
			this.bCanGrow	 = true;
			this.bKeepTogether = true;
			this.cBackColor	 = Color.White;
		}

		#endregion

		#region public

		/// <summary>
		///	Gets or sets the name of the section.
		/// </summary>
		[
		DefaultValue		(null),
		C1Category			("Design"),
		ParenthesizePropertyName(true),
		MergableProperty	(false)
		]
		public string Name
		{
			get
			{
				return this.sName;
			}
			set
			{
				if (this.sName == value)
					return;
				this.sName = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets a Boolean value indicating whether the section should be visible.
		/// </summary>
		[
		DefaultValue		(true),
		C1Category			("Design")
		]
		public bool Visible
		{
			get
			{
				return bVisible;
			}
			set
			{
				if (this.bVisible == value)
					return;
				this.bVisible = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets the type of a section.
		/// </summary>
		/// <remarks>
		///	The <see cref="Type"/> property values are of the 
		///	<see cref="SectionTypeEnum"/>.
		/// </remarks>
		[
		DefaultValue		(SectionTypeEnum.Undefined),
		C1Category			("Design"),
		Browsable			(false)
		]
		public SectionTypeEnum Type
		{
			get
			{
				// A negative nType means the type is unset, and the parent's ProcessXml runs
				// before the value is cast.
				if (this.nType < 0 && this.cParent != null)
					this.cParent.ProcessXml();
				return (SectionTypeEnum)this.nType;
			}
		}

		/// <summary>
		///	Provides access to a <see cref="Fields"/> collection.
		/// </summary>
		[
		C1Category			("Design"),
		Browsable			(false)
		]
		public FieldCollection Fields
		{
			get
			{
				// Each read returns a new collection object over this section.
				return new FieldCollection(this);
			}
		}

		/// <summary>
		///	Gets or sets an object containing data to associate with the section.
		/// </summary>
		[
		DefaultValue		(null),
		C1Category			("Design"),
		TypeConverter		(typeof(System.ComponentModel.StringConverter))
		]
		public object Tag 
		{
			get
			{ 
				return this.oTag;
			}
			set
			{
				if (this.oTag == value)
					return;
				this.oTag = value;
				this.MakeDirty();
			}
		} 

		/// <summary>
		///	Gets a reference to the parent report.
		/// </summary>
		[
		Browsable			(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category			("Design")
		]
		public TalleRen ParentReport
		{
			get
			{
				return this.cParent;
			}
		}	

		/// <summary>
		///	Gets or sets a height property value of section.
		/// </summary>
		/// <remarks>
		///	This property is primarily used at design time. At run time, you should access the 
		///	<see cref="RenderHeight"/> property in order to retrieve the modified height.
		/// </remarks>
		[
		DefaultValue		(0d),
		C1Category			("Layout"),
		TypeConverter		(typeof(PageUnitConverter))
		]
		public double Height
		{
			get
			{
				return this.dHeight; 
			}
			set
			{
				if (this.dHeight == value)
					return;
				this.dHeight = Math.Max(0, value);
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets a render height property value of section.
		/// </summary>
		[
		DefaultValue		(0d),
		Browsable			(false),
		C1Category			("Layout")
		]
		public double RenderHeight
		{
			get
			{
				// A zero is treated as not yet calculated, so a section whose real height is zero
				// is calculated again on every read.
				if (this.dResizedHeight == 0)
					this.CalculateResizedHeight();
				return this.dResizedHeight;
			}
		}

		/// <summary>
		///	Gets or sets a Boolean value indicating whether section content
		///	should be forced to stay together.
		/// </summary>
		/// <remarks>
		///	A Boolean value indicating whether the <see cref="Section"/> content should be forced to stay together.
		/// </remarks>
		[
		DefaultValue		(true),
		C1Category			("Layout")
		]
		public bool KeepTogether
		{
			get
			{
				return this.bKeepTogether;
			}
			set
			{
				if (this.bKeepTogether == value)
					return;
				this.bKeepTogether = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets a value indicating whether to force a new 
		///	page after or at the start of the <see cref="Section"/>.
		/// </summary>
		/// <remarks>
		///	The <see cref="ForcePageBreak"/> property values are of 
		///	the <see cref="ForcePageBreakEnum"/>.
		/// </remarks>
		[
		DefaultValue		(ForcePageBreakEnum.None),
		C1Category			("Layout")
		]
		public ForcePageBreakEnum ForcePageBreak
		{
			get
			{
				return this.eForceNewPage;
			}
			set
			{
				if (this.eForceNewPage == value)
					return;
				this.eForceNewPage = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets a Boolean value indicating whether the <see cref="Section"/> can 
		///	grow to accommodate all contents.
		/// </summary>
		[
		DefaultValue		(true),
		C1Category			("Layout")
		]
		public bool CanGrow
		{
			get
			{
				return this.bCanGrow;
			}
			set
			{
				if (this.bCanGrow == value)
					return;
				this.bCanGrow = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets a Boolean value indicating whether the <see cref="Section"/> can 
		///	shrink to accommodate all contents.
		/// </summary>
		[
		DefaultValue		(false),
		C1Category			("Layout")
		]
		public bool CanShrink
		{
			get
			{
				return this.bCanShrink;
			}
			set
			{
				if (this.bCanShrink == value)
					return;
				this.bCanShrink = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets a Boolean value indicating whether the <see cref="Section"/> should be 
		///	repeated at the top of every page when printed or rendered.
		/// </summary>
		[
		DefaultValue		(false),
		C1Category			("Layout")
		]
		public bool Repeat
		{
			get
			{
				return this.bRepeat;
			}
			set
			{
				if (this.bRepeat == value)
					return;
				this.bRepeat = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets the background color for the section.
		/// </summary>
		[
		DefaultValue		(typeof(System.Drawing.Color), "White"),
		C1Category			("Appearance")
		]
		public System.Drawing.Color BackColor
		{
			get
			{
				return this.cBackColor;
			}
			set
			{
				if (this.cBackColor == value)
					return;
				this.cBackColor = value;
				this.MakeDirty();
			}
		}

		/// <summary>
		///	Gets or sets a string containing script to run during the Format event.
		/// </summary>
		[
		DefaultValue		(null),
		Editor				(typeof(StatementEditor), typeof(UITypeEditor)),
		C1Category			("Script")
		]
		public string OnFormat
		{
			get
			{
				return sJs_OnFormat;
			}
			set
			{
				if (this.sJs_OnFormat == value)
					return;
				this.sJs_OnFormat = value;
				this.MakeDirty();
			}
		}
	
		/// <summary>
		/// Gets or sets a string containing script to run during the Print event.
		/// </summary>
		[
		DefaultValue		(null),
		Editor				(typeof(StatementEditor), typeof(UITypeEditor)),
		C1Category			("Script")
		]
		public string OnPrint
		{
			get
			{
				return sJs_OnPrint;
			}
			set
			{
				if (this.sJs_OnPrint == value)
					return;
				this.sJs_OnPrint = value;
				this.MakeDirty();
			}
		}

		#endregion
		
		#region privates

		internal void MakeDirty()
		{
			if (this.cParent != null)
				this.cParent.IsDirty = true;
		}
	
		internal double GetResizedHeight()
		{
			// A hidden section takes no space. A section that can neither grow nor shrink uses its
			// design height without touching its fields.
			if (!this.bVisible)
				return 0;
			if (!this.bCanGrow && !this.bCanShrink)
				return this.dHeight;
			this.CalculateResizedHeight();
			return this.dResizedHeight;
		}

		internal void CalculateResizedHeight()
		{
			this.CalculateResizedHeight(false);
		}
		
		internal void CalculateResizedHeight(bool bForExport)
		{
			if (this.cParent == null)
				return;

			bool bModified = false;
			bool bAnchor = false;

			// set the section height
			this.dResizedHeight = this.dHeight;

			// set calculated fields dirty
			foreach (Field field in this.cParent.oFields)
				if (field.Calculated && (int)field.Section == this.nType)
					field.bDirty = true;

			// set fields resized height
			foreach (Field field in this.cParent.oFields)
			{
				if ((int)field.Section == this.nType)
				{
					// During export the sizes from the previous pass are kept, and only dirty
					// fields are updated. Otherwise every field starts again from its design top
					// and height.
					if (!bForExport)
					{
						field.dResizedHeight_ = field.dHeight_;
						field.dResizedTop_ = field.dTop_;
					}
					if (!bForExport || field.bDirty)
						field.Update();
					double val = field.dResizedHeight_;
					if ((int)field.eAnchor != 0)
						bAnchor = true;
					if ((field.CanGrow || field.CanShrink))
					{
						// During export only subreports are measured again. Other fields keep the
						// height they already have.
						field.dResizedHeight_ = bForExport && field.Subreport == null ? val : field.CalculateResizedHeight();
						bModified = true;
					}
				}
			}
			if (bModified)
			{
				foreach (Field field in this.cParent.oFields)
				{
					if ((int)field.Section == this.nType)
					{
						double dBef = field.GetTopOffset(false);
						double dAft = field.GetTopOffset(true);
						if (dBef != dAft)
						{
							// The field moves by the change in its top offset from resizing. The
							// top is clamped at 0 so it never goes above the section.
							field.dResizedTop_ += dBef - dAft;
							if (field.dResizedTop_ < 0)
								field.dResizedTop_ = 0;
						}
					}
				}
			}
			if (this.bCanGrow || this.bCanShrink)
			{
				double max_bottom_orig = 0;
				double max_bottom = 0;
				foreach (Field field in cParent.oFields)
				{
					if ((int)field.Section == this.nType)
					{
						double bottom_orig = field.dTop_ + field.dHeight_;
						double bottom = field.dResizedTop_ + field.dResizedHeight_;
						if (bottom_orig > max_bottom_orig)
							max_bottom_orig = bottom_orig;
						if (bottom > max_bottom)
							max_bottom = bottom;
					}
				}
				// The section changes by as much as its lowest field bottom moved. For example,
				// with a height of 2, a design-time lowest bottom of 1.5 and a resized lowest
				// bottom of 2.5, differ is 2 + 2.5 - 1.5 = 3.
				double differ = dHeight + max_bottom - max_bottom_orig;
				
				// CanGrow only ever raises the height and CanShrink only ever lowers it, so with
				// just one of them set, the other direction keeps the design height.
				if (this.bCanGrow && differ > this.dResizedHeight)
					this.dResizedHeight = differ;
				if (this.bCanShrink && differ < this.dResizedHeight)
					this.dResizedHeight = differ;
					
				// anchor
				if (bAnchor)
				{
					foreach (Field field in cParent.oFields)
					{
						if ((int)field.Section == this.nType && field.Visible)
						{
							// A bottom-anchored field keeps its design gap to the section bottom.
							// For example, with a height of 2 resized to 3 and a field at top 1.5
							// with height 0.5 that stays 0.5, the new top is 3 - 2 + (2 - 0.5) =
							// 2.5.
							if (field.eAnchor == AnchorEnum.Bottom)
								field.dResizedTop_ = this.dResizedHeight - dHeight 
									+ (field.dTop_ + field.dHeight_ - field.dResizedHeight_);
							else if (field.eAnchor == AnchorEnum.TopAndBottom)
								field.dResizedHeight_ = this.dResizedHeight - dHeight 
									+ (field.dTop_ + field.dHeight_ - field.dResizedTop_);
						}
					}
				}
				// This runs after anchoring, which can move fields, so a growing section always
				// reaches its lowest resized field.
				if (this.bCanGrow && this.dResizedHeight < max_bottom)
					this.dResizedHeight = max_bottom;

				// KeepTogether
				foreach (Field p in cParent.oFields)
				{
					if ((int)p.Section == this.nType)
					{
						// A field is kept whole if the section or the field asks for it, or if it
						// has no word wrap or has rotated text.
						p.bKeepTogether_ =  this.bKeepTogether || p.KeepTogether;
						if (!p.bKeepTogether_)
						{
							if (!p.WordWrap || p.TextDirection != 0)
								p.bKeepTogether_ = true;
							else
							{
								double z_top = p.RenderTop, z_bottom = z_top + p.RenderHeight;
								foreach (Field p2 in cParent.oFields)
								{
									if ((int)p2.Section == this.nType)
									{
										// A wrapped field is forced to stay whole when another
										// field overlaps it vertically and was resized. Fields
										// that start at or above it and keep together themselves
										// are ignored.
										if ((p2.RenderTop <= z_top) && p2.KeepTogether)
											continue;
										if (p2.Equals(p) || p2.RenderTop >= z_bottom || p2.RenderTop + p2.RenderHeight <= z_top || p2.Height == p2.RenderHeight)
											continue;
										p.bKeepTogether_ = true;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		internal void Print(bool bDraw, Group group)
		{
			if (this.cParent.Cancel)
				return;

			ExportFilter filter = this.cParent.GetFilter();
			bool bIsPaged = (filter == null || filter.IsPaged());

			// Non-paged filters always draw, so no page break is ever closed or opened for them.
			if (filter != null && !filter.IsPaged())
				bDraw = true;

			Layout layout = this.cParent.GetLayout(); 
			// Column layout always draws. In paged output the section is skipped when the vertical
			// spacing exceeds the top margin.
			if (layout.bColumnLayout)
			{
				bDraw = true;
				if (bIsPaged && layout.dVertSpacing > layout.dTopMargin)
					return;			
			}

			foreach (Field field in this.cParent.oLines)
				if ((int)field.eSection == this.nType)
					field.dTopCorrection = 0;
	 
			// A marker for this section is pushed onto the group stack. It is set to 1 again once
			// the fields start printing.
			if (group != null)
				group.oStack.Add(1);

			// Fire the section script event
			this.cParent.FireOnSectionScript(this.nType);
			// The section script may cancel the report, so Cancel is checked again before any
			// layout.
			if (this.cParent.Cancel)
				return;

			if (!this.bVisible)
				return;

			int fir_col = layout.nCurColumn;			
			this.CalculateResizedHeight(); 
			// A zero-height section prints nothing, and no printed event fires for it.
			if (this.dResizedHeight == 0)
				return;

			if (this.nType != 3 && this.nType != 4)
				layout.eCurSection = (SectionTypeEnum)this.nType;

			if (!bDraw)
			{
				// While CloseLayout runs, this section's marker is off the group stack and
				// bNoIncInstanceCount is false. Both are restored afterwards.
				if (group != null)
				{
					group.bNoIncInstanceCount = false;
					group.oStack.RemoveAt(group.oStack.Count-1);
					this.CloseLayout();
					group.oStack.Add(1);
					group.bNoIncInstanceCount = true;
				}
				else
					this.CloseLayout();
			}

			layout.eInSection = (SectionTypeEnum)this.nType;
			this.cParent.FireOnSectionLayout(this.nType);
			if (this.cParent.Cancel)
				return;

			double y, bottom;
			layout.GetDimensions(this, out y, out bottom);
			// A positive dRTop means the section does not fit in the space left. For type 0 this
			// forces a new page before drawing.
			dRTop = bottom - layout.dVertSpacing - layout.GetHeight();
			if ((int)this.Type == 0 && dRTop > 0)
			{
				layout.SetForcePageBreak(1);
				layout.GetDimensions(this, out y, out bottom);
			}
			Brush brush = null;
			// White and transparent backgrounds are not painted.
			if (this.cBackColor != Color.White && this.cBackColor != Color.Transparent)
				brush = new SolidBrush(C1.Win.TalleRen.Util.Styles.ColorHelper.GetPrintColor(cBackColor));
			Rectangle rWarea = Rectangle.Empty;
			// The area is needed both for the fill and for the outline bookmark position.
			if (brush != null || group != null)
				rWarea = HeaderArea(y, bottom); 
			if (brush != null)
				layout.aGraphics.FillRectangle(brush, rWarea);

			if (group != null && this.cParent.OutlineRootLevel > -1)
			{
				string heading = group.oHeading;
				object ret = this.cParent.oScriptableRecord.GetValue(heading);
				// A null heading value becomes an empty string, and then no bookmark or outline
				// entry is added.
				heading = ret == null ? "": ret.ToString().Trim();
				heading = this.cParent.FixPDFOutlineString(heading, this.nType);
				if (heading != null && heading.Length > 0)
				{
					// The outline level is the current document-section depth offset by
					// OutlineRootLevel.
					int outlevel = (layout.oDocSec.Count + this.cParent.OutlineRootLevel);
					string bm = string.Format(CultureInfo.InvariantCulture, "%PDFHdr|{0}|{1}", outlevel, heading);
					Util.Text.DrawBookmark(layout.aGraphics, bm, rWarea);
					if (filter != null)
						filter.AddOutlineEntry(heading, outlevel, rWarea.X, rWarea.Y);							
				}
			}

			// From here on dRTop holds how much of the section still overflows the available
			// height. It is reduced each time printing moves to a new page or column.
			dRTop = this.dResizedHeight - layout.GetHeight();

			if (filter != null)
				filter.StartSection(this, y, bottom);
			
			if (group != null)
			{
				group.oStack[group.oStack.Count-1] = 1;
			}

			IList fields = this.cParent.oFields;
			foreach (Field field in fields)
			{
				if ((int)field.eSection != this.nType)
					continue;

				// skip drawing
				if (!field.bVisible)
				{
					field.dResizedTop = field.dTop;
					continue;
				}
				
				// check new page
				if (!bDraw && field.DoContinue(bottom))
				{
					layout.GetDimensions(this, out y, out bottom);
					// On a continued page the bottom is moved by the smallest top of this and the
					// later fields of the section, so they start at the top of the new page.
					double minTop = field.dResizedTop_;
					for (int i = fields.IndexOf(field); i < fields.Count; i++)
					{
						Field next = (Field)fields[i];
						if ((int)next.eSection == this.nType)
							minTop = Math.Min(minTop, next.dResizedTop_);
					}
					bottom -= minTop;
					if (brush != null)
					{
						rWarea = HeaderArea(y, bottom);
						// Only the part that still overflows gets the background again.
						rWarea.Height = layout.GetHeight(dRTop);
						layout.aGraphics.FillRectangle(brush, rWarea);
					}
					dRTop -= layout.GetHeight();
				}

				// Fields that show page counts are evaluated again once printing has moved to
				// another column.
				if (layout.nCurColumn != fir_col && field.RecalcFields && field.ParsedValue != null && field.ParsedValue.IndexOf("Pages") > -1)
					field.Update();
				int res = layout.nCurColumn;
				int page = layout.nCurPage;
				field.PrintEx(y, bottom);
				if (this.cParent.Cancel)
					return;
				field.dResizedTop = field.dTop;
				if (nType == 1)
				{
					if (eForceNewPage == ForcePageBreakEnum.After 
						|| eForceNewPage == ForcePageBreakEnum.PageAfter)
						layout.bNewPageDetail = true;
				}
				else if (this.nType != 2 && this.nType != 3 && this.nType != 4)
					layout.bNewPageDetail = true;
				// If this field moved printing to a new page or column, the later fields are
				// placed relative to the new page top.
				if (res != layout.nCurColumn || page != layout.nCurPage)
				{
					y = layout.dPageTop;
					double dFieldBottom = field.dResizedTop_ + field.dResizedHeight_;
					bottom = layout.dPageHeight - dFieldBottom;
					dRTop -= layout.GetHeight();
				}
				if (!bDraw)
					field.RestoreProperties();
			}
			if (filter != null)
				filter.EndSection(this);
        
			layout.DrawRulers(bottom, this.dResizedHeight);

			// If type 0 still overflows after its fields, a page break is forced and the rest of
			// the background is painted.
			if ((int)this.Type == 0 && dRTop > 0)
			{
				layout.SetForcePageBreak(1);
				layout.GetDimensions(this, out y, out bottom);
				if (brush != null)
				{
					rWarea = HeaderArea(y, bottom);
					rWarea.Height = layout.GetHeight(dRTop);
					layout.aGraphics.FillRectangle(brush, rWarea);
				}
			}
			if (!bDraw)
				this.OpenLayout();
			this.cParent.FireOnSectionPrinted(this.nType);
		}

		internal void Print()
		{
			this.Print(false, null);
		}		
	
		internal Rectangle HeaderArea(double y, double bottom)
		{
			Layout layout = this.cParent.GetLayout();
			Rectangle r = Rectangle.Empty;
			r.Location = new Point(0, (int)y);
			r.Width = (int)layout.dPageWidth;
			r.Height = (int)dResizedHeight;
			if (layout.Columns > 1)
			{
				// Sections of types 1 to 4 span all columns. Other types span them only when
				// ColumnLayout is nonzero.
				if (this.nType >= 1 && this.nType <= 4)
					r.Width *= layout.Columns;
				else if (layout.ColumnLayout != 0 && this.nType >= 5)
					r.Width *= layout.Columns;
			}
			// Types outside 1 to 4 are clipped to the height still available.
			if (this.nType < 1 || this.nType > 4)
			{
				double bandHeight = layout.GetHeight();
				if (r.Height > bandHeight)
					r.Height = (int)bandHeight;
			}
			return layout.FRect(r);
		}

		internal void CloseLayout()
		{
			if (this.cParent == null)
				return;
			Layout layout = this.cParent.GetLayout();
			
			// Bit 512 is the marker that OpenLayout adds. It is cleared here before this section's
			// own flags are added.
			int eForce = (int)layout.eForcePageBreak & ~512;
			if ((this.eForceNewPage & ForcePageBreakEnum.Before) != 0 && layout.bNewPageDetail)
				eForce |= (int)this.eForceNewPage;
			// A keep-together section that does not fit in the remaining height requests a break.
			if (this.bKeepTogether && layout.GetHeight() < this.dResizedHeight)
				eForce |= 1;
			// Breaks are only applied once bNewPageDetail is set.
			if (eForce != 0 && layout.bNewPageDetail)
				layout.SetForcePageBreak(eForce, true);
		}

		internal void OpenLayout()
		{
			if (this.cParent == null)
				return;
			Layout layout = this.cParent.GetLayout();

			// The After break is tagged with 512.
			if ((this.eForceNewPage & ForcePageBreakEnum.After) != 0 )
				layout.SetForcePageBreak((int)this.eForceNewPage | 512);
		}

		#endregion
	}
}
