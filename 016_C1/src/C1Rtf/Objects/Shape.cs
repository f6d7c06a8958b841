/*
 * Holds RTF shapes and serializes each one as a shp group. RtfShapeList accepts only RtfShape
 * items and rejects anything else in ValidateItem. RtfShape keeps geometry, line, fill, text box
 * and hyperlink settings in fields. On reading, nested groups are routed through ReadGroupContent.
 * On writing, Write throws away its children, builds a fresh shpinst destination from the fields,
 * adds a shptxt group for text boxes, writes, and clears again. Positions are written relative to
 * the shape's Parent, which must be a ShapeField.
 */
using System;
using System.Drawing;

namespace C1.C1Rtf.Objects
{
	internal class RtfShapeList : RtfCollection
	{
		internal RtfShapeList(ShapeField owner): base(owner)
		{
		}

		[System.Runtime.CompilerServices.IndexerName("Item")]
		public RtfShape this[int index]
		{
			get { return (RtfShape) base[index]; }
			set { base[index] = value; }
		}
		public override void Read(RtfReader br)
		{
			base.Read (br);
		}
		public override void Write(RtfWriter bw)
		{
			base.Write (bw);
		}
		public override string ToString()
		{
			return base.ToString ();
		}
		protected internal override void ValidateItem(RtfElement t)
		{
			// Runs before the base checks, so any non-shape item raises ArgumentException whatever
			// the base would accept.
			if (!(t is RtfShape))
				throw new ArgumentException("Need real RTF shape object.");

			base.ValidateItem (t);
		}
	}

	internal partial class RtfShape: RtfContainer
	{
		/// <summary>
		/// Only the parameterless constructor assigns it, from the static ShapeField.nextShapeId
		/// counter, pre-incremented.
		/// </summary>
		private int		_shapeId = -1;	// unique shape id
		private RtfNavigator _textArea = null;
		
		// positions
		private float _shapeLeft = 0;
		private float _shapeTop = 0;
		private float _shapeRight = 0;
		private float _shapeBottom = 0;
		private bool _flipH = false;		// flip shape horizontally
		private bool _flipV = false;		// flip shape vertically
		private RtfOption _shapeType =0;
		private int _shapePath =0;			// geometry path type
		private RtfPicture _picture = null;
		private float _rotation = 0;		// rotation in degree
		private bool _fFillOK = false;
		private bool _fFilled = false;
		private bool _arrowOK = true;
		private bool _fLayoutInCell = true;
		private Color _lineColor = Color.Black;
		/// <summary>
		/// Write emits lineWidth only while this differs from its initial 9525.
		/// </summary>
		private int _lineWidth = 9525;
		private bool _lineEndArrowhead = false;
		private Color _fillColor = Color.White;				// fill color
		/// <summary>
		/// Write emits fillOpacity, and with it fRecolorFillAsPicture, only when this differs from
		/// its initial 65536.
		/// </summary>
		private int _fillOpacity = 65536;		// fill opacity
		private bool _fRecolorFillAsPicture = false;
		private bool _fUseShapeAnchor = false;
		private bool _fLine = true;	
		private bool _fLineOK = false;
		private bool _fLockText = false;		
		private bool _fShadowOK = false;
		private bool _f3DOK = false;
		private bool _fNoFillHitTest = false;
		private bool _fPreferRelativeResize = true;
		/// <summary>
		/// Ids above this initial 65535 are written as lTxid and also force the text box block in
		/// Write.
		/// </summary>
		private int _textBoxId = 65535;	
		private TextFlowType _textFlow = 0;
		private float _textLeft = 4500;
		private float _textTop = 2340;
		private float _textRight = 4500;
		private float _textBottom = 2340;
		private bool _wrapText = true;		// wrap text
		private bool _fFitShapeToText = false;
		private float _shapeRight2 = 0;		// geometry shape right boundary
		private float _shapeBottom2 = 0;	// geometry shape bottom boundary
		/// <summary>
		/// Write emits this for round rectangles unless it equals 200, so the initial 0 is written
		/// for them.
		/// </summary>
		private float _adjustValue = 0f;			// geomotery adjust scale
		private int[,] _verticles = null;
		private int[] _segmentInfo = null;
		private string _href = "";
		internal RtfShape() : base("shp")
		{
			_textArea = new RtfNavigator();
			// Each shape created this way takes the next value of the shared counter, so ids rise
			// in construction order.
			_shapeId = ++ ShapeField.nextShapeId;
		}
		/// <summary>
		/// Takes no counter id and creates no text area, so both keep their initial -1 and null
		/// values.
		/// </summary>
		internal RtfShape(RtfReader br) 
		{
			Read(br);
		}

