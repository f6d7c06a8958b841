/*
 * Wraps one drawable shape so it can be read from and written to RTF inside a drawing canvas. Each
 * instance owns a DrawingShape that holds geometry, line, fill and text content. This class keeps
 * the extra RTF flags and converts between the drawing shape's integer coordinates and the float
 * coordinates it exposes, scaled by 20. On reading, ReadRtf gathers shape properties into a
 * parameter collection and, at the closing group, hands it to the Params setter; when a shapeType
 * entry is present, that setter swaps the drawing shape before most other properties land on it.
 * On writing, the Params getter rebuilds the collection from current state, and WriteRtf emits it
 * with the shape's text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using C1.ElbeLio.Canvas;

namespace C1.ElbeLio.Objects
{
	#region RtfShape

	/// <summary>Represents a shape in the <see cref="ElbeLioDocument"/>.</summary>
	public class RtfShape : RtfObject, IShapeContainer
	{
		#region fields

		/// <summary>
		/// Holds all geometry, line, fill and text content, and nearly every property below
		/// forwards to it. Swapping it through ShapeType changes what those properties read and
		/// write.
		/// </summary>
		DrawingShape drawingShape;
		/// <summary>
		/// Cached picture for the pib parameter, filled lazily from a PictureShape image by the
		/// Picture getter or set directly from parsed parameters.
		/// </summary>
		RtfPicture shpPib;
		/// <summary>
		/// Number written as the shplid keyword. It is taken from the shared
		/// RtfDrawingCanvas.shpcur counter in InitShape and overwritten when ReadRtf meets a shplid
		/// keyword.
		/// </summary>
		Int32 shplid;
		/// <summary>
		/// These booleans hold RTF shape flags that live only in this class; InitShape turns some
		/// of them on, and the rest start false.
		/// </summary>
		bool fFlipH;
		bool fFlipV;
		int shapePath;
		bool fFillOK;
		bool fFilled;
		bool fArrowheadsOK;
		bool fLayoutInCell;
		bool fLineEndArrowhead;
		bool fRecolorFillAsPicture;
		bool fUseShapeAnchor;
		bool fLine;
		bool fLineOK;
		bool fLockText;
		bool fShadowOK;
		bool f3DOK;
		bool fNoFillHitTest;
		bool fPreferRelativeResize;
		/// <summary>
		/// Starts at UInt16.MaxValue (65535) in InitShape. The Params getter writes lTxid only
		/// above that value, so an unchanged default is never emitted.
		/// </summary>
		int lTxid;
		bool fFitShapeToText;
		/// <summary>
		/// geoRight and geoBottom are stored already divided by 20 when parsed, and written only
		/// when positive.
		/// </summary>
		float geoRight;
		float geoBottom;
		float adjustValue;
		/// <summary>
		/// Fallback path data, used when the drawing shape is not a NoneShape or when the NoneShape
		/// has none of its own; see Vertices and SegmentInfo.
		/// </summary>
		int[,] verticies;
		int[] segmentInfo;
		/// <summary>
		/// Hyperlink set on this object; the Hyperlink getter prefers it over the drawing shape's
		/// own hyperlink.
		/// </summary>
		string hyperlink;

		/// <summary>
		/// Creates a shape with no specific kind by chaining to the ShapeKind constructor with
		/// ShapeKind.None, so the owned drawing shape starts as a NoneShape.
		/// </summary>
		internal RtfShape(RtfObject parent)
			: this(parent, ShapeKind.None)
		{
		}
		/// <summary>
		/// Wraps an existing drawing shape instead of creating one, and this object becomes its
		/// owner.
		/// </summary>
		internal RtfShape(RtfObject parent, DrawingShape shape)
			: base(parent)
		{
			// Rejects null early, since nearly every member below dereferences drawingShape.
			if (shape == null) 
				throw new ArgumentNullException("shape");
			drawingShape = shape;
			// Runs after drawingShape is assigned, so the WrapText = false step inside InitShape
			// reaches a filled shape here; in the ShapeKind constructor the field is still null at
			// that point and the step has no effect.
			InitShape();
			// Marks this object as the owner so the drawing shape can refer back to it.
			drawingShape.Owner = this;
		}

		/// <summary>
		/// Builds the drawing shape from a kind through the ShapeType setter. InitShape runs first,
		/// while drawingShape is still null.
		/// </summary>
		internal RtfShape(RtfObject parent, ShapeKind shapeType)
			: base(parent)
		{
			// drawingShape is null here, so the ShapeType setter skips both its early return and
			// its property copy and simply installs a fresh shape.
			InitShape();
			ShapeType = shapeType;
		}

		/// <summary>
		/// Puts the RTF flags back to their starting values and takes a new shplid. It is called
		/// from the constructors and again from Reset, and it leaves untouched any field it does
		/// not assign.
		/// </summary>
		void InitShape()
		{
			// Pre-increments the shared counter, so each call takes the next number. For example,
			// with the counter at 4 this shape gets 5 and the counter is left at 5.
			this.shplid = ++RtfDrawingCanvas.shpcur;
			this.fLayoutInCell = true;
			this.fArrowheadsOK = true;
			this.fLine = true;
			this.fPreferRelativeResize = true;
			this.lTxid = UInt16.MaxValue;
			// Goes through the property, which acts only when the drawing shape is a FilledShape
			// whose wrap flag is currently set.
			WrapText = false;
		}

		#endregion fields

		#region implementation

		/// <summary>
		/// Selects the concrete drawing shape class for a kind, and setting a new kind replaces the
		/// owned drawing shape. The getter reads through drawingShape, so one must exist.
		/// </summary>
		internal ShapeKind ShapeType
		{
			get { return drawingShape.ShapeType; }
			set
			{
				// Setting the current kind again does nothing, which keeps the existing drawing
				// shape and its state. For example, Reset on a shape that is already None keeps
				// its NoneShape.
				if ((drawingShape != null) && (drawingShape.ShapeType == value))
					return;

				// Stays null for any kind the switch does not list.
				DrawingShape drShape = null;
				// Each case creates a fresh drawing shape of the class for that kind; HostControl
				// is refused.
				switch (value)
				{
					case ShapeKind.None:
						{
							drShape = new NoneShape();
							break;
						}
					case ShapeKind.Rectangle:
						{
							drShape = new RectangleShape();
							break;
						}
					case ShapeKind.RoundRectangle:
						{
							drShape = new RoundRectangleShape();
							break;
						}
					case ShapeKind.Ellipse:				
						{
							drShape = new EllipseShape();
							break;
						}
					case ShapeKind.Diamond:					
						{
							drShape = new DiamondShape();
							break;
						}
					case ShapeKind.IsoscelesTriangle:		
						{
							drShape = new IsoscelesTriangleShape();
							break;
						}
					case ShapeKind.RightTriangle:			
						{
							drShape = new RightTriangleShape();
							break;
						}
					case ShapeKind.Parallelogram:			
						{
							drShape = new ParallelogramShape();
							break;
						}
					case ShapeKind.Trapezoid:				
						{
							drShape = new TrapezoidShape();
							break;
						}
					case ShapeKind.Hexagon:					
						{
							drShape = new HexagonShape();
							break;
						}
					case ShapeKind.Octagon:					
						{
							drShape = new OctagonShape();
							break;
						}
					case ShapeKind.Plus:					
						{
							drShape = new PlusShape();
							break;
						}
					case ShapeKind.Star:					
						{
							drShape = new StarShape();
							break;
						}
					case ShapeKind.Arrow:					
						{
							drShape = new ArrowShape();
							break;
						}
					case ShapeKind.ThickArrow:				
						{
							drShape = new ThickArrowShape();
							break;
						}
					case ShapeKind.HomePlate:				
						{
							drShape = new HomePlateShape();
							break;
						}
					case ShapeKind.Cube:					
						{
							drShape = new CubeShape();
							break;
						}
					case ShapeKind.Balloon:				
						{
							drShape = new BalloonShape();
							break;
						}
					case ShapeKind.Seal:					
						{
							drShape = new SealShape();
							break;
						}
					case ShapeKind.Arc:					
						{
							drShape = new ArcShape();
							break;
						}
					case ShapeKind.Line:					
						{
							drShape = new LineShape();
							break;
						}
					case ShapeKind.Plaque:					
						{
							drShape = new PlaqueShape();
							break;
						}
					case ShapeKind.Can:					
						{
							drShape = new CanShape();
							break;
						}
					case ShapeKind.Donut:					
						{
							drShape = new DonutShape();
							break;
						}
					case ShapeKind.TextSimple:				
						{
							drShape = new TextSimpleShape();
							break;
						}
					case ShapeKind.TextOctagon:			
						{
							drShape = new TextOctagonShape();
							break;
						}
					case ShapeKind.TextHexagon:			
						{
							drShape = new TextHexagonShape();
							break;
						}
					case ShapeKind.TextCurve:				
						{
							drShape = new TextCurveShape();
							break;
						}
					case ShapeKind.TextWave:				
						{
							drShape = new TextWaveShape();
							break;
						}
					case ShapeKind.TextRing:				
						{
							drShape = new TextRingShape();
							break;
						}
					case ShapeKind.TextOnCurve:			
						{
							drShape = new TextOnCurveShape();
							break;
						}
					case ShapeKind.TextOnRing:				
						{
							drShape = new TextOnRingShape();
							break;
						}
					case ShapeKind.StraightConnector1:		
						{
							drShape = new StraightConnector1Shape();
							break;
						}
					case ShapeKind.BentConnector2:			
						{
							drShape = new BentConnector2Shape();
							break;
						}
					case ShapeKind.BentConnector3:			
						{
							drShape = new BentConnector3Shape();
							break;
						}
					case ShapeKind.BentConnector4:			
						{
							drShape = new BentConnector4Shape();
							break;
						}
					case ShapeKind.BentConnector5:			
						{
							drShape = new BentConnector5Shape();
							break;
						}
					case ShapeKind.CurvedConnector2:		
						{
							drShape = new CurvedConnector2Shape();
							break;
						}
					case ShapeKind.CurvedConnector3:		
						{
							drShape = new CurvedConnector3Shape();
							break;
						}
					case ShapeKind.CurvedConnector4:		
						{
							drShape = new CurvedConnector4Shape();
							break;
						}
					case ShapeKind.CurvedConnector5:		
						{
							drShape = new FallbackShape();
							break;
						}
					case ShapeKind.Callout1:				
						{
							drShape = new Callout1Shape();
							break;
						}
					case ShapeKind.Callout2:				
						{
							drShape = new Callout2Shape();
							break;
						}
					case ShapeKind.Callout3:				
						{
							drShape = new Callout3Shape();
							break;
						}
					case ShapeKind.AccentCallout1:			
						{
							drShape = new AccentCallout1Shape();
							break;
						}
					case ShapeKind.AccentCallout2:			
						{
							drShape = new AccentCallout2Shape();
							break;
						}
					case ShapeKind.AccentCallout3:			
						{
							drShape = new AccentCallout3Shape();
							break;
						}
					case ShapeKind.BorderCallout1:			
						{
							drShape = new BorderCallout1Shape();
							break;
						}
					case ShapeKind.BorderCallout2:			
						{
							drShape = new BorderCallout2Shape();
							break;
						}
					case ShapeKind.BorderCallout3:			
						{
							drShape = new BorderCallout3Shape();
							break;
						}
					case ShapeKind.AccentBorderCallout1:	
						{
							drShape = new AccentBorderCallout1Shape();
							break;
						}
					case ShapeKind.AccentBorderCallout2:	
						{
							drShape = new AccentBorderCallout2Shape();
							break;
						}
					case ShapeKind.AccentBorderCallout3:	
						{
							drShape = new AccentBorderCallout3Shape();
							break;
						}
					case ShapeKind.Ribbon:					
						{
							drShape = new RibbonShape();
							break;
						}
					case ShapeKind.Ribbon2:				
						{
							drShape = new Ribbon2Shape();
							break;
						}
					case ShapeKind.Chevron:				
						{
							drShape = new ChevronShape();
							break;
						}
					case ShapeKind.Pentagon:				
						{
							drShape = new PentagonShape();
							break;
						}
					case ShapeKind.NoSmoking:				
						{
							drShape = new NoSmokingShape();
							break;
						}
					case ShapeKind.Seal8:					
						{
							drShape = new Seal8Shape();
							break;
						}
					case ShapeKind.Seal16:					
						{
							drShape = new Seal16Shape();
							break;
						}
					case ShapeKind.Seal32:					
						{
							drShape = new Seal32Shape();
							break;
						}
					case ShapeKind.WedgeRectCallout:		
						{
							drShape = new WedgeRectCalloutShape();
							break;
						}
					case ShapeKind.WedgeRRectCallout:		
						{
							drShape = new WedgeRRectCalloutShape();
							break;
						}
					case ShapeKind.WedgeEllipseCallout:	
						{
							drShape = new WedgeEllipseCalloutShape();
							break;
						}
					case ShapeKind.Wave:					
						{
							drShape = new WaveShape();
							break;
						}
					case ShapeKind.FoldedCorner:			
						{
							drShape = new FoldedCornerShape();
							break;
						}
					case ShapeKind.LeftArrow:				
						{
							drShape = new LeftArrowShape();
							break;
						}
					case ShapeKind.DownArrow:				
						{
							drShape = new DownArrowShape();
							break;
						}
					case ShapeKind.UpArrow:				
						{
							drShape = new UpArrowShape();
							break;
						}
					case ShapeKind.LeftRightArrow:			
						{
							drShape = new LeftRightArrowShape();
							break;
						}
					case ShapeKind.UpDownArrow:			
						{
							drShape = new UpDownArrowShape();
							break;
						}
					case ShapeKind.IrregularSeal1:			
						{
							drShape = new IrregularSeal1Shape();
							break;
						}
					case ShapeKind.IrregularSeal2:			
						{
							drShape = new IrregularSeal2Shape();
							break;
						}
					case ShapeKind.LightningBolt:			
						{
							drShape = new LightningBoltShape();
							break;
						}
					case ShapeKind.Heart:					
						{
							drShape = new HeartShape();
							break;
						}
					case ShapeKind.Picture:				
						{
							drShape = new PictureShape();
							break;
						}
					case ShapeKind.QuadArrow:				
						{
							drShape = new QuadArrowShape();
							break;
						}
					case ShapeKind.LeftArrowCallout:		
						{
							drShape = new LeftArrowCalloutShape();
							break;
						}
					case ShapeKind.RightArrowCallout:		
						{
							drShape = new RightArrowCalloutShape();
							break;
						}
					case ShapeKind.UpArrowCallout:			
						{
							drShape = new UpArrowCalloutShape();
							break;
						}
					case ShapeKind.DownArrowCallout:		
						{
							drShape = new DownArrowCalloutShape();
							break;
						}
					case ShapeKind.LeftRightArrowCallout:	
						{
							drShape = new LeftRightArrowCalloutShape();
							break;
						}
					case ShapeKind.UpDownArrowCallout:		
						{
							drShape = new UpDownArrowCalloutShape();
							break;
						}
					case ShapeKind.QuadArrowCallout:		
						{
							drShape = new QuadArrowCalloutShape();
							break;
						}
					case ShapeKind.Bevel:					
						{
							drShape = new BevelShape();
							break;
						}
					case ShapeKind.LeftBracket:			
						{
							drShape = new LeftBracketShape();
							break;
						}
					case ShapeKind.RightBracket:			
						{
							drShape = new RightBracketShape();
							break;
						}
					case ShapeKind.LeftBrace:				
						{
							drShape = new LeftBraceShape();
							break;
						}
					case ShapeKind.RightBrace:			
						{
							drShape = new RightBraceShape();
							break;
						}
					case ShapeKind.LeftUpArrow:			
						{
							drShape = new LeftUpArrowShape();
							break;
						}
					case ShapeKind.BentUpArrow:			
						{
							drShape = new BentUpArrowShape();
							break;
						}
					case ShapeKind.BentArrow:				
						{
							drShape = new BentArrowShape();
							break;
						}
					case ShapeKind.Seal24:					
						{
							drShape = new Seal24Shape();
							break;
						}
					case ShapeKind.StripedRightArrow:		
						{
							drShape = new StripedRightArrowShape();
							break;
						}
					case ShapeKind.NotchedRightArrow:		
						{
							drShape = new NotchedRightArrowShape();
							break;
						}
					case ShapeKind.BlockArc:				
						{
							drShape = new BlockArcShape();
							break;
						}
					case ShapeKind.SmileyFace:			
						{
							drShape = new SmileyFaceShape();
							break;
						}
					case ShapeKind.VerticalScroll:			
						{
							drShape = new VerticalScrollShape();
							break;
						}
					case ShapeKind.HorizontalScroll:		
						{
							drShape = new HorizontalScrollShape();
							break;
						}
					case ShapeKind.CircularArrow:			
						{
							drShape = new CircularArrowShape();
							break;
						}
					case ShapeKind.NotchedCircularArrow:	
						{
							drShape = new NotchedCircularArrowShape();
							break;
						}
					case ShapeKind.UturnArrow:				
						{
							drShape = new UturnArrowShape();
							break;
						}
					case ShapeKind.CurvedRightArrow:		
						{
							drShape = new CurvedRightArrowShape();
							break;
						}
					case ShapeKind.CurvedLeftArrow:		
						{
							drShape = new CurvedLeftArrowShape();
							break;
						}
					case ShapeKind.CurvedUpArrow:			
						{
							drShape = new CurvedUpArrowShape();
							break;
						}
					case ShapeKind.CurvedDownArrow:		
						{
							drShape = new CurvedDownArrowShape();
							break;
						}
					case ShapeKind.CloudCallout:			
						{
							drShape = new CloudCalloutShape();
							break;
						}
					case ShapeKind.EllipseRibbon:			
						{
							drShape = new EllipseRibbonShape();
							break;
						}
					case ShapeKind.EllipseRibbon2:			
						{
							drShape = new EllipseRibbon2Shape();
							break;
						}
					case ShapeKind.FlowChartProcess:		
						{
							drShape = new FlowChartProcessShape();
							break;
						}
					case ShapeKind.FlowChartDecision:		
						{
							drShape = new FlowChartDecisionShape();
							break;
						}
					case ShapeKind.FlowChartInputOutput:	
						{
							drShape = new FlowChartInputOutputShape();
							break;
						}
					case ShapeKind.FlowChartPredefinedProcess:
						{
							drShape = new FlowChartPredefinedProcessShape();
							break;
						}
					case ShapeKind.FlowChartInternalStorage:
						{
							drShape = new FlowChartInternalStorageShape();
							break;
						}
					case ShapeKind.FlowChartDocument:		
						{
							drShape = new FlowChartDocumentShape();
							break;
						}
					case ShapeKind.FlowChartMultidocument:	
						{
							drShape = new FlowChartMultidocumentShape();
							break;
						}
					case ShapeKind.FlowChartTerminator:	
						{
							drShape = new FlowChartTerminatorShape();
							break;
						}
					case ShapeKind.FlowChartPreparation:	
						{
							drShape = new FlowChartPreparationShape();
							break;
						}
					case ShapeKind.FlowChartManualInput:	
						{
							drShape = new FlowChartManualInputShape();
							break;
						}
					case ShapeKind.FlowChartConnector:		
						{
							drShape = new FlowChartConnectorShape();
							break;
						}
					case ShapeKind.FlowChartPunchedCard:	
						{
							drShape = new FlowChartPunchedCardShape();
							break;
						}
					case ShapeKind.FlowChartPunchedTape:	
						{
							drShape = new FlowChartPunchedTapeShape();
							break;
						}
					case ShapeKind.FlowChartSummingJunction:
						{
							drShape = new FlowChartSummingJunctionShape();
							break;
						}
					case ShapeKind.FlowChartOr:			
						{
							drShape = new FlowChartOrShape();
							break;
						}
					case ShapeKind.FlowChartCollate:		
						{
							drShape = new FlowChartCollateShape();
							break;
						}
					case ShapeKind.FlowChartSort:			
						{
							drShape = new FlowChartSortShape();
							break;
						}
					case ShapeKind.FlowChartExtract:		
						{
							drShape = new FlowChartExtractShape();
							break;
						}
					case ShapeKind.FlowChartMerge:			
						{
							drShape = new FlowChartMergeShape();
							break;
						}
					case ShapeKind.FlowChartOfflineStorage:
						{
							drShape = new FlowChartOfflineStorageShape();
							break;
						}
					case ShapeKind.FlowChartOnlineStorage:
						{
							drShape = new FlowChartOnlineStorageShape();
							break;
						}
					case ShapeKind.FlowChartMagneticTape:	
						{
							drShape = new FlowChartMagneticTapeShape();
							break;
						}
					case ShapeKind.FlowChartMagneticDisk:	
						{
							drShape = new FlowChartMagneticDiskShape();
							break;
						}
					case ShapeKind.FlowChartMagneticDrum:	
						{
							drShape = new FlowChartMagneticDrumShape();
							break;
						}
					case ShapeKind.FlowChartDisplay:		
						{
							drShape = new FlowChartDisplayShape();
							break;
						}
					case ShapeKind.FlowChartDelay:			
						{
							drShape = new FlowChartDelayShape();
							break;
						}
					case ShapeKind.TextPlainText:			
						{
							drShape = new TextPlainTextShape();
							break;
						}
					case ShapeKind.TextStop:				
						{
							drShape = new TextStopShape();
							break;
						}
					case ShapeKind.TextTriangle:			
						{
							drShape = new TextTriangleShape();
							break;
						}
					case ShapeKind.TextTriangleInverted:	
						{
							drShape = new TextTriangleInvertedShape();
							break;
						}
					case ShapeKind.TextChevron:			
						{
							drShape = new TextChevronShape();
							break;
						}
					case ShapeKind.TextChevronInverted:	
						{
							drShape = new TextChevronInvertedShape();
							break;
						}
					case ShapeKind.TextRingInside:			
						{
							drShape = new TextRingInsideShape();
							break;
						}
					case ShapeKind.TextRingOutside:		
						{
							drShape = new TextRingOutsideShape();
							break;
						}
					case ShapeKind.TextArchUpCurve:		
						{
							drShape = new TextArchUpCurveShape();
							break;
						}
					case ShapeKind.TextArchDownCurve:		
						{
							drShape = new TextArchDownCurveShape();
							break;
						}
					case ShapeKind.TextCircleCurve:		
						{
							drShape = new TextCircleCurveShape();
							break;
						}
					case ShapeKind.TextButtonCurve:		
						{
							drShape = new TextButtonCurveShape();
							break;
						}
					case ShapeKind.TextArchUpPour:			
						{
							drShape = new TextArchUpPourShape();
							break;
						}
					case ShapeKind.TextArchDownPour:		
						{
							drShape = new TextArchDownPourShape();
							break;
						}
					case ShapeKind.TextCirclePour:			
						{
							drShape = new TextCirclePourShape();
							break;
						}
					case ShapeKind.TextButtonPour:			
						{
							drShape = new TextBoxGenericShape();
							break;
						}
					case ShapeKind.TextCurveUp:			
						{
							drShape = new TextCurveUpShape();
							break;
						}
					case ShapeKind.TextCurveDown:			
						{
							drShape = new TextCurveDownShape();
							break;
						}
					case ShapeKind.TextCascadeUp:			
						{
							drShape = new TextCascadeUpShape();
							break;
						}
					case ShapeKind.TextCascadeDown:		
						{
							drShape = new TextCascadeDownShape();
							break;
						}
					case ShapeKind.TextWave1:				
						{
							drShape = new TextWave1Shape();
							break;
						}
					case ShapeKind.TextWave2:				
						{
							drShape = new TextWave2Shape();
							break;
						}
					case ShapeKind.TextWave3:				
						{
							drShape = new TextWave3Shape();
							break;
						}
					case ShapeKind.TextWave4:				
						{
							drShape = new TextWave4Shape();
							break;
						}
					case ShapeKind.TextInflate:			
						{
							drShape = new TextInflateShape();
							break;
						}
					case ShapeKind.TextDeflate:			
						{
							drShape = new TextInflateFallbackShape();
							break;
						}
					case ShapeKind.TextInflateBottom:		
						{
							drShape = new TextInflateBottomShape();
							break;
						}
					case ShapeKind.TextDeflateBottom:		
						{
							drShape = new TextDeflateBottomShape();
							break;
						}
					case ShapeKind.TextInflateTop:			
						{
							drShape = new TextInflateTopShape();
							break;
						}
					case ShapeKind.TextDeflateTop:			
						{
							drShape = new TextDeflateTopShape();
							break;
						}
					case ShapeKind.TextDeflateInflate:		
						{
							drShape = new TextDeflateInflateShape();
							break;
						}
					case ShapeKind.TextDeflateInflateDeflate:
						{
							drShape = new TextDeflateInflateDeflateShape();
							break;
						}
					case ShapeKind.TextFadeRight:			
						{
							drShape = new TextFadeRightShape();
							break;
						}
					case ShapeKind.TextFadeLeft:			
						{
							drShape = new TextFadeLeftShape();
							break;
						}
					case ShapeKind.TextFadeUp:				
						{
							drShape = new TextFadeUpShape();
							break;
						}
					case ShapeKind.TextFadeDown:			
						{
							drShape = new TextFadeDownShape();
							break;
						}
					case ShapeKind.TextSlantUp:			
						{
							drShape = new TextSlantUpShape();
							break;
						}
					case ShapeKind.TextSlantDown:			
						{
							drShape = new TextSlantDownShape();
							break;
						}
					case ShapeKind.TextCanUp:				
						{
							drShape = new TextCanUpShape();
							break;
						}
					case ShapeKind.TextCanDown:			
						{
							drShape = new TextCanDownShape();
							break;
						}
					case ShapeKind.FlowChartAlternateProcess:
						{
							drShape = new FlowChartAlternateProcessShape();
							break;
						}
					case ShapeKind.FlowChartOffpageConnector:
						{
							drShape = new FlowChartOffpageConnectorShape();
							break;
						}
					case ShapeKind.Callout90:				
						{
							drShape = new Callout90Shape();
							break;
						}
					case ShapeKind.AccentCallout90:		
						{
							drShape = new AccentCallout90Shape();
							break;
						}
					case ShapeKind.BorderCallout90:		
						{
							drShape = new BorderCallout90Shape();
							break;
						}
					case ShapeKind.AccentBorderCallout90:	
						{
							drShape = new AccentBorderCallout90Shape();
							break;
						}
					case ShapeKind.LeftRightUpArrow:		
						{
							drShape = new LeftRightUpArrowShape();
							break;
						}
					case ShapeKind.Sun:					
						{
							drShape = new SunShape();
							break;
						}
					case ShapeKind.Moon:					
						{
							drShape = new MoonShape();
							break;
						}
					case ShapeKind.BracketPair:			
						{
							drShape = new BracketPairShape();
							break;
						}
					case ShapeKind.BracePair:				
						{
							drShape = new BracePairShape();
							break;
						}
					case ShapeKind.Seal4:					
						{
							drShape = new Seal4Shape();
							break;
						}
					case ShapeKind.DoubleWave:				
						{
							drShape = new DoubleWaveShape();
							break;
						}
					case ShapeKind.ActionButtonBlank:		
						{
							drShape = new ActionButtonBlankShape();
							break;
						}
					case ShapeKind.ActionButtonHome:		
						{
							drShape = new ActionButtonHomeShape();
							break;
						}
					case ShapeKind.ActionButtonHelp:		
						{
							drShape = new ActionButtonHelpShape();
							break;
						}
					case ShapeKind.ActionButtonInformation:
						{
							drShape = new ActionButtonInformationShape();
							break;
						}
					case ShapeKind.ActionButtonForwardNext:
						{
							drShape = new ActionButtonForwardNextShape();
							break;
						}
					case ShapeKind.ActionButtonBackPrevious:
						{
							drShape = new ActionButtonBackPreviousShape();
							break;
						}
					case ShapeKind.ActionButtonEnd:		
						{
							drShape = new ActionButtonEndShape();
							break;
						}
					case ShapeKind.ActionButtonBeginning:	
						{
							drShape = new ActionButtonBeginningShape();
							break;
						}
					case ShapeKind.ActionButtonReturn:		
						{
							drShape = new ActionButtonReturnShape();
							break;
						}
					case ShapeKind.ActionButtonDocument:	
						{
							drShape = new ActionButtonDocumentShape();
							break;
						}
					case ShapeKind.ActionButtonSound:		
						{
							drShape = new ActionButtonSoundShape();
							break;
						}
					case ShapeKind.ActionButtonMovie:		
						{
							drShape = new ActionButtonMovieShape();
							break;
						}
					// HostControl has no drawing class here, so asking for it throws before the
					// current drawing shape is touched.
					case ShapeKind.HostControl:			
						{
							throw new NotSupportedException();
						}
					case ShapeKind.TextBox:				
						{
							drShape = new TextBoxShape();
							break;
						}
				}
				// When there is a previous drawing shape, its shared properties move to the new
				// one. A kind change therefore keeps position, size, line style, hyperlink,
				// visibility, rotation, wrap and hidden state.
				if (drawingShape != null)
				{
					drShape.Rectangle = drawingShape.Rectangle;
					drShape.DashedLineStyle = drawingShape.DashedLineStyle;
					drShape.Hyperlink = drawingShape.Hyperlink;
					drShape.LineColor = drawingShape.LineColor;
					drShape.LineStyle = drawingShape.LineStyle;
					drShape.LineWidth = drawingShape.LineWidth;
					drShape.Visible = drawingShape.Visible;
					drShape.Rotation = drawingShape.Rotation;
					drShape.Wrap = drawingShape.Wrap;
					drShape.IsHidden = drawingShape.IsHidden;

					// Extrusion and shadow are cloned against the new shape rather than shared, so
					// they belong to it from the start.
					if (drawingShape.IsExtrusion)
					{
						drShape.Extrusion = drawingShape.Extrusion.Clone(drShape);
					}
					if (drawingShape.IsShadow)
					{
						drShape.Shadow = drawingShape.Shadow.Clone(drShape);
					}
					// Fill settings and text content move over only when both the old and new
					// kinds are filled shapes. Changing to a kind that is not a FilledShape does
					// not carry the content over.
					if (drShape is FilledShape && drawingShape is FilledShape)
					{
						// The fill is cloned only when the old shape was actually filled;
						// otherwise the new shape keeps the fill it was constructed with.
						if (((FilledShape)drawingShape).IsFilled)
						{
							((FilledShape)drShape).Fill = ((FilledShape)drawingShape).Fill.Clone(drShape);
						}

						((FilledShape)drShape).IsFitShapeToText = ((FilledShape)drawingShape).IsFitShapeToText;
						((FilledShape)drShape).IsFitTextToShape = ((FilledShape)drawingShape).IsFitTextToShape;
						((FilledShape)drShape).IsWrapText = ((FilledShape)drawingShape).IsWrapText;
						((FilledShape)drShape).Content = ((FilledShape)drawingShape).Content;
					}
					// Free-form path data carries over only between two NoneShapes.
					if (drShape is NoneShape && drawingShape is NoneShape)
					{
						((NoneShape)drShape).SegmentInfo = ((NoneShape)drawingShape).SegmentInfo;
						((NoneShape)drShape).Verticies = ((NoneShape)drawingShape).Verticies;
					}
				}
				// The new shape is owned by this object and replaces the old one last, so the
				// copies above can still read from the old shape.
				drShape.Owner = this;
				drawingShape = drShape;
			}
		}

		/// <summary>
		/// The drawing shape currently owned. It is replaced whenever ShapeType changes, so a
		/// reference taken before such a change points at the old shape.
		/// </summary>
		public DrawingShape DrawingShape
		{
			get { return drawingShape; }
		}

		/// <summary>
		/// The canvas this shape belongs to when it sits in an RtfShapeCollection owned by a
		/// canvas, and null in any other placement. Params looks its canvas up with FindAncestor
		/// instead.
		/// </summary>
		public RtfDrawingCanvas Canvas
		{
			get
			{
				if (!(Owner is RtfShapeCollection))
					return null;
				return ((RtfShapeCollection)Owner).Owner as RtfDrawingCanvas;
			}
		}

		/// <summary>
		/// Shape id kept by the drawing shape, separate from the shplid number.
		/// </summary>
		internal int ShapeId
		{
			get { return drawingShape.Id; }
			set { drawingShape.Id = value; }
		}

		/// <summary>
		/// Text content of a filled shape, or null for any other kind. Each read sets the content's
		/// owner to this object, so content carried over by a kind change is re-parented on first
		/// use.
		/// </summary>
		internal IRtfContent Content
		{
			get
			{
				if (drawingShape is FilledShape)
				{
					RtfInnerContent content = ((FilledShape)drawingShape).Content;
					content.Owner = this;
					return content;
				}
				return null;
			}
		}

		/// <summary>
		/// Position and size properties expose the drawing shape's integer rectangle divided by 20,
		/// and the setters multiply by 20 and round. For example, Left = 12.34 stores 247 and reads
		/// back as 12.35.
		/// </summary>
		internal float Left
		{
			get { return drawingShape.Left / 20f; }
			set { drawingShape.Rectangle = new Rectangle((int)Math.Round(value * 20f), drawingShape.Top, drawingShape.Width, drawingShape.Height); }
		}

		internal float Top
		{
			get { return drawingShape.Top / 20f; }
			set { drawingShape.Rectangle = new Rectangle(drawingShape.Left, (int)Math.Round(value * 20f), drawingShape.Width, drawingShape.Height); }
		}

		/// <summary>
		/// Right and Bottom setters keep the opposite edge fixed and change the size. For example,
		/// with left stored as 200, Right = 30 stores a width of 600 - 200 = 400.
		/// </summary>
		internal float Right
		{
			get { return drawingShape.Right / 20f; }
			set { drawingShape.Rectangle = new Rectangle(drawingShape.Left, drawingShape.Top, (int)Math.Round(value * 20f) - drawingShape.Left, drawingShape.Height); }
		}

		internal float Bottom
		{
			get { return drawingShape.Bottom / 20f; }
			set { drawingShape.Rectangle = new Rectangle(drawingShape.Left, drawingShape.Top, drawingShape.Width, (int)Math.Round(value * 20f) - drawingShape.Top); }
		}

		/// <summary>
		/// Width and Height setters keep the left and top edges fixed.
		/// </summary>
		internal float Width
		{
			get { return drawingShape.Width / 20f; }
			set { drawingShape.Rectangle = new Rectangle(drawingShape.Left, drawingShape.Top, (int)Math.Round(value * 20f), drawingShape.Height); }
		}

		internal float Height
		{
			get { return drawingShape.Height / 20f; }
			set { drawingShape.Rectangle = new Rectangle(drawingShape.Left, drawingShape.Top, drawingShape.Width, (int)Math.Round(value * 20f)); }
		}

		/// <summary>
		/// Sets the whole rectangle in one call. Each of the four values is scaled and rounded on
		/// its own, so the width is not derived from rounded edges.
		/// </summary>
		internal RectangleF Bounds
		{
			get { return new RectangleF(drawingShape.Left / 20f, drawingShape.Top / 20f, drawingShape.Width / 20f, drawingShape.Height / 20f); }
			set
			{
				drawingShape.Rectangle = new Rectangle(
					(int)Math.Round(value.Left * 20f),
					(int)Math.Round(value.Top * 20f),
					(int)Math.Round(value.Width * 20f),
					(int)Math.Round(value.Height * 20f));
			}
		}

		/// <summary>
		/// The flip flags live only here and are written as fRelFlipH and fRelFlipV.
		/// </summary>
		public bool IsFlipHorizontal
		{
			get { return fFlipH; }
			set { fFlipH = value; }
		}

		public bool IsFlipVertical
		{
			get { return fFlipV; }
			set { fFlipV = value; }
		}

		internal int ShapePath
		{
			get { return shapePath; }
			set { shapePath = value; }
		}

		/// <summary>
		/// Built lazily: the first read for a PictureShape with an image wraps that image once.
		/// Later reads return the cached object even if the image changes.
		/// </summary>
		internal RtfPicture Picture
		{
			get
			{
				if (shpPib == null && drawingShape is PictureShape && ((PictureShape)drawingShape).Image != null)
					shpPib = new RtfPicture(this, ((PictureShape)drawingShape).Image);
				return shpPib;
			}
			set { shpPib = value; }
		}

		internal float Rotation
		{
			get { return drawingShape.Rotation; }
			set { drawingShape.Rotation = value; }
		}

		internal bool FillOk
		{
			get { return fFillOK; }
			set { fFillOK = value; }
		}

		/// <summary>
		/// True when either this flag or the filled drawing shape says so. Setting false clears
		/// only this flag, so a filled drawing shape still reads as filled.
		/// </summary>
		internal bool IsFilled
		{
			get { return fFilled || drawingShape is FilledShape && ((FilledShape)drawingShape).IsFilled; }
			set { fFilled = value; }
		}

		internal bool ArrowheadsOk
		{
			get { return fArrowheadsOK; }
			set { fArrowheadsOK = value; }
		}

		internal bool LayoutInCell
		{
			get { return fLayoutInCell; }
			set { fLayoutInCell = value; }
		}

		internal Color LineColor
		{
			get { return drawingShape.LineColor; }
			set { drawingShape.LineColor = value; }
		}

		/// <summary>
		/// Converts between this value and the drawing shape's line width using integer arithmetic
		/// in both directions. Setting 12700 stores 18 and reads back as 12700, while setting 9525
		/// stores 13 (13.5 truncated) and reads back as 9172.
		/// </summary>
		internal int LineWidth
		{
			get { return 12700 * drawingShape.LineWidth / 18; }
			set { drawingShape.LineWidth = 18 * value / 12700; }
		}

		internal int DashStyle
		{
			get { return (int)drawingShape.DashedLineStyle; }
			set { drawingShape.DashedLineStyle = (ShapeDashedLineStyle)value; }
		}

		internal bool LineEndArrowhead
		{
			get { return fLineEndArrowhead; }
			set { fLineEndArrowhead = value; }
		}

		/// <summary>
		/// Fill colour of a filled drawing shape; otherwise it reads as fully transparent white.
		/// The setter writes to the fill even when the shape is not currently filled, and does
		/// nothing for kinds that are not FilledShape.
		/// </summary>
		internal Color FillColor
		{
			get
			{
				if (drawingShape is FilledShape && ((FilledShape)drawingShape).IsFilled)
					return ((FilledShape)drawingShape).Fill.Color;
				return Color.FromArgb(0, 255, 255, 255);
			}
			set
			{
				if (drawingShape is FilledShape)
					((FilledShape)drawingShape).Fill.Color = value;
			}
		}

		/// <summary>
		/// Opacity of a filled drawing shape, or 65536 when there is no fill. Params treats 65536
		/// as the value it need not write.
		/// </summary>
		internal int FillOpacity
		{
			get
			{
				if (drawingShape is FilledShape && ((FilledShape)drawingShape).IsFilled)
					return ((FilledShape)drawingShape).Fill.Opacity;
				return 65536;
			}
			set
			{
				if (drawingShape is FilledShape)
					((FilledShape)drawingShape).Fill.Opacity = value;
			}
		}

		internal bool RecolorFillAsPicture
		{
			get { return fRecolorFillAsPicture; }
			set { fRecolorFillAsPicture = value; }
		}

		internal bool UseShapeAnchor
		{
			get { return fUseShapeAnchor; }
			set { fUseShapeAnchor = value; }
		}

		/// <summary>
		/// True when the flag is set or the drawing shape has a positive line width, so a drawn
		/// outline counts as a line even with the flag cleared.
		/// </summary>
		internal bool Line
		{
			get { return fLine || drawingShape != null && drawingShape.LineWidth > 0; }
			set { fLine = value; }
		}

		internal bool LineOk
		{
			get { return fLineOK; }
			set { fLineOK = value; }
		}

		internal bool LockText
		{
			get { return fLockText; }
			set { fLockText = value; }
		}

		internal bool ShadowOk
		{
			get { return fShadowOK; }
			set { fShadowOK = value; }
		}

		internal bool ThreeDOk
		{
			get { return f3DOK; }
			set { f3DOK = value; }
		}

		internal bool NoFillHitTest
		{
			get { return fNoFillHitTest; }
			set { fNoFillHitTest = value; }
		}

		internal bool PreferRelativeResize
		{
			get { return fPreferRelativeResize; }
			set { fPreferRelativeResize = value; }
		}

		internal int TextId
		{
			get { return lTxid; }
			set { lTxid = value; }
		}

		/// <summary>
		/// Text flow of a text box; other kinds read as left-to-right and ignore writes.
		/// </summary>
		internal RtfTextFlow TextFlow
		{
			get
			{
				if (!(drawingShape is TextBoxShape))
					return RtfTextFlow.LeftToRight;
				return ((TextBoxShape)drawingShape).TextFlow;
			}
			set
			{
				// Compares through the getter first, so the text box is written only when the
				// value changes.
				if (drawingShape is TextBoxShape && TextFlow != value)
					((TextBoxShape)drawingShape).TextFlow = value;
			}
		}

		/// <summary>
		/// Text margins are read from a text box. Other kinds read fixed defaults (4500 for left
		/// and right, 2340 for top and bottom) and ignore writes, and Params compares against the
		/// same defaults to decide what to write.
		/// </summary>
		internal int TextMarginLeft
		{
			get
			{
				if (!(drawingShape is TextBoxShape))
					return 4500;
				return ((TextBoxShape)drawingShape).TextMarginLeft;
			}
			set
			{
				if (drawingShape is TextBoxShape && TextMarginLeft != value)
					((TextBoxShape)drawingShape).TextMarginLeft = value;
			}
		}

		internal int TextMarginTop
		{
			get
			{
				if (!(drawingShape is TextBoxShape))
					return 2340;
				return ((TextBoxShape)drawingShape).TextMarginTop;
			}
			set
			{
				if (drawingShape is TextBoxShape && TextMarginTop != value)
					((TextBoxShape)drawingShape).TextMarginTop = value;
			}
		}

		internal int TextMarginRight
		{
			get
			{
				if (!(drawingShape is TextBoxShape))
					return 4500;
				return ((TextBoxShape)drawingShape).TextMarginRight;
			}
			set
			{
				if (drawingShape is TextBoxShape && TextMarginRight != value)
					((TextBoxShape)drawingShape).TextMarginRight = value;
			}
		}

		internal int TextMarginBottom
		{
			get
			{
				if (!(drawingShape is TextBoxShape))
					return 2340;
				return ((TextBoxShape)drawingShape).TextMarginBottom;
			}
			set
			{
				if (drawingShape is TextBoxShape && TextMarginBottom != value)
					((TextBoxShape)drawingShape).TextMarginBottom = value;
			}
		}

		/// <summary>
		/// Wrap flag of a filled shape; it reads false for every other kind, and writes to those
		/// kinds are dropped.
		/// </summary>
		internal bool WrapText
		{
			get
			{
				if (!(drawingShape is FilledShape))
					return false;
				return ((FilledShape)drawingShape).IsWrapText;
			}
			set
			{
				if (drawingShape is FilledShape && WrapText != value)
					((FilledShape)drawingShape).IsWrapText = value;
			}
		}

		internal bool IsHidden
		{
			get { return drawingShape.IsHidden; }
			set { drawingShape.IsHidden = value; }
		}

		internal bool FitShapeToText
		{
			get { return fFitShapeToText; }
			set { fFitShapeToText = value; }
		}

		internal float GeoRight
		{
			get { return geoRight; }
			set { geoRight = value; }
		}

		internal float GeoBottom
		{
			get { return geoBottom; }
			set { geoBottom = value; }
		}

		internal float AdjustValue
		{
			get { return adjustValue; }
			set { adjustValue = value; }
		}

		/// <summary>
		/// The NoneShape's own vertices win when present; otherwise the field is used. Setting
		/// writes both, so the field keeps the value if the kind later changes.
		/// </summary>
		internal int[,] Vertices
		{
			get
			{
				if (drawingShape is NoneShape && ((NoneShape)drawingShape).Verticies != null)
					return ((NoneShape)drawingShape).Verticies;
				return verticies;
			}
			set
			{
				if (drawingShape is NoneShape)
					((NoneShape)drawingShape).Verticies = value;
				verticies = value;
			}
		}

		/// <summary>
		/// Reads like Vertices, but the setter pushes into a NoneShape only when it already has
		/// segment info. In every other case only the field takes the value, and the getter falls
		/// back to it.
		/// </summary>
		internal int[] SegmentInfo
		{
			get
			{
				if (drawingShape is NoneShape && ((NoneShape)drawingShape).SegmentInfo != null)
					return ((NoneShape)drawingShape).SegmentInfo;
				return segmentInfo;
			}
			set
			{
				if (drawingShape is NoneShape && ((NoneShape)drawingShape).SegmentInfo != null)
					((NoneShape)drawingShape).SegmentInfo = value;
				segmentInfo = value;
			}
		}

		/// <summary>
		/// Resolves the link from this object first, then from the drawing shape, and returns an
		/// empty string when neither has one. A leading '#' is removed, so "#Intro" reads as
		/// "Intro".
		/// </summary>
		internal string Hyperlink
		{
			get
			{
				string link = string.Empty;
				if (!string.IsNullOrEmpty(hyperlink))
					link = hyperlink;
				else if (drawingShape != null && !string.IsNullOrEmpty(drawingShape.Hyperlink))
					link = drawingShape.Hyperlink;
				// Runs on the resolved string; with no link the string is empty and passes through
				// unchanged.
				if (link.StartsWith("#"))
					return link.Substring(1);
				return link;
			}
			set { hyperlink = value; }
		}

		/// <summary>
		/// Wrap and z-order forward to the drawing shape, and fall back to their defaults when
		/// there is none.
		/// </summary>
		internal ShapeWrapType WrapType
		{
			get
			{
				if (drawingShape == null)
					return ShapeWrapType.Default;
				return drawingShape.Wrap;
			}
			set
			{
				if (drawingShape != null)
					drawingShape.Wrap = value;
			}
		}

		internal ZIndexType ZIndex
		{
			get
			{
				if (drawingShape == null)
					return ZIndexType.Default;
				return drawingShape.ZIndex;
			}
			set
			{
				if (drawingShape != null)
					drawingShape.ZIndex = value;
			}
		}

		/// <summary>
		/// Image of a filled shape's fill, or null when the shape is not filled. Setting an image
		/// switches the fill type to Picture, and setting null switches it back to Solid.
		/// </summary>
		internal Image FillImage
		{
			get
			{
				if (!(drawingShape is FilledShape) || !((FilledShape)drawingShape).IsFilled)
					return null;
				return ((FilledShape)drawingShape).Fill.Image;
			}
			set
			{
				if (drawingShape is FilledShape)
				{
					((FilledShape)drawingShape).Fill.FillType = value != null ? FillType.Picture : FillType.Solid;
					((FilledShape)drawingShape).Fill.Image = value;
				}
			}
		}

		/// <summary>
		/// Compares this shape's bounds with a rectangle in the same float units, edge by edge.
		/// </summary>
		internal bool MatchesRectangle(RectangleF rect)
		{
			return MatchesEdges(rect.Left, rect.Top, rect.Right, rect.Bottom);
		}

		/// <summary>
		/// Each edge must lie strictly within 1 unit of the given value. For example, a bounds left
		/// of 10 matches 10.6 but not 11.
		/// </summary>
		internal bool MatchesEdges(float left, float top, float right, float bottom)
		{
			RectangleF bounds = Bounds;
			if (Math.Abs(bounds.Left - left) < 1f && Math.Abs(bounds.Top - top) < 1f &&
				Math.Abs(bounds.Right - right) < 1f && Math.Abs(bounds.Bottom - bottom) < 1f)
				return true;
			return false;
		}

		/// <summary>
		/// Reads the rest of a shape group token by token, collecting sp properties into a local
		/// parameter collection and filling the text content. The collected parameters are applied
		/// when the enclosing group closes.
		/// </summary>
		internal override void ReadRtf(RtfReader reader)
		{
			// Nesting depth on entry; the loop ends at the first closing group that leaves the
			// reader at a shallower level.
			int level = reader.Level;
			RtfInnerContent content;
			// Properties are gathered here and applied in one step through the Params setter, so
			// every property of the group is known before any of them is applied.
			RtfParamCollection parameters = new RtfParamCollection(this);
			while (reader.NextToken(false, false))
			{
				switch (reader.TokenType)
				{
					// Loose text inside the shape group is ignored.
					case RtfTokenType.Text:
						continue;
					case RtfTokenType.Keyword:
						switch (reader.Keyword)
						{
							// shpinst only opens the instance part, and the tokens after it are
							// read by this same loop.
							case "shpinst":
								continue;
							// Each sp entry adds one property to the collection.
							case "sp":
								parameters.ReadRtf(reader);
								continue;
							// Shape text replaces any content already present. Kinds without
							// content still consume the keyword but leave the following tokens to
							// this loop.
							case "shptxt":
								// Moves the reader one token past shptxt before content reading
								// starts, and passes the result of that move to
								// ElbeLioDocument.Assert.
								ElbeLioDocument.Assert(reader.NextToken(false, false));
								content = Content as RtfInnerContent;
								if (content == null)
									continue;
								content.Clear();
								// When ReadContent returns true, the reader is left for this loop;
								// otherwise the rest of the group is skipped.
								if (RtfContent.ReadContent(reader, content))
									continue;
								IDocumentHost.Skip(reader);
								continue;
							// A paragraph found directly in the shape group is read and appended
							// unless it is empty. Kinds without content ignore the keyword.
							case "pard":
								content = Content as RtfInnerContent;
								if (content == null)
									continue;
								RtfParagraph paragraph = new RtfParagraph(this);
								paragraph.ReadRtf(reader);
								if (paragraph.IsEmpty)
									continue;
								content.Add(paragraph);
								continue;
							default:
								IDocumentHost.Skip(reader);
								continue;
						}
					case RtfTokenType.NumberedKeyword:
						{
							NumberedKeywordToken token = (NumberedKeywordToken)reader.Token;
							// shplid is the only numbered keyword kept, and it overrides the
							// number taken in InitShape.
							if (reader.Keyword == "shplid")
							{
								shplid = token.Value;
								continue;
							}
							IDocumentHost.Skip(reader);
							continue;
						}
					case RtfTokenType.Group:
						{
							GroupToken group = (GroupToken)reader.Token;
							// Opening groups are passed over, and so are closings that stay at or
							// deeper than the entry depth. Example: entered at level 3, a closing
							// that leaves the reader at 3 or deeper continues the loop, while one
							// that leaves it at 2 ends the read.
							if (level <= reader.Level || !group.IsClosing)
								continue;
							// Applies every collected property through the Params setter. This
							// happens only on the closing path, so a read that runs out of tokens
							// returns without applying them.
							Params = parameters;
							return;
						}
					case RtfTokenType.LineBreak:
						continue;
					case RtfTokenType.StarGroup:
						continue;
				}
				// Reached only by token types that no case handles, since every case above either
				// continues or returns.
				IDocumentHost.Skip(reader);
			}
		}

		/// <summary>
		/// Writes the shape as a shp group containing a starred instance group. That group holds
		/// shplid, every property from the Params getter and, for filled shapes with content, a
		/// shptxt group.
		/// </summary>
		internal override void WriteRtf(RtfWriter writer)
		{
			writer.BeginGroup();
			writer.WriteKeyword("shp");
			// Starred group for the instance data; the first of the two EndGroup calls at the end
			// closes it.
			writer.BeginStarGroup();
			writer.WriteKeyword("shplid", shplid);
			// Params builds a fresh collection from current state on each call.
			Params.WriteRtf(writer);
			if (drawingShape is FilledShape)
			{
				RtfInnerContent content = Content as RtfInnerContent;
				// Empty content writes no shptxt group at all.
				if (content != null && content.Count > 0)
				{
					writer.BeginGroup();
					writer.WriteKeyword("shptxt");
					writer.ResetFormatting();
					content.WriteRtf(writer);
					writer.EndGroup();
				}
			}
			// Closes the starred group, then the shp group.
			writer.EndGroup();
			writer.EndGroup();
		}

		/// <summary>
		/// Reads nothing from XML and leaves the reader untouched; WriteXml and ReadText below
		/// likewise do nothing.
		/// </summary>
		internal override void ReadXml(System.Xml.XmlReader reader)
		{
		}

		internal override void WriteXml(System.Xml.XmlWriter writer)
		{
		}

		internal override void ReadText(TextReader reader)
		{
		}

		/// <summary>
		/// Only a filled shape's text content produces plain text; other kinds write nothing.
		/// </summary>
		internal override void WriteText(TextWriter writer)
		{
			FilledShape filledShape = drawingShape as FilledShape;
			if (filledShape != null)
				filledShape.Content.WriteText(writer);
		}

		/// <summary>
		/// Returns the shape to a NoneShape with its starting flags and a new shplid, after
		/// base.Reset runs.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			// The ShapeType setter copies the properties shared between drawing shapes, so they
			// carry over in this swap.
			ShapeType = ShapeKind.None;
			// Takes a fresh shplid from the shared counter and restores the flags that InitShape
			// sets.
			InitShape();
		}

		/// <summary>
		/// Collects the colours used by a filled shape's text; other kinds contribute nothing here.
		/// Picture colours are collected when Params is built.
		/// </summary>
		internal override void CollectColors(ElbeLioDocument document)
		{
			if (drawingShape is FilledShape)
				((FilledShape)drawingShape).Content.CollectColors(document);
		}

		/// <summary>
		/// The getter maps current state to RTF property names, writing most values only when they
		/// differ from their defaults. The setter applies a parsed collection back, touching only
		/// the properties present in it.
		/// </summary>
		internal virtual RtfParamCollection Params
		{
			get
			{
				RtfParamCollection parameters = new RtfParamCollection(this);
				// Coordinates are written only when the shape has a drawing canvas ancestor, and
				// they are written as offsets from that canvas's position.
				RtfDrawingCanvas canvas = FindAncestor(typeof(RtfDrawingCanvas)) as RtfDrawingCanvas;
				if (canvas != null)
				{
					float canvasLeft = canvas.Left;
					float canvasTop = canvas.Top;
					// A line writes its start and end points instead of its bounds, converted with
					// the same factor of 20, so its two ends rather than its box are recorded.
					if (ShapeType == ShapeKind.Line)
					{
						Point start = DrawingShape.StartPoint;
						Point end = DrawingShape.EndPoint;
						parameters["relLeft"] = canvasLeft + start.X / 20d;
						parameters["relTop"] = canvasTop + start.Y / 20d;
						parameters["relRight"] = canvasLeft + end.X / 20d;
						parameters["relBottom"] = canvasTop + end.Y / 20d;
					}
					else
					{
						// Other kinds add the canvas position to their edges; for example, a
						// canvas left of 72 and a shape left of 10 give relLeft 82.
						parameters["relLeft"] = canvasLeft + Left;
						parameters["relTop"] = canvasTop + Top;
						parameters["relRight"] = canvasLeft + Right;
						parameters["relBottom"] = canvasTop + Bottom;
					}
				}
				parameters["fRelFlipH"] = IsFlipHorizontal;
				parameters["fRelFlipV"] = IsFlipVertical;
				parameters["shapeType"] = ShapeType;
				// geoRight, geoBottom, shapePath and rotation are each written only when positive.
				if (GeoRight > 0f)
					parameters["geoRight"] = GeoRight;
				if (GeoBottom > 0f)
					parameters["geoBottom"] = GeoBottom;
				if (ShapePath > 0)
					parameters["shapePath"] = ShapePath;
				if (Rotation > 0f)
					parameters["rotation"] = Rotation;
				// The text block is written for text boxes and for shapes whose text id was raised
				// above the 65535 default.
				if (TextId > 65535 || ShapeType == ShapeKind.TextBox)
				{
					if (TextId > 65535)
						parameters["lTxid"] = TextId;
					if ((int)TextFlow != 0)
						parameters["txflTextFlow"] = (int)TextFlow;
					if (LockText)
						parameters["fLockText"] = LockText;
					// Margins are multiplied by 20 and written only when they differ from the
					// defaults the margin getters use; the setter divides by 20 when reading.
					if (TextMarginLeft != 4500)
						parameters["dxTextLeft"] = 20 * TextMarginLeft;
					if (TextMarginTop != 2340)
						parameters["dyTextTop"] = 20 * TextMarginTop;
					if (TextMarginRight != 4500)
						parameters["dxTextRight"] = 20 * TextMarginRight;
					if (TextMarginBottom != 2340)
						parameters["dyTextBottom"] = 20 * TextMarginBottom;
					// When text does not wrap, a wrap value is written: Tight when the shape fits
					// to its text, otherwise the current wrap type.
					if (!WrapText)
						parameters["WrapText"] = (int)(FitShapeToText ? ShapeWrapType.Tight : WrapType);
					if (WrapText || FitShapeToText)
						parameters["fFitShapeToText"] = FitShapeToText;
				}
				// adjustValue is written only for rounded rectangles, and only when it differs
				// from 200.
				if (ShapeType == ShapeKind.RoundRectangle && AdjustValue != 200f)
					parameters["adjustValue"] = AdjustValue;
				if (ShapeType == ShapeKind.Picture)
					parameters["cxk"] = 0;
				// Reading Picture may create and cache it from a PictureShape image. Its colours
				// are collected into the document before it is stored.
				if (Picture != null)
				{
					Picture.CollectColors(Document);
					parameters["pib"] = Picture;
					parameters["pibFlags"] = 2;
				}
				// A new RtfPicture is built from the fill image on each call.
				if (FillImage != null)
				{
					RtfPicture fillPicture = new RtfPicture(FillImage);
					fillPicture.CollectColors(Document);
					parameters["fillBlip"] = fillPicture;
				}
				if (Vertices != null)
					parameters["pVerticies"] = Vertices;
				if (SegmentInfo != null)
					parameters["pSegmentInfo"] = SegmentInfo;
				if (ShadowOk)
					parameters["fShadowOK"] = ShadowOk;
				if (ThreeDOk)
					parameters["f3DOK"] = ThreeDOk;
				if (LineOk)
					parameters["fLineOK"] = LineOk;
				// fillColor follows IsFilled, which is true when either the flag or the drawing
				// shape's fill says so.
				if (IsFilled)
					parameters["fillColor"] = FillColor;
				if (FillOpacity != 65536)
					parameters["fillOpacity"] = FillOpacity;
				// fRecolorFillAsPicture is written with a non-default opacity, and is also written
				// for every text box.
				if (FillOpacity != 65536 || ShapeType == ShapeKind.TextBox)
					parameters["fRecolorFillAsPicture"] = RecolorFillAsPicture;
				// fUseShapeAnchor is written when the flag is set, or for a text box that wraps
				// text.
				if (UseShapeAnchor || ShapeType == ShapeKind.TextBox && WrapText)
					parameters["fUseShapeAnchor"] = UseShapeAnchor;
				if (FillOk)
					parameters["fFillOK"] = FillOk;
				// fFilled is written on every call, whether true or false.
				parameters["fFilled"] = IsFilled;
				if (IsFilled && drawingShape is FilledShape && ((FilledShape)drawingShape).Fill != null)
				{
					// The fill type is written as the text of its numeric value, after narrowing
					// to a byte.
					int fillType = (byte)((FilledShape)drawingShape).Fill.FillType;
					parameters["fillType"] = fillType.ToString();
				}
				// Line details are written only when a line exists and its colour is not
				// transparent, and fLine below carries this combined result.
				bool hasLine = Line && !RtfColor.IsTransparent(LineColor);
				if (hasLine)
				{
					// Defaults are left out: a black colour, a width of 9525 in this property's
					// scale, and dash style 0.
					if (!RtfColor.IsBlack(LineColor))
						parameters["lineColor"] = LineColor;
					if (LineEndArrowhead)
						parameters["lineEndArrowhead"] = LineEndArrowhead;
					if (!ArrowheadsOk)
						parameters["fArrowheadsOK"] = ArrowheadsOk;
					if (LineWidth != 9525)
						parameters["lineWidth"] = LineWidth;
					if (DashStyle != 0)
						parameters["lineDashing"] = DashStyle;
				}
				if (NoFillHitTest)
					parameters["fNoFillHitTest"] = NoFillHitTest;
				// fLine is written on every call.
				parameters["fLine"] = hasLine;
				if (!PreferRelativeResize)
					parameters["fPreferRelativeResize"] = PreferRelativeResize;
				// A hyperlink is stored as a small RTF fragment built in memory. The link is
				// written twice: once under hlfr, and once under hlsrc for URLs or hlloc
				// otherwise.
				if (Hyperlink.Length > 0)
				{
					using (MemoryStream stream = new MemoryStream())
					using (RtfWriter writer = new RtfWriter(Document, stream))
					{
						string link = Hyperlink;
						bool isUrl = RtfHyperlink.IsUrl(link);
						// A URL without a trailing slash gets one appended; for example, a URL
						// ending "/docs" is written ending "/docs/". Links that are not URLs are
						// written as they are.
						if (isUrl && link[link.Length - 1] != '/')
							link += "/";
						writer.BeginStarGroup();
						writer.WriteKeyword("hl");
						writer.BeginGroup();
						writer.WriteKeyword("hlfr");
						writer.WriteText(link, true, false);
						writer.EndGroup();
						writer.BeginGroup();
						writer.WriteKeyword(isUrl ? "hlsrc" : "hlloc");
						writer.WriteText(link, true, false);
						writer.EndGroup();
						writer.EndGroup();
						// Stored as the raw bytes of the fragment, with fIsButton set alongside.
						parameters["pihlShape"] = stream.ToArray();
						parameters["fIsButton"] = 1;
					}
				}
				// Z-order is written as dhgt, widened to long, only when it is not zero.
				if ((int)ZIndex != 0)
					parameters["dhgt"] = (long)(int)ZIndex;
				if (IsHidden)
					parameters["fHidden"] = IsHidden;
				// fLayoutInCell is written on every call.
				parameters["fLayoutInCell"] = LayoutInCell;
				return parameters;
			}
			set
			{
				// A null or empty collection changes nothing.
				if (value == null || value.IsEmpty)
					return;
				// Position entries are applied only inside a drawing canvas; outside one, the rel
				// entries are ignored.
				RtfDrawingCanvas canvas = FindAncestor(typeof(RtfDrawingCanvas)) as RtfDrawingCanvas;
				if (canvas != null)
				{
					float canvasLeft = canvas.Left;
					float canvasTop = canvas.Top;
					float left = Left;
					float top = Top;
					float right = Right;
					float bottom = Bottom;
					// Each present rel entry is converted to an integer, divided by 20 and made
					// relative to the canvas, and missing edges keep their current values. For
					// example, relLeft 1640 with a canvas left of 72 gives a left of 10.
					if (value.Contains("relLeft"))
						left = Convert.ToInt32(value["relLeft"]) / 20f - canvasLeft;
					if (value.Contains("relTop"))
						top = Convert.ToInt32(value["relTop"]) / 20f - canvasTop;
					if (value.Contains("relRight"))
						right = Convert.ToInt32(value["relRight"]) / 20f - canvasLeft;
					if (value.Contains("relBottom"))
						bottom = Convert.ToInt32(value["relBottom"]) / 20f - canvasTop;
					// The edges become a rectangle of width right - left and height bottom - top.
					// It is applied through Bounds, which rounds each value to the drawing shape's
					// integers.
					Bounds = new RectangleF(left, top, right - left, bottom - top);
				}
				if (value.Contains("fRelFlipH"))
					IsFlipHorizontal = (bool)value["fRelFlipH"];
				if (value.Contains("fRelFlipV"))
					IsFlipVertical = (bool)value["fRelFlipV"];
				// The kind is applied after the bounds, whose rectangle the ShapeType setter
				// copies into the new drawing shape. It is applied before the fill, text and line
				// properties, so those land on the new drawing shape.
				if (value.Contains("shapeType"))
					ShapeType = (ShapeKind)value["shapeType"];
				if (value.Contains("geoRight"))
					GeoRight = Convert.ToInt32(value["geoRight"]) / 20f;
				if (value.Contains("geoBottom"))
					GeoBottom = Convert.ToInt32(value["geoBottom"]) / 20f;
				if (value.Contains("shapePath"))
					ShapePath = Convert.ToInt32(value["shapePath"]);
				// Rotation, geoRight and geoBottom are each read as an integer divided by 20.
				if (value.Contains("rotation"))
					Rotation = Convert.ToInt32(value["rotation"]) / 20f;
				// Uses the kind just applied, so a shapeType of TextBox in the same collection
				// opens this block.
				if (value.Contains("lTxid") || ShapeType == ShapeKind.TextBox)
				{
					if (value.Contains("lTxid"))
						TextId = (int)value["lTxid"];
					if (value.Contains("txflTextFlow"))
						TextFlow = (RtfTextFlow)value["txflTextFlow"];
					if (value.Contains("fLockText"))
						LockText = (bool)value["fLockText"];
					if (value.Contains("dxTextLeft"))
						TextMarginLeft = Convert.ToInt32(value["dxTextLeft"]) / 20;
					if (value.Contains("dyTextTop"))
						TextMarginTop = Convert.ToInt32(value["dyTextTop"]) / 20;
					if (value.Contains("dxTextRight"))
						TextMarginRight = Convert.ToInt32(value["dxTextRight"]) / 20;
					if (value.Contains("dyTextBottom"))
						TextMarginBottom = Convert.ToInt32(value["dyTextBottom"]) / 20;
					// Only a WrapText value of 2 changes anything here, and it turns wrapping off;
					// other values are ignored.
					if (value.Contains("WrapText") && (int)value["WrapText"] == 2)
						WrapText = false;
					if (value.Contains("fFitShapeToText"))
						FitShapeToText = (bool)value["fFitShapeToText"];
				}
				// The entry is unboxed straight to float before dividing, so it must hold a float.
				if (value.Contains("adjustValue"))
					AdjustValue = (float)value["adjustValue"] / 20f;
				// An entry that is not an RtfPicture leaves the current picture as it is.
				if (value.Contains("pib"))
				{
					RtfPicture picture = value["pib"] as RtfPicture;
					if (picture != null)
						Picture = picture;
				}
				// The path arrays pass through their properties, so they reach a NoneShape when
				// the kind is one.
				if (value.Contains("pVerticies"))
					Vertices = (int[,])value["pVerticies"];
				if (value.Contains("pSegmentInfo"))
					SegmentInfo = (int[])value["pSegmentInfo"];
				if (value.Contains("fShadowOK"))
					ShadowOk = (bool)value["fShadowOK"];
				if (value.Contains("f3DOK"))
					ThreeDOk = (bool)value["f3DOK"];
				if (value.Contains("fLineOK"))
					LineOk = (bool)value["fLineOK"];
				if (value.Contains("fillColor"))
					FillColor = (Color)value["fillColor"];
				if (value.Contains("fillOpacity"))
					FillOpacity = (int)value["fillOpacity"];
				if (value.Contains("fRecolorFillAsPicture"))
					RecolorFillAsPicture = (bool)value["fRecolorFillAsPicture"];
				if (value.Contains("fUseShapeAnchor"))
					UseShapeAnchor = (bool)value["fUseShapeAnchor"];
				if (value.Contains("fFillOK"))
					FillOk = (bool)value["fFillOK"];
				// Setting fFilled sets only this object's flag; the drawing shape's fill state is
				// unchanged.
				if (value.Contains("fFilled"))
					IsFilled = (bool)value["fFilled"];
				if (value.Contains("lineColor"))
					LineColor = (Color)value["lineColor"];
				// lineEndArrowhead arrives as an integer, and any nonzero value counts as true.
				if (value.Contains("lineEndArrowhead"))
					LineEndArrowhead = (int)value["lineEndArrowhead"] != 0;
				if (value.Contains("fArrowheadsOK"))
					ArrowheadsOk = (bool)value["fArrowheadsOK"];
				// lineWidth passes through the LineWidth setter, which rescales it into the
				// drawing shape's width.
				if (value.Contains("lineWidth"))
					LineWidth = (int)value["lineWidth"];
				if (value.Contains("fNoFillHitTest"))
					NoFillHitTest = (bool)value["fNoFillHitTest"];
				if (value.Contains("fLine"))
					Line = (bool)value["fLine"];
				if (value.Contains("fPreferRelativeResize"))
					PreferRelativeResize = (bool)value["fPreferRelativeResize"];
				// Parses the stored hyperlink fragment with an RtfReader over its UTF-8 bytes; the
				// entry is read as a string here.
				if (value.Contains("pihlShape"))
				{
					using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes((string)value["pihlShape"])))
					using (RtfReader reader = new RtfReader(Document, stream))
					{
						// Every Text token overwrites Hyperlink, so the last text in the fragment
						// wins. A fragment built by the getter carries the same link in both of
						// its groups.
						while (reader.NextToken(false, false))
						{
							switch (reader.TokenType)
							{
								case RtfTokenType.Text:
									Hyperlink = reader.Text;
									break;
								case RtfTokenType.Keyword:
									string keyword = reader.Keyword;
									// The four hyperlink keywords are stepped over so that the
									// text after them is read; any other keyword is skipped.
									if (keyword == "hl" || keyword == "hlfr" || keyword == "hlsrc" || keyword == "hlloc")
										break;
									IDocumentHost.Skip(reader);
									break;
								case RtfTokenType.NumberedKeyword:
									IDocumentHost.Skip(reader);
									break;
								case RtfTokenType.LineBreak:
									break;
								// Group, line break and starred-group tokens are passed over, so
								// the loop descends into the fragment's nested groups.
								case RtfTokenType.Group:
									break;
								case RtfTokenType.StarGroup:
									break;
								default:
									IDocumentHost.Skip(reader);
									break;
							}
						}
					}
				}
				// dhgt is converted to an integer and cast to the z-order type.
				if (value.Contains("dhgt"))
					ZIndex = (ZIndexType)Convert.ToInt32(value["dhgt"]);
				if (value.Contains("fHidden"))
					IsHidden = (bool)value["fHidden"];
				// fLayoutInCell starts true from InitShape and changes only when the entry is
				// present.
				if (value.Contains("fLayoutInCell"))
					LayoutInCell = (bool)value["fLayoutInCell"];
			}
		}
		#endregion implentation
	}
	#endregion
}
