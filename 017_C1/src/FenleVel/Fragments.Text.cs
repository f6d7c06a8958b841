using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FenleVel.Util;

namespace C1.FenleVel
{
	public class RenderBarCodeFragment : RenderFragment
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderBarCodeFragment"/> class.
        /// </summary>
		internal RenderBarCodeFragment() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderBarCodeFragment"/> class using
        /// the specified <see cref="RenderObject"/>.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> for the fragment.</param>
        internal RenderBarCodeFragment(RenderObject ro) : base(ro)
		{
		}

        /// <summary>
        /// Gets barcode image with specified size and resolution.
        /// </summary>
        /// <param name="dpiX">Horizontal resolution for the created image.</param>
        /// <param name="dpiY">Vertical resolution for the created image.</param>
        /// <param name="width">Width of the created image in pixels.</param>
        /// <param name="height">Height of the created image in pixels.</param>
        /// <returns><see cref="System.Drawing.Bitmap"/> containing barcode image.</returns>
        private System.Drawing.Bitmap GetBarCodeImage(float dpiX, float dpiY, int width, int height)
		{
			// Only a metafile result is used; any other image type yields null, and callers then
			// draw or measure without an image.
			System.Drawing.Imaging.Metafile mf = GetBarCodeImage() as System.Drawing.Imaging.Metafile;
			if (mf == null)
				return null;
			System.Drawing.Bitmap b = new Bitmap(width, height);
            b.SetResolution(dpiX, dpiY);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
			{
				// The white fill gives the bitmap an opaque background behind the bars.
				g.FillRectangle(System.Drawing.Brushes.White, 0, 0, width, height);
				g.DrawImage(mf, 0, 0, width, height);
			}
			return b;
		}

        /// <summary>
        /// Gets barcode image.
        /// </summary>
        /// <returns><see cref="System.Drawing.Image"/> containing barcode image.</returns>
        private System.Drawing.Image GetBarCodeImage()
		{
			// The barcode control is disposed on return, so the returned image must stay usable
			// after its owner is disposed.
			using (C1.Win.C1BarCode.C1BarCode bc = new C1.Win.C1BarCode.C1BarCode())
			{
				bc.ShowText = this.RenderObject.ShowText;
#if !PRINT_CORE
				bc.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
#endif
				// The cast relies on the two enums listing the same barcode types in the same
				// order, with this enum starting one value higher; reordering either enum silently
				// selects a different symbology.
				bc.CodeType = (C1.Win.C1BarCode.CodeTypeEnum)((int)this.RenderObject.BarCodeType - 1);  // cast to C1.Win.C1BarCode.CodeTypeEnum. Matching enums should have adequate data order.
				string s;
				object val;
				if (this.RenderObject.GetCalculatedValue(RenderBarCode.c_flgCVText, out val))
					s = (string)val;
				else
					s = this.RenderObject.Text;
				bc.Text = Document.ScriptEngine.Format(s, this, true);
				Color cor = this.RenderObject.Style.TextColor;
				// Black is drawn as a near-black colour instead of pure black, so the stored style
				// colour is never passed to the barcode as exact black.
				if (cor == Utils.BlackColor)
					bc.ForeColor = Color.FromArgb(1, 1, 1);
				else
					bc.ForeColor = Utils.FromWpfColor(cor);
				bc.BarDirection = (C1.Win.C1BarCode.BarDirectionEnum)this.RenderObject.BarDirection;
				return bc.Image;
			}
		}

		#region overrides

        /// <summary>
        /// Gets the content width of the render fragment if it's auto width.
        /// </summary>
		protected internal override void GetContentAutoWidth(double height, ref double width)
		{
			// Measurement builds a fresh barcode image each time and disposes it straight after.
			using (var image = GetBarCodeImage())
                width = ImageUtils.GetContentAutoWidth(this, image, height);
		}

        /// <summary>
        /// Gets the content height of the render fragment if it's auto height.
        /// </summary>
		protected internal override void GetContentAutoHeight(double width, ref double height)
		{
			using (var image = GetBarCodeImage())
                height = ImageUtils.GetContentAutoHeight(this, image, width);
		}

        /// <summary>
        /// Gets the content width and height of the render fragment if
        /// it's auto width and auto height.
        /// </summary>
		protected internal override void GetContentAutoSize(ref double width, ref double height)
		{
			using (var image = GetBarCodeImage())
                ImageUtils.GetContentAutoSize(this, image, ref width, ref height);
		}

        /// <summary>
        /// Gets drawing flags for the fragment.
        /// </summary>
        /// <param name="renderInputControls"><b>True</b> - render input controls, <b>false</b> otherwise.</param>
        /// <returns>Returns 0 or a combination of drawing flags.</returns>
        protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
        {
            return DrawingFlagsEnum.BeginHyperlink;
        }

