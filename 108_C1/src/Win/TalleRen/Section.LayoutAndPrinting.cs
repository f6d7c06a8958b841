using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using C1.Win.TalleRen.Util;
using C1.Win.TalleRen.Util.Styles;
using Metafile.Util;
using Metafile.Util.Localization;
using C1.Util.Localization;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// The Section class acts as template and data container for section output.
	/// </summary>
	public class Section
	{
		//--------------------------------------------------------------------
		#region ** fields

		internal string name;
		/// <summary>
		/// Height is kept in the report's current unit of measure and is never negative once set
		/// through the property.
		/// </summary>
		internal double height;
		internal ForcePageBreakEnum forcePageBreak;
		internal bool keepTogether = true;
		internal bool visible = true;
		internal bool canGrow = true;
		internal bool canShrink;
		internal bool repeat;
		internal Color backColor = Color.White;
		internal string onFormat;
		internal string onPrint;

		internal TalleRen parentReport;
		/// <summary>
		/// Negative means the type is not yet assigned; the Type getter then asks the parent report
		/// to update its layout before reading this value.
		/// </summary>
		internal int sectionType = -1;

		// measured elements
		internal double renderHeight;

		/// <summary>
		/// Tag is compared by reference in its setter, so assigning an equal but distinct object
		/// still marks the report dirty.
		/// </summary>
		internal object	 tag;

		// report output
		internal double remainingHeight;

		//--------------------------------------------------------------------
		#endregion

		//--------------------------------------------------------------------
		#region ** initialization

		/// <summary>
		/// Is Called by Report.Sections.Add method
		/// </summary>
		internal Section(TalleRen report)
		{
			// The section keeps no list of its own fields; every field query filters the report's
			// field list by this section's type.
			this.parentReport = report;
			this.sectionType = (int)SectionTypeEnum.Undefined;
		}

		//--------------------------------------------------------------------
		#endregion

		//--------------------------------------------------------------------
		#region ** object model

		/// <summary>
		/// Gets or sets the name of the section.
		/// </summary>
		[DefaultValue(null), MergableProperty(false), ParenthesizePropertyName(true), C1Category("Design")]
		public string Name
		{
			get { return this.name; }
			set
			{
				if (this.name == value) return;
				this.name = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets whether the section is visible.
		/// </summary>
		[DefaultValue(true), C1Category("Design")]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (this.visible == value) return;
				this.visible = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets the type of report section.
		/// </summary>
		[Browsable(false), C1Category("Design"), DefaultValue(SectionTypeEnum.Undefined)]
		public SectionTypeEnum Type
		{
			get 
			{
				// A negative type triggers a report layout update, which is expected to assign
				// sectionType; without a parent report the raw negative value is cast and
				// returned.
				if(this.sectionType < 0 && this.parentReport != null)
					this.parentReport.LinkElements();
				return (SectionTypeEnum)this.sectionType;
			}
		}

		/// <summary>
		/// Gets the collection holding all defined fields for this report section.
		/// </summary>
		[C1Category("Design"), Browsable(false)]
		public FieldCollection Fields
		{
			// A new wrapper is created on every read, so callers should not compare two Fields
			// results by reference.
			get { return new FieldCollection(this); }
		}

		/// <summary>
		/// Gets or sets an object that contains data about the control.
		/// </summary>
		[DefaultValue(null), C1Category("Design"), TypeConverter(typeof(StringConverter))]
		public object Tag
		{
			get { return tag; }
			set
			{
				if(this.tag == value) return;
				this.tag = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets a reference to the parent Report object.
		/// </summary>
		[C1Category("Design"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public TalleRen ParentReport
		{
			get { return this.parentReport; }
		}

		/// <summary>
		/// Specifies the height in the current unit of measure of a section within a report. 
		/// </summary>
		[C1Category("Layout"), TypeConverter(typeof(DoubleConverter)), DefaultValue(0.0)]
		public double Height
		{
			get { return this.height; }
			set 
			{
				if(this.height == value) return;
				// The equality test runs before clamping, so setting -1 on a zero-height section
				// still counts as a change and marks the report dirty.
				this.height = Math.Max(0, value);
				this.MarkDirty();
			}
		}
		
		/// <summary>
		/// Gets the height of section after rendering.
		/// </summary>
		[C1Category("Layout"), Browsable(false), DefaultValue(0.0)]
		public double RenderHeight
		{
			get 
			{
				// Zero doubles as "not yet measured", so a section whose layout really gives zero
				// height is laid out again on every read.
				if(this.renderHeight == 0)
					this.LayoutSection();
				return this.renderHeight; 
			}
		}
		
		/// <summary>
		/// Determines whether section must always be printed on a single page.
		/// </summary>
		[DefaultValue(true), C1Category("Layout")]
		public bool KeepTogether
		{
			get { return this.keepTogether; }
			set
			{
				if(this.keepTogether == value) return;
				this.keepTogether = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Specifies whether a page break should occur before or after showing a report section. 
		/// </summary>
		[DefaultValue(ForcePageBreakEnum.None), C1Category("Layout")]
		public ForcePageBreakEnum ForcePageBreak
		{
			get { return this.forcePageBreak; }
			set 
			{
				if(this.forcePageBreak == value) return;
				this.forcePageBreak = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Determines whether a report section should expand to fit data.
		/// </summary>
		[DefaultValue(true), C1Category("Layout")]
		public bool CanGrow
		{
			get { return this.canGrow; }
			set
			{
				if(this.canGrow == value) return;
				this.canGrow = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Determines whether a report section can shrink to fit missing data 
		/// </summary>
		[DefaultValue(false), C1Category("Layout")]
		public bool CanShrink
		{
			get { return this.canShrink; }
			set
			{
				if(this.canShrink == value) return;
				this.canShrink = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Determines whether a header section is repeated on each data page.
		/// </summary>
		[DefaultValue(false), C1Category("Layout")]
		public bool Repeat
		{
			get { return this.repeat; }
			set
			{
				if(this.repeat == value) return;
				this.repeat = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// Gets or sets the background color for the report section.
		/// </summary>
		[C1Category("Appearance"), DefaultValue(typeof(System.Drawing.Color), "White")]
		public System.Drawing.Color BackColor
		{
			get { return this.backColor; }
			set
			{
				if(this.backColor == value) return;
				this.backColor = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// VB-Script to be executed in the OnFormat event of this section.
		/// </summary>
		[DefaultValue(null), Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor)), C1Category("Script")]
		public string OnFormat
		{
			get { return this.onFormat; }
			set
			{
				if(this.onFormat == value) return;
				this.onFormat = value;
				this.MarkDirty();
			}
		}

		/// <summary>
		/// VB-Script to be executed in the OnPrint event of this section.
		/// </summary>
		[Editor(typeof(C1.Win.TalleRen.Design.ScriptEditor), typeof(UITypeEditor)), DefaultValue(null), C1Category("Script")]
		public string OnPrint
		{
			get { return this.onPrint; }
			set
			{
				if(this.onPrint == value) return;
				this.onPrint = value;
				this.MarkDirty();
			}
		}
		
		#endregion
		internal void MarkDirty()
		{
			if (this.parentReport != null)
				this.parentReport.IsDirty = true;
		}	

		/// <summary>
		/// Returns the height the section will take: zero when hidden, the designed height when it
		/// can neither grow nor shrink, otherwise the laid-out height.
		/// </summary>
		internal double ComputeRenderHeight()
		{
			if(!this.visible) 
				return 0;
			if(!this.canGrow && !this.canShrink)
				return this.height;

			this.LayoutSection();
			return this.renderHeight;
		}

		//--------------------------------------------------------------------
		#region ** layout calculation

		internal void LayoutSection()
		{
			this.LayoutFields(false);
		}

		/// <summary>
		/// With fixedOutput false, each field's render position is reset from its design values and
		/// its text is rebuilt; with true, earlier render values are kept and only dirty text is
		/// refreshed.
		/// </summary>
		internal void LayoutFields(bool fixedOutput)
		{
			// sanity
			if(this.parentReport == null)
				return;

			bool	expanded   = false;
			bool	anchored   = false;
			this.renderHeight = this.height;

			// mark dependent calculated fields
			foreach(Field f in this.parentReport.FieldList)
			{
				// Calculated fields of this section are flagged first so the pass below rebuilds
				// their text even in fixed-output mode.
				if(f.Calculated && (int)f.Section == this.sectionType)
					f._dirtyOutputText = true;
			}


			// calc max extension of fields
			foreach(Field f in this.parentReport.FieldList)
			{
				if((int)f.Section == this.sectionType)
				{
					// save original state first
					if(!fixedOutput)
					{
						f._renderHeight		   = f._height;
						f._renderTop		   = f._top;
					}

					if( !fixedOutput || 
						f._dirtyOutputText)
							f.UpdateOutputText();
	
					double cy = f._renderHeight;

					// check for anchored fields
					if(f.Anchor != AnchorEnum.Top)
						anchored = true;

					// check expanding
					if(f.CanGrow || f.CanShrink)
					{
						// In fixed-output mode the earlier render height is reused, except for
						// subreport fields, which are always measured again.
						f._renderHeight = fixedOutput && f.Subreport == null ? cy : f.CalcRenderHeight(); 
						expanded = true;
					}
				}
			}

			// first apply expanding to baseline of unexpanded fields
			// we need this to calc the overall height...
			if(expanded)
			{
				foreach(Field f in this.parentReport.FieldList)
				{
					if((int)f.Section == this.sectionType)
					{
						// Fields are moved by how far their baseline shifted after expansion, and
						// never above the section top.
						double b  = f.Baseline(false);
						double b0 = f.Baseline(true);
						
						if(b != b0)
						{
							f._renderTop	+= b - b0;
							if(f._renderTop < 0) 
								f._renderTop = 0;
						}
					}
				}
			}

			// calc overall size
			if(this.canGrow || this.canShrink)
			{
				// first calc max bounding
				double maxBottom = 0, maxRenderBottom = 0;
				foreach(Field f in this.parentReport.FieldList)
					if((int)f.Section == this.sectionType && f.Visible)
					{
						double fCompare = f._top + f._height;
						double rfCompare = f._renderTop + f._renderHeight;
						if(fCompare > maxBottom)
							maxBottom = fCompare;
						if(rfCompare > maxRenderBottom)
							maxRenderBottom = rfCompare;
					}

				// The section changes by as much as the lowest visible field bottom moved.
				// Example: height 2, design bottom 1.5, render bottom 2.25 gives 2.75.
				double cyCompare = this.height + maxRenderBottom - maxBottom;

				// respect min/max sizes
				if(this.canGrow && cyCompare > this.renderHeight)
					this.renderHeight = cyCompare;
				if(this.canShrink && cyCompare < this.renderHeight)
					this.renderHeight = cyCompare;

				// A growing section is also made tall enough to hold the lowest rendered field,
				// even when the shift rule gives less.
				if(this.canGrow && this.renderHeight < maxRenderBottom)
					this.renderHeight = maxRenderBottom;

				if(anchored)
				{
					// then apply bounding to anchored fields
					foreach(Field f in this.parentReport.FieldList)
					{
						if((int)f.Section == this.sectionType && f.Visible)
						{
							switch(f.Anchor)
							{
								case AnchorEnum.Bottom:
									// A bottom-anchored field keeps its design distance to the
									// section bottom. Example: design 2, render 3, field top 1.5
									// height 0.5 with unchanged render height puts its top at 2.5.
									f._renderTop = this.renderHeight - this.height + (f._top + f._height - f._renderHeight);
									break;
								case AnchorEnum.TopAndBottom:
									// A field anchored top and bottom is stretched so its bottom
									// keeps its design distance to the section bottom.
									f._renderHeight = this.renderHeight - this.height + (f._top + f._height - f._renderTop);
									break;
							}
						}
					}
				}
				
				// determine keep-together state of each field
				foreach(Field f in this.parentReport.FieldList)
				{
					if((int)f.Section == this.sectionType)
					{
						// A field may only split across pages when neither it nor its section asks
						// to stay together.
						f._outKeepTogether = this.KeepTogether || f.KeepTogether;
						if(f._outKeepTogether == false)
						{
							// non-wordwrap fields must always be in keeptogether mode
							if(!f.WordWrap || f.TextDirection != TextDirectionEnum.Normal)
							{
								f._outKeepTogether = true;
							}
							else 
							{
								double	f1y = f.RenderTop;
								double	f2y = f1y + f.RenderHeight;

								foreach(Field f2 in this.parentReport.FieldList)
								{
									if((int)f2.Section == this.sectionType)
									{
										// The field stays whole if another field in the same
										// section that overlaps it vertically and has changed
										// height would otherwise be split beside it.
										if(f2.RenderTop > f1y || !f2.KeepTogether)
										{
											if (!f2.Equals(f))
											{
												if(f2.RenderTop < f2y)
												{
													if(f2.RenderTop+f2.RenderHeight > f1y)
													{
														if(f2.Height != f2.RenderHeight)
														{
															f._outKeepTogether = true;
															break;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		//--------------------------------------------------------------------
		#endregion	

		//--------------------------------------------------------------------
		#region ** report interface

		/// <summary>
		/// Starts the report section output on a report
		/// </summary>
		/// <param name="outerSection">True if report is in KeepTogether mode.</param>
		/// <param name="grp">Group being printed, or null.</param>
		internal void PrintSection(bool outerSection, Group grp)
		{
			// Cancellation is checked again after each event and field output, since script events
			// can set it at any point.
			if (this.parentReport.Cancel)
				return;

			ExportFilter filter = this.parentReport.GetRootExportFilter();
			bool bPaged = filter == null || filter.IsPaged();
			// Export filters that are not paged output each section as one block, with no
			// page-break handling.
			if (filter != null && !filter.IsPaged() )	// setting force keeptogether for flow report
				outerSection = true;
		
			Layout layout = this.parentReport.GetRootLayout();
			if(layout.doKeepTogether)
			{
				outerSection = true;
				// In keep-together mode a paged report stops here once the current position is
				// past the limit.
				if(bPaged && (layout.cy > layout.cyMax))
					return;
			}
		
			// reset aggregates
			foreach (Field f in this.parentReport.FieldList)
				if((int)f._section == this.sectionType)
					f._aggregate = 0;

			// firing OnFormat event of report and this section
			if(grp != null)
				grp.blocks.Add(1);
			// OnFormat runs before the visibility check, so a script can hide or show the section
			// for this pass.
			this.parentReport.FireStartSection(this.sectionType);
			if (this.parentReport.Cancel)
				return;
			if(!this.visible) return;

			int	contextY = layout._y;

			// determine section height
			this.LayoutSection();
			// A section that lays out to zero height draws nothing and raises neither OnPrint nor
			// the run event.
			if(this.renderHeight == 0)
				return;

			// Page header and footer are left out so that the body section being tracked stays the
			// one last printed.
			if(this.sectionType != (int)SectionTypeEnum.PageHeader && 
				this.sectionType != (int)SectionTypeEnum.PageFooter)
				layout._currSection = (SectionTypeEnum)this.sectionType;

			if (!outerSection)
			{
				if(grp != null)
				{
					// The group's last block marker is removed while the page break runs and put
					// back after it, with canNext off for the whole step.
					grp.canNext = false;
					grp.blocks.RemoveAt(grp.blocks.Count- 1);
                    this.ApplyPageBreakBefore();
					grp.blocks.Add(1);
					grp.canNext = true;
				}
				else
				{
					this.ApplyPageBreakBefore();
				}
			}

			layout._curPageSection = (SectionTypeEnum)this.sectionType;
			this.parentReport.FirePrintSection(this.sectionType);
			if (this.parentReport.Cancel)
				return;

			double   zy, zFooter;
			
			// manage KeepTogether outer
			layout.GetZ(this, out zy, out zFooter);
			// A positive value means the section does not fit in the space left above the footer,
			// and a detail section then starts a new page.
			this.remainingHeight = zFooter - layout.cy - layout.GetAvailableHeight();
			if (this.Type == SectionTypeEnum.Detail && this.remainingHeight > 0)
			{
				// insert page break before detail section
				layout.SetNewPage((int)ReportFlags.Flag1);
				// recalculate offsets
				layout.GetZ(this, out zy, out zFooter);
			}

			System.Drawing.Brush brBkg = null;
			// White and Transparent are the only colors treated as no fill; any other color gets a
			// brush.
			if (this.backColor != Color.White && this.backColor != Color.Transparent)
				brBkg = new SolidBrush(StyleContext.ColorOrBlack(this.backColor));
			Rectangle rcBkg = Rectangle.Empty;
			// The rectangle is also built for groups because the outline entry below takes its
			// position from it.
			if (brBkg != null || grp != null)
				rcBkg = GetRectangle(zy, zFooter);
			if(brBkg != null)
				layout._g.FillRectangle(brBkg, rcBkg);

			// add outline entry for group headers
			if(grp != null && this.parentReport.OutlineRootLevel > -1)
			{
				string s = grp.sKeyValue;
				object v = this.parentReport.Evaluate(s);

                s = (v != null ? v.ToString().Trim() : string.Empty);
				s = this.parentReport.RaiseAddOutlineEntry(s, grp.index);
				if(s != null && s.Length > 0)
				{
					// The outline level is the number of active groups plus the report's outline
					// root level; a negative root level turns outline entries off.
					int iLevel = layout.aSections.Count + this.parentReport.OutlineRootLevel;
					string bm = string.Format(System.Globalization.CultureInfo.InvariantCulture, "%PDFHdr|{0}|{1}", iLevel, s);
					ReportTextHelper.AddTextComment(layout._g, bm, rcBkg);
					if(filter != null)
						filter.AddOutlineEntry(s, iLevel, rcBkg.X, rcBkg.Y);
				}
			}

			// paint section
			this.remainingHeight = this.renderHeight - layout.GetAvailableHeight();

			if(filter != null)
				filter.StartSection(this, zy, zFooter);

			if (grp != null)
			{
				ArrayList ctrl = grp.blocks;
				ctrl[ctrl.Count - 1] = 1;
			}

			IList oFields = this.parentReport.FieldList;
			foreach (Field f in oFields)
			{
				if ((int)f._section != this.sectionType) continue;
				if (!f._outPrint)
				{
					f._outZy = f._outY;
					continue;
				}

				{
					// calculate available vertical space
					if (!outerSection && f.NeedsPageBreak(zFooter))
					{
						layout.GetZ(this, out zy, out zFooter);
						double	footerMin = f._renderTop;
						for (int i = oFields.IndexOf(f); i < oFields.Count; i++)
						{
							Field f1 = (Field)oFields[i];
							if ((int)f1._section != this.sectionType) continue;
						
							footerMin = Math.Min(footerMin, f1._renderTop);
						}
						zFooter -= footerMin;

						// paint underlay
						if (brBkg != null)
						{
							Rectangle rcBkg2 = GetRectangle(zy, zFooter);
							rcBkg2.Height = layout.ConvInchToDevicePoint(this.remainingHeight);
							layout._g.FillRectangle(brBkg, rcBkg2);
						}

						this.remainingHeight -= layout.GetAvailableHeight();
					}

					// refresh page number expressions after a page change
					if(layout._y != contextY && f._calculated && f._sCustomText != null && f._sCustomText.IndexOf("Pages") > -1)
						f.UpdateOutputText();
				
					// set attributes for Field.Out
					int oldLayoutY = layout._y;
					int oldLayoutX = layout._x;

					f.Out(zy, zFooter);
					if (this.parentReport.Cancel)
						return;

					f._outZy = f._outY;

					if (this.sectionType == (int)SectionTypeEnum.Header)
					{
						if(this.ForcePageBreak == ForcePageBreakEnum.After ||
							this.ForcePageBreak == ForcePageBreakEnum.PageAfter)
							layout._bNewPage = true;
					}
					else if (this.sectionType != (int)SectionTypeEnum.Footer &&
						this.sectionType != (int)SectionTypeEnum.PageHeader &&
						this.sectionType != (int)SectionTypeEnum.PageFooter)
						layout._bNewPage = true;

					// When a field moved output to another page or column, the next fields are
					// placed from the content top margin of that page.
					if (oldLayoutY != layout._y || oldLayoutX != layout._x)
					{
						zy = layout._contentTopMargin;
						double cyNext = f._renderTop + f._renderHeight;
						zFooter = layout.cyPage - cyNext;
						this.remainingHeight -= layout.GetAvailableHeight();
					}

					// PrepareNextRecord is called only outside keep-together mode, where the
					// fields are printed for one record each.
					if (!outerSection) f.PrepareNextRecord();
				}
			}
			
			if(filter != null)
				filter.EndSection(this);
			layout.FlushHorz(zFooter, this.renderHeight);

			// paint underlay
			if (this.Type == SectionTypeEnum.Detail && this.remainingHeight > 0)
			{
				layout.SetNewPage((int)ReportFlags.Flag1);
				layout.GetZ(this, out zy, out zFooter);
				if (brBkg != null)
				{
					Rectangle rcBkg2 = GetRectangle(zy, zFooter);
					rcBkg2.Height = layout.ConvInchToDevicePoint(this.remainingHeight);
					layout._g.FillRectangle(brBkg, rcBkg2);
				}
			}

			if (!outerSection)
				this.ApplyPageBreakAfter();

			this.parentReport.FireEndSection(this.sectionType);
		}

		internal void Print()
		{
			this.PrintSection(false, null);
		}

		internal Rectangle GetRectangle(double zy, double zFooter)
		{
			Layout layout = this.parentReport.GetRootLayout();
			Rectangle rcResult = Rectangle.Empty;
			rcResult.Location = new Point((int)layout.cx, (int)zy);
			rcResult.Width = (int)layout.cxMaxPrintableArea;
			rcResult.Height = (int)this.renderHeight;

			if (layout.Columns > 1)
			{
				// Page-level sections always cover every column; group and detail sections do so
				// only when a multi-column layout is set.
				if (this.sectionType >= (int)SectionTypeEnum.Header && 
					this.sectionType <= (int)SectionTypeEnum.PageFooter)
					rcResult.Width *= layout.Columns;
				else if (layout.ColumnLayout != ColumnLayoutEnum.Down && 
					this.sectionType >= (int)SectionTypeEnum.GroupHeader1)
					rcResult.Width *= layout.Columns;
			}
			// Body sections are cut to the height left on the page; page headers and footers are
			// not.
			if ((this.sectionType < (int)SectionTypeEnum.Header ||
				this.sectionType > (int)SectionTypeEnum.PageFooter))
			{
				double availablePageHeight = layout.GetAvailableHeight();
				if (rcResult.Height > availablePageHeight) 
					rcResult.Height = (int)availablePageHeight;
			}
			return layout.ConvInchToDevicePoint(rcResult);
		}

		#endregion

		//--------------------------------------------------------------------
		#region ** render strategy
		
		internal void ApplyPageBreakBefore()
		{
			// sanity
			if(this.parentReport == null)
				return;

			Layout layout = this.parentReport.GetRootLayout();

			// Flag512 is the marker left by ApplyPageBreakAfter; it is cleared so that a break
			// already pending is not counted twice.
			int nNewPage = layout._newPage &  (~(int)ReportFlags.Flag512);
			if((this.forcePageBreak & ForcePageBreakEnum.Before) != 0)
				if(layout._bNewPage)
					nNewPage |= (int)this.forcePageBreak;

			// A keep-together section that does not fit in the space left starts on a new page.
			if(this.keepTogether && 
				layout.GetAvailableHeight() < this.renderHeight)	
				nNewPage |= (int)ReportFlags.Flag1;

			if(nNewPage != 0 && layout._bNewPage)
				layout.NextPage(nNewPage, true);
		}
		
		internal void ApplyPageBreakAfter()
		{
			// sanity
			if(this.parentReport == null)
				return;

			Layout layout = this.parentReport.GetRootLayout();

			// fire OnNewPage
			if((this.forcePageBreak & ForcePageBreakEnum.After) != 0)
				layout.SetNewPage((int)this.forcePageBreak | (int)ReportFlags.Flag512);
		}

		#endregion
	}
}
