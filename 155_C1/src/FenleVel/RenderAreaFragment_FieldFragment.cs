/*
 * Represents one laid-out piece of a RenderField and routes layout, measuring, splitting and
 * drawing to a helper chosen by the field's content type. Text and CheckBox go to TextUtils, Rtf
 * to RichTextUtils, Image to ImageUtils, BarCode to BarCodeUtils, and SubReport to AreaUtils for
 * layout; anything unhandled falls back to RenderFragment. When a text field is split, each
 * fragment keeps a character range (_firstCharIndex, _length) into the field's rendered text, plus
 * its own tab positions and left indent, and draws only that slice. Explicit interface members
 * expose these fields, and the protected base split and layout methods, to the shared helpers.
 * FieldResolvedInfo records which field properties have been resolved, and FieldSplitParams
 * carries text split results between split steps.
 */
using C1.FenleVel.Scripting.TalleRenScript;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using GDI = System.Drawing;
using C1.FenleVel.Serialization;
using C1.FenleVel.NativeSerialization;
using C1.FenleVel.Util;
using C1.FenleVel.Scripting;
using C1.FenleVel.BarCode;

namespace C1.FenleVel
{
	#region RenderFieldFragment //=================================================================

	/// <summary>
	/// Fragment of a RenderField; most members switch on ContentType, which is read from the owning
	/// field each time rather than stored.
	/// </summary>
	[C1ClassSerialization(isRootObject: true)]
    public class RenderFieldFragment : 
		RenderFragment, 
		IRenderTextFragment, 
		IRichRenderTextFragment,
		IAreaFragment,
        IBarCodeFragment
    {
		/// <summary>
		/// Bits in the inherited flag word read through GetFlag/SetFlag. They back IsNewParagraph
		/// and IsLinesVertical.
		/// </summary>
		internal const int c_flgIsNewParagraph		= 0x0040;
		internal const int c_flgIsLinesVertical		= 0x0080;

		internal const int c_DefFirstCharIndex		= 0;
		/// <summary>
		/// A Length of -1 means "through the end of the rendered text". LastCharIndex and
		/// BuildC1Text each treat it as a special case instead of a count.
		/// </summary>
		internal const int c_DefLength				= -1;
		internal const double c_DefLeftIdent		= 0;

		#region Serialize //---------------------------------------------------------------

		/// <summary>
		/// The DefaultValue attributes mirror the c_Def constants used by the field initializers
		/// and by NS_Serialize.
		/// </summary>
		[XmlAttribute("FirstCharIndex"),DefaultValue(0)]
		private int _firstCharIndex = c_DefFirstCharIndex;

		[XmlAttribute("Length"),DefaultValue(-1)]
		private int _length = c_DefLength;

		/// <summary>
		/// Resolved tab offsets for this fragment. When RenderObject.HasTabPositions is set,
		/// BuildC1Text indexes this array by the field's TabPositions index, so it needs at least
		/// that many entries.
		/// </summary>
		[XmlElement("TabPositions")]
		private double[] _tabPositions = null;

		[XmlAttribute("LeftIndent"),DefaultValue(0.0)]
		private double _leftIndent = c_DefLeftIdent;

		#endregion

		#region Native serialization //----------------------------------------------------
		/// <summary>
		/// The id range of this class starts at 1001. Ids not in this switch are handed to the base
		/// class, so each class in the hierarchy keeps its own ids.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst					= 1001;

		/// <summary>
		/// Property ids written by NS_Serialize and matched in NS_DeserializeProp. The two must
		/// stay in step.
		/// </summary>
		private const int c_pidFirstCharIndex			= 1001;
		private const int c_pidLength					= 1002;
		private const int c_pidTabPositions				= 1003;
		private const int c_pidLeftIndent				= 1004;

		#endregion

		#region ctor() //------------------------------------------------------------------

		internal RenderFieldFragment() : base()
		{
		}
		internal RenderFieldFragment(RenderObject ro) : base(ro)
		{
		}

		#endregion

		#region Serialization //-----------------------------------------------------------

		/// <summary>
		/// Writes the base properties first, then this fragment's range, tabs and indent. The
		/// scalar writes pass their c_Def constant as the default argument; the tab array is
		/// written with no default.
		/// </summary>
		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize (writer);


			writer.WriteIntProp(c_pidFirstCharIndex, this._firstCharIndex, c_DefFirstCharIndex);
			writer.WriteIntProp(c_pidLength,		 this._length, c_DefLength);
			writer.WriteDoubleArrayProp(c_pidTabPositions, this._tabPositions);
			writer.WriteDoubleProp(c_pidLeftIndent, this._leftIndent, c_DefLeftIdent);
		}