        /// <summary>
        /// Draws the fragment to the provided graphics object.
        /// </summary>
        /// <param name="graphics"><see cref="System.Drawing.Graphics"/> used to draw the fragment.</param>
        /// <param name="boundsRect">Fragment's bounds.</param>
        /// <param name="drawingBoundsRect">Drawing bounds.</param>
        /// <param name="renderInputControls"><b>True</b> - render input controls, <b>false</b> otherwise.</param>
        /// <param name="renderChildren"><b>True</b> - render all the child fragments, <b>false</b> otherwise.</param>
        /// <param name="writeMetafileComments"><b>True</b> - write additional comments for metafile, <b>false</b> otherwise.</param>
        protected override void InternalDraw(System.Drawing.Graphics graphics, Rectangle boundsRect, Rectangle drawingBoundsRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
		{
			// The bitmap is sized to the drawing rectangle in device pixels at the target DPI, so
			// the barcode is rasterised at output resolution.
			using (Image image = GetBarCodeImage(graphics.DpiX, graphics.DpiY, drawingBoundsRect.Width, drawingBoundsRect.Height))
                ImageUtils.Draw(this, image, graphics, boundsRect, drawingBoundsRect, Document != null && Document.EmfType == System.Drawing.Imaging.EmfType.EmfOnly);
		}
		#endregion overrides

        /// <summary>
        /// Gets the parent render object (<see cref="RenderBarCode"/>) for the fragment.
        /// </summary>
        public RenderBarCode RenderObject { get { return (RenderBarCode)base.RenderObject; } }
	}

    /// <summary>
    /// Represents a base class for text render fragments i.e. <see cref="RenderTextFragment"/>,
    /// <see cref="RenderVerticalTextFragment"/>, <see cref="RenderParagraphFragment"/>,
    /// <see cref="RenderVerticalParagraphFragment"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// To split the fragment to two, use <see cref="BeldaTor.Split(float, ref int)"/> method if
    /// vertical split is needed or <see cref="BeldaTor.SplitHorizontal(float, ref int)"/> method
    /// if horizontal split is needed.
    /// </para>
    /// <para>
    /// <b>FenleVel</b> supports only contiguous split of the text fragment. It means that no gaps in
    /// text are generated on page breaks.
    /// </para>
    /// </remarks>
	public abstract class RenderTextFragmentBase : RenderFragment, IRenderTextFragment
	{
		internal const int c_flgIsNewParagraph = 64;
		internal const int c_flgIsLinesVertical = 128;
		internal const int c_flgIsLinesVerticalCalculated = 256;
        internal const int c_DefFirstCharIndex = 0;
        internal const int c_DefLength = -1;
        internal const double c_DefLeftIdent = 0;

        /// <summary>
        /// Integer index of the first character of the text. The character can be located
        /// in any field (text, paragraph, line).
        /// </summary>
		[XmlAttribute("FirstCharIndex"), DefaultValue(c_DefFirstCharIndex)]
		private int _firstCharIndex = c_DefFirstCharIndex;
        
        /// <summary>
        /// Length of the text fragment in characters. <b>-1</b> means the fragment contains
        /// all characters after <see cref="_firstCharIndex"/>.
        /// </summary>
		[XmlAttribute("Length"), DefaultValue(c_DefLength)]
		private int _length = c_DefLength;

		[C1TypeSerialization(C1TypeSerializationEnum.None), XmlElement("TabPositions")]
		private double[] _tabPositions;
        
		[XmlAttribute("LeftIndent"), DefaultValue(c_DefLeftIdent)]
		private double _leftIndent = c_DefLeftIdent;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderTextFragmentBase"/> class.
        /// </summary>
		internal RenderTextFragmentBase() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderTextFragmentBase"/> class using
        /// the specified <see cref="RenderObject"/>.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> for the fragment.</param>
        internal RenderTextFragmentBase(RenderObject ro) : base(ro)
		{
		}

		internal int FirstCharIndex
		{
			get { return _firstCharIndex; }
			set { _firstCharIndex = value; }
		}

		internal int Length
		{
			get { return _length; }
			set { _length = value; }
		}

		/// <summary>
		/// Length -1 means the fragment runs to the end of the render object's text. LastCharIndex
		/// is exclusive: FirstCharIndex 10 with Length 5 gives 15.
		/// </summary>
		internal int LastCharIndex { get { return _length == RenderTextFragmentBase.c_DefLength ? RenderObject.TextLength : _firstCharIndex + _length; } }

		internal bool IsNewParagraph { get { return GetFlag(c_flgIsNewParagraph); } set { SetFlag(c_flgIsNewParagraph, value); } }
		/// <summary>
		/// Setting the direction also marks it calculated, so EnsureIsLinesVerticalResolved will
		/// not recompute it afterwards.
		/// </summary>
		internal bool IsLinesVertical { get { return GetFlag(c_flgIsLinesVertical); } set { SetFlag(c_flgIsLinesVertical, value); SetFlag(c_flgIsLinesVerticalCalculated, true); } }
		internal bool IsLinesVerticalCalculated { get { return GetFlag(c_flgIsLinesVerticalCalculated); } set { SetFlag(c_flgIsLinesVerticalCalculated, value); } }