		// Properties ------------------------------------------------------------------
		internal int ShapeId
		{
			get { return _shapeId;}
			set { _shapeId = value;}
		}
		internal RtfNavigator ShapeText
		{
			get { return _textArea;}
			set { _textArea = value;}
		}
		internal float RelLeft
		{
			get { return _shapeLeft;}
			set { _shapeLeft = value;}
		}
		internal float RelTop
		{
			get { return _shapeTop;}
			set { _shapeTop = value;}
		}
		internal float RelRight
		{
			get { return _shapeRight;}
			set { _shapeRight = value;}
		}
		internal float RelBottom
		{
			get { return _shapeBottom;}
			set { _shapeBottom = value;}
		}
		internal bool FlipHorizontal
		{
			get { return _flipH;}
			set { _flipH = value;}
		}
		internal bool FlipVertical
		{
			get { return _flipV;}
			set { _flipV = value;}
		}
		internal RtfOption ShapeType
		{
			get { return _shapeType;}
			set { _shapeType = value;}
		}
		internal int ShapePath
		{
			get { return _shapePath;}
			set { _shapePath = value;}
		}
		internal RtfPicture Picture
		{
			get { return _picture;}
			set { _picture = value;}
		}
		internal float Rotation
		{
			get { return _rotation;}
			set { _rotation = value;}
		}
		internal bool FillOk
		{
			get { return _fFillOK;}
			set { _fFillOK = value;}
		}
		internal bool Filled
		{
			get { return _fFilled;}
			set { _fFilled = value;}
		}
		internal bool ArrowheadsOk
		{
			get { return _arrowOK;}
			set { _arrowOK = value;}
		}
		internal bool LayoutInCell
		{
			get { return _fLayoutInCell;}
			set { _fLayoutInCell = value;}
		}
		internal Color LineColor
		{
			get { return _lineColor;}
			set { _lineColor = value;}
		}
		internal int LineWidth
		{
			get { return _lineWidth;}
			set { _lineWidth = value;}
		}
		internal bool LineEndArrowhead
		{
			get { return _lineEndArrowhead;}
			set { _lineEndArrowhead = value;}
		}
		internal Color FillColor
		{
			get { return _fillColor;}
			set { _fillColor = value;}
		}
		internal int FillOpacity
		{
			get { return _fillOpacity;}
			set { _fillOpacity = value;}
		}
		internal bool RecolorFillAsPicture
		{
			get { return _fRecolorFillAsPicture;}
			set { _fRecolorFillAsPicture = value;}
		}
		internal bool UseShapeAnchor
		{
			get { return _fUseShapeAnchor;}
			set { _fUseShapeAnchor = value;}
		}
		internal bool Line
		{
			get { return _fLine;}
			set { _fLine = value;}
		}
		internal bool LineOk
		{
			get { return _fLineOK;}
			set { _fLineOK = value;}
		}
		internal bool LockText
		{
			get { return _fLockText;}
			set { _fLockText = value;}
		}
		internal bool ShadowOk
		{
			get { return _fShadowOK;}
			set { _fShadowOK = value;}
		}
		internal bool ThreeDOk
		{
			get { return _f3DOK;}
			set { _f3DOK = value;}
		}
		internal bool NoFillHitTest
		{
			get { return _fNoFillHitTest;}
			set { _fNoFillHitTest = value;}
		}
		internal bool PreferRelativeResize
		{
			get { return _fPreferRelativeResize;}
			set { _fPreferRelativeResize = value;}
		}
		internal int TextboxId
		{
			get { return _textBoxId;}
			set { _textBoxId = value;}
		}
		internal TextFlowType TextFlow
		{
			get { return _textFlow;}
			set { _textFlow = value;}
		}
		internal float TextLeft
		{
			get { return _textLeft;}
			set { _textLeft = value;}
		}
		internal float TextTop
		{
			get { return _textTop;}
			set { _textTop = value;}
		}
		internal float TextRight
		{
			get { return _textRight;}
			set { _textRight = value;}
		}
		internal float TextBottom
		{
			get { return _textBottom;}
			set { _textBottom = value;}
		}
		internal bool WrapText
		{
			get { return _wrapText;}
			set { _wrapText = value;}
		}
		internal bool FitShapeToText
		{
			get { return _fFitShapeToText;}
			set { _fFitShapeToText = value;}
		}
		internal float GeoRight
		{
			get { return _shapeRight2;}
			set { _shapeRight2 = value;}
		}
		internal float GeoBottom
		{
			get { return _shapeBottom2;}
			set { _shapeBottom2 = value;}
		}
		internal float AdjustValue
		{
			get { return _adjustValue;}
			set { _adjustValue = value;}
		}
		internal int[,] Vertices
		{
			get{ return _verticles;}
			set{ _verticles = value;}
		}
		internal int[] SegmentInfo
		{
			get{ return _segmentInfo;}
			set{ _segmentInfo = value;}
		}
		internal string Hyperlink
		{
			// Null reads as empty and one leading '#' is removed, so "#top" reads as "top"; Write
			// uses this stripped form.
			get { if (_href == null) return ""; if (_href.StartsWith("#")) return _href.Substring(1); else return _href;}
			set { _href = value;}
		}
		// Overrides ------------------------------------------------------------------
		protected internal override RtfContainer ReadGroupContent(RtfReader b, string tag)
		{
            // Groups tagged "*" become destinations and all others nested groups; each is added as
            // a child and returned so the reader goes on filling it.
            switch(tag)
			{
				case "*":
					RtfDestination shapeProp = new RtfDestination(b);
					Add(shapeProp);
					return shapeProp;
				default:
					NestedGroup shapeChildProp = new NestedGroup(b);
					Add(shapeChildProp);
					return shapeChildProp;
			}
		}
		public override void Read(RtfReader br)
		{
			base.Read(br);
		}
		public override void Write(RtfWriter bw)
		{
			// Discards children left by Read or by an earlier write; everything below is rebuilt
			// from the fields.
			Clear();

			RtfDestination shape = new RtfDestination("shpinst");
			shape.Add(new RtfNumericControl("shplid", _shapeId));
			// The parent must be a ShapeField, otherwise this cast throws InvalidCastException.
			ShapeField wp = (ShapeField)Parent;
			float left = wp.ShapeLeft;
			float top = wp.ShapeTop;
			// Coordinates are offset by the parent's position: a parent left of 100 with RelLeft
			// 20 and RelRight 80 writes relLeft 120 and relRight 180.
			shape.Children["relLeft"] = left+_shapeLeft;
			shape.Children["relTop"] = top+_shapeTop;
			shape.Children["relRight"] = left+_shapeRight;
			shape.Children["relBottom"] = top+_shapeBottom;
			shape.Children["fRelFlipH"] = _flipH;
			shape.Children["fRelFlipV"] = _flipV;
			shape.Children["shapeType"] = _shapeType;
			// Geometry bounds, path type and rotation are written only when positive.
			if (_shapeRight2 > 0) shape.Children["geoRight"] = _shapeRight2;
			if (_shapeBottom2 > 0) shape.Children["geoBottom"] = _shapeBottom2;
			if (_shapePath > 0) shape.Children["shapePath"] = _shapePath;
			if (_rotation>0) shape.Children["rotation"] = _rotation;
			// Text box properties are written for TEXTBOX shapes or ids above 65535; the margins
			// appear only when they differ from their initial 4500 and 2340.
			if (_textBoxId > 65535 || _shapeType == RtfOption.TEXTBOX)
			{
				if (_textBoxId > 65535)
					shape.Children["lTxid"] = _textBoxId;
				if (_textFlow != 0)
					shape.Children["txflTextFlow"] = (int)_textFlow;
				if (_fLockText)
					shape.Children["fLockText"] = _fLockText;
				if (_textLeft != 4500)
					shape.Children["dxTextLeft"] = _textLeft;
				if (_textTop != 2340)
					shape.Children["dyTextTop"] = _textTop;
				if (_textRight != 4500)
					shape.Children["dxTextRight"] = _textRight;
				if (_textBottom != 2340)
					shape.Children["dyTextBottom"] = _textBottom;
				// Turning wrapping off writes WrapText 2, and fFitShapeToText is then written only
				// if fitting is on.
				if (!_wrapText)
					shape.Children["WrapText"] = (int)2;
				if (_wrapText || _fFitShapeToText)
					shape.Children["fFitShapeToText"] = _fFitShapeToText;
			}
			if (_shapeType == RtfOption.ROUNDRECTANGLE && _adjustValue != 200)
			{
				shape.Children["adjustValue"] = _adjustValue;
			}
			if (_shapeType == RtfOption.PICTUREFRAME)
			{
				shape.Children["cxk"] = 0;
			}
			if (_picture != null)
			{
				// The picture is prepared against the document before it is stored as pib with
				// flags 2.
				_picture.BeforeWrite (this.Document);
				shape.Children["pib"] = _picture;
				shape.Children["pibFlags"] = 2;
			}
			if (_verticles != null)
			{
				shape.Children["pVerticies"] = _verticles;
			}
			if (_segmentInfo != null)
			{
				shape.Children["pSegmentInfo"] = _segmentInfo;
			}
			if (this._fShadowOK)
			{
				shape.Children["fShadowOK"] = _fShadowOK;
			}
			if (this._f3DOK)
			{
				shape.Children["f3DOK"] = _f3DOK;
			}
			if (this._fLineOK)
			{
				shape.Children["fLineOK"] = _fLineOK;
			}
			if (_fFilled)
			{
				shape.Children["fillColor"] = _fillColor;
			}
			if (_fillOpacity != 65536)
			{
				shape.Children["fillOpacity"] = _fillOpacity;
			}
			// fRecolorFillAsPicture goes with a changed opacity and is always written for text
			// boxes.
			if (this._fillOpacity != 65536 || _shapeType == RtfOption.TEXTBOX )
			{
				shape.Children["fRecolorFillAsPicture"] = _fRecolorFillAsPicture;
			}
			// fUseShapeAnchor is written when set, and for wrapping text boxes even when false.
			if (_fUseShapeAnchor || (_shapeType == RtfOption.TEXTBOX && _wrapText))
			{
				shape.Children["fUseShapeAnchor"] = _fUseShapeAnchor;
			}
			if (_fFillOK)
			{
				shape.Children["fFillOK"] = _fFillOK;
			}
			// fFilled is written on every call, as are fLine and fLayoutInCell below, while many
			// other flags appear only when true or changed.
			shape.Children["fFilled"] = _fFilled;
			// Line colour, end arrowhead and fArrowheadsOK are written together and only for a
			// non-black line, so arrowhead settings on a black line are not emitted.
			if (_lineColor != Color.Black)
			{
				shape.Children["lineColor"] = _lineColor;
				shape.Children["lineEndArrowhead"] = _lineEndArrowhead;
				shape.Children["fArrowheadsOK"] = this._arrowOK;
			}
			if (_lineWidth != 9525)
			{
				shape.Children["lineWidth"] = _lineWidth;
			}
			if (this._fNoFillHitTest)
			{
				shape.Children["fNoFillHitTest"] = _fNoFillHitTest;
			}
			shape.Children["fLine"] = _fLine;
			if (!this._fPreferRelativeResize)
			{
				shape.Children["fPreferRelativeResize"] = _fPreferRelativeResize;
			}
			// A hyperlink becomes an hl destination that holds the text twice: once in hlfr, and
			// once in hlsrc for a file path or in hlloc otherwise, as judged by
			// RtfHyperlink.IsFilePath; the shape is then flagged as a button.
			if(Hyperlink.Length > 0)
			{
				RtfDestination hl = new RtfDestination("hl");
				RtfGroup hlfr = new RtfGroup("hlfr");
				hlfr.ActiveItem.HasSpace = true;
				hlfr.Add(new TextRun(Hyperlink));
				hl.Add(hlfr);

				if (RtfHyperlink.IsFilePath(this.Hyperlink))
				{
					hlfr = new RtfGroup("hlsrc");
				}
				else
				{
					hlfr = new RtfGroup("hlloc");
				}
				hlfr.ActiveItem.HasSpace = true;
				hlfr.Add(new TextRun(Hyperlink));
				hl.Add(hlfr);

				shape.Children["pihlShape"] = hl;
				shape.Children["fIsButton"] = 1;
			}
			shape.Children["fLayoutInCell"] = _fLayoutInCell;
			if (_textBoxId == 65535)
			{
				shape.Children["fLayoutInCell"] = _fLayoutInCell;
			}
			// The destination is prepared with the document before it joins the children.
			shape.BeforeWrite(Document);
			Add(shape);
            
			// shape text
			RtfGroup r = null;
            // Only TEXTBOX shapes carry text, as a shptxt group wrapping the navigator held in
            // ShapeText.
            if (_shapeType == RtfOption.TEXTBOX)
			{
				r = new RtfGroup();
                r.Add(new RtfControlWord("shptxt"));
				r.ActiveItem.HasSpace = true;
                r.Add(this._textArea);
				r.BeforeWrite(this.Document);
				Add(r);
			}

			// Writes the rebuilt children, then clears them so that nothing built here outlives
			// the call.
			base.Write (bw);
			Clear();		
		}
		public override void BeforeWrite(C1.C1Rtf.RtfDocument document)
		{
			base.BeforeWrite(document);
        }
        public override string ToString() 
        {
            return base.ToString();
        }

    }
}