		/// <summary>
		/// Dispatches one property per call by PropId; any id not listed here is passed to the base
		/// reader.
		/// </summary>
		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId )
			{
				case c_pidFirstCharIndex:			this._firstCharIndex	= reader.ReadInt();			break;
				case c_pidLength:					this._length			= reader.ReadInt();			break;
				case c_pidTabPositions:				this._tabPositions		= reader.ReadDoubleArray();	break;
				case c_pidLeftIndent:				this._leftIndent		= reader.ReadDouble();		break;

				default:											base.NS_DeserializeProp(reader);			break;
			}
		}

		#endregion

		#region Properties (internal) //===========================================
		
		// Art des Inhalts-Fragments
		new internal RenderField.ContentTypeEnum ContentType
		{
			// Hides the base member with the content type of the owning RenderField.
			get {return this.RenderObject.ContentType;}
		}
	
		#region --- FirstCharIndex --------------------------------------------------------

		internal int FirstCharIndex
		{
			get {return this._firstCharIndex;}
			set {this._firstCharIndex = value;}
		}

		#endregion FirstCharIndex
		
		#region --- Length ----------------------------------------------------------------

		internal int Length
		{
			get {return this._length;}
			set {this._length = value;}
		}

		#region --- LastCharIndex ---------------------------------------------------------

		/// <summary>
		/// Exclusive end index of this fragment's slice. With an explicit length, for example first
		/// 10 and length 5, it returns 15. With -1 it returns the full rendered length for Text and
		/// CheckBox, or the plain-text length for Rtf, for example 40 for a 40-character text. Any
		/// other content type returns 0.
		/// </summary>
		internal int LastCharIndex
		{
			get	
			{
				if (this._length == -1)
				{
					if (this.ContentType == RenderField.ContentTypeEnum.Text	||
						this.ContentType == RenderField.ContentTypeEnum.CheckBox)
					{
						return this.RenderObject.GetRenderedTextLength(this);
					}
					else if (this.ContentType == RenderField.ContentTypeEnum.Rtf)
					{
						return this.RenderObject.GetRenderedRtfPlainLength(this);
					}
					return 0;
				}
				else
				{
					return this._firstCharIndex + this._length;
				}
			}
		}

		#endregion LastCharIndex

		#endregion Length

		#region --- IsNewParagraph --------------------------------------------------------

		/// <summary>
		/// Zeigt an, dass z.Zt. des Renderings dieses Fragment eine Absatz-Fragment war.
		/// 
		/// Darf nicht serialisiert werden!
		/// Wird vom Splitter gesetzt.
		/// </summary>
		internal bool IsNewParagraph
		{
			get {return this.GetFlag(RenderFieldFragment.c_flgIsNewParagraph);}
			set {this.SetFlag(RenderFieldFragment.c_flgIsNewParagraph, value);}
		}

		#endregion IsNewParagraph
		
		#region --- IsLinesVertical -------------------------------------------------------

		/// <summary>
		/// Zeigt an, dass die Zeilen in vertikaler Anordnung laufen.
		/// 
		/// Darf nicht serialisiert werden!
		/// 
		/// Wird vom Splitter gesetzt.
		/// </summary>
		internal bool IsLinesVertical
		{
			get {return this.GetFlag(RenderFieldFragment.c_flgIsLinesVertical);}
			set {this.SetFlag(RenderFieldFragment.c_flgIsLinesVertical, value);}
		}
		
		#endregion IsLinesVertical
	
		#endregion

		#region Properties IRenderTextFragment (private implementation) //=======================

		/// <summary>
		/// Always false for field fragments; vertical line flow is carried by IsLinesVertical
		/// instead.
		/// </summary>
		bool IRenderTextFragment.VerticalText {get {return false;}}

		#region --- FirstCharIndex --------------------------------------------------------

		/// <summary>
		/// These explicit members expose the same backing fields as the internal FirstCharIndex and
		/// Length properties, so the helpers and this class share one range.
		/// </summary>
		int IRenderTextFragment.FirstCharIndex
		{
			get {return this._firstCharIndex;}
			set {this._firstCharIndex = value;}
		}

		#endregion FirstCharIndex
		
		#region --- Length ----------------------------------------------------------------

		int IRenderTextFragment.Length
		{
			get {return this._length;}
			set {this._length = value;}
		}

		#endregion Length

		#region --- IsLinesVertical -------------------------------------------------------
		bool IRenderTextFragment.IsLinesVertical
		{
			get {return this.IsLinesVertical;}
			set {this.IsLinesVertical = value;}
		}
		#endregion IsLinesVertical
	
		#region --- IsNewParagraph --------------------------------------------------------
		bool IRenderTextFragment.IsNewParagraph
		{
			get {return this.IsNewParagraph;}
			set {this.IsNewParagraph = value;}
		}
		#endregion IsNewParagraph

		#region --- LeftIndent ------------------------------------------------------------
		double IRenderTextFragment.LeftIndent
		{
			get {return this._leftIndent;}
			set {this._leftIndent = value;}
		}
		#endregion LeftIndent

		#region --- TabPositions ----------------------------------------------------------
		double[] IRenderTextFragment.TabPositions
		{
			get {return this._tabPositions;}
			set {this._tabPositions = value;}
		}
		#endregion TabPositions

		#endregion

		#region Properties IRichRenderTextFragment (private implementation) //===========================

		int IRichRenderTextFragment.FirstCharIndex
		{
			get { return _firstCharIndex; }
			set { _firstCharIndex = value; }
		}

		int IRichRenderTextFragment.Length
		{
			get { return _length; }
			set { _length = value; }
		}

		#endregion

		#region Methods IRenderTextFragment (private implementation) //==================

		/// <summary>
		/// Lets the text helpers reach RenderFragment's protected split logic. Calling this class's
		/// own SplitHorzContent override would send Text and CheckBox content back into TextUtils.
		/// </summary>
		void IRenderTextFragment.BaseSplitHorzContent(RenderFragment newFragment, SplitParams p)
		{
			base.SplitHorzContent (newFragment,  p);
		}
		void IRenderTextFragment.BaseSplitVertContent(RenderFragment newFragment, SplitParams p)
		{
			base.SplitVertContent (newFragment,  p);
		}

		#region --- BuildC1Text -----------------------------------------------------------
		C1TextBase IRenderTextFragment.BuildC1Text(bool drawing)
		{
			return this.BuildC1Text(drawing);
		}
		#endregion

		#endregion

		#region Methods IRichRenderTextFragment (private implementation) //==================

		void IRichRenderTextFragment.BaseSplitHorzContent(RenderFragment rf, SplitParams p)
		{
			base.SplitHorzContent(rf, p);
		}

		void IRichRenderTextFragment.BaseSplitVertContent(RenderFragment rf, SplitParams p)
		{
			base.SplitVertContent(rf, p);
		}

		/// <summary>
		/// Rich text for this fragment is produced by the owning field from the fragment's range.
		/// </summary>
		C1RichText IRichRenderTextFragment.CreateC1RichText()
		{
			return RenderObject.GetRenderedC1RichText(this);
		}

		#endregion

		#region Methods IAreaFragment (private implementation) //==================

		/// <summary>
		/// These give AreaUtils, used for SubReport content, access to the base length and
		/// child-layout logic that this class overrides.
		/// </summary>
		void IAreaFragment.BaseCalcLength(RefDim dim)
		{
			base.CalcLength(dim);
		}

		void IAreaFragment.BaseResolveChildrenLayout(LengthBase width, LengthBase height)
		{
			base.ResolveChildrenLayout(width, height);
		}

		#endregion

		#region Methods IBarCodeFragment (private implementation) //==================

		/// <summary>
		/// The barcode is encoded from the text the field renders for this fragment.
		/// </summary>
		BarCodeRenderer IBarCodeFragment.BuildBarCode()
		{
			return RenderObject.CreateBarCodeRenderer(RenderObject.GetRenderedText(this));
		}

		#endregion

		#region Methods internal //-----------------------------------------------------------------

		#region --- BuildC1Text -----------------------------------------------------------
		/// <summary>
		/// Builds the text object for Text and CheckBox content and returns null for every other
		/// content type. The GDI+ or GDI text class is chosen by Document.UseGdiPlusTextRendering.
		/// The object then receives style, alignment, line direction, paragraph start, indent, tab
		/// stops and this fragment's slice of the rendered text.
		/// </summary>
		private C1TextBase BuildC1Text(bool drawing)
		{
			if (this.ContentType != RenderField.ContentTypeEnum.Text	&&  
				this.ContentType != RenderField.ContentTypeEnum.CheckBox)
			{
				return null;
			}
			AlignVertEnum aveT;
			AlignHorzEnum aheT;
			// Alignment is resolved per fragment by the owning field, not taken directly from the
			// style.
			this.RenderObject.GetRenderedTextAlignment(this, out aheT, out aveT);

			C1TextBase t;
			if (Document.UseGdiPlusTextRendering)
			{
				t = new C1GdiPlusText();
			}
			else
			{
				t = new C1Text();
			}

			t.Style = this.RenderObject.Style;
			t.Context = this;
			t.HorzAlign = aheT;
			t.VertAlign = aveT;
			t.LinesDirection = IsLinesVertical ? C1TextBase.LinesDirectionEnum.Vertical : C1TextBase.LinesDirectionEnum.Horizontal;
			// A fragment starts a paragraph when the field has no first fragment yet, when it is
			// that first fragment, or when the splitter set IsNewParagraph.
			t.IsNewParagraph = RenderObject.FirstFragment == null || RenderObject.FirstFragment == this || this.IsNewParagraph;
			t.TextIndent = this._leftIndent;
			// The last line is forced to justify only for a fragment cut to an explicit length; a
			// fragment running to the end of the text (-1) keeps normal last-line handling.
			t.ForceJustifyOfLastLine = Length != -1;

			// Each tab stop combines this fragment's resolved offset with the alignment and fill
			// character of the field's definition at the same index.
			if (this.RenderObject.HasTabPositions)
			{
				for (int i = 0; i < this.RenderObject.TabPositions.Count; i++)
				{
					t.TabPositions.Add(new C1TextBase.TabPosition(
						this._tabPositions[i],	
						this.RenderObject.TabPositions[i].Alignment,
						this.RenderObject.TabPositions[i].FillChar
						));
				}
			}

			String fontName;
			Int32 charSet;
			// CheckBox content is drawn with the field's WingDings font name and char set. Other
			// types pass a null font name and int.MinValue as the char set.
			if (this.ContentType == RenderField.ContentTypeEnum.CheckBox)
			{
				fontName = RenderField.s_WingDingsFontName;
				charSet = RenderField.s_WingDingsFontCharSet;
			}
			else
			{
				fontName = null;
				charSet = int.MinValue;
			}

			string content = this.RenderObject.GetRenderedText(this);

			// Slices the rendered text. For "ABCDEFGHIJ" with FirstCharIndex 4, Length -1 gives
			// "EFGHIJ" and Length 3 gives "EFG". A range past the end of the text makes Substring
			// throw ArgumentOutOfRangeException.
			if (this.Length == -1)
			{
				content = content.Substring(this.FirstCharIndex);
			}
			else
			{
				content = content.Substring(this.FirstCharIndex, this.Length);
			}

			// The link target and the field's hyperlink are passed to AddText with the content, so
			// links are attached to the text runs.
			C1LinkTarget target = this.RenderObject.GetLinkTarget(this);

			t.AddText(Document, content, this.RenderObject.Style, fontName, charSet, this.RenderObject.Hyperlink, target, drawing);

			return t;
		}
		#endregion
		
		#endregion

		#region --- CreateSame ----------------------------------------------------------
		/// <summary>
		/// Creates an empty fragment bound to the same field; the cast requires RenderObject to be
		/// a RenderField.
		/// </summary>
		protected override RenderFragment CreateSame()
		{
			return new RenderFieldFragment((RenderField)this.RenderObject);
		}
		#endregion CreateSame

		#region --- Split -----------------------------------------------------------------
		#region --- ------ (Methoden) -----------------------------------------------------

		#region --- CreateSplitParams -----------------------------------------------------
		/// <summary>
		/// Supplies FieldSplitParams so text split state (fitted chars, paragraph start) can travel
		/// through the split.
		/// </summary>
		protected override SplitParams CreateSplitParams()
		{
			return new FieldSplitParams();
		}
		#endregion

		#region --- InternalDraw ------------------------------------------------------------

		#region --- InternalDraw(GraphicsUtils.GdiDc ...) -----------------------------------
		/// <summary>
		/// GDI device-context drawing: Text and CheckBox go through TextUtils, Rtf through
		/// RichTextUtils, and other types draw nothing here. GetDrawingFlags decides when this path
		/// is used, via UseGdiDrawing.
		/// </summary>
		protected override void InternalDraw(GraphicsUtils.GdiDc dc, DrawParams drawParams)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.CheckBox:
					TextUtils.Draw(this, dc, drawParams.ContentClip, drawParams.DrawInnerPx, drawParams.WriteMetafileComments);
					break;
				case RenderField.ContentTypeEnum.Text:
					TextUtils.Draw(this, dc, drawParams.ContentClip, drawParams.DrawInnerPx, drawParams.WriteMetafileComments);
					break;
				case RenderField.ContentTypeEnum.Rtf:
					RichTextUtils.Draw(this, dc, drawParams.ContentClip, drawParams.DrawInnerPx);
					break;
			}
		}
		#endregion
		
		#region --- InternalDraw(Graphics graphics ...) -------------------------------------
		/// <summary>
		/// GDI+ drawing. For any content type except SubReport, a slant line defined on the field
		/// is drawn instead of the content, and the method returns. Otherwise Text and CheckBox,
		/// Image, and BarCode are drawn here, while Rtf and SubReport draw nothing on this path.
		/// </summary>
		protected override void InternalDraw(Graphics graphics, DrawParams dp)
		{
			// Slanted lines
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.SubReport:
					// Hier nichts (s.u.)
					break;

				default:
					LineDef slantLine = this.RenderObject.GetLineSlant();
					if (slantLine != null)
					{
						// Converts the line width, looked up through the style cascade, to device
						// pixels at the graphics object's horizontal DPI. A width of zero pixels
						// or less skips the line but still returns without drawing content.
						int sw = Document.FromRU(
							Document.GetLengthAbsValue(	// kaskadiernde suche 
								slantLine.Width.AsUnit,
								this.RenderObject.Style,
								this
								),
								graphics.DpiX, false);
						if (sw > 0)
						{
							// clip
							Rectangle clip;
							// The line is drawn only if a content clip rectangle can be computed,
							// and the clip applies only inside the using block.
							if (dp.CalcContentClip(dp.SplitAsPicture, out clip))
							{
								using (var x1 = new GraphicsUtils.ClipRec(graphics, clip))
								{
									switch (this.RenderObject.LineSlant)
									{
										case C1.TalleRen.LineSlantEnum.Down:
											slantLine.DrawLine(graphics, sw,
												dp.DrawInnerPx.Left, dp.DrawInnerPx.Top,
												dp.DrawInnerPx.Right, dp.DrawInnerPx.Bottom
												);
											break;

										// NoSlant draws a straight line along the longer side. For
										// example, a 200x50 px inner area gets a line along the
										// top edge, and a 50x200 px area gets one down the left
										// edge.
										case C1.TalleRen.LineSlantEnum.NoSlant:
											if (dp.DrawInnerPx.Width > dp.DrawInnerPx.Height)
											{
												slantLine.DrawLine(graphics, sw,
													dp.DrawInnerPx.Left, dp.DrawInnerPx.Top,
													dp.DrawInnerPx.Right, dp.DrawInnerPx.Top
													);
											}
											else
											{
												slantLine.DrawLine(graphics, sw,
													dp.DrawInnerPx.Left, dp.DrawInnerPx.Top,
													dp.DrawInnerPx.Left, dp.DrawInnerPx.Bottom
													);
											}
											break;

										// Up runs from the bottom-left corner to the top-right
										// corner; Down runs from top-left to bottom-right.
										case C1.TalleRen.LineSlantEnum.Up:
											slantLine.DrawLine(graphics, sw,
												dp.DrawInnerPx.Left, dp.DrawInnerPx.Bottom,
												dp.DrawInnerPx.Right, dp.DrawInnerPx.Top
												);
											break;
									}
								}
							}
						}
						// Returning here means a field with a slant line never draws its text,
						// image or barcode.
						return;
					}
					break;
			}


			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.CheckBox:
				case RenderField.ContentTypeEnum.Text:
					TextUtils.Draw(this, graphics, dp.ContentClip, dp.DrawInnerPx, dp.WriteMetafileComments);
					break;

				case RenderField.ContentTypeEnum.Image:
                    if (!RenderObject.HidePicture)
                    {
                        ImageUtils.Draw(this, this.RenderObject.GetRenderedImage(), graphics, dp.ContentClip, dp.DrawInnerPx
                            , this.Document != null && this.Document.EmfType == EmfType.EmfOnly          // strech image to DPI of meta-file device (screen, ...)
                            , false      // do not crop, do strech
                            );
                    }
					break;
				
				case RenderField.ContentTypeEnum.BarCode:
            	{
					if (!this.RenderObject.HidePicture)
		            {
			            BarCodeUtils.Draw(this, graphics, dp);
		            }
		            break;
		        }

				// Rtf content is drawn only on the GDI path, and SubReport content is not drawn by
				// this fragment.
				case RenderField.ContentTypeEnum.Rtf:
				case RenderField.ContentTypeEnum.SubReport:
					break;
			}
		}
		#endregion

		#endregion

		#region --- GetVertSplits ---------------------------------------------------------
		
		/// <summary>
		/// Liefert eine Liste aller relevanten Split-Höhen in Abhängigkeit vom Fragmentinhalt.
		/// </summary>
		/// <param name="splits">Liste mit Höhen</param>
		protected override void GetVertSplits(List<double> splits)
		{
			// For Rtf, line-based split heights from the rich text are added before the base
			// heights; all other types use only the base heights.
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Rtf:
					RichTextUtils.GetVertSplits(this, splits);
					base.GetVertSplits(splits);
					break;

				default:
					base.GetVertSplits(splits);
					break;
			}
		}

		#endregion
		
		#region --- FindVertSplitPosContent -----------------------------------------------
		/// <summary>
		/// Text and CheckBox use a content-based split search only when TextUtils allows splitting
		/// by content; otherwise, and for types not listed, the base search is used. A zero-length
		/// Rtf slice also falls back to the base search.
		/// </summary>
		protected override bool FindVertSplitPosContent(SplitParams p)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
					if (TextUtils.IsSplitVertByContent(this))
					{
						return TextUtils.FindVertSplitPosContent(this, p);
					}
					return base.FindVertSplitPosContent(p);

				case RenderField.ContentTypeEnum.CheckBox:
					if (TextUtils.IsSplitVertByContent(this))
					{
						return TextUtils.FindVertSplitPosContent(this, p);
					}
					return base.FindVertSplitPosContent(p);

				case RenderField.ContentTypeEnum.Rtf:
					if (this.Length == 0)
					{
						return base.FindVertSplitPosContent(p);
					}
					return RichTextUtils.FindVertSplitPosContent(this, p);
			}
			return base.FindVertSplitPosContent(p);
		}
		#endregion
		
		#region --- FindHorzSplitPosContent -----------------------------------------------

		/// <summary>
		/// Only Text and CheckBox have a content-based horizontal search. Rtf is split horizontally
		/// by RichTextUtils in SplitHorzContent, but its split position is found by the base
		/// search.
		/// </summary>
		protected override bool FindHorzSplitPosContent(SplitParams p)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
				case RenderField.ContentTypeEnum.CheckBox:
					if (TextUtils.IsSplitHorzByContent(this))
					{
						return TextUtils.FindHorzSplitPosContent(this, p);
					}
					else
					{
						return base.FindHorzSplitPosContent(p);
					}
			}
			return base.FindHorzSplitPosContent(p);
		}
		#endregion
		
		#region --- SplitHorzContent ------------------------------------------------------
		/// <summary>
		/// Divides the content between this fragment and newFragment according to p, using the
		/// helper that matches the content type.
		/// </summary>
		protected override void SplitHorzContent(RenderFragment newFragment, SplitParams p)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
					TextUtils.SplitHorzContent(this, newFragment, p);
					break;

				case RenderField.ContentTypeEnum.CheckBox:
					TextUtils.SplitHorzContent(this, newFragment, p);
					break;

				case RenderField.ContentTypeEnum.Rtf:
					RichTextUtils.SplitHorzContent(this, newFragment, p);
					break;

				default:
					base.SplitHorzContent(newFragment, p);
					break;
			}
		}
		#endregion
		
		#region --- SplitVertContent ------------------------------------------------------
		/// <summary>
		/// Vertical counterpart of SplitHorzContent, with the same dispatch by content type.
		/// </summary>
		protected override void SplitVertContent(RenderFragment newFragment, SplitParams p)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
					TextUtils.SplitVertContent(this, newFragment, p);
					break;

				case RenderField.ContentTypeEnum.CheckBox:
					TextUtils.SplitVertContent(this, newFragment, p);
					break;

				case RenderField.ContentTypeEnum.Rtf:
					RichTextUtils.SplitVertContent(this, newFragment, p);
					break;

				default:
					base.SplitVertContent(newFragment, p);
					break;
			}
		}
		#endregion

		#endregion
	
		#region --- (methods) -------------------------------------------------------------

		#region --- ResolveChildrenLayout -------------------------------------------------

		/// <summary>
		/// SubReport children are laid out by AreaUtils. Other types run the base layout first and
		/// then TextUtils.CheckTextPropsResolved, which depends on that layout having run.
		/// </summary>
		protected override void ResolveChildrenLayout(LengthBase width, LengthBase height)
		{
			if (this.ContentType == RenderField.ContentTypeEnum.SubReport)
			{
				AreaUtils.ResolveChildrenLayout (this, width, height);
			}
			else
			{
				base.ResolveChildrenLayout (width, height);
				TextUtils.CheckTextPropsResolved(this);
			}
		}
		#endregion

		#region --- CalcLength -------------------------------------------------------

		/// <summary>
		/// SubReport lengths are computed by AreaUtils; all other content types use the base
		/// calculation.
		/// </summary>
		protected internal override void CalcLength (RefDim dim)
		{
			if (this.ContentType == RenderField.ContentTypeEnum.SubReport)
			{
				AreaUtils.CalcLength (this, dim);
			}
			else
			{
				base.CalcLength (dim);
			}
		}

		#endregion

		#region --- GetDrawingFlags -------------------------------------------------------
		/// <summary>
		/// The order of the checks matters. SubReport adds ContentIsEmpty to the base flags. Next,
		/// a slant line returns only BeginHyperlink, without UseGdiDrawing, which sends drawing to
		/// the Graphics overload where the line is drawn. Only after that is the content type
		/// considered.
		/// </summary>
		protected override DrawingFlagsEnum GetDrawingFlags(bool renderInputControls)
		{
			RenderField tmp = (RenderField)this.RenderObject;

			if (this.ContentType == RenderField.ContentTypeEnum.SubReport)
			{
				return base.GetDrawingFlags (renderInputControls) | DrawingFlagsEnum.ContentIsEmpty;
			}

			if (tmp.GetLineSlant() != null)
			{
				return DrawingFlagsEnum.BeginHyperlink;
			}

			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
				case RenderField.ContentTypeEnum.CheckBox:
					// Text and CheckBox take the GDI path unless the document uses GDI+ text
					// rendering. Rtf always takes the GDI path, and Empty or unlisted types report
					// empty content.
					return this.Document.UseGdiPlusTextRendering ? DrawingFlagsEnum.None : DrawingFlagsEnum.UseGdiDrawing;

				case RenderField.ContentTypeEnum.Image:
					return DrawingFlagsEnum.BeginHyperlink;

				case RenderField.ContentTypeEnum.BarCode:
                    return DrawingFlagsEnum.BeginHyperlink;

				case RenderField.ContentTypeEnum.Rtf:
					return DrawingFlagsEnum.UseGdiDrawing | DrawingFlagsEnum.BeginHyperlink;

				default:
					return DrawingFlagsEnum.ContentIsEmpty;
			}
		}

		#endregion

		#region --- GetContentAutoWidth ---------------------------------------------------
		/// <summary>
		/// Auto width has no Rtf case, so Rtf uses the base width; Empty is always 0.
		/// </summary>
		protected internal override void GetContentAutoWidth(double height, ref double width)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
					width = TextUtils.GetContentAutoWidth(this, height);
					break;
				case RenderField.ContentTypeEnum.CheckBox:
					width = TextUtils.GetContentAutoWidth(this, height);
					break;
				case RenderField.ContentTypeEnum.Image:
					width = ImageUtils.GetContentAutoWidth(this, this.RenderObject.GetRenderedImage(), height);
					break;
				case RenderField.ContentTypeEnum.BarCode:
					width = BarCodeUtils.GetContentAutoWidth(this, height);
					break;
				case RenderField.ContentTypeEnum.Empty:
					width = 0.0;
					break;
				default:
					base.GetContentAutoWidth(height, ref width);
					break;
			}
		}
		#endregion
		#region --- GetContentAutoHeight --------------------------------------------------
		/// <summary>
		/// Unlike auto width and auto size, auto height measures Rtf content through RichTextUtils.
		/// </summary>
		protected internal override void GetContentAutoHeight(double width, ref double height)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
					height = TextUtils.GetContentAutoHeight(this, width);
					break;

				case RenderField.ContentTypeEnum.CheckBox:
					height = TextUtils.GetContentAutoHeight(this, width);
					break;

				case RenderField.ContentTypeEnum.Image:
					height = ImageUtils.GetContentAutoHeight(this, this.RenderObject.GetRenderedImage(), width);
					break;

				case RenderField.ContentTypeEnum.Rtf:
					height = RichTextUtils.GetContentAutoHeight(this, width);
					break;

				case RenderField.ContentTypeEnum.BarCode:
					height = BarCodeUtils.GetContentAutoHeight(this, width);
					break;

				case RenderField.ContentTypeEnum.Empty:
					height = 0.0;
					break;

				default:
					base.GetContentAutoHeight(width, ref height);
					break;
			}
		}
		#endregion
		#region --- GetContentAutoSize ----------------------------------------------------
		/// <summary>
		/// Text, CheckBox, Image and BarCode adjust both dimensions through their helper, and Empty
		/// sets both to 0. Rtf falls through to the base implementation.
		/// </summary>
		protected internal override void GetContentAutoSize(ref double width, ref double height)
		{
			switch (this.ContentType)
			{
				case RenderField.ContentTypeEnum.Text:
					TextUtils.GetContentAutoSize(this, ref width, ref height);
					break;

				case RenderField.ContentTypeEnum.CheckBox:
					TextUtils.GetContentAutoSize(this, ref width, ref height);
					break;

				case RenderField.ContentTypeEnum.Image:
					ImageUtils.GetContentAutoSize(this, this.RenderObject.GetRenderedImage(), ref width, ref height);
					break;

				case RenderField.ContentTypeEnum.BarCode:
					BarCodeUtils.GetContentAutoSize(this, ref width, ref height);
					break;

				case RenderField.ContentTypeEnum.Empty:
					width = 0.0;
					height = 0.0;
					break;

				default:
					base.GetContentAutoSize(ref width, ref height);
					break;
			}
		}
		#endregion

		#endregion
		#endregion Split

		#region RenderFieldFragment Specific //===========================================


		/// <summary>
		/// Typed view of the owner; the cast throws InvalidCastException if the fragment is
		/// attached to anything other than a RenderField.
		/// </summary>
		new public RenderField RenderObject
		{
			get { return (RenderField)base.RenderObject; }
		}

		#endregion
    }

	#endregion

	#region RenderFieldFragment.RenderFieldFragmentResolvedInfo //==================================

    /// <summary>
    /// Per-fragment resolution state for fields. Each property reads or writes one bit in the
    /// inherited flag word.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FieldResolvedInfo : FragmentResolvedInfo, ITextResolvedInfo, IAreaResolvedInfo
	{
		internal const long c_flgIsTabPositionsResolved = 0x40000000;
		internal const long c_flgIsTextIndentResolved = 0x80000000;
		/// <summary>
		/// This value and the ones after it exceed 32 bits, so the flags need a 64-bit word; that
		/// is why they are declared as long.
		/// </summary>
		internal const long c_flgIsLinesDirectionResolved = 0x100000000;
		internal const long c_flgChildrenProcessing = 0x200000000;
		internal const long c_flgAutoSizeRequested = 0x400000000;
		internal const long c_flgAutoHeightResolved = 0x800000000;
		internal const long c_flgAutoWidthResolved = 0x1000000000;

		public FieldResolvedInfo(IResolvedInfoOwner owner) : base(owner)
		{
		}

		public bool IsTabPositionsResolved
		{
			get {return this.GetFlag(c_flgIsTabPositionsResolved);}
			set {this.SetFlag(c_flgIsTabPositionsResolved, value);}
		}

		public bool IsTextIndentResolved
		{
			get {return this.GetFlag(c_flgIsTextIndentResolved);}
			set {this.SetFlag(c_flgIsTextIndentResolved, value);}
		}

		public bool IsLinesDirectionResolved
		{
			get {return this.GetFlag(c_flgIsLinesDirectionResolved);}
			set {this.SetFlag(c_flgIsLinesDirectionResolved, value);}
		}

		public bool IsChildrenProcessing
		{
			get {return this.GetFlag(c_flgChildrenProcessing);}
			set {this.SetFlag(c_flgChildrenProcessing, value);}
		}

		public bool AutoSizeRequested
		{
			get {return this.GetFlag(c_flgAutoSizeRequested);}
			set {this.SetFlag(c_flgAutoSizeRequested, value);}
		}

		public bool AutoHeightResolved
		{
			get {return this.GetFlag(c_flgAutoHeightResolved);}
			set {this.SetFlag(c_flgAutoHeightResolved, value);}
		}

		public bool AutoWidthResolved
		{
			get {return this.GetFlag(c_flgAutoWidthResolved);}
			set {this.SetFlag(c_flgAutoWidthResolved, value);}
		}
	}

	#endregion

	#region RenderFieldFragment.RenderFieldFragmentSplitParams //===================================

    /// <summary>
    /// Carries text split results between split steps: whether all characters fitted, how many did,
    /// and whether the next part starts a paragraph. The same values are exposed through
    /// ITextSplitParams for the shared text helpers.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FieldSplitParams : SplitParams, ITextSplitParams
	{
		public bool AllCharsFitted;
		public bool IsNewParagraph;
		public int FittedCharCount;

		#region ctor() ///////////////////////////////////////////////////////

		public FieldSplitParams() : base()
		{
		}

		#endregion

		/// <summary>
		/// Copies the base split state first, then the text-specific fields.
		/// </summary>
		public override void AssignFrom(SplitParams source)
		{
			base.AssignFrom (source);

			// Only an ITextSplitParams source carries text split state. For any other source, these
			// fields keep their current values.
			ITextSplitParams sp = source as ITextSplitParams;
			if (sp != null)
			{
				this.AllCharsFitted = sp.AllCharsFitted;
				this.FittedCharCount = sp.FittedCharCount;
				this.IsNewParagraph = sp.IsNewParagraph;
			}
		}


		bool ITextSplitParams.AllCharsFitted
		{
			get {return this.AllCharsFitted;}
			set {this.AllCharsFitted = value;}
		}

		bool ITextSplitParams.IsNewParagraph
		{
			get {return this.IsNewParagraph;}
			set {this.IsNewParagraph = value;}
		}

		int ITextSplitParams.FittedCharCount
		{
			get {return this.FittedCharCount;}
			set {this.FittedCharCount = value;}
		}
	}


	#endregion


}
