using System;
using System.Text;
using System.Xml;
using System.IO;
#if WINDOWS_UWP
using Windows.UI;
using C1.Xaml.Word.Canvas;
using C1.Xaml.Imaging;
using Windows.Foundation;
using Real = System.Double;
using ShapeRect = Windows.Foundation.Rect;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
using C1.ElbeLio.Canvas;
using C1.Win.Bitmap;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Real = System.Single;
using ShapeRect = System.Drawing.Rectangle;
using C1.C1Rtf.Canvas; // 302's shapes (TextCanUpShape, TextCanDownShape) keep the older naming
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
	/// <summary>
	/// Represents shape, that included in <see cref="RtfDocument"/> or <see cref="RtfInnerDocument"/>. It's a pseudo object.
	/// </summary>
	public class RtfShape : RtfObject, IShapeContainer
	{
		#region privates

		/// <summary>
		/// The drawing-layer object that every geometry, line and fill property delegates to. The
		/// ShapeType setter replaces it, so never keep a reference to it across a type change.
		/// </summary>
		DrawingShape _shape;
		RtfPicture _picture;
		/// <summary>
		/// The value written as "shplid". Init takes it from the canvas-wide counter, and Read
		/// overwrites it with the number found in the markup.
		/// </summary>
		int _id;

		bool _flipHorizontal;
		bool _flipVertical;
		int _shapePath;
		bool _fill;
		bool _filled;
		bool _arrowheads;
		bool _layoutInCell;
		bool _lineArrowheads;
		bool _recolorFillAsPicture;
		bool _useShapeAnchor;
		bool _line;
		bool _ofLines;
		bool _lockText;
		bool _shadow;
		bool _3d;
		bool _noFillHitTest;
		bool _preferRelativeResize;
		/// <summary>
		/// The starting value is 65535. The Parameters getter writes "lTxid" only when this is
		/// greater than 65535, so a shape that never had a text id set writes none.
		/// </summary>
		int _textId;
		bool _fitShapeToText;
		float _geoRight;
		float _geoBottom;
		float _adjustValue;
		/// <summary>
		/// Kept in addition to the NoneShape copy, so the array still exists when the current
		/// drawing shape is not a NoneShape.
		/// </summary>
		int[,] _verticies;
		int[] _segmentInfo;
		string _hyperlink;

		#endregion

		#region ctors
		/// <summary>
		/// Starts out as a NoneShape. The type is usually replaced later, when "shapeType" is read
		/// from the markup.
		/// </summary>
		internal RtfShape(RtfObject owner)
			: this(owner, ShapeType.None)
		{ }

		/// <summary>
		/// Wraps an existing drawing shape instead of building a new one. The shape must not be
		/// null, because every delegating property dereferences it.
		/// </summary>
		internal RtfShape(RtfObject owner, DrawingShape shape)
			: base(owner)
		{
			if (shape == null)
			{
				throw new ArgumentNullException("shape");
			}

			_shape = shape;
			Init();
			// Init runs before the shape's Owner is set. It only touches flags and the wrap
			// setting, and neither needs the owner.
			_shape.Owner = this;
		}

		internal RtfShape(RtfObject owner, ShapeType type) : base(owner)
		{
			// Init runs while _shape is still null. The IsWrapText call inside it therefore sees
			// no FilledShape and does nothing. The ShapeType assignment that follows creates the
			// first drawing shape.
			Init();
			ShapeType = type;
		}

		/// <summary>
		/// Sets the defaults shared by every constructor and by Reset. Each call takes the next
		/// value from RtfDrawingCanvas.ShapeIdentifier, so a reset shape also gets a new
		/// identifier.
		/// </summary>
		private void Init()
		{
			_id = (RtfDrawingCanvas.ShapeIdentifier += 1);
			_layoutInCell = true;
			_arrowheads = _line = _preferRelativeResize = true;
			// This is the threshold that the Parameters getter compares against when it decides
			// whether to write "lTxid".
			_textId = 65535;
			IsWrapText = false;
		}
		#endregion

		#region object model

		/// <summary>
		/// Changing the type builds a new drawing shape of the matching class and carries over the
		/// common settings. Anything the copy block below does not list is lost on a type change.
		/// That includes TextBoxShape margins and text flow, so set those after the type.
		/// </summary>
		internal ShapeType ShapeType
		{
			get
			{
				return _shape.ShapeType;
			}
			set
			{
				// Setting the type it already has keeps the existing drawing shape and all of its
				// state.
				if (_shape != null && _shape.ShapeType == value)
					return;

				DrawingShape shape = null;

				switch (value)
				{
					case ShapeType.None:
						shape = new NoneShape();
						break;
					case ShapeType.Rectangle:
						shape = new RectangleShape();
						break;
					case ShapeType.RoundRectangle:
						shape = new RoundRectangleShape();
						break;
					case ShapeType.Ellipse:
						shape = new EllipseShape();
						break;
					case ShapeType.Diamond:
						shape = new DiamondShape();
						break;
					case ShapeType.IsocelesTriangle:
						shape = new IsoscelesTriangleShape();
						break;
					case ShapeType.RightTriangle:
						shape = new RightTriangleShape();
						break;
					case ShapeType.Parallelogram:
						shape = new ParallelogramShape();
						break;
					case ShapeType.Trapezoid:
						shape = new TrapezoidShape();
						break;
					case ShapeType.Hexagon:
						shape = new HexagonShape();
						break;
					case ShapeType.Octagon:
						shape = new OctagonShape();
						break;
					case ShapeType.Plus:
						shape = new PlusShape();
						break;
					case ShapeType.Star:
						shape = new StarShape();
						break;
					case ShapeType.Arrow:
						shape = new ArrowShape();
						break;
					case ShapeType.ThickArrow:
						shape = new ThickArrowShape();
						break;
					case ShapeType.HomePlate:
						shape = new HomePlateShape();
						break;
					case ShapeType.Cube:
						shape = new CubeShape();
						break;
					case ShapeType.Balloon:
						shape = new BalloonShape();
						break;
					case ShapeType.Seal:
						shape = new SealShape();
						break;
					case ShapeType.Arc:
						shape = new ArcShape();
						break;
					case ShapeType.Line:
						shape = new LineShape();
						break;
					case ShapeType.Plaque:
						shape = new PlaqueShape();
						break;
					case ShapeType.Can:
						shape = new CanShape();
						break;
					case ShapeType.Donut:
						shape = new DonutShape();
						break;
					case ShapeType.TextSimple:
						shape = new TextSimpleShape();
						break;
					case ShapeType.TextOctagon:
						shape = new TextOctagonShape();
						break;
					case ShapeType.TextHexagon:
						shape = new TextHexagonShape();
						break;
					case ShapeType.TextCurve:
						shape = new TextCurveShape();
						break;
					case ShapeType.TextWave:
						shape = new TextWaveShape();
						break;
					case ShapeType.TextRing:
						shape = new TextRingShape();
						break;
					case ShapeType.TextOnCurve:
						shape = new TextOnCurveShape();
						break;
					case ShapeType.TextOnRing:
						shape = new TextOnRingShape();
						break;
					case ShapeType.StraightConnector1:
						shape = new StraightConnector1Shape();
						break;
					case ShapeType.BentConnector2:
						shape = new BentConnector2Shape();
						break;
					case ShapeType.BentConnector3:
						shape = new BentConnector3Shape();
						break;
					case ShapeType.BentConnector4:
						shape = new BentConnector4Shape();
						break;
					case ShapeType.BentConnector5:
						shape = new BentConnector5Shape();
						break;
					case ShapeType.CurvedConnector2:
						shape = new CurvedConnector2Shape();
						break;
					case ShapeType.CurvedConnector3:
						shape = new CurvedConnector3Shape();
						break;
					case ShapeType.CurvedConnector4:
						shape = new CurvedConnector4Shape();
						break;
					case ShapeType.CurvedConnector5:
						shape = new CurvedConnector5Shape();
						break;
					case ShapeType.Callout1:
						shape = new Callout1Shape();
						break;
					case ShapeType.Callout2:
						shape = new Callout2Shape();
						break;
					case ShapeType.Callout3:
						shape = new Callout3Shape();
						break;
					case ShapeType.AccentCallout1:
						shape = new AccentCallout1Shape();
						break;
					case ShapeType.AccentCallout2:
						shape = new AccentCallout2Shape();
						break;
					case ShapeType.AccentCallout3:
						shape = new AccentCallout3Shape();
						break;
					case ShapeType.BorderCallout1:
						shape = new BorderCallout1Shape();
						break;
					case ShapeType.BorderCallout2:
						shape = new BorderCallout2Shape();
						break;
					case ShapeType.BorderCallout3:
						shape = new BorderCallout3Shape();
						break;
					case ShapeType.AccentBorderCallout1:
						shape = new AccentBorderCallout1Shape();
						break;
					case ShapeType.AccentBorderCallout2:
						shape = new AccentBorderCallout2Shape();
						break;
					case ShapeType.AccentBorderCallout3:
						shape = new AccentBorderCallout3Shape();
						break;
					case ShapeType.Ribbon:
						shape = new RibbonShape();
						break;
					case ShapeType.Ribbon2:
						shape = new Ribbon2Shape();
						break;
					case ShapeType.Chevron:
						shape = new ChevronShape();
						break;
					case ShapeType.Pentagon:
						shape = new PentagonShape();
						break;
					case ShapeType.NoSmoking:
						shape = new NoSmokingShape();
						break;
					case ShapeType.Seal8:
						shape = new Seal8Shape();
						break;
					case ShapeType.Seal16:
						shape = new Seal16Shape();
						break;
					case ShapeType.Seal32:
						shape = new Seal32Shape();
						break;
					case ShapeType.WedgeRectCallout:
						shape = new WedgeRectCalloutShape();
						break;
					case ShapeType.WedgeRRectCallout:
						shape = new WedgeRRectCalloutShape();
						break;
					case ShapeType.WedgeEllipseCallout:
						shape = new WedgeEllipseCalloutShape();
						break;
					case ShapeType.Wave:
						shape = new WaveShape();
						break;
					case ShapeType.FoldedCorner:
						shape = new FoldedCornerShape();
						break;
					case ShapeType.LeftArrow:
						shape = new LeftArrowShape();
						break;
					case ShapeType.DownArrow:
						shape = new DownArrowShape();
						break;
					case ShapeType.UpArrow:
						shape = new UpArrowShape();
						break;
					case ShapeType.LeftRightArrow:
						shape = new LeftRightArrowShape();
						break;
					case ShapeType.UpDownArrow:
						shape = new UpDownArrowShape();
						break;
					case ShapeType.IrregularSeal1:
						shape = new IrregularSeal1Shape();
						break;
					case ShapeType.IrregularSeal2:
						shape = new IrregularSeal2Shape();
						break;
					case ShapeType.LightningBolt:
						shape = new LightningBoltShape();
						break;
					case ShapeType.Heart:
						shape = new HeartShape();
						break;
					case ShapeType.PictureFrame:
						shape = new PictureShape();
						break;
					case ShapeType.QuadArrow:
						shape = new QuadArrowShape();
						break;
					case ShapeType.LeftArrowCallout:
						shape = new LeftArrowCalloutShape();
						break;
					case ShapeType.RightArrowCallout:
						shape = new RightArrowCalloutShape();
						break;
					case ShapeType.UpArrowCallout:
						shape = new UpArrowCalloutShape();
						break;
					case ShapeType.DownArrowCallout:
						shape = new DownArrowCalloutShape();
						break;
					case ShapeType.LeftRightArrowCallout:
						shape = new LeftRightArrowCalloutShape();
						break;
					case ShapeType.UpDownArrowCallout:
						shape = new UpDownArrowCalloutShape();
						break;
					case ShapeType.QuadArrowCallout:
						shape = new QuadArrowCalloutShape();
						break;
					case ShapeType.Bevel:
						shape = new BevelShape();
						break;
					case ShapeType.LeftBracket:
						shape = new LeftBracketShape();
						break;
					case ShapeType.RightBracket:
						shape = new RightBracketShape();
						break;
					case ShapeType.LeftBrace:
						shape = new LeftBraceShape();
						break;
					case ShapeType.RightBrace:
						shape = new RightBraceShape();
						break;
					case ShapeType.LeftUpArrow:
						shape = new LeftUpArrowShape();
						break;
					case ShapeType.BentUpArrow:
						shape = new BentUpArrowShape();
						break;
					case ShapeType.BentArrow:
						shape = new BentArrowShape();
						break;
					case ShapeType.Seal24:
						shape = new Seal24Shape();
						break;
					case ShapeType.StripedRightArrow:
						shape = new StripedRightArrowShape();
						break;
					case ShapeType.NotchedRightArrow:
						shape = new NotchedRightArrowShape();
						break;
					case ShapeType.BlockArc:
						shape = new BlockArcShape();
						break;
					case ShapeType.SmileyFace:
						shape = new SmileyFaceShape();
						break;
					case ShapeType.VerticalScroll:
						shape = new VerticalScrollShape();
						break;
					case ShapeType.HorizontalScroll:
						shape = new HorizontalScrollShape();
						break;
					case ShapeType.CircularArrow:
						shape = new CircularArrowShape();
						break;
					case ShapeType.NotchedCircularArrow:
						shape = new NotchedCircularArrowShape();
						break;
					case ShapeType.UturnArrow:
						shape = new UturnArrowShape();
						break;
					case ShapeType.CurvedRightArrow:
						shape = new CurvedRightArrowShape();
						break;
					case ShapeType.CurvedLeftArrow:
						shape = new CurvedLeftArrowShape();
						break;
					case ShapeType.CurvedUpArrow:
						shape = new CurvedUpArrowShape();
						break;
					case ShapeType.CurvedDownArrow:
						shape = new CurvedDownArrowShape();
						break;
					case ShapeType.CloudCallout:
						shape = new CloudCalloutShape();
						break;
					case ShapeType.EllipseRibbon:
						shape = new EllipseRibbonShape();
						break;
					case ShapeType.EllipseRibbon2:
						shape = new EllipseRibbon2Shape();
						break;
					case ShapeType.FlowChartProcess:
						shape = new FlowChartProcessShape();
						break;
					case ShapeType.FlowChartDecision:
						shape = new FlowChartDecisionShape();
						break;
					case ShapeType.FlowChartInputOutput:
						shape = new FlowChartInputOutputShape();
						break;
					case ShapeType.FlowChartPredefinedProcess:
						shape = new FlowChartPredefinedProcessShape();
						break;
					case ShapeType.FlowChartInternalStorage:
						shape = new FlowChartInternalStorageShape();
						break;
					case ShapeType.FlowChartDocument:
						shape = new FlowChartDocumentShape();
						break;
					case ShapeType.FlowChartMultidocument:
						shape = new FlowChartMultidocumentShape();
						break;
					case ShapeType.FlowChartTerminator:
						shape = new FlowChartTerminatorShape();
						break;
					case ShapeType.FlowChartPreparation:
						shape = new FlowChartPreparationShape();
						break;
					case ShapeType.FlowChartManualInput:
						shape = new FlowChartManualInputShape();
						break;
					case ShapeType.FlowChartConnector:
						shape = new FlowChartConnectorShape();
						break;
					case ShapeType.FlowChartPunchedCard:
						shape = new FlowChartPunchedCardShape();
						break;
					case ShapeType.FlowChartPunchedTape:
						shape = new FlowChartPunchedTapeShape();
						break;
					case ShapeType.FlowChartSummingJunction:
						shape = new FlowChartSummingJunctionShape();
						break;
					case ShapeType.FlowChartOr:
						shape = new FlowChartOrShape();
						break;
					case ShapeType.FlowChartCollate:
						shape = new FlowChartCollateShape();
						break;
					case ShapeType.FlowChartSort:
						shape = new FlowChartSortShape();
						break;
					case ShapeType.FlowChartExtract:
						shape = new FlowChartExtractShape();
						break;
					case ShapeType.FlowChartMerge:
						shape = new FlowChartMergeShape();
						break;
					case ShapeType.FlowChartOfflineStorage:
						shape = new FlowChartOfflineStorageShape();
						break;
					case ShapeType.FlowChartOnlineStorage:
						shape = new FlowChartOnlineStorageShape();
						break;
					case ShapeType.FlowChartMagneticTape:
						shape = new FlowChartMagneticTapeShape();
						break;
					case ShapeType.FlowChartMagneticDisk:
						shape = new FlowChartMagneticDiskShape();
						break;
					case ShapeType.FlowChartMagneticDrum:
						shape = new FlowChartMagneticDrumShape();
						break;
					case ShapeType.FlowChartDisplay:
						shape = new FlowChartDisplayShape();
						break;
					case ShapeType.FlowChartDelay:
						shape = new FlowChartDelayShape();
						break;
					case ShapeType.TextPlainText:
						shape = new TextPlainTextShape();
						break;
					case ShapeType.TextStop:
						shape = new TextStopShape();
						break;
					case ShapeType.TextTriangle:
						shape = new TextTriangleShape();
						break;
					case ShapeType.TextTriangleInverted:
						shape = new TextTriangleInvertedShape();
						break;
					case ShapeType.TextChevron:
						shape = new TextChevronShape();
						break;
					case ShapeType.TextChevronInverted:
						shape = new TextChevronInvertedShape();
						break;
					case ShapeType.TextRingInside:
						shape = new TextRingInsideShape();
						break;
					case ShapeType.TextRingOutside:
						shape = new TextRingOutsideShape();
						break;
					case ShapeType.TextArchUpCurve:
						shape = new TextArchUpCurveShape();
						break;
					case ShapeType.TextArchDownCurve:
						shape = new TextArchDownCurveShape();
						break;
					case ShapeType.TextCircleCurve:
						shape = new TextCircleCurveShape();
						break;
					case ShapeType.TextButtonCurve:
						shape = new TextButtonCurveShape();
						break;
					case ShapeType.TextArchUpPour:
						shape = new TextArchUpPourShape();
						break;
					case ShapeType.TextArchDownPour:
						shape = new TextArchDownPourShape();
						break;
					case ShapeType.TextCirclePour:
						shape = new TextCirclePourShape();
						break;
					case ShapeType.TextButtonPour:
						shape = new TextButtonPourShape();
						break;
					case ShapeType.TextCurveUp:
						shape = new TextCurveUpShape();
						break;
					case ShapeType.TextCurveDown:
						shape = new TextCurveDownShape();
						break;
					case ShapeType.TextCascadeUp:
						shape = new TextCascadeUpShape();
						break;
					case ShapeType.TextCascadeDown:
						shape = new TextCascadeDownShape();
						break;
					case ShapeType.TextWave1:
						shape = new TextWave1Shape();
						break;
					case ShapeType.TextWave2:
						shape = new TextWave2Shape();
						break;
					case ShapeType.TextWave3:
						shape = new TextWave3Shape();
						break;
					case ShapeType.TextWave4:
						shape = new TextWave4Shape();
						break;
					case ShapeType.TextInflate:
						shape = new TextInflateShape();
						break;
					case ShapeType.TextDeflate:
						shape = new TextDeflateShape();
						break;
					case ShapeType.TextInflateBottom:
						shape = new TextInflateBottomShape();
						break;
					case ShapeType.TextDeflateBottom:
						shape = new TextDeflateBottomShape();
						break;
					case ShapeType.TextInflateTop:
						shape = new TextInflateTopShape();
						break;
					case ShapeType.TextDeflateTop:
						shape = new TextDeflateTopShape();
						break;
					case ShapeType.TextDeflateInflate:
						shape = new TextDeflateInflateShape();
						break;
					case ShapeType.TextDeflateInflateDeflate:
						shape = new TextDeflateInflateDeflateShape();
						break;
					case ShapeType.TextFadeRight:
						shape = new TextFadeRightShape();
						break;
					case ShapeType.TextFadeLeft:
						shape = new TextFadeLeftShape();
						break;
					case ShapeType.TextFadeUp:
						shape = new TextFadeUpShape();
						break;
					case ShapeType.TextFadeDown:
						shape = new TextFadeDownShape();
						break;
					case ShapeType.TextSlantUp:
						shape = new TextSlantUpShape();
						break;
					case ShapeType.TextSlantDown:
						shape = new TextSlantDownShape();
						break;
					case ShapeType.TextCanUp:
						shape = new TextCanUpShape();
						break;
					case ShapeType.TextCanDown:
						shape = new TextCanDownShape();
						break;
					case ShapeType.FlowChartAlternateProcess:
						shape = new FlowChartAlternateProcessShape();
						break;
					case ShapeType.FlowChartOffpageConnector:
						shape = new FlowChartOffpageConnectorShape();
						break;
					case ShapeType.Callout90:
						shape = new Callout90Shape();
						break;
					case ShapeType.AccentCallout90:
						shape = new AccentCallout90Shape();
						break;
					case ShapeType.BorderCallout90:
						shape = new BorderCallout90Shape();
						break;
					case ShapeType.AccentBorderCallout90:
						shape = new AccentBorderCallout90Shape();
						break;
					case ShapeType.LeftRightUpArrow:
						shape = new LeftRightUpArrowShape();
						break;
					case ShapeType.Sun:
						shape = new SunShape();
						break;
					case ShapeType.Moon:
						shape = new MoonShape();
						break;
					case ShapeType.BracketPair:
						shape = new BracketPairShape();
						break;
					case ShapeType.BracePair:
						shape = new BracePairShape();
						break;
					case ShapeType.Seal4:
						shape = new Seal4Shape();
						break;
					case ShapeType.DoubleWave:
						shape = new DoubleWaveShape();
						break;
					case ShapeType.ActionButtonBlank:
						shape = new ActionButtonBlankShape();
						break;
					case ShapeType.ActionButtonHome:
						shape = new ActionButtonHomeShape();
						break;
					case ShapeType.ActionButtonHelp:
						shape = new ActionButtonHelpShape();
						break;
					case ShapeType.ActionButtonInformation:
						shape = new ActionButtonInformationShape();
						break;
					case ShapeType.ActionButtonForwardNext:
						shape = new ActionButtonForwardNextShape();
						break;
					case ShapeType.ActionButtonBackPrevious:
						shape = new ActionButtonBackPreviousShape();
						break;
					case ShapeType.ActionButtonEnd:
						shape = new ActionButtonEndShape();
						break;
					case ShapeType.ActionButtonBeginning:
						shape = new ActionButtonBeginningShape();
						break;
					case ShapeType.ActionButtonReturn:
						shape = new ActionButtonReturnShape();
						break;
					case ShapeType.ActionButtonDocument:
						shape = new ActionButtonDocumentShape();
						break;
					case ShapeType.ActionButtonSound:
						shape = new ActionButtonSoundShape();
						break;
					case ShapeType.ActionButtonMovie:
						shape = new ActionButtonMovieShape();
						break;
					case ShapeType.HostControl:
						// Host controls have no drawing shape class, so this type is refused.
						throw new NotSupportedException();
					case ShapeType.TextBox:
						shape = new TextBoxShape();
						break;
				}

				// The copy happens only when there is a previous shape. During construction there
				// is none, and the new shape keeps its own defaults.
				if (_shape != null)
				{
					shape.Rectangle = _shape.Rectangle;
					shape.DashedLineStyle = _shape.DashedLineStyle;
					shape.Hyperlink = _shape.Hyperlink;
					shape.LineColor = _shape.LineColor;
					shape.LineStyle = _shape.LineStyle;
					shape.LineWidth = _shape.LineWidth;
					shape.Options = _shape.Options;
					shape.Rotation = _shape.Rotation;
					shape.Tag = _shape.Tag;
					shape.IsHidden = _shape.IsHidden;

					if (_shape.IsExtrusion)
					{
						// The extrusion and shadow are cloned against the new shape, so they are
						// not shared with the discarded one.
						shape.Extrusion = _shape.Extrusion.Clone(shape);
					}

					if (_shape.IsShadow)
					{
						shape.Shadow = _shape.Shadow.Clone(shape);
					}

					// Fill and text content carry over only between two filled shapes. Changing to
					// a shape that has no fill drops them.
					if (shape is FilledShape && _shape is FilledShape)
					{
						// The fill is cloned only when the old shape is filled. An unfilled old
						// shape leaves the new shape's own fill.
						if ((_shape as FilledShape).IsFilled)
						{
							(shape as FilledShape).Fill = (_shape as FilledShape).Fill.Clone(shape);
						}

						(shape as FilledShape).IsFitShapeToText = (_shape as FilledShape).IsFitShapeToText;
						(shape as FilledShape).IsFitTextToShape = (_shape as FilledShape).IsFitTextToShape;
						(shape as FilledShape).IsWrapText = (_shape as FilledShape).IsWrapText;
						(shape as FilledShape).Content = (_shape as FilledShape).Content;
					}

					// Custom geometry arrays carry over only when both the old and the new shape
					// are NoneShape.
					if (shape is NoneShape && _shape is NoneShape)
					{
						(shape as NoneShape).SegmentInfo = (_shape as NoneShape).SegmentInfo;
						(shape as NoneShape).Verticies = (_shape as NoneShape).Verticies;
					}
				}

				// The owner is attached before the field is replaced, so the new shape is already
				// owned when it becomes current.
				shape.Owner = this;
				_shape = shape;
			}
		}

		/// <summary>
		/// Gets value, that represent shape in platform controls
		/// </summary>
		public DrawingShape DrawingShape
		{
			get
			{
				return _shape;
			}
		}

		/// <summary>
		/// Gets object, that represents logical shapes canvas
		/// </summary>
		public RtfDrawingCanvas Canvas
		{
			get
			{
				// A shape gets a canvas only when it sits directly in an RtfShapeCollection whose
				// owner is a canvas. Otherwise the result is null.
				if (!(Owner is RtfShapeCollection)) return null;
				return (Owner as RtfShapeCollection).Owner as RtfDrawingCanvas;
			}
		}

		internal int Id
		{
			get
			{
				return _shape.Id;
			}
			set
			{
				_shape.Id = value;
			}
		}

		/// <summary>
		/// The content's Owner is re-pointed to this shape on every read, so content that was
		/// copied during a type change belongs to the current owner.
		/// </summary>
		internal IRtfContent ResultContent
		{
			get
			{
				if (_shape is FilledShape)
				{
					var res = (_shape as FilledShape).Content;
					res.Owner = this;
					return res;
				}

				return null;
			}
		}

		/// <summary>
		/// The drawing shape stores coordinates in twentieths, and these properties expose them
		/// divided by 20. For example, a stored Left of 1440 reads as 72.
		/// </summary>
		internal float Left
		{
			get
			{
				return _shape.Left / 20f;
			}
			set
			{
				// The new value is rounded to a whole twentieth before it is stored. Setting 10.03
				// stores 201.
				_shape.Rectangle = new ShapeRect((int)Math.Round(value * 20f), _shape.Top, _shape.Width, _shape.Height);
			}
		}

		internal float Top
		{
			get
			{
				return _shape.Top / 20f;
			}
			set
			{
				_shape.Rectangle = new ShapeRect(_shape.Left, (int)Math.Round(value * 20f), _shape.Width, _shape.Height);
			}
		}

		internal float Right
		{
			get
			{
				return _shape.Right / 20f;
			}
			set
			{
				// Right is stored as a width, so setting Right keeps Left fixed. With Left at 200,
				// setting Right to 30 gives a width of 600 - 200 = 400.
				_shape.Rectangle = new ShapeRect(_shape.Left, _shape.Top, (int)Math.Round(value * 20f) - _shape.Left, _shape.Height);
			}
		}

		internal float Bottom
		{
			get
			{
				return _shape.Bottom / 20f;
			}
			set
			{
				// Bottom keeps Top fixed and changes the height, in the same way that Right
				// changes the width.
				_shape.Rectangle = new ShapeRect(_shape.Left, _shape.Top, _shape.Width, (int)Math.Round(value * 20f) - _shape.Top);
			}
		}

		internal float Width
		{
			get
			{
				return _shape.Width / 20f;
			}
			set
			{
				_shape.Rectangle = new ShapeRect(_shape.Left, _shape.Top, (int)Math.Round(value * 20f), _shape.Height);
			}
		}

		internal float Height
		{
			get
			{
				return _shape.Height / 20f;
			}
			set
			{
				_shape.Rectangle = new ShapeRect(_shape.Left, _shape.Top, _shape.Width, (int)Math.Round(value * 20f));
			}
		}

		/// <summary>
		/// All four edges are converted and rounded together. Setting (1.5, 2, 10, 5) stores (30,
		/// 40, 200, 100).
		/// </summary>
		internal Rect Rectangle
		{
			get
			{
				return new Rect(_shape.Left / 20f, _shape.Top / 20f, _shape.Width / 20f, _shape.Height / 20f);
			}
			set
			{
				_shape.Rectangle = new ShapeRect((int)Math.Round(value.Left * 20d), (int)Math.Round(value.Top * 20d), (int)Math.Round(value.Width * 20d), (int)Math.Round(value.Height * 20d));
			}
		}

		/// <summary>
		/// Gets/sets value that indicates whether to flips the subject horizontal.
		/// </summary>
        public bool IsFlipHorizontal 
        {
            get
            {
                return _flipHorizontal;
            }
            set
            {
                _flipHorizontal = value;
            }
        }

		/// <summary>
		/// Gets/sets value that indicates whether to flips the subject vertical.
		/// </summary>
        public bool IsFlipVertical 
        {
            get
            {
                return _flipVertical;
            }
            set
            {
                _flipVertical = value;
            }

        }

		internal int ShapePath 
        {
            get
            {
                return _shapePath;
            }
            set
            {
                _shapePath = value;
            }
        }

		internal RtfPicture Picture
		{
			get
			{
				// Built lazily from the picture shape's image and then cached. A later change to
				// that image is not reflected until this property is set again.
				if (_picture == null && _shape is PictureShape
					&& (_shape as PictureShape).Image != null)
				{
#if WINDOWS_UWP
					_picture = new RtfPicture(this, (_shape as PictureShape).Image);
#else
					// the Windows Forms picture shape keeps a GDI+ image: the picture takes it as a bitmap
					var bmp = new C1Bitmap();
					using (var ms = new MemoryStream())
					{
						(_shape as PictureShape).Image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
						ms.Position = 0;
						bmp.Load(ms);
					}
					_picture = new RtfPicture(this, bmp);
#endif
				}

				return _picture;
			}
			set
			{
				_picture = value;
			}
		}

		internal float Rotation
        {
            get
            {
                return _shape.Rotation;
            }
            set
            {
                _shape.Rotation = value;
            }
        }

		internal bool IsFill
        {
            get
            {
                return _fill;
            }
            set
            {
                _fill = value;
            }
        }

		internal bool IsFilled
        {
            get
            {
                // This reports true when either the stored flag or the drawing shape's own fill is
                // on. Setting it to false does not hide a fill that the drawing shape already has.
                return _filled || (_shape is FilledShape && (_shape as FilledShape).IsFilled);
            }
            set
            {
                _filled = value;
            }
        }

		internal bool IsArrowheads
		{
			get
			{
				return _arrowheads;
			}
			set
			{
				_arrowheads = value;
			}
		}

		internal bool IsLayoutInCell
		{
			get
			{
				return _layoutInCell;
			}
			set
			{
				_layoutInCell = value;
			}
		}

		internal Color LineColor
        {
            get
            {
                return _shape.LineColor;
            }
            set
            {
				_shape.LineColor = value;
            }
        }

		/// <summary>
		/// The value is exposed as 12700 per 18 stored units and is converted back with integer
		/// division. The default 9525 stores 18*9525/12700 = 13, and 13 reads back as 12700*13/18 =
		/// 9172.
		/// </summary>
		internal int LineWidth
		{
			get
			{
				return 12700 * _shape.LineWidth / 18;
            }
            set
            {
                _shape.LineWidth = 18 * value / 12700;
            }
        }


		internal int LineDashing
        {
            get
            {
                return (int)_shape.DashedLineStyle;
            }
            set
            {
                _shape.DashedLineStyle = (ShapeDashedLineStyle)value;
            }
        }


		internal bool IsLineEndArrowhead
        {
            get
            {
                return _lineArrowheads;
            }
            set
            {
                _lineArrowheads = value;
            }
        }


		/// <summary>
		/// A shape that has no fill, or that is unfilled, reports white with zero alpha.
		/// </summary>
		internal Color FillColor
        {
            get
            {
                if (_shape is FilledShape && (_shape as FilledShape).IsFilled)
                {
                    return (_shape as FilledShape).Fill.Color;
                }
                return Color.FromArgb(0, 255, 255, 255);
            }
            set
            {
                // Only filled shapes store a color. For any other shape the assignment is dropped.
                if (_shape is FilledShape)
                {
                    (_shape as FilledShape).Fill.Color = value;
                }
            }
        }


		internal int FillOpacity
        {
            get
            {
                if (_shape is FilledShape && (_shape as FilledShape).IsFilled)
                {
                    return (_shape as FilledShape).Fill.Opacity;
                }
                // A shape with no fill reports 65536. The Parameters getter treats 65536 as the
                // value that is not written.
                return 65536;
            }
            set
            {
                if (_shape is FilledShape)
                {
                    (_shape as FilledShape).Fill.Opacity = (int)value;
                }
            }
        }


		internal bool IsRecolorFillAsPicture
        {
            get
            {
                return _recolorFillAsPicture;
            }
            set
            {
                _recolorFillAsPicture = value;
            }
        }

		internal bool IsUseShapeAnchor
        {
            get
            {
                return _useShapeAnchor;
            }
            set
            {
                _useShapeAnchor = value;
            }
        }

		internal bool IsLine
        {
            get
            {
                // This reports true when either the stored flag is on or the drawing shape has a
                // positive line width.
                return _line || (_shape != null && _shape.LineWidth > 0);
            }
            set
            {
                _line = value;
            }
        }

		internal bool IsConsistOfLines
        {
            get
            {
                return _ofLines;
            }
            set
            {
                _ofLines = value;
            }
        }

		internal bool IsLockText
        {
            get
            {
                return _lockText;
            }
            set
            {
                _lockText = value;
            }
        }

		internal bool IsShadow
        {
            get
            {
                return _shadow;
            }
            set
            {
                _shadow = value;
            }
        }


		internal bool Is3D
        {
            get
            {
                return _3d;
            }
            set
            {
                _3d = value;
            }
        }

		internal bool IsNoFillHitTest
        {
            get
            {
                return _noFillHitTest;
            }
            set
            {
                _noFillHitTest = value;
            }
        }

		internal bool IsPreferRelativeResize
        {
            get
            {
                return _preferRelativeResize;
            }
            set
            {
                _preferRelativeResize = value;
            }
        }


		internal int TextId
        {
            get
            {
                return _textId;
            }
            set
            {
                _textId = value;
            }
        }

		internal RtfTextFlow TextFlow
        {
            get
            {
                // Shapes that are not text boxes always report left-to-right text flow, and
                // assignments to them are ignored.
                return ((_shape is TextBoxShape) ? (_shape as TextBoxShape).TextFlow : RtfTextFlow.LeftToRight);
            }
            set
            {
                if (_shape is TextBoxShape && TextFlow != value)
                {
                    (_shape as TextBoxShape).TextFlow = value;
                }
            }
        }

		internal int TextLeft
        {
            get
            {
                // The text margins exist only on text boxes. Other shapes report 4500 and 2340,
                // which the Parameters getter treats as the values that are not written.
                return ((_shape is TextBoxShape) ? (_shape as TextBoxShape).TextMarginLeft : 4500);
            }
            set
            {
                if (_shape is TextBoxShape && TextLeft != value)
                {
                    (_shape as TextBoxShape).TextMarginLeft = (int)value;
                }
            }
        }


		internal int TextTop
        {
            get
            {
                return ((_shape is TextBoxShape) ? (_shape as TextBoxShape).TextMarginTop : 2340);
            }
            set
            {
                if (_shape is TextBoxShape && TextTop != value)
                {
                    (_shape as TextBoxShape).TextMarginTop = (int)value;
                }
            }
        }

		internal int TextRight
        {
            get
            {
                return ((_shape is TextBoxShape) ? (_shape as TextBoxShape).TextMarginRight : 4500);
            }
            set
            {
                if (_shape is TextBoxShape && TextRight != value)
                {
                    (_shape as TextBoxShape).TextMarginRight = (int)value;
                }
            }
        }

		internal int TextBottom
        {
            get
            {
                return ((_shape is TextBoxShape) ? (_shape as TextBoxShape).TextMarginBottom : 2340);
            }
            set
            {
                if (_shape is TextBoxShape && TextBottom != value)
                {
                    (_shape as TextBoxShape).TextMarginBottom = (int)value;
                }
            }
        }

		internal bool IsWrapText
        {
            get
            {
                // Only filled shapes can wrap text. For any other shape this always reads false.
                return (_shape is FilledShape) ? (_shape as FilledShape).IsWrapText : false;
            }
            set
            {
                if (_shape is FilledShape && IsWrapText != value)
                {
                    (_shape as FilledShape).IsWrapText = value;
                }
            }
        }

		internal bool IsHidden
        {
            get
            {
                return _shape.IsHidden;
            }
            set
            {
                _shape.IsHidden = value;
            }
        }

		internal bool IsFitShapeToText
        {
            get
            {
                return _fitShapeToText;
            }
            set
            {
                _fitShapeToText = value;
            }
        }

		internal float GeoRight
        {
            get
            {
                return _geoRight;
            }
            set
            {
                _geoRight = value;
            }
        }

		internal float GeoBottom
        {
            get
            {
                return _geoBottom;
            }
            set
            {
                _geoBottom = value;
            }
        }

		internal float AdjustValue
        {
            get
            {
                return _adjustValue;
            }
            set
            {
                _adjustValue = value;
            }
        }

		internal int[,] Verticies
        {
            get
            {
                // The NoneShape's own array wins when it is present. Otherwise the copy stored
                // here is returned.
                return (_shape is NoneShape && (_shape as NoneShape).Verticies != null) ? (_shape as NoneShape).Verticies : _verticies;
            }
            set
            {
                if (_shape is NoneShape)
                {
                    (_shape as NoneShape).Verticies = value;
                }
                _verticies = value;
            }
        }


		internal int[] SegmentInfo
        {
            get
            {
                return (_shape is NoneShape && (_shape as NoneShape).SegmentInfo != null) ? (_shape as NoneShape).SegmentInfo : _segmentInfo;
            }
            set
            {
                // The NoneShape is updated whenever the current shape is one. The stored
                // copy is always updated.
                if (_shape is NoneShape)
                {
                    (_shape as NoneShape).SegmentInfo = value;
                }
                _segmentInfo = value;
            }
        }

		internal string Hyperlink
        {
            get
            {
                // The explicitly set link takes priority over the drawing shape's link, and an
                // empty string means there is no link.
                string h = string.Empty;
                if (!string.IsNullOrEmpty(_hyperlink))
                {
                    h = _hyperlink;
                }
                else if (_shape != null && !string.IsNullOrEmpty(_shape.Hyperlink))
                {
					h = _shape.Hyperlink;
                }
				
				// A leading '#' is removed, so "#top" is returned as "top".
				if (h.StartsWith("#"))
					return h.Substring(1);
                return h;
            }
            set
            {
                _hyperlink = value;
            }
        }

		internal ShapeWrapType Wrap
		{
			get
			{
				if (_shape == null) return ShapeWrapType.Default;
				return _shape.Wrap;
			}
			set
			{
				if (_shape != null)
				{
					_shape.Wrap = value;
				}
			}
		}

		internal ZIndexType ZIndex
		{
			get
			{
				if (_shape == null) return ZIndexType.Default;
				return _shape.ZIndex;
			}
			set
			{
				if (_shape != null)
				{
					_shape.ZIndex = value;
				}
			}
		}

		internal C1Bitmap FillImage
        {
            get
            {
                // A picture fill is reported only for filled shapes.
                if (!(_shape is FilledShape) || !(_shape as FilledShape).IsFilled) return null;
                return (_shape as FilledShape).Fill.Image;
            }
            set
            {
                if (_shape is FilledShape)
                {
                    (_shape as FilledShape).Fill.FillType = (value != null) ? FillType.Picture : FillType.Solid;
					(_shape as FilledShape).Fill.Image = value;
                }
            }
        }
        #endregion

        #region other
		internal bool IsRectangleEqual(Rect rc)
		{
			return IsRectangleEqual(rc.Left, rc.Top, rc.Right, rc.Bottom);
		}

		/// <summary>
		/// The comparison is made in the public units, with a tolerance just under 1 on each edge.
		/// </summary>
		internal bool IsRectangleEqual(double left, double top, double right, double bottom)
		{
			Rect rc = this.Rectangle;
			if (Math.Abs(rc.Left - left) < 1d && Math.Abs(rc.Top - top) < 1d
				&& Math.Abs(rc.Right - right) < 1d && Math.Abs(rc.Bottom - bottom) < 1d)
			{
				return true;
			}
			return false;
		}


		#endregion

		#region internal

		/// <summary>
		/// Reads the body of a shape group. It stops at the closing group that takes the reader
		/// above its starting depth, and only then are the collected parameters applied.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			RtfInnerContent content;

			int depth = reader.Depth;
			RtfParamCollection parameters = new RtfParamCollection(this);

	
		    while (reader.Read(false, false))
			{
                switch (reader.ElementType)
                {
					case RtfElementType.TextAttribute:
						break;

					case RtfElementType.NameAttribure:
						switch (reader.Name)
						{
							// The instruction group wrapper is skipped, so its children are read
							// as direct children of the shape.
							case "shpinst":
								continue;

							case "sp":
								parameters.Read(reader);
								break;

							case "shptxt":
								// The element after the group name is consumed before the content
								// is read. Existing content is cleared so that reading again does
								// not duplicate paragraphs.
								ElbeLioDocument.RtfTest(reader.Read(false, false));
								content = this.ResultContent as RtfInnerContent;
								if (content != null)
								{
									content.Clear();
									// If the content cannot be read, the element is passed to the
									// generic format handler instead.
									if (!RtfContent.Read(reader, content)) RtfInnerDocument.RtfFormat(reader);
								}
								break;

							case "pard":
								content = this.ResultContent as RtfInnerContent;
								// Loose paragraphs are kept only for shapes that have text
								// content, and empty paragraphs are dropped.
								if (content == null) break;
                                RtfParagraph par = new RtfParagraph(this);
							    par.Read(reader);
							    if (par.IsEmpty) break;
							    content.Add(par);
								break;

							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
						break;

					case RtfElementType.NumberAttribure:
                        RtfNumberElement element = (RtfNumberElement)reader.Element;

                        switch (reader.Name)
                        {
                            case "shplid":
								_id = element.Number;
                                break;
                            default:
								RtfInnerDocument.RtfFormat(reader);
								break;
                        }
						break;

					case RtfElementType.SpecificGroup:
						break;

					case RtfElementType.NewLine:
					    break;

					case RtfElementType.OrdinaryGroup:
						RtfGroupElement oge = (RtfGroupElement)reader.Element;

						// Parameters are applied once, here. If the input ends before the group is
						// closed, none of the collected settings are applied.
						if (depth > reader.Depth && oge.Closed)
						{
							this.Parameters = parameters;
							return;
						}
						break;

					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
        }

		/// <summary>
		/// Writes the shape as a group that contains an instruction group. The two closing calls at
		/// the end match the two opening calls.
		/// </summary>
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();

            writer.WriteName("shp");
            writer.WriteStartSpecificGroup();
            writer.WriteName("shpinst");


			{
				//write identifier
				writer.WriteNumber("shplid", _id);

				//write shape's params
				{
					RtfParamCollection params_ = Parameters;
                    params_.Write(writer);
				}

				//write shape's content
				{
					if (_shape is FilledShape)
					{
						RtfInnerContent irtfc = ResultContent as RtfInnerContent;
						// The text group is written only for filled shapes that have at least one
						// content element.
						if (irtfc != null && irtfc.Count > 0)
						{
							writer.WriteStartGroup();
							writer.WriteName("shptxt");
							writer.WriteSpace();

							irtfc.Write(writer);

							writer.WriteEndGroup();
						}
					}
				}
			}

			writer.WriteEndGroup();
			writer.WriteEndGroup();
        }

		internal override void Read(System.Xml.XmlReader reader)
		{

		}

		internal override void Write(System.Xml.XmlWriter writer)
		{

		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
		}

		/// <summary>
		/// The type is reset to None before Init runs, so the defaults apply to the new NoneShape
		/// and the shape gets a new identifier.
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			ShapeType = ShapeType.None;
			Init();
		}

		/// <summary>
		/// The text content is prepared before writing, but only for filled shapes, because only
		/// they carry content.
		/// </summary>
		internal override void BeforeWrite(ElbeLioDocument document)
		{
			if (_shape is FilledShape)
			{
				(_shape as FilledShape).Content.BeforeWrite(document);
			}
		}
		#endregion

		#region protected

		/// <summary>
		/// Builds the property list written to the markup, and applies a parsed list when set. Most
		/// entries are written only when they differ from the defaults that Init sets or that the
		/// property getters report.
		/// </summary>
		internal virtual RtfParamCollection Parameters
		{
			get
			{
				RtfParamCollection parameters = new RtfParamCollection(this);

				bool isLine;

				//get drawing canvas
				RtfDrawingCanvas drawingCanvas = this.GetNearOwner(typeof(RtfDrawingCanvas)) as RtfDrawingCanvas;

				// Position is written only inside a canvas. It is expressed relative to the canvas
				// by adding the canvas Left and Top.
				bool writeShapeRectangle = drawingCanvas != null;
				if (writeShapeRectangle)
				{
					float cleft = drawingCanvas.Left;
					float ctop = drawingCanvas.Top;

					// A line is written by its start and end points instead of its bounding box,
					// so the direction of the line is kept.
					if (this.ShapeType == ShapeType.Line)
					{
						Point sp = this.DrawingShape.StartPoint;
						Point ep = this.DrawingShape.EndPoint;

						parameters["relLeft"] = cleft + sp.X / 20d;
						parameters["relTop"] = ctop + sp.Y / 20d;
						parameters["relRight"] = cleft + ep.X / 20d;
						parameters["relBottom"] = ctop + ep.Y / 20d;
					}
					else
					{
						parameters["relLeft"] = cleft + Left;
						parameters["relTop"] = ctop + Top;
						parameters["relRight"] = cleft + Right;
						parameters["relBottom"] = ctop + Bottom;
					}
				}

				parameters["fRelFlipH"] = IsFlipHorizontal;
			    parameters["fRelFlipV"] = IsFlipVertical;

				parameters["shapeType"] = ShapeType;
				if (this.GeoRight > 0)
					parameters["geoRight"] = GeoRight;
				if (this.GeoBottom > 0)
					parameters["geoBottom"] = GeoBottom;

				if (this.ShapePath > 0)
				{
					parameters["shapePath"] = this.ShapePath;
				}

				if (this.Rotation > 0)
				{
					parameters["rotation"] = Rotation;
				}

				// The text properties are written for text boxes, or for any shape whose text id
				// is above the 65535 starting value.
				if (this.TextId > 65535 || this.ShapeType == ShapeType.TextBox)
				{
					if (this.TextId > 65535)
					{
						parameters["lTxid"] = this.TextId;
					}

					if (this.TextFlow != RtfTextFlow.LeftToRight)
					{
						parameters["txflTextFlow"] = (int)this.TextFlow;
					}

					if (this.IsLockText)
					{
						parameters["fLockText"] = this.IsLockText;
					}

					if (this.TextLeft != 4500)
					{
						// The margins are multiplied by 20 when written and divided by 20 when
						// read. For example, a margin of 100 is written as 2000.
						parameters["dxTextLeft"] = 20 * this.TextLeft;
					}

					if (this.TextTop != 2340)
					{
						parameters["dyTextTop"] = 20 * this.TextTop;
					}

					if (this.TextRight != 4500)
					{
						parameters["dxTextRight"] = 20 * this.TextRight;
					}

					if (this.TextBottom != 2340)
					{
						parameters["dyTextBottom"] = 20 * this.TextBottom;
					}

					if (!this.IsWrapText)
					{
						// Written only when wrapping is off. Tight is written when the shape fits
						// itself to its text, and the shape's wrap type is written otherwise.
						parameters["WrapText"] = (int)((byte)((this.IsFitShapeToText) ? ShapeWrapType.Tight : this.Wrap));
					}

					if (this.IsWrapText || this.IsFitShapeToText)
					{
						parameters["fFitShapeToText"] = this.IsFitShapeToText;
					}
				}

                if ((this.ShapeType == ShapeType.RoundRectangle)
                    && (this.AdjustValue != 200.0f))
                {
                    parameters["adjustValue"] = this.AdjustValue;
                }

				if (this.ShapeType == ShapeType.PictureFrame)
				{
					parameters["cxk"] = 0;
				}

				if (this.Picture != null)
				{
					this.Picture.BeforeWrite(this.Document);
					parameters["pib"] = this.Picture;

					// The picture is prepared for the document before it is stored as the "pib"
					// entry.
					parameters["pibFlags"] = 0x0002;
				}

				if (this.FillImage != null)
				{
					// A fresh picture object wraps the fill image on each call.
					RtfPicture pic = new RtfPicture(this.FillImage);
					pic.BeforeWrite(this.Document);
					parameters["fillBlip"] = pic;
				}

				if (this.Verticies != null)
				{
					parameters["pVerticies"] = this.Verticies;
				}
				if (this.SegmentInfo != null)
				{
					parameters["pSegmentInfo"] = this.SegmentInfo;
				}
				if (this.IsShadow)
				{
					parameters["fShadowOK"] = this.IsShadow;
				}
				if (this.Is3D)
				{
					parameters["f3DOK"] = this.Is3D;
				}
				if (this.IsConsistOfLines)
				{
					parameters["fLineOK"] = this.IsConsistOfLines;
				}
				if (this.IsFilled)
				{
					parameters["fillColor"] = this.FillColor;
				}
				if (this.FillOpacity != 65536)
				{
					parameters["fillOpacity"] = this.FillOpacity;
				}
				// The recolor flag is written whenever the opacity differs from 65536, and always
				// for text boxes.
				if (this.FillOpacity != 65536 || this.ShapeType == ShapeType.TextBox)
				{
					parameters["fRecolorFillAsPicture"] = this.IsRecolorFillAsPicture;
				}
				if (this.IsUseShapeAnchor || (this.ShapeType == ShapeType.TextBox && this.IsWrapText))
				{
					parameters["fUseShapeAnchor"] = this.IsUseShapeAnchor;
				}
				if (this.IsFill)
				{
					parameters["fFillOK"] = this.IsFill;
				}
				// Unlike most flags, "fFilled" is always written, whether it is true or false.
				parameters["fFilled"] = this.IsFilled;
				if (this.IsFilled && _shape is FilledShape && ((_shape as FilledShape).Fill != null))
				{
                    parameters["fillType"] = ((byte)((_shape as FilledShape).Fill.FillType)).ToString();
				}

                // A transparent line color counts as no line. In that case the line settings are
                // skipped and "fLine" is written as false.
                isLine = this.IsLine && !RtfColor.IsTransparent(this.LineColor);
				if (isLine)
				{
					// Black is the assumed default, so a black line color is not written.
					if (!RtfColor.IsBlack(this.LineColor))
					{
                        parameters["lineColor"] = this.LineColor;
					}

					if (this.IsLineEndArrowhead)
					{
						parameters["lineEndArrowhead"] = this.IsLineEndArrowhead;
					}

					if (!this.IsArrowheads)
					{
						parameters["fArrowheadsOK"] = this.IsArrowheads;
					}

					// 9525 is the default width here, so it is not written. Because of the integer
					// conversion in LineWidth, a shape holding 13 stored units reports 9172 and is
					// therefore written.
					if (this.LineWidth != 9525)
					{
						parameters["lineWidth"] = this.LineWidth;
					}

					if (this.LineDashing != 0)
					{
						parameters["lineDashing"] = this.LineDashing;
					}
				}

				if (this.IsNoFillHitTest)
				{
					parameters["fNoFillHitTest"] = this.IsNoFillHitTest;
				}

                // "fLine" is always written and reflects the visibility result computed above.
                parameters["fLine"] = isLine;

				if (!this.IsPreferRelativeResize)
				{
					parameters["fPreferRelativeResize"] = this.IsPreferRelativeResize;
				}

				// The hyperlink is serialized into a nested group in memory, and the bytes of that
				// group become the value of "pihlShape".
				if (this.Hyperlink.Length > 0)
				{
					using (MemoryStream stream_ = new MemoryStream())
					{
						using (RtfWriter writer = new RtfWriter(this.Document, stream_))
						{
							string hyperlink = this.Hyperlink;
							bool isAbsoluteLink = RtfHyperlink.IsAbsoluteLink(hyperlink);
							if (isAbsoluteLink && hyperlink[hyperlink.Length - 1] != '/')
								hyperlink += "/";

							writer.WriteStartSpecificGroup();
							writer.WriteName("hl");
							{
								writer.WriteStartGroup();
								writer.WriteName("hlfr");
								writer.WriteText(hyperlink, true, false);
								writer.WriteEndGroup();

								writer.WriteStartGroup();
								// An absolute link is written as the source, and any other link is
								// written as a location.
								writer.WriteName(isAbsoluteLink ? "hlsrc" : "hlloc");
								writer.WriteText(hyperlink, true, false);
								writer.WriteEndGroup();
							}
							writer.WriteEndGroup();

							//fill parameters
							parameters["pihlShape"] = stream_.ToArray();
							parameters["fIsButton"] = 1;
						}
					}
				}

				if (this.ZIndex != 0)
				{
					parameters["dhgt"] = (long)(int)this.ZIndex;
				}

				if (this.IsHidden)
				{
					parameters["fHidden"] = this.IsHidden;
				}

				parameters["fLayoutInCell"] = this.IsLayoutInCell;

		
                return parameters;
			}
			set
			{
				// A null or empty list changes nothing.
				if (value == null || value.IsEmpty) return;

				//get shape's drawing canvas
				RtfDrawingCanvas drawingCanvas = this.GetNearOwner(typeof(RtfDrawingCanvas)) as RtfDrawingCanvas;

				bool setShapeRectangle = drawingCanvas != null;
				if (setShapeRectangle)
				{
					float cleft = drawingCanvas.Left;
					float ctop = drawingCanvas.Top;

					// Edges that are missing from the list keep their current values, so a partial
					// list moves only the edges it names.
					float left = Left;
					float top = Top;
					float right = Right;
					float bottom = Bottom;

					if (value.Contains("relLeft"))
					{
						// The markup values are in twentieths and relative to the page, and they
						// are converted to canvas-relative units. With relLeft 2400 and a canvas
						// Left of 100, left is 120 - 100 = 20.
						left = Convert.ToInt32(value["relLeft"]) / 20f - cleft;
					}
					if (value.Contains("relTop"))
					{
						top = Convert.ToInt32(value["relTop"]) / 20f - ctop;
					}
					if (value.Contains("relRight"))
					{
						right = Convert.ToInt32(value["relRight"]) / 20f - cleft;
					}
					if (value.Contains("relBottom"))
					{
						bottom = Convert.ToInt32(value["relBottom"]) / 20f - ctop;
					}

					// The rectangle is set before the type. The type change copies the rectangle,
					// so the geometry survives the replacement.
#if WINDOWS_UWP
					// A line drawn up or to the left gives right < left or bottom < top, which Rect
					// refuses as a negative size; the two corners make the rectangle instead.
					Rectangle = new Rect(new Point(left, top), new Point(right, bottom));
#else
					Rectangle = new Rect(left, top, right - left, bottom - top);
#endif
				}

                if (value.Contains("fRelFlipH"))
                {
                    IsFlipHorizontal = (bool)value["fRelFlipH"];
                }

                if (value.Contains("fRelFlipV"))
                {
                    IsFlipVertical = (bool)value["fRelFlipV"];
                }

				if (value.Contains("shapeType"))
				{
					// Setting the type may replace the drawing shape. Every delegating setting
					// below is applied after this point, so it reaches the new shape.
					this.ShapeType = (ShapeType)value["shapeType"];
				}

				if (value.Contains("geoRight"))
				{
					GeoRight = Convert.ToInt32(value["geoRight"]) / 20f;
				}
				if (value.Contains("geoBottom"))
				{
					GeoBottom = Convert.ToInt32(value["geoBottom"]) / 20f;
				}

				if (value.Contains("shapePath"))
				{
					this.ShapePath = Convert.ToInt32(value["shapePath"]);
				}

				if (value.Contains("rotation"))
				{
					this.Rotation = Convert.ToInt32(value["rotation"]) / 20f;
				}

				// The text-box settings are read in the same way they are written: when a text id
				// is present, or when the shape is a text box.
				if (value.Contains("lTxid") || this.ShapeType == ShapeType.TextBox)
				{
					//text id
					if (value.Contains("lTxid"))
					{
						TextId = (Int32)value["lTxid"];
					}

					//text flow
					if (value.Contains("txflTextFlow"))
					{
						this.TextFlow = (RtfTextFlow)value["txflTextFlow"];
					}

					if (value.Contains("fLockText"))
					{
						this.IsLockText = (bool)value["fLockText"];
					}

					//shape's text offsets
					if (value.Contains("dxTextLeft"))
					{
						this.TextLeft = Convert.ToInt32(value["dxTextLeft"]) / 20;
					}
					if (value.Contains("dyTextTop"))
					{
						this.TextTop = Convert.ToInt32(value["dyTextTop"]) / 20;
					}
					if (value.Contains("dxTextRight"))
					{
						this.TextRight = Convert.ToInt32(value["dxTextRight"]) / 20;
					}
					if (value.Contains("dyTextBottom"))
					{
						this.TextBottom = Convert.ToInt32(value["dyTextBottom"]) / 20;
					}

					//text-shape wrapping
					if (value.Contains("WrapText") && ((int)value["WrapText"]) == 2)
					{//none
						this.IsWrapText = false;
					}

					if (value.Contains("fFitShapeToText"))
					{
						this.IsFitShapeToText = (bool)value["fFitShapeToText"];
					}
				}

				if (value.Contains("adjustValue"))
				{
					// The stored value is divided by 20. When written, it is not multiplied back.
					this.AdjustValue = ((float)value["adjustValue"]) / 20f;
				}

				//picture, if exist
				if (value.Contains("pib"))
				{
					RtfPicture pic = value["pib"] as RtfPicture;
					if (pic != null)
					{
						this.Picture = pic; 
					}
				}

				if (value.Contains("pVerticies"))
				{
					this.Verticies = (int[,])value["pVerticies"];
				}
				if (value.Contains("pSegmentInfo"))
				{
					this.SegmentInfo = (int[])value["pSegmentInfo"];
				}
				if (value.Contains("fShadowOK"))
				{
					this.IsShadow = (bool)value["fShadowOK"];
				}
				if (value.Contains("f3DOK"))
				{
					this.Is3D = (bool)value["f3DOK"];
				}
				if (value.Contains("fLineOK"))
				{
					this.IsConsistOfLines = (bool)value["fLineOK"];
				}
				if (value.Contains("fillColor"))
				{
					this.FillColor = (Color)value["fillColor"];
				}
				if (value.Contains("fillOpacity"))
				{
					this.FillOpacity = (Int32)value["fillOpacity"];
				}
				if (value.Contains("fRecolorFillAsPicture"))
				{
					this.IsRecolorFillAsPicture = (bool)value["fRecolorFillAsPicture"];
				}
				if (value.Contains("fUseShapeAnchor"))
				{
					this.IsUseShapeAnchor = (bool)value["fUseShapeAnchor"];
				}
				if (value.Contains("fFillOK"))
				{
					this.IsFill = (bool)value["fFillOK"];
				}
				if (value.Contains("fFilled"))
				{
					this.IsFilled = (bool)value["fFilled"];
				}
				if (value.Contains("lineColor"))
				{
					this.LineColor = (Color)value["lineColor"];
				}

				//line style
				if (value.Contains("lineEndArrowhead"))
				{
					// The value is stored as an integer, and any nonzero value counts as true.
					this.IsLineEndArrowhead = (((int)value["lineEndArrowhead"]) == 0) ? false : true;
				}

				if (value.Contains("fArrowheadsOK"))
				{
					this.IsArrowheads = (bool)value["fArrowheadsOK"];
				}

				if (value.Contains("lineWidth"))
				{
					this.LineWidth = (Int32)value["lineWidth"];
				}

				if (value.Contains("fNoFillHitTest"))
				{
					this.IsNoFillHitTest = (bool)value["fNoFillHitTest"];
				}

				if (value.Contains("fLine"))
				{
					this.IsLine = (bool)value["fLine"];
				}

				if (value.Contains("fPreferRelativeResize"))
				{
					this.IsPreferRelativeResize = (bool)value["fPreferRelativeResize"];
				}

				//hyperlink
				if (value.Contains("pihlShape"))
				{
					// The hyperlink group is parsed again from its string value. The last text
					// element that is found becomes the link.
					using (MemoryStream stream_ = new MemoryStream(Encoding.UTF8.GetBytes((string)(value["pihlShape"]))))
					{
						using (RtfReader reader = new RtfReader(this.Document, stream_))
						{
							while (reader.Read(false, false))
							{
								switch (reader.ElementType)
								{
									case RtfElementType.TextAttribute:
										this.Hyperlink = reader.Value;
										break;

									case RtfElementType.NameAttribure:
										switch (reader.Name)
										{
											case "hl": break;
											case "hlfr": break;
											case "hlsrc": break;
											case "hlloc": break;

											default:
												RtfInnerDocument.RtfFormat(reader);
												break;
										}
										break;

									case RtfElementType.NumberAttribure:
										RtfInnerDocument.RtfFormat(reader);
										break;

									case RtfElementType.NewLine:
									case RtfElementType.OrdinaryGroup:
									case RtfElementType.SpecificGroup:
										break;

									default:
										RtfInnerDocument.RtfFormat(reader);
										break;
								}
							}
						}
					}
				}

				if (value.Contains("dhgt"))
				{
					// The stored number is cast directly to the z-order type.
					this.ZIndex = (ZIndexType)(Convert.ToInt32(value["dhgt"]));
				}

				if (value.Contains("fHidden"))
				{
					this.IsHidden = (bool)value["fHidden"];
				}

				if (value.Contains("fLayoutInCell"))
				{
					this.IsLayoutInCell = (bool)value["fLayoutInCell"];
				}
			}
		}
		#endregion
    }
}