		#region overrides

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override SplitParams CreateSplitParams() 
		{
			return new TextSplitParams();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void GetContentAutoHeight(double width, ref double height)
		{
    		height = TextUtils.GetContentAutoHeight(this, width);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void GetContentAutoWidth(double height, ref double width)
		{
			width = TextUtils.GetContentAutoWidth(this, height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void GetContentAutoSize(ref double width, ref double height)
		{
			TextUtils.GetContentAutoSize(this, ref width, ref height);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
		{
		    base.ResolveChildrenLayout(width, height);
			TextUtils.CheckTextPropsResolved(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
		{
			DrawingFlagsEnum res = Document.UseGdiPlusTextRendering ? 0 : DrawingFlagsEnum.ContentIsTransparent;
			if (!RenderObject.HasText)
				res |= DrawingFlagsEnum.ContentIsEmpty;
			return res;
		}

		private void EnsureIsLinesVerticalResolved()
		{
			if (IsLinesVerticalCalculated)
				return;
			float realTextAngle = C1TextBase.GetRealTextAngle(RenderObject.Style.GetTextAngle(this), RenderObject.IsVerticalText());
			double realTextAngleRadians = (realTextAngle * Math.PI / 180);
			// Lines count as vertical when the real angle is within 45 degrees of horizontal or
			// its opposite (|cos| >= |sin|); at exactly 45 degrees the tie goes to vertical.
			// Example: 30 degrees gives cos 0.87, sin 0.5, so true.
			IsLinesVertical = Math.Abs(Math.Cos(realTextAngleRadians)) >= Math.Abs(Math.Sin(realTextAngleRadians));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private protected override void InternalDraw(GraphicsUtils.GdiDc dc, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
		{
    		// Must run before drawing because BuildC1Text reads IsLinesVertical to choose the
    		// lines direction.
    		EnsureIsLinesVerticalResolved();
			TextUtils.Draw(this, dc, clipRect, drawRect, writeMetafileComments);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InternalDraw(Graphics graphics, Rectangle clipRect, Rectangle drawRect, bool renderInputControls, bool renderChildren, bool writeMetafileComments)
		{
    		EnsureIsLinesVerticalResolved();
			TextUtils.Draw(this, graphics, clipRect, drawRect, writeMetafileComments);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool FindVertSplitPosContent(SplitParams p)
		{
            if (TextUtils.IsSplitVertByContent(this))
    			return TextUtils.FindVertSplitPosContent(this, p);
            return base.FindVertSplitPosContent(p);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool FindHorzSplitPosContent(SplitParams p)
		{
            if (TextUtils.IsSplitHorzByContent(this))
    			return TextUtils.FindHorzSplitPosContent(this, p);
            return base.FindHorzSplitPosContent(p);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SplitHorzContent(RenderFragment newFragment, SplitParams p)
		{
			TextUtils.SplitHorzContent(this, newFragment, p);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void SplitVertContent(RenderFragment newFragment, SplitParams p)
		{
			TextUtils.SplitVertContent(this, newFragment, p);
		}
		#endregion overrides

		internal abstract void InternalBuildC1Text(C1TextBase c1Text, bool drawing);

        /// <summary>
        /// Builds the <see cref="C1.FenleVel.Util.C1TextBase"/>, which allows measuring
        /// and drawing the text fragment.
        /// </summary>
        /// <param name="drawing"><b>True</b> if the text is built for drawing, <b>false</b> otherwise.</param>
        /// <returns>The built <see cref="C1.FenleVel.Util.C1TextBase"/> implementation.</returns>
		internal C1TextBase BuildC1Text(bool drawing)
		{
			C1TextBase c1Text;
			if (Document.UseGdiPlusTextRendering)
				c1Text = new C1.FenleVel.Util.C1GdiPlusText();
			else
				c1Text = new C1.FenleVel.Util.C1Text();
			
			c1Text.Style = RenderObject.Style;
			c1Text.Context = this;
			c1Text.VerticalText = RenderObject.IsVerticalText();
			c1Text.HorzAlign = RenderObject.Style.GetTextAlignHorz(this);
			c1Text.VertAlign = RenderObject.Style.GetTextAlignVert(this);
			c1Text.LinesDirection = IsLinesVertical ? C1TextBase.LinesDirectionEnum.Vertical : C1TextBase.LinesDirectionEnum.Horizontal;
			// The first fragment of a render object always starts a paragraph; later fragments
			// only when the split marked them so.
			c1Text.IsNewParagraph = RenderObject.FirstFragment == null || RenderObject.FirstFragment == this || this.IsNewParagraph;
			c1Text.TextIndent = _leftIndent;
			// A fragment with an explicit length ends at a split, so its last line is justified
			// like an inner line rather than left ragged.
			c1Text.ForceJustifyOfLastLine = _length != RenderTextFragmentBase.c_DefLength;

            // _tabPositions is indexed by the render object's tab count, so the fragment's array
            // must hold at least that many entries whenever HasTabPositions is true.
            if (RenderObject.HasTabPositions)
                for (int i = 0; i < RenderObject.TabPositions.Count; i++)
                    c1Text.TabPositions.Add(new C1.FenleVel.Util.C1TextBase.TabPosition(
                        _tabPositions[i], RenderObject.TabPositions[i].Alignment, RenderObject.TabPositions[i].FillChar));

			InternalBuildC1Text(c1Text, drawing);

			return c1Text;
		}

        /// <summary>
        /// Prepares C1Text.
        /// </summary>
        /// <returns><see cref="C1.FenleVel.Util.C1TextBase"/> implementation ready
        /// to be used by GetChar* methods.</returns>
		internal C1TextBase PrepareForGetCharMethods()
		{
			C1TextBase c1Text = BuildC1Text(false);
            // Measuring with the inner drawing size makes char positions match the layout used
            // when the fragment is drawn.
            c1Text.Measure(Document, DrawInnerWidth, DrawInnerHeight, false, false);
			return c1Text;
		}

        /// <summary>
        /// Gets <see cref="System.Drawing.Region"/> of the text, which falls into specified range.
        /// </summary>
        /// <param name="c1Text">The implementation of <see cref="C1.FenleVel.Util.C1TextBase"/> class.</param>
        /// <param name="startCharIndex">Index of first character to get region for.</param>
        /// <param name="length">Count of characters to get region for.</param>
        /// <returns>Returns <see cref="System.Drawing.Region"/> of text chars
        /// located within range.</returns>
		internal Region GetCharRangeRegion(C1TextBase c1Text, int startCharIndex, int length)
		{
            Region reg = c1Text.GetCharsRegion(startCharIndex, length);
            if (reg == null)
                return null;
			// Char regions come relative to the text layout; moving by DrawInner and clipping to
			// the inner area drops parts of characters outside the fragment.
			reg.Translate((float)DrawInner.Left, (float)DrawInner.Top);
			reg.Intersect(new RectangleF(0, 0, (float)InnerWidth, (float)InnerHeight));
            return reg;
		}

		internal void AddHyperlinkInfo(C1HyperlinkInfoCollection hyperlinks, Dictionary<RenderFragment, C1TextBase> c1Texts, C1Hyperlink hyperlink, C1LinkTarget linkTarget, int hyperlinkFirstCharIndex, int hyperlinkLength)
		{
			// Overlap test on half-open ranges: a hyperlink ending exactly at this fragment's
			// first char, or starting at its LastCharIndex, does not touch it. Example: fragment
			// chars 10..19 (FirstCharIndex 10, Length 10) and hyperlink 5..14 overlap on chars
			// 10..14.
			if (hyperlinkFirstCharIndex >= LastCharIndex || hyperlinkFirstCharIndex + hyperlinkLength <= _firstCharIndex)
				return;
			C1HyperlinkInfo hi = new C1HyperlinkInfo(hyperlink, linkTarget);
			// Areas are collected from every fragment of the render object, not only this one, so
			// a hyperlink split across pages yields one info with an area per page. Each fragment
			// therefore adds the same link again when its own GetHyperlinks runs; the c1Texts
			// cache only avoids re-measuring.
			foreach (RenderTextFragmentBase frag in RenderObject.Fragments)
			{
				int lastCharIndex = frag.LastCharIndex;
				if (hyperlinkFirstCharIndex >= lastCharIndex || hyperlinkFirstCharIndex + hyperlinkLength <= frag.FirstCharIndex)
					continue; // text in this fragment is not affected.
				// Indices here are relative to the fragment. Example: fragment starting at 10 with
				// LastCharIndex 20 and hyperlink 5..14 gives charIndex 0 and charIndex2 4, so four
				// characters are located.
				int charIndex = Math.Max(0, hyperlinkFirstCharIndex - frag.FirstCharIndex);
				int charIndex2 = Math.Min(hyperlinkFirstCharIndex + hyperlinkLength - frag.FirstCharIndex, lastCharIndex - frag.FirstCharIndex);
				C1TextBase c1Text;
				if (!c1Texts.TryGetValue(frag, out c1Text))
				{
					c1Text = frag.PrepareForGetCharMethods();
					c1Texts.Add(frag, c1Text);
				}
				Region reg = frag.GetCharRangeRegion(c1Text, charIndex, charIndex2 - charIndex);
                if (reg != null)
                {
                    C1HyperlinkInfo.Area area = new C1HyperlinkInfo.Area(frag.PageArea.Page.Index, reg);
                    RenderFragment rf = frag;
                    // The offset is accumulated up the parent chain of frag, so each area is
                    // placed using its own fragment's parent chain.
                    do
                    {
                        area.Region.Translate((float)(rf.Bounds.Left + rf.InnerLeft), (float)(rf.Bounds.Top + rf.InnerTop));
                        rf = rf.Parent;
                    } while (rf != null);
                    hi.Areas.Add(area);
                }
			}
			if (hi.Areas.Count > 0)
    			hyperlinks.Add(hi);
		}

        /// <summary>
        /// Checks whether the specified point falls onto the hyperlink text.
        /// </summary>
        /// <param name="pt">The point coordinates.</param>
		/// <param name="hyperlink">The hyperlink to check.</param>
        /// <param name="hyperlinkFirstCharIndex">Hyperlink's first character index.</param>
        /// <param name="hyperlinkLength">Length of hyperlink text.</param>
        /// <param name="c1Text">The <see cref="C1.FenleVel.Util.C1TextBase"/> object, created if <b>null</b>.</param>
        /// <returns>The hyperlink info if the point is over the hyperlink, otherwise <b>null</b>.</returns>
		internal C1HyperlinkInfo CheckHyperlink(PointD pt, C1Hyperlink hyperlink, int hyperlinkFirstCharIndex, int hyperlinkLength, ref C1TextBase c1Text)
		{
			// Same half-open overlap test as in AddHyperlinkInfo; returning before measuring
			// avoids building a C1TextBase for fragments the hyperlink never reaches.
			if (hyperlinkFirstCharIndex >= LastCharIndex || _firstCharIndex >= hyperlinkFirstCharIndex + hyperlinkLength)
				return null;

			// The measured text is returned through the ref parameter so a caller testing several
			// hyperlinks in a row measures once and disposes it once.
			if (c1Text == null)
				c1Text = PrepareForGetCharMethods();

			// As in AddHyperlinkInfo, these indices are made relative to _firstCharIndex.
			int charIndex = Math.Max(hyperlinkFirstCharIndex, _firstCharIndex) - _firstCharIndex;
			int charIndex2 = Math.Min(hyperlinkFirstCharIndex + hyperlinkLength, LastCharIndex) - _firstCharIndex;
			using (Region reg = c1Text.GetCharsRegion(charIndex, charIndex2 - charIndex))
			{
                // The hit test uses the region before translation to DrawInner, so pt is expected
                // in the same coordinates as the unmeasured text layout.
                if (reg != null && reg.IsVisible(pt.ToPointF()))
                {
					var linkTarget = RenderObject.GetLinkTarget(this);
					C1HyperlinkInfo hli = new C1HyperlinkInfo(hyperlink, linkTarget);
					foreach (RenderTextFragmentBase frag in RenderObject.Fragments)
					{
						if (hyperlinkFirstCharIndex >= frag.LastCharIndex || frag.FirstCharIndex >= hyperlinkFirstCharIndex + hyperlinkLength)
							continue;
						charIndex = Math.Max(hyperlinkFirstCharIndex, frag.FirstCharIndex) - frag.FirstCharIndex;
						charIndex2 = Math.Min(hyperlinkFirstCharIndex + hyperlinkLength, frag.LastCharIndex) - frag.FirstCharIndex;
						// This overload builds and measures a new C1TextBase for each overlapping
						// fragment and disposes it itself.
						Region reg2 = frag.GetCharRangeRegion(charIndex, charIndex2 - charIndex);
						if (reg2 != null)
						{
                            hli.Areas.Add(new C1HyperlinkInfo.Area(frag.PageArea.Page.Index, reg2));
						}
					}
					return hli;
				}
			}
			return null;
		}

        public RectangleD GetCharRect(int charIndex)
        {
            using (C1TextBase c1Text = PrepareForGetCharMethods())
            {
                int charRow;
                RectangleD rc = c1Text.GetCharRect(charIndex, out charRow);
                var offs = DrawInner;
                rc.Offset(offs.Left, DrawInner.Top);
                return rc;
            }
        }

        public PointD[] GetCharPoints(int charIndex)
		{
            using (C1TextBase c1Text = PrepareForGetCharMethods())
            {
                PointD[] pts = c1Text.GetCharPoints(charIndex);
                if (pts == null)
                    return null;
                for (int i = 0; i < pts.Length; i++)
                    pts[i].Offset(DrawInner.Left, DrawInner.Top);
                return pts;
            }
		}

		public RectangleD[] GetCharRangeRects(int startCharIndex, int length)
		{
			using (C1TextBase c1Text = PrepareForGetCharMethods())
            {
                RectangleD[] rects = c1Text.GetCharRangeRects(startCharIndex, length);
                if (rects == null)
                    return null;
                for (int i = 0; i < rects.Length; i++)
                    rects[i].Offset(DrawInner.Left, DrawInner.Top);
                return rects;
            }
		}

		public Region GetCharRangeRegion(int startCharIndex, int length)
		{
            using (var ctb = PrepareForGetCharMethods())
			    return GetCharRangeRegion(ctb, startCharIndex, length);
		}

        /// <summary>
        /// Copies rendering properties and hierarchical structure of the fragment from the specified source.
        /// </summary>
        /// <param name="source">Source <see cref="RenderFragment"/> to copy properties from.</param>
		public override void AssignFrom(RenderFragment source)
		{
			base.AssignFrom(source);
			RenderTextFragmentBase txt = source as RenderTextFragmentBase;
			if (txt != null)
			{
				_firstCharIndex = txt._firstCharIndex;
				_length = txt._length;
				// An empty tab array is stored as null; otherwise the array is cloned so the two
				// fragments do not share one.
				if (txt._tabPositions == null || txt._tabPositions.Length == 0)
					_tabPositions = null;
				else
					_tabPositions = (double[])txt._tabPositions.Clone();
				_leftIndent = txt._leftIndent;
			}
		}

		public override void GetAnchorRect(C1Anchor anchor, ref RectangleD anchorRect, ref bool anchorVisible)
		{
			C1AnchorText anchorText = anchor as C1AnchorText;
			if (anchorText != null)
			{
				// An anchor is shown only by the fragment whose half-open char range contains its
				// position.
				anchorVisible = anchorText.Position >= _firstCharIndex && anchorText.Position < LastCharIndex;
				if (anchorVisible)
				{
					// try to get the rectangle by the specified char index, otherwise try by smaller values:
					for (int charIndex = anchorText.Position - _firstCharIndex; charIndex >= 0; charIndex--)
					{
						PointD[] pts = GetCharPoints(charIndex);
						if (pts != null && pts.Length > 0)
						{
							anchorRect = new RectangleD(pts[0].X, pts[0].Y, 1, 1);
							return;
						}
					}
					// If no character in the fragment gives points, the anchor falls back to a 1x1
					// box at the fragment's top-left corner.
					anchorVisible = true;
					anchorRect = new RectangleD(this.Bounds.Left, this.Bounds.Top, 1, 1);
				}
			}
			else
				base.GetAnchorRect(anchor, ref anchorRect, ref anchorVisible);
		}

		public override void GetHyperlinks(C1HyperlinkInfoCollection hyperlinks)
		{
			if (HasChildren)
			{
				foreach (RenderFragment frag in Children)
					frag.GetHyperlinks(hyperlinks);
			}
		}

        /// <summary>
        /// Gets the parent <see cref="RenderTextBase"/> object for the fragment.
        /// </summary>
		public RenderTextBase RenderObject { get { return (RenderTextBase)base.RenderObject; } }

		bool IRenderTextFragment.VerticalText
		{
			get { return RenderObject.IsVerticalText(); }
		}
		void IRenderTextFragment.BaseSplitHorzContent(RenderFragment newFragment, SplitParams p)
		{
			base.SplitHorzContent(newFragment, p);
		}
		void IRenderTextFragment.BaseSplitVertContent(RenderFragment newFragment, SplitParams p)
		{
			base.SplitVertContent(newFragment, p);
		}
		C1TextBase IRenderTextFragment.BuildC1Text(bool drawing)
		{
			return BuildC1Text(drawing);
		}
		int IRenderTextFragment.FirstCharIndex
		{
			get { return _firstCharIndex; }
			set { _firstCharIndex = value; }
		}
		int IRenderTextFragment.Length
		{
			get { return _length; }
			set { _length = value; }
		}
		bool IRenderTextFragment.IsLinesVertical
		{
			get { return IsLinesVertical; }
			set { IsLinesVertical = value; }
		}
		bool IRenderTextFragment.IsNewParagraph
		{
			get { return IsNewParagraph; }
			set { IsNewParagraph = value; }
		}
		double IRenderTextFragment.LeftIndent
		{
			get { return _leftIndent; }
			set { _leftIndent = value; }
		}
		double[] IRenderTextFragment.TabPositions
		{
			get { return _tabPositions; }
			set { _tabPositions = value; }
		}
	}

    /// <summary>
    /// Represents render fragment for text.
    /// </summary>
    /// <seealso cref="RenderTextFragmentBase"/>
	public class RenderTextFragment : RenderTextFragmentBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderTextFragment"/> class.
        /// </summary>
		internal RenderTextFragment() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderTextFragment"/> class using
        /// the specified <see cref="RenderObject"/>.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> for the fragment.</param>
        internal RenderTextFragment(RenderObject ro) : base(ro)
		{
		}

		internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
		{
			string renderedText = RenderObject.GetRenderedText();
            // FirstCharIndex and Length must lie within the rendered text or Substring throws.
            if (Length == RenderTextFragmentBase.c_DefLength)  // length isn't specified
                renderedText = renderedText.Substring(FirstCharIndex);
            else
                renderedText = renderedText.Substring(FirstCharIndex, Length);

            // Formatting runs after the substring is taken, so script expansion applies only to
            // this fragment's slice of the text.
            string formattedText = Document.ScriptEngine.Format(renderedText, this, true);
            C1LinkTarget linkTarget = RenderObject.GetLinkTarget(this);
            c1Text.AddText(Document, formattedText, RenderObject.Style, null, int.MinValue, RenderObject.Hyperlink, linkTarget, drawing);
		}

		#region overrides

		public override void GetHyperlinks(C1HyperlinkInfoCollection hyperlinks)
		{
			if (RenderObject.Hyperlink != null)
			{
				Dictionary<RenderFragment, C1TextBase> c1Texts = new Dictionary<RenderFragment, C1TextBase>();
				try
				{
					C1LinkTarget linkTarget = RenderObject.GetLinkTarget(this);
					// The hyperlink covers the whole rendered text; AddHyperlinkInfo keeps only
					// the parts that fall inside each fragment.
					AddHyperlinkInfo(hyperlinks, c1Texts, RenderObject.Hyperlink, linkTarget, 0, RenderObject.GetRenderedText().Length);
				}
				finally
				{
					// Measured texts are disposed even if collecting the hyperlink throws.
					foreach (var c1Text in c1Texts.Values)
						c1Text.Dispose();
				}
			}
			base.GetHyperlinks(hyperlinks);
		}

       	public override C1HyperlinkInfo FindHyperlink(PointD pt)
		{
            if (RenderObject.Hyperlink != null)
            {
                C1TextBase c1Text = null;
                try
                {
                    C1HyperlinkInfo hi = CheckHyperlink(pt, RenderObject.Hyperlink, 0, RenderObject.GetRenderedText().Length, ref c1Text);
                    if (hi != null)
                        return hi;
                }
                finally
                {
                    if (c1Text != null)
                        c1Text.Dispose();
                }
            }
            return base.FindHyperlink(pt);
		}
		#endregion overrides

        /// <summary>
        /// Gets the parent <see cref="RenderText"/> object for the fragment.
        /// </summary>
        public new RenderText RenderObject { get { return (RenderText)base.RenderObject; } }
	}

    /// <summary>
    /// Represents render fragment for vertical text.
    /// </summary>
    /// <seealso cref="RenderTextFragmentBase"/>
	public class RenderVerticalTextFragment : RenderTextFragment
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderVerticalTextFragment"/> class.
        /// </summary>
		internal RenderVerticalTextFragment() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderVerticalTextFragment"/> class using
        /// the specified <see cref="RenderObject"/>.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> for the fragment.</param>
        internal RenderVerticalTextFragment(RenderObject ro) : base(ro)
		{
		}

		internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
		{
			c1Text.VerticalText = true;
			base.InternalBuildC1Text(c1Text, drawing);
		}

        /// <summary>
        /// Gets the parent <see cref="RenderVerticalText"/> object for the fragment.
        /// </summary>
		public new RenderVerticalText RenderObject { get { return (RenderVerticalText)base.RenderObject; } }
	}

    /// <summary>
    /// Represents render fragment for <see cref="RenderParagraph"/>.
    /// </summary>
    /// <seealso cref="RenderTextFragmentBase"/>
	public class RenderParagraphFragment : RenderTextFragmentBase
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderParagraphFragment"/> class.
        /// </summary>
		internal RenderParagraphFragment() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderParagraphFragment"/> class using
        /// the specified <see cref="RenderObject"/>.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> for the fragment.</param>
        internal RenderParagraphFragment(RenderObject ro) : base(ro)
		{
		}


		/// <summary>
		/// Maps a paragraph-wide char index to a content object and an offset in it; objects with
		/// zero text length are skipped over. Example: lengths 3, 0, 5 and index 4 give object 2,
		/// offset 1. An index past the end gives -1 for both.
		/// </summary>
		private void GetParagraphObjectByCharIndex(int charIndex, out int objectIndex, out int charIndexInObject)
		{
			int firstChar = 0;
			for (objectIndex = 0; objectIndex < RenderObject.Content.Count; objectIndex++)
			{
				int textLength = RenderObject.Content[objectIndex].TextLength;
				if (charIndex < firstChar + textLength)
					break;
				firstChar += textLength;
			}
			if (objectIndex >= RenderObject.Content.Count)
			{
				objectIndex = -1;
				charIndexInObject = -1;
				return;
			}

			charIndexInObject = charIndex - firstChar;
		}

		private void AddParagraphObject(C1TextBase c1Text, int objectIndex, int from, int length, bool drawing)
		{
			var obj = RenderObject.Content[objectIndex];
			C1LinkTarget linkTarget = obj.GetLinkTarget(this);
			ParagraphText pt = obj as ParagraphText;
			if (pt != null)
			{
				// from and length count characters of the rendered text; the formatted result may
				// differ in length.
				string text = pt.GetRenderedText().Substring(from, length);
				text = Document.ScriptEngine.Format(text, new ParagraphObject.ScriptContext(pt, this), true);
                c1Text.AddText(Document, text, obj.Style, null, int.MinValue, obj.Hyperlink, linkTarget, drawing);
				return;
			}
			ParagraphImage pi = obj as ParagraphImage;
			if (pi != null)
			{
                // Inline images are added whole; from and length are not used for them.
                c1Text.AddInlineObject(Document, obj.Style, pi, obj.Hyperlink, linkTarget);
				return;
			}
		}

		internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
		{
			// Length 0 means an empty fragment, so nothing is added.
			if (Length == 0 || !RenderObject.HasContent)
				return;
			int objectIndexFrom, charIndexInObjectFrom;
			GetParagraphObjectByCharIndex(FirstCharIndex, out objectIndexFrom, out charIndexInObjectFrom);
			if (objectIndexFrom == -1 || charIndexInObjectFrom == -1)
				return;
			int objectIndexTo, charIndexInObjectTo;
			if (Length == RenderTextFragmentBase.c_DefLength)
			{
				// Trailing objects with no text length are skipped so the last object chosen has a
				// valid last character, but the search never goes before the first object.
				for (objectIndexTo = RenderObject.Content.Count - 1; objectIndexTo > objectIndexFrom && RenderObject.Content[objectIndexTo].TextLength <= 0; objectIndexTo--)
				{
				}
				// charIndexInObjectTo is inclusive, hence the -1 here and the +1 when it is turned
				// back into a length.
				charIndexInObjectTo = RenderObject.Content[objectIndexTo].TextLength - 1;
			}
			else
                GetParagraphObjectByCharIndex(LastCharIndex - 1, out objectIndexTo, out charIndexInObjectTo);
			if (objectIndexTo == -1 || charIndexInObjectTo == -1)
				return;
			if (objectIndexFrom > objectIndexTo)
				return;
			if (objectIndexFrom == objectIndexTo && charIndexInObjectFrom > charIndexInObjectTo)
				return;

			if (objectIndexFrom == objectIndexTo)
			{
				AddParagraphObject(c1Text, objectIndexFrom, charIndexInObjectFrom, charIndexInObjectTo - charIndexInObjectFrom + 1, drawing);
			}
			else
			{
				// The first object contributes from the start offset to its end, middle objects in
				// full, and the last object up to and including charIndexInObjectTo.
				AddParagraphObject(c1Text, objectIndexFrom, charIndexInObjectFrom, RenderObject.Content[objectIndexFrom].TextLength - charIndexInObjectFrom, drawing);
				for (int i = objectIndexFrom+1; i < objectIndexTo; i++)
					AddParagraphObject(c1Text, i, 0, RenderObject.Content[i].TextLength, drawing);
				AddParagraphObject(c1Text, objectIndexTo, 0, charIndexInObjectTo+1, drawing);
			}
		}

        /// <summary>
        /// Gets additional hyperlinks.
        /// </summary>
        /// <param name="hyperlinks">The collection of hyperlinks.</param>
        /// <param name="c1Texts">The collection of <see cref="C1.FenleVel.Util.C1TextBase"/> objects.</param>
        /// <param name="pos">The position of hyperlink field.</param>
        /// <seealso cref="RenderFieldText.GetAdditionalHyperlinks"/>
        /// <seealso cref="RenderFieldText.FieldTextItem.GetAdditionalHyperlinks"/>
		internal virtual void GetAdditionalHyperlinks(C1HyperlinkInfoCollection hyperlinks, Dictionary<RenderFragment, C1TextBase> c1Texts, int pos)
        {
        }

        /// <summary>
        /// Finds additional hyperlink.
        /// </summary>
        /// <param name="pt">The point coordinates.</param>
        /// <param name="c1Text">The <see cref="C1.FenleVel.Util.C1TextBase"/> object.</param>
        /// <param name="pos">The position of hyperlink field.</param>
        /// <returns>The found hyperlink info, or <b>null</b>.</returns>
        /// <seealso cref="RenderFieldText.FindAdditionaHyperlink"/>
        /// <seealso cref="RenderFieldText.FieldTextItem.FindAdditionaHyperlink"/>
        internal virtual C1HyperlinkInfo FindAdditionaHyperlink(PointD pt, ref C1TextBase c1Text, int pos)
        {
            return null;
        }

        #region overrides

		public override void GetHyperlinks(C1HyperlinkInfoCollection hyperlinks)
		{
			if (RenderObject.HasContent)
			{
				int pos = 0;
				Dictionary<RenderFragment, C1TextBase> c1Texts = new Dictionary<RenderFragment, C1TextBase>();
				try
				{
					foreach (ParagraphObject o in RenderObject.Content)
					{
						int charCount;
						ParagraphText pt = o as ParagraphText;
						if (pt != null)
							charCount = pt.GetRenderedText(this).Length;
						else
							charCount = o.TextLength;

						if (o.Hyperlink != null)
						{
							var linkTarget = o.GetLinkTarget(this);
							AddHyperlinkInfo(hyperlinks, c1Texts, o.Hyperlink, linkTarget, pos, charCount);
						}
						pos += charCount;
					}
					// pos now equals the total rendered length, which is where any extra
					// hyperlinks added by derived classes begin.
					GetAdditionalHyperlinks(hyperlinks, c1Texts, pos);
				}
				finally
				{
					foreach (var c1Text in c1Texts.Values)
						c1Text.Dispose();
				}
			}
			base.GetHyperlinks(hyperlinks);
		}

		public override C1HyperlinkInfo FindHyperlink(PointD pt)
		{
			if (RenderObject.HasContent)
			{
				C1TextBase c1Text = null;
				try
				{
					int pos = 0;
					foreach (ParagraphObject o in RenderObject.Content)
					{
						int charCount;
						ParagraphText pt2 = o as ParagraphText;
						if (pt2 != null)
							charCount = pt2.GetRenderedText(this).Length;
						else
							charCount = o.TextLength;

                        // Each content object is checked in order; the first one whose text region
                        // contains the point wins.
                        C1HyperlinkInfo hi = o.Hyperlink == null ? null : CheckHyperlink(pt, o.Hyperlink, pos, charCount, ref c1Text);
						if (hi != null)
							return hi;
						pos += charCount;
					}

                    // Extra hyperlinks are checked only after all content objects miss, starting
                    // at the end position of the content.
                    C1HyperlinkInfo hi2 = FindAdditionaHyperlink(pt, ref c1Text, pos);
                    if (hi2 != null)
                        return hi2;
				}
				finally
				{
					if (c1Text != null)
						c1Text.Dispose();
				}
			}
			return base.FindHyperlink(pt);
		}
		#endregion overrides

        /// <summary>
        /// Gets the parent <see cref="RenderParagraph"/> object for the fragment.
        /// </summary>
		public new RenderParagraph RenderObject { get { return (RenderParagraph)base.RenderObject; } }
	}

    /// <summary>
    /// Represents render fragment for vertical <see cref="RenderVerticalParagraph"/>.
    /// </summary>
    /// <seealso cref="RenderTextFragmentBase"/>
	public class RenderVerticalParagraphFragment : RenderParagraphFragment
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="RenderVerticalParagraphFragment"/> class.
        /// </summary>
		internal RenderVerticalParagraphFragment() : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RenderVerticalParagraphFragment"/> class using
        /// the specified <see cref="RenderObject"/>.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> for the fragment.</param>
        internal RenderVerticalParagraphFragment(RenderObject ro) : base(ro)
		{
		}

		internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
		{
			c1Text.VerticalText = true;
			base.InternalBuildC1Text(c1Text, drawing);
		}

        /// <summary>
        /// Gets the parent <see cref="RenderVerticalParagraph"/> object for the fragment.
        /// </summary>
		public new RenderVerticalParagraph RenderObject { get { return (RenderVerticalParagraph)base.RenderObject; } }
	}
}
