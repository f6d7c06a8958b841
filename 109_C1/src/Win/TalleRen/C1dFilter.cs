/*
 * Converts the callbacks of one report run into a paged print document and writes it to a file or
 * to a caller's stream. StartReport creates the per-run dictionaries, and Init builds the
 * document. Each StartSection adds a render area keyed by the section's hash code, and RenderField
 * places field objects into the area of the field's parent section. EndSection drops an empty area
 * or attaches pending outline headings to it. NewPage appends a page marker and reopens every open
 * section's area on the new page. EndReport saves the document, applies the layout's overlay
 * replacements line by line, and copies the result out.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;

using C1.FenleVelClient;
using C1.Win.TalleRen.Util;

namespace C1.Win.TalleRen
{
	public partial class C1dFilter : ExportFilter
	{
        /// <summary>
        /// Caller-supplied output stream. When it is null, EndReport writes into its own
        /// MemoryStream, copies that to fileName and then closes it.
        /// </summary>
        System.IO.Stream _stream;
        /// <summary>
        /// Target path. Only the string constructors set it, and an empty value means EndReport
        /// writes no file.
        /// </summary>
        string fileName = "";
		TalleRen _rep;
		private bool _embedFonts;
        private int pageCount;
        private C1PrintDocument document;
        private Section currentSection;
        private RenderArea currentRenderArea;
        /// <summary>
        /// Render areas of the open sections, keyed by Section.GetHashCode(). RenderField looks up
        /// its parent's area here, and NewPage replaces each value under the same key.
        /// </summary>
        private Dictionary<int, RenderArea> renderAreaDictionary;
        /// <summary>
        /// Uses the same keys as renderAreaDictionary, so NewPage can get back the Section behind
        /// each open area.
        /// </summary>
        private Dictionary<int, Section> sectionDictionary;
        /// <summary>
        /// Headings collected since the last flush. They are attached to the next non-empty area
        /// that EndSection or NewPage finishes, and then cleared.
        /// </summary>
        private List<string> currentOutlineEntries;
        /// <summary>
        /// Styles cached by Font.ToString(), so every field with the same font text shares one
        /// child style of the document.
        /// </summary>
        private Dictionary<string, Style> fonts;
        /// <summary>
        /// The layout last applied to a page. NewPage compares each new layout with it to choose
        /// between a plain page break and a layout change.
        /// </summary>
        private C1.FenleVelClient.PageLayout previewPageLayout;
        /// <summary>
        /// The top margin in twips, truncated to int in Init. NewPage adds the page header height
        /// to it to place the areas it reopens.
        /// </summary>
        private int topMargin;

		public C1dFilter(string fileName) : this(fileName, false) { }
        public C1dFilter(System.IO.Stream stream) : this (stream, false) { }
        /// <summary>
        /// Leaves _stream null, so EndReport renders into its own MemoryStream and then writes that
        /// to the file.
        /// </summary>
        public C1dFilter(string fileName, bool embedFonts) 
        {
            this.fileName = fileName;
            _embedFonts = embedFonts; 
        }

        /// <summary>
        /// Leaves fileName empty, so EndReport writes only to this stream. The stream stays open
        /// and, when seekable, is rewound to its start.
        /// </summary>
        public C1dFilter(System.IO.Stream stream, bool embedFonts) 
        {
            this._stream = stream;
            _embedFonts = embedFonts;
        }

		/// <summary>
		/// RenderField reads this once per text field, so changing it during a run affects only the
		/// fields that come after.
		/// </summary>
		public bool EmbedFonts
		{
			get { return _embedFonts; }
            set{_embedFonts = value;}
		}


		#region C1.Win.TalleRen.ExportFilter implementation

        /// <summary>
        /// Must run before any other callback, because it creates the dictionaries and the outline
        /// list and Init builds the document. Calling it again discards all state from an earlier
        /// run.
        /// </summary>
        public override void StartReport(TalleRen report)
        {
            this.sectionDictionary = new Dictionary<int, Section>();
            this.renderAreaDictionary = new Dictionary<int, RenderArea>();
            this.currentOutlineEntries = new List<string>();
            this.fonts = new Dictionary<string, Style>();

            _rep = report;
            Init();

        }

        public override bool IsPaged()
		{
			return true;
		}

		public override bool UsesImages()
		{
			return false;
		}


		/// <summary>
		/// Places one field into the render area of its parent section, converting rc into
		/// coordinates relative to that area. Invisible fields become empty placeholders, and
		/// slanted fields with a visible border become lines. Other fields become an image or a
		/// text object, with an optional border and hyperlink. Fields that arrive while no section
		/// is open are dropped.
		/// </summary>
		public override void RenderField(Field field, System.Drawing.Rectangle rc, string text, System.Drawing.Image img)
        {
            if (this.renderAreaDictionary.Count == 0)
                return;

            // Throws KeyNotFoundException if the parent section was never started or has already
            // ended.
            RenderArea currentRenderArea = this.renderAreaDictionary[field.ParentSection.GetHashCode()];
            RenderObject renderField = null;
            // UserData holds the area's origin in twips as "x;y", set by StartSection or NewPage,
            // and both the writing and the parsing use the current culture. Example: with an
            // origin of "100;2000" and rc at (400, 2300), the local position is (300, 300).
            string s = (string)currentRenderArea.UserData;
            string[] ss = s.Split(';');
            Unit x = new Unit((double)rc.X - double.Parse(ss[0]), UnitTypeEnum.Twip);
            Unit y = new Unit((double)rc.Y - double.Parse(ss[1]), UnitTypeEnum.Twip);

            if (!field.Visible)
            {
                renderField = new RenderEmpty();
                renderField.X = x;
                renderField.Y = y;
            }
            else
            {
                // The line is at least one screen pixel thick in twips. At 96 DPI that is 1440/96
                // = 15, so a LineWidth of 10 becomes 15 and a LineWidth of 20 stays 20.
                double minLine = Math.Max(1440f / Graphics.FromHwnd(IntPtr.Zero).DpiX, field.LineWidth);
                Unit lineWidth = new Unit((double)minLine, UnitTypeEnum.Twip);
                Unit h = new Unit((double)rc.Height, UnitTypeEnum.Twip);
                Unit w = new Unit((double)rc.Width, UnitTypeEnum.Twip);
                LineSlantEnum lineSlant = field.LineSlant;

                //Fix Unit<0 exception
                if (lineSlant != LineSlantEnum.NoSlant)
                {
                    // A slanted box thinner than one line cannot hold a diagonal, so it becomes a
                    // straight line whose height equals the line width. Example: h = 5 with
                    // minLine = 15 gives h = 15 and no slant.
                    if (h.Value < minLine)
                    {
                        lineSlant = LineSlantEnum.NoSlant;
                        h = lineWidth;
                        // Keeps the widened line inside the area. With an area height of 300 and a
                        // line width of 15, a y of 290 moves up to 285, and a negative result is
                        // held at 0.
                        if (y.Value >= currentRenderArea.Height.Value - lineWidth.Value)
                        {
                            double newY = currentRenderArea.Height.Value - lineWidth.Value;
                            y = newY < 0 ? new Unit(0, UnitTypeEnum.Twip) : new Unit(newY, UnitTypeEnum.Twip);
                        }
                    }
                    // A box narrower than one line also loses its slant. The NoSlant case below
                    // then draws it along its longer side.
                    if (w.Value < minLine)
                    {
                        lineSlant = LineSlantEnum.NoSlant;
                        w = lineWidth;
                    }
                }

                // Only fields whose original LineSlant is set and whose border is visible become
                // lines. The test reads field.LineSlant, so a field narrowed to NoSlant above
                // still takes this branch.
                if (field.BorderColor != System.Drawing.Color.White
                    && field.BorderColor != System.Drawing.Color.Transparent
                    && field.BorderStyle != BorderStyleEnum.Transparent
                    && field.LineSlant != LineSlantEnum.NoSlant)
                {
                    RenderLine rl = new RenderLine();
                    rl.Style.ShapeLine = new LineDef(lineWidth, field.BorderColor, BorderStyleToDashStyle(field.BorderStyle));
                    rl.Height = h;
                    rl.Width = w;
                    rl.X = x;
                    rl.Y = y;

                    // Every case starts at the left edge. Up runs from bottom-left to top-right
                    // and Down from top-left to bottom-right. NoSlant lies along the top when w
                    // exceeds h, and along the left edge otherwise.
                    rl.Line.X1 = Unit.Empty;
                    switch (lineSlant)
                    {
                        case LineSlantEnum.Up:
                            rl.Line.Y1 = h;
                            rl.Line.X2 = w;
                            rl.Line.Y2 = Unit.Empty;
                            break;
                        case LineSlantEnum.Down:
                            rl.Line.Y1 = Unit.Empty;
                            rl.Line.X2 = w;
                            rl.Line.Y2 = h;
                            break;
                        case LineSlantEnum.NoSlant:
                            rl.Line.Y1 = Unit.Empty;
                            if (w.Value > h.Value)
                            {
                                rl.Line.X2 = w;
                                rl.Line.Y2 = Unit.Empty;
                            }
                            else
                            {
                                rl.Line.X2 = Unit.Empty;
                                rl.Line.Y2 = h;
                            }
                            break;
                    }
                    renderField = rl;
                }
                else
                {
                    // An image takes priority over text. A missing image or a Hide scale falls
                    // through to the text, and a field with neither is dropped by the return
                    // below.
                    if (img != null
                        &&
                        field.PictureScale != PictureScaleEnum.Hide)
                    {
                        ImageAlign ia = this.PictureAlignScaleToImageAlign(field.PictureAlign, field.PictureScale);
                        renderField = new RenderImage(document, img, ia);
                    }
                    else if (text != null)
                    {
                        renderField = this.RenderField(field, text);
                    }
                    
                    if (renderField == null)
                        return;

                    // Transparent borders have to be skipped here because BorderStyleToDashStyle
                    // throws for them.
                    if (field.BorderStyle != BorderStyleEnum.Transparent
                        )
                    {
                        renderField.Style.Borders.All = new LineDef(lineWidth, field.BorderColor, BorderStyleToDashStyle(field.BorderStyle));
                    }

                    renderField.Width = w;
                    renderField.Height = h;

                    // Any non-empty LinkTarget turns the field into a link, but the linked file is
                    // taken from LinkValue.
                    if (field.LinkTarget != null && field.LinkTarget.Length > 0)
                    {
                        C1LinkTargetFile target = new C1LinkTargetFile(field.LinkValue);
                        renderField.Hyperlink = new C1Hyperlink(target);
                    }

                    renderField.X = x;
                    renderField.Y = y;
                }
            }
            if (renderField != null)
            {
                renderField.Name = field.Name;
                currentRenderArea.Children.Add(renderField);
                // Only KeepTogether fields refuse a vertical split, and no field may split
                // horizontally.
                renderField.SplitVertBehavior = field.KeepTogether ? SplitBehaviorEnum.Never : SplitBehaviorEnum.SplitIfNeeded;
                renderField.SplitHorzBehavior = SplitBehaviorEnum.Never;
                renderField.ZOrder = field.ZOrder;
                renderField.UserData = field.Tag;
                    //Fix empty height or negative Y exception
                    if (!currentRenderArea.Height.ToString().Equals("auto"))
                    {
                        // Grows a fixed-height area to fit its tallest field, while an "auto"
                        // height is left alone. Example: an area of 200 twips holding a field of
                        // 350 twips becomes 350.
                        if (currentRenderArea.Height.Value < renderField.Height.Value)
                        {
                            currentRenderArea.Height = renderField.Height;
                        }
                    }
            }
        }

        /// <summary>
        /// Opens an area at (x, y) twips on the current page and appends it to the document body,
        /// so areas follow the order of the callbacks. Starting a section whose hash code is
        /// already open throws ArgumentException from the dictionary.
        /// </summary>
        public override void StartSection(Section section, double x, double y)
        {
            this.currentSection = section;
            RenderArea currentRenderArea = new RenderArea();
            this.currentRenderArea = currentRenderArea;
            this.renderAreaDictionary.Add(section.GetHashCode(), currentRenderArea);
            this.sectionDictionary.Add(section.GetHashCode(), section);
            currentRenderArea.UserData = section.ParentReport.ReportName + section.Type;
            Layout layout = section.ParentReport.Layout;
            // The position is text made of "page" plus pageCount, the edge name, and the twip
            // offset, cast to Unit. This ties the area to the current page.
            currentRenderArea.X = (Unit)("page" + this.pageCount + ".Left+" + new Unit(x, UnitTypeEnum.Twip));
            currentRenderArea.Y = (Unit)("page" + this.pageCount + ".Top+" + new Unit(y, UnitTypeEnum.Twip));
            // This "x;y" value replaces the string set above. RenderField and NewPage parse it
            // back as the area's origin.
            currentRenderArea.UserData = x + ";" + y;
            
            // Starts at the section's RenderHeight. RenderField can grow it, and NewPage can trim
            // it by groupHeightDelta.
            currentRenderArea.Height = new Unit(this.currentSection.RenderHeight, UnitTypeEnum.Twip);
            // Detail areas span one column, and other sections span all columns. Example: a width
            // of 3000 with 2 columns gives 6000 for headers and 3000 for detail.
            if (section.Type == SectionTypeEnum.Detail)
            {
                currentRenderArea.Width = new Unit(layout.Width, UnitTypeEnum.Twip);
            }
            else
            {
                currentRenderArea.Width = new Unit(layout.Width * layout.Columns, UnitTypeEnum.Twip);
            }
            currentRenderArea.SplitHorzBehavior = SplitBehaviorEnum.Never;
            currentRenderArea.SplitVertBehavior = SplitBehaviorEnum.Never;
            // White and transparent backgrounds are left unset, and the same test is used for
            // fields.
            if (section.BackColor != Color.White
                && section.BackColor != Color.Transparent)
            {
                currentRenderArea.Style.BackColor = section.BackColor;
            }
            this.document.Body.Children.Add(currentRenderArea);
        }

        /// <summary>
        /// Closes the section's area and removes its key from both dictionaries, so later fields of
        /// this section fail the lookup in RenderField.
        /// </summary>
        public override void EndSection(Section section)
        {
            RenderArea currentRenderArea = null;
            int key = section.GetHashCode();
            // Throws KeyNotFoundException if the section was never started.
            currentRenderArea = this.renderAreaDictionary[key];
            if (currentRenderArea == null) 
                return;
            if (!currentRenderArea.HasChildren)
            {
                RenderObject parent = currentRenderArea.Parent;
                if (parent != null)
                {
                    parent.Children.Remove(currentRenderArea);
                }
            }
            else
            {
                // Each heading gathered since the last flush points at this area. Clearing the
                // list afterwards keeps the headings from being added twice.
                foreach (string entry in this.currentOutlineEntries)
                {
                    this.document.Outlines.Add(entry, currentRenderArea);
                }
                this.currentOutlineEntries.Clear();
            }
            this.renderAreaDictionary.Remove(key);
            this.sectionDictionary.Remove(key);
            this.currentSection = null;
        }

		/// <summary>
		/// Only the heading text is kept, and the level and position are ignored. The heading is
		/// attached to the next non-empty area that is finished.
		/// </summary>
		public override void AddOutlineEntry(string heading, int level, double x, double y)
		{
            this.currentOutlineEntries.Add(heading);
		}

		/// <summary>
		/// Writes the document once. It is called from Dispose as well, unless the report was
		/// never started or has already ended.
		/// </summary>
		public override void EndReport()
		{
			this.FlushFields(this.document.Body.Children);
            // After this, no section counts as open, so a NewPage call would carry nothing over.
            this.renderAreaDictionary.Clear();
            this.sectionDictionary.Clear();

			Stream s;
			// The document is saved to this scratch stream first, so its text can be rewritten
			// line by line before it reaches the output.
			Stream stream= new MemoryStream();;
            // The output goes to the caller's stream when one was given. Otherwise it goes to a
            // MemoryStream that is later copied to fileName.
            if (_stream != null)
            {
                s = _stream;
            }
            else
            {
                s = new MemoryStream();
            }
            this.document.Save(stream);
			stream.Seek(0, SeekOrigin.Begin);
			Layout layout = _rep.Layout;
			
			StreamReader sr = new StreamReader(stream);
			StreamWriter sw = new StreamWriter(s);
			string sLine = "";
			sLine = sr.ReadLine();

			// Every overlay key is replaced in every line, with any backspace in the key written
			// as &#x8; before searching. Example: the key "A\bB" is searched as "A&#x8;B".
			// Matching is per line, so text split across lines is not matched. Keys apply in
			// dictionary order, so a later key can match text an earlier value inserted.
			while(sLine != null)
			{
				if(layout.OverlayReplacements != null) 
				{
					foreach(DictionaryEntry entry in layout.OverlayReplacements)
					{
						string repkey = ((string)entry.Key).Replace("\b", "&#x8;");
						sLine = sLine.Replace(repkey, (string) entry.Value);
					}
				}
                
				// WriteLine ends each line with Environment.NewLine, whatever line ending the
				// saved text used.
				sw.WriteLine(sLine);
                sLine = sr.ReadLine();
			}

            // Flushing pushes the buffered text into s. The writer is not closed, because closing
            // it would also close s.
            sw.Flush();
            stream.Close();
            // The output is rewound so the file copy below reads it from the start. A seekable
            // caller's stream is also left positioned at its beginning.
            if (s.CanSeek)
                s.Seek(0, SeekOrigin.Begin);
			
            // Only the file constructors set fileName, and then s is the internal MemoryStream.
            // Its Length and a single Read therefore cover all the bytes.
            if (this.fileName.Length > 0)
            {
                using (FileStream fs = new FileStream(this.fileName, FileMode.Create))
                {
                    byte[] data = new byte[s.Length];
                    s.Read(data, 0, data.Length);
                    fs.Write(data, 0, data.Length);
                }
            }

            // Only the internal stream is closed, and a caller's stream stays open.
            if (this._stream == null)
            {
                s.Close();
            }
            this.document = null;
        }

		/// <summary>
		/// Starts page pageCount + 1 and carries every open section onto it. A page with the same
		/// layout gets a plain break, and a different layout, for example a watermark appearing, is
		/// applied through a layout change. Each open area is finished as in EndSection. It is then
		/// replaced under the same key by a fresh area below the top margin and page header, so
		/// later fields of a section that spans pages land on the new page.
		/// </summary>
		public override void NewPage()
		{
			this.pageCount++;
			// The layout is rebuilt for every page because its watermark depends on pageCount,
			// which was just incremented.
			C1.FenleVelClient.PageLayout pl = this.NewPageLayout();
			C1.FenleVelClient.LayoutChangeNewPage lcnp = null;
			if (!pl.Equals(this.previewPageLayout))
			{
				lcnp = new C1.FenleVelClient.LayoutChangeNewPage();
				lcnp.PageLayout = this.previewPageLayout = pl;
            }
            RenderEmpty page = new RenderEmpty();
            page.Name = "RenderEmpty_page" + this.pageCount;
            if (lcnp == null)
            {
                page.BreakBefore = BreakEnum.Page;
            }
            else
            {
                page.LayoutChangeBefore = lcnp;
            }
            this.document.Body.Children.Add(page);
            // The keys are copied first because the loop assigns renderAreaDictionary[key], which
            // would invalidate an enumerator over the live key collection.
            ArrayList keys = new ArrayList(this.renderAreaDictionary.Keys);

            foreach (int key in keys)
			{
                Section section = sectionDictionary[key];
                RenderArea renderArea = this.renderAreaDictionary[key];

                // groupHeightDelta is taken off the old area's fixed height and becomes the new
                // area's height. Example: a 1200-twip area with a delta of 400 ends at 800 on the
                // old page, and the new area gets 400.
                if (section.groupHeightDelta > 0)
                {
                    if (!renderArea.Height.ToString().Equals("auto"))
                    {
                        renderArea.Height = new Unit(renderArea.Height.Value - section.groupHeightDelta, UnitTypeEnum.Twip);
                    }
                }

                // Same handling as EndSection: an empty old area is removed, and otherwise pending
                // headings are attached to it.
                if (!renderArea.HasChildren)
                {
                    RenderObject parent = renderArea.Parent;
                    if (parent != null)
                    {
                        parent.Children.Remove(renderArea);
                    }
                }
                else
                {
                    foreach (string entry in this.currentOutlineEntries)
                    {
                            this.document.Outlines.Add(entry, renderArea);
                    }
                    this.currentOutlineEntries.Clear();
                }

                // Only the left offset carries over, and the top is computed from the new page's
                // layout.
                string[] s = ((string)renderArea.UserData).Split(';');
                double left = double.Parse(s[0]);

                RenderArea newRenderArea = new RenderArea();
                this.currentRenderArea = newRenderArea;

                this.renderAreaDictionary[key] = newRenderArea;
                newRenderArea.UserData = section.ParentReport.ReportName + section.Type;
                Layout layout = section.ParentReport.Layout;
                // New areas start below the top margin and the page header, and every reopened
                // section gets this same y. Example: a margin of 1440 and a header RenderHeight of
                // 500 give y = 1940.
                double y = this.topMargin + section.ParentReport.Sections[SectionTypeEnum.PageHeader].RenderHeight;
                newRenderArea.UserData = left + ";" + y;
                newRenderArea.X = (Unit)("page" + this.pageCount + ".Left+" + new Unit(left, UnitTypeEnum.Twip));
                newRenderArea.Y = (Unit)("page" + this.pageCount + ".Top+" + new Unit(y, UnitTypeEnum.Twip));

                // Without a positive delta, no height is set on the new area.
                if (section.groupHeightDelta > 0)
                {
                    newRenderArea.Height = new Unit(section.groupHeightDelta, UnitTypeEnum.Twip);
                }
                if (section.Type == SectionTypeEnum.Detail)
                {
                    newRenderArea.Width = new Unit(layout.Width, UnitTypeEnum.Twip);
                }
                else
                {
                    newRenderArea.Width = new Unit(layout.Width * layout.Columns, UnitTypeEnum.Twip);
                }
                newRenderArea.SplitHorzBehavior = SplitBehaviorEnum.Never;
                newRenderArea.SplitVertBehavior = SplitBehaviorEnum.Never;

                if (section.BackColor != Color.White
                    && section.BackColor != Color.Transparent)
                {
                    newRenderArea.Style.BackColor = section.BackColor;
                }
                // Appended after the page marker added above, so it follows that break in the
                // body.
                this.document.Body.Children.Add(newRenderArea);
			}
		}

		public override void Dispose()
		{
            if (this.document != null)
                this.EndReport();
		}

		#endregion

		#region Private stuff

        /// <summary>
        /// Builds a zero-margin page of the report's page size in twips, with fractions dropped. It
        /// adds the report picture as a watermark when PictureShow allows it on page pageCount: on
        /// every page, on page 1 only, or on every page but page 1. Callers must set pageCount
        /// before calling, as Init and NewPage do.
        /// </summary>
        private C1.FenleVelClient.PageLayout NewPageLayout()
		{
            Layout reportLayout = _rep.Layout;
			C1.FenleVelClient.PageLayout pageLayout = new C1.FenleVelClient.PageLayout();

				pageLayout.PageSettings = new C1.FenleVelClient.C1PageSettings();
                pageLayout.PageSettings.BottomMargin = new Unit(0, UnitTypeEnum.Twip);
                pageLayout.PageSettings.LeftMargin = new Unit(0, UnitTypeEnum.Twip);
                pageLayout.PageSettings.RightMargin = new Unit(0, UnitTypeEnum.Twip);
                pageLayout.PageSettings.TopMargin = new Unit(0, UnitTypeEnum.Twip);
                pageLayout.PageSettings.Height = new Unit((int)reportLayout.PageSize.Height, UnitTypeEnum.Twip);
                pageLayout.PageSettings.Width = new Unit((int)reportLayout.PageSize.Width, UnitTypeEnum.Twip);

			// Layout.Picture is cast to PictureHolder. A missing image or a Hide setting leaves
			// the page without a watermark.
			if(((PictureHolder)reportLayout.Picture).Image != null && reportLayout.PictureShow != PictureShowEnum.Hide) {

                switch(_rep.Layout.PictureShow) {
						case PictureShowEnum.AllButFirstPage:
							if(this.pageCount != 1) {
                                pageLayout.Watermark = new RenderImage(this.document, ((PictureHolder)_rep.Layout.Picture).Image);
                                ((RenderImage)pageLayout.Watermark).Style.ImageAlign = (IImageAlign)this.PictureAlignScaleToImageAlign(_rep.Layout.PictureAlign, _rep.Layout.PictureScale);

							}
							break;

						case PictureShowEnum.AllPages:
                            pageLayout.Watermark = new RenderImage(this.document, ((PictureHolder)_rep.Layout.Picture).Image);
                            ((RenderImage)pageLayout.Watermark).Style.ImageAlign = (IImageAlign)this.PictureAlignScaleToImageAlign(_rep.Layout.PictureAlign, _rep.Layout.PictureScale);
							break;

						case PictureShowEnum.FirstPage:
							if(this.pageCount == 1) {
                                pageLayout.Watermark = new RenderImage(this.document, ((PictureHolder)_rep.Layout.Picture).Image);
                                ((RenderImage)pageLayout.Watermark).Style.ImageAlign = (IImageAlign)this.PictureAlignScaleToImageAlign(_rep.Layout.PictureAlign, _rep.Layout.PictureScale);
							}
							break;
					}
			}

			return pageLayout;
		}

        /// <summary>
        /// Creates a new layout from the same PageSettings object, cloning the header, footer and
        /// watermark when they are present and leaving absent ones null.
        /// </summary>
        private C1.FenleVelClient.PageLayout ClonePageLayout(C1.FenleVelClient.PageLayout pl)
		{
			C1.FenleVelClient.PageLayout plNew = new C1.FenleVelClient.PageLayout(pl.PageSettings);

			if(pl.PageHeader != null)
				plNew.PageHeader = (RenderObject)pl.PageHeader.Clone();
			
			if(pl.PageFooter != null)
				plNew.PageFooter = (RenderObject)pl.PageFooter.Clone();

			if(pl.Watermark != null)
				plNew.Watermark = (RenderObject)pl.Watermark.Clone();

			return plNew;
		}

		/// <summary>
		/// Resets the page count to 1 and creates the document, copying the report info and fixing
		/// twips as the resolved unit. It applies the first page's layout, which NewPage later
		/// compares against. The report font becomes the first cached style, keyed the same way
		/// RenderField keys field fonts.
		/// </summary>
		private void Init()
		{
			this.pageCount = 1;

            document = new C1PrintDocument();

			document.DocumentInfo.Title = _rep.ReportInfo.Title;
            document.DocumentInfo.Author = _rep.ReportInfo.Author;
            document.DocumentInfo.Creator = _rep.ReportInfo.Creator;
            document.DocumentInfo.Keywords = _rep.ReportInfo.Keywords;
            document.DocumentInfo.Subject = _rep.ReportInfo.Subject;

			Layout ls = _rep.Layout;

            this.topMargin = (int)ls.MarginTop;

            this.document.DisableUserReflow = true;
            this.document.CreationDpi = C1PrintDocument.MeasurementDpi;
            this.document.ResolvedUnit = UnitTypeEnum.Twip;

            this.previewPageLayout = this.document.PageLayout = this.NewPageLayout();

            Style test = this.document.Style.Children.Add();
            test.Font = (Font)_rep.Font;

            this.fonts.Add(test.Font.ToString(), test);
		}

		/// <summary>
		/// Builds a rich-text or plain text object for a field and styles it: background, text
		/// color, rotation, shared font style, optional font embedding, padding, reduced line
		/// spacing and alignment. The public RenderField overload then adds the size, border, link
		/// and position.
		/// </summary>
		private RenderObject RenderField(Field field, string text)
        {
            RenderObject renderObject = null;
            if (field.RTF)
            {
                renderObject = new RenderRichText();
                ((RenderRichText)renderObject).Rtf = text;
            }
            else
            {
                renderObject = new RenderText();
                ((RenderText)renderObject).Text = text;
            }
            if (field.BackColor != Color.White
                &&
                field.BackColor != Color.Transparent
                )
            {
                renderObject.Style.BackColor = field.BackColor;
            }
            renderObject.Style.TextColor = field.ForeColor;

            // Down rotates the text by -90 degrees and Up by 90, while other directions keep the
            // default angle.
            if (field.TextDirection == TextDirectionEnum.Down)
            {
                renderObject.Style.TextAngle = -90.0f;
            }
            else if (field.TextDirection == TextDirectionEnum.Up)
            {
                renderObject.Style.TextAngle = 90.0f;
            }

            // Fonts with the same ToString text share one style, and the first field using a font
            // creates it.
            string fontId = field.Font.ToString();
            Style fontFormat;
            if (!this.fonts.ContainsKey(fontId))
            {
                fontFormat = this.document.Style.Children.Add();
                fontFormat.Font = (Font)field.Font;
                this.fonts.Add(fontId, fontFormat);

            }

            Style s = (Style)this.fonts[fontId];

            // Embedded fonts are matched by name only, so faces of one family that differ in style
            // share the first entry created. Each text drawn adds its characters to that entry.
            if (this._embedFonts)
            {
                EmbeddedFont efont = null;
                foreach (EmbeddedFont efnt in this.document.EmbeddedFonts)
                {
                    if (efnt.FontName == s.Font.Name)
                    {
                        efont = efnt;
                        break;
                    }
                }
                if (efont == null)
                {
                    efont = new EmbeddedFont(s.Font);
                    document.EmbeddedFonts.Add(efont);
                }
                efont.AddUsedChars(text, true);
            }

            renderObject.Style.AmbientParent = s;
            renderObject.Style.WordWrap = field.WordWrap;
            // Padding is set only when some margin is non-zero, and all four margins go through
            // the same horizontal conversion.
            if (field.MarginBottom != 0
                ||
                field.MarginLeft != 0
                ||
                field.MarginRight != 0
                ||
                field.MarginTop != 0
                )
            {
                renderObject.Style.Padding = new Offsets(Unit.HorzPixelToTwip(new Unit(field.MarginLeft, UnitTypeEnum.Twip)),
                    Unit.HorzPixelToTwip(new Unit(field.MarginTop, UnitTypeEnum.Twip)),
                    Unit.HorzPixelToTwip(new Unit(field.MarginRight, UnitTypeEnum.Twip)),
                    Unit.HorzPixelToTwip(new Unit(field.MarginBottom, UnitTypeEnum.Twip)));
            }
            //Fix line spacing
            renderObject.Style.LineSpacing = renderObject.Style.LineSpacing * 0.95f;
            #region Alignment
            FieldAlignEnum fa = field.Align;
            // General alignment right-aligns any text that parses as a number in the invariant
            // culture, such as "1,234.5" or " -3 ". Other text keeps General, which no case below
            // handles, so the style's default alignment remains.
            if (fa == FieldAlignEnum.General)
            {
                double temp = 0;
                if (double.TryParse(text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out temp))
                {
                    fa = FieldAlignEnum.RightMiddle;
                }
            }
            switch (fa)
            {
                case FieldAlignEnum.CenterBottom:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Center;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.CenterMiddle:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Center;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.CenterTop:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Center;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.LeftBottom:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Left;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.LeftMiddle:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Left;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.LeftTop:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Left;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.RightBottom:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Right;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.RightMiddle:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Right;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.RightTop:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Right;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Top;
                    break;
                case FieldAlignEnum.JustBottom:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Justify;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Bottom;
                    break;
                case FieldAlignEnum.JustMiddle:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Justify;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Center;
                    break;
                case FieldAlignEnum.JustTop:
                    renderObject.Style.TextAlignHorz = AlignHorzEnum.Justify;
                    renderObject.Style.TextAlignVert = AlignVertEnum.Top;
                    break;
                default:
                    break;
            }
            #endregion

            return renderObject;
        }

        /// <summary>
        /// Translates a report picture alignment and scale into an ImageAlign. Alignment and
        /// scaling are set independently, and values without a case keep the new ImageAlign's
        /// defaults.
        /// </summary>
        private ImageAlign PictureAlignScaleToImageAlign(PictureAlignEnum pa, PictureScaleEnum ps)
        {
            ImageAlign ret = new ImageAlign();
            #region align
            switch (pa)
            {
                case PictureAlignEnum.CenterBottom:
                    ret.AlignHorz = ImageAlignHorzEnum.Center;
                    ret.AlignVert = ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    ret.AlignHorz = ImageAlignHorzEnum.Center;
                    ret.AlignVert = ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.CenterTop:
                    ret.AlignHorz = ImageAlignHorzEnum.Center;
                    ret.AlignVert = ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.LeftBottom:
                    ret.AlignHorz = ImageAlignHorzEnum.Left;
                    ret.AlignVert = ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.LeftMiddle:
                    ret.AlignHorz = ImageAlignHorzEnum.Left;
                    ret.AlignVert = ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.LeftTop:
                    ret.AlignHorz = ImageAlignHorzEnum.Left;
                    ret.AlignVert = ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.RightBottom:
                    ret.AlignHorz = ImageAlignHorzEnum.Right;
                    ret.AlignVert = ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.RightMiddle:
                    ret.AlignHorz = ImageAlignHorzEnum.Right;
                    ret.AlignVert = ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.RightTop:
                    ret.AlignHorz = ImageAlignHorzEnum.Right;
                    ret.AlignVert = ImageAlignVertEnum.Top;
                    break;
                default:
                    break;
            }
            #endregion
            #region scale
            // Scale and Stretch differ only in KeepAspectRatio. Tile and Clip clear both stretch
            // flags and leave KeepAspectRatio untouched.
            switch (ps)
            {
                case PictureScaleEnum.Scale:
                    ret.StretchHorz = true;
                    ret.StretchVert = true;
                    ret.KeepAspectRatio = true;
                    break;
                case PictureScaleEnum.Stretch:
                    ret.StretchHorz = true;
                    ret.StretchVert = true;
                    ret.KeepAspectRatio = false;
                    break;
                case PictureScaleEnum.Tile:
                    ret.TileHorz = true;
                    ret.TileVert = true;
                    //reset all the others from alignment
                    ret.StretchHorz = false;
                    ret.StretchVert = false;
                    break;
                case PictureScaleEnum.Clip:
                    ret.StretchHorz = false;
                    ret.StretchVert = false;
                    break;
                default:
                    break;
            }
            #endregion

            return ret;
        }

        /// <summary>
        /// Maps a report border style to a GDI+ dash style. Solid and any unlisted style become
        /// Solid, and Transparent throws, so callers must exclude it first, as RenderField does.
        /// </summary>
        private System.Drawing.Drawing2D.DashStyle BorderStyleToDashStyle(BorderStyleEnum bs)
        {
            switch (bs)
            {
                case BorderStyleEnum.Dash:
                    return System.Drawing.Drawing2D.DashStyle.Dash;
                case BorderStyleEnum.DashDot:
                    return System.Drawing.Drawing2D.DashStyle.DashDot;
                case BorderStyleEnum.DashDotDot:
                    return System.Drawing.Drawing2D.DashStyle.DashDotDot;
                case BorderStyleEnum.Dot:
                    return System.Drawing.Drawing2D.DashStyle.Dot;
                case BorderStyleEnum.Transparent:
                    throw new ApplicationException("There is no mapping for BorderStyleEnum.Transparent");
                case BorderStyleEnum.Solid:
                default:
                    return System.Drawing.Drawing2D.DashStyle.Solid;
            }
        }

        #endregion
    }
}
