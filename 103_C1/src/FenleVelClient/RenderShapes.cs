/*
 * Models shape render objects for a print document (straight lines, polygons, rectangles,
 * ellipses), each made of a RenderObject subclass and a ShapeProps subclass that holds its
 * geometry. The render object builds its props through the CreateProps factory inside
 * InitRenderObject, then exposes them through Shape and typed accessors, and copies and serializes
 * them with its own state. Every props class writes its base-class values before its own, and
 * reads by switching on the property id, passing ids it does not know to its base. Coordinate
 * setters check each Unit against absolute, reference and expression length types. RenderLine can
 * also turn two absolute endpoints into an enclosing box with endpoints relative to that box.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

using C1.FenleVelClient;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	#region C1RenderShapeBase 

	/// <summary>
	/// Shape render object that owns one ShapeProps instance, chosen by the concrete subclass
	/// through CreateProps, and carries it through serialization and AssignFrom.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class RenderShapeBase : RenderObject
	{
		#region properties ids

		/// <summary>
		/// Start of this class's property ids in the native stream; the props value is stored under
		/// the first id.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		const int c_pidProps = c_pidFirst + 0;
		#endregion

		#region props

		/// <summary>
		/// Created in InitRenderObject and never replaced afterwards; deserialization and
		/// AssignFrom write into this same instance.
		/// </summary>
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		[XmlElement("Properties")]
		ShapeProps _props;

		#endregion

		/// <summary>
		/// Factory each concrete shape overrides to pick its props type, for example LineProps for
		/// RenderLine or RectangleProps for RenderRectangle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected abstract ShapeProps CreateProps();

		public RenderShapeBase()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderShapeBase(C1PrintDocument document)
			: base(document)
		{
		}

		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// The props are written as one nested object after the base object's properties, and
			// are skipped when _props is null.
			writer.WriteObjectPropIfNotNull(c_pidProps, _props, false, false);
		}

		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				// Reads into the existing _props rather than creating a new one, so
				// InitRenderObject must already have filled the field.
				case c_pidProps: reader.ReadObject(_props, null, null); break;
				default: base.NS_DeserializeProp(reader); break;
			}
		}

		#region render object methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void InitRenderObject()
		{
			base.InitRenderObject();

			// Runs after the base initialization, so by the time a constructor body uses Shape,
			// Line or Rectangle the props already exist.
			_props = CreateProps();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool GetDefaultClip()
		{
			// Shape objects report false as their default clip setting.
			return false;
		}

		public override void AssignFrom(RenderObject source, bool assignDataBinding, bool assignChildren, bool assignAnchors, bool assignHyperlink, bool assignName, bool assignStyle)
		{
			base.AssignFrom(source, assignDataBinding, assignChildren, assignAnchors, assignHyperlink, assignName, assignStyle);

			// Props are copied only when the source is also a shape; each props class then copies
			// just the levels that both objects share, since every AssignFrom checks the source
			// type with as.
			RenderShapeBase aSource = source as RenderShapeBase;
			if (aSource != null)
			{
				_props.AssignFrom(aSource._props);
			}
		}

		#endregion

		#region public props

		/// <summary>
		/// Untyped access to the props; subclasses add Line, Rectangle and Ellipse accessors that
		/// cast this same object.
		/// </summary>
		public ShapeProps Shape
		{
			get
			{
				return _props;
			}
		}

		#endregion
	}

	#endregion

	#region C1LinePropsBase

	/// <summary>
	/// Shared props for shapes defined by a list of points, used by both the two-point line and the
	/// polygon.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal abstract class LinePropsBase : ShapeProps
	{
		#region properties ids

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		const int c_pidPoints = c_pidFirst + 0;
		const int c_pidResolvedPoints = c_pidFirst + 1;

		#endregion

		#region props

		/// <summary>
		/// Point list in the shape's coordinate space; held as an array of UnitPoint structs, so
		/// each element is stored by value.
		/// </summary>
		[XmlElement("Points")]
		[C1TypeSerialization(C1TypeSerializationEnum.None)]
		UnitPoint[] _points;

		#endregion

		public LinePropsBase()
		{
		}

		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// The whole point array is written as one struct-array property; on reading it is
			// replaced by a new array.
			writer.WriteStructArrayProp(c_pidPoints, _points);
		}

		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidPoints: _points = reader.ReadStructArray<UnitPoint>(); break;
				default: base.NS_DeserializeProp(reader); break;
			}
		}

		/// <summary>
		/// Raw access with no coordinate checks; PolygonProps hides this with a checking version,
		/// and LineProps indexes into it directly.
		/// </summary>
		internal UnitPoint[] Points
		{
			get
			{
				return _points;
			}
			set
			{
				_points = value;
			}
		}

		public override void AssignFrom(ShapeProps source)
		{
			// The point array is copied before base.AssignFrom runs, the reverse of the order the
			// other props classes use.
			LinePropsBase aSource = source as LinePropsBase;
			if (aSource != null)
			{
				if (aSource._points == null)
				{
					_points = null;
				}
				else
				{
					// Clone gives a new array, and because UnitPoint is a struct the elements are
					// copied too, so later edits to one shape's points do not reach the other.
					_points = (UnitPoint[])aSource._points.Clone();
				}
			}

			base.AssignFrom(source);
		}

		static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
	}

	#endregion

	#region C1RenderLineBase

	/// <summary>
	/// Common base for shapes that draw lines; adds a Line accessor typed as LinePropsBase.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal abstract class RenderLineBase : RenderShapeBase
	{
		public RenderLineBase()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLineBase(C1PrintDocument document)
			: base(document)
		{
		}

		public LinePropsBase Line
		{
			get
			{
				// Cast succeeds only when the subclass's CreateProps returned a LinePropsBase,
				// which RenderLine and RenderPolygon both do.
				return (LinePropsBase)Shape;
			}
		}
	}

	#endregion

	#region C1LineProps

	/// <summary>
	/// Props for a single straight segment stored as exactly two points; X1/Y1 map to Points[0] and
	/// X2/Y2 to Points[1].
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class LineProps : LinePropsBase
	{
		public LineProps()
		{
			// The default segment runs from (Unit.Empty, Unit.Empty) to (SelfWidth, SelfHeight),
			// so a new line spans the object's own box from one corner to the opposite one.
			Points = new UnitPoint[2] { new UnitPoint(c_DefX1, c_DefY1), new UnitPoint(c_DefX2, c_DefY2) };
		}

		public Unit X1
		{
			get
			{
				// Needs Points to hold at least two elements; the constructor provides two, but
				// the base Points setter accepts any array.
				return Points[0].X;
			}
			set
			{
				// The value is checked by CheckCoord against the allowed length types before it is
				// stored; the same check guards Y1, X2 and Y2.
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				// Assigning to a field of an array element changes the struct in place, which is
				// why the point array is used here instead of a local copy.
				Points[0].X = value;
			}
		}

		public Unit Y1
		{
			get
			{
				return Points[0].Y;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[0].Y = value;
			}
		}

		public Unit X2
		{
			get
			{
				return Points[1].X;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[1].X = value;
			}
		}

		public Unit Y2
		{
			get
			{
				return Points[1].Y;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				Points[1].Y = value;
			}
		}

		/// <summary>
		/// Default endpoint values used only by the constructor; the second point is given in
		/// self-relative lengths.
		/// </summary>
		static readonly Unit c_DefX1 = Unit.Empty;
		static readonly Unit c_DefY1 = Unit.Empty;
		static readonly Unit c_DefX2 = new Unit(LengthRef.Predefined.SelfWidth);
		static readonly Unit c_DefY2 = new Unit(LengthRef.Predefined.SelfHeight);
		static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
	}

	#endregion

	#region C1RenderLine

	/// <summary>
	/// Straight-line render object built on LineProps.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderLine : RenderLineBase
	{
		public RenderLine()
			: this(null)
		{
		}

		/// <summary>
		/// Constructor without a document; it passes null as the document to the full overload.
		/// </summary>
		public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine)
			: this(null, x1, y1, x2, y2, shapeLine)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderLine(C1PrintDocument document, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine)
			: this(document)
		{
			// A line style is required; every other argument is used as given.
			if (shapeLine == null)
				throw new ArgumentNullException("shapeLine");

			// Only when all four coordinates are absolute can the endpoints be compared, so only
			// then is the object's own box derived from them.
			if (x1.IsAbs && x2.IsAbs && y1.IsAbs && y2.IsAbs)
			{
				Unit x, y, width, height;
				Unit lineX1, lineY1, lineX2, lineY2;

				// Works out the enclosing box in document coordinates together with endpoints
				// relative to that box, traced in GetRenderLineParams below.
				GetRenderLineParams(document, Style, x1, y1, x2, y2, shapeLine,
					out x, out y, out width, out height,
					out lineX1, out lineY1, out lineX2, out lineY2);

				X = x;
				Y = y;
				Width = width;
				Height = height;
				Line.X1 = lineX1;
				Line.Y1 = lineY1;
				Line.X2 = lineX2;
				Line.Y2 = lineY2;
			}
			else //not calculatable
			{
				// With any relative or expression coordinate the endpoints are stored as given,
				// and the object's own X, Y, Width and Height keep their defaults.
				Line.X1 = x1;
				Line.Y1 = y1;
				Line.X2 = x2;
				Line.Y2 = y2;
			}

			Style.ShapeLine = shapeLine;
		}

		/// <summary>
		/// Turns two absolute endpoints into a box position and size plus endpoints inside that
		/// box, choosing among vertical, horizontal and diagonal cases. Sizes are built as
		/// expression strings formatted with Utils.FloatFormatInfo, so they are evaluated later.
		/// All four inputs are cast to LengthAbs, so a caller must pass only absolute units or the
		/// cast fails.
		/// </summary>
		internal static void GetRenderLineParams(C1PrintDocument document, Style style, Unit x1, Unit y1, Unit x2, Unit y2, LineDef shapeLine,
			out Unit x, out Unit y, out Unit width, out Unit height,
			out Unit lineX1, out Unit lineY1, out Unit lineX2, out Unit lineY2)
		{
			LengthAbs ax1 = (LengthAbs)x1.AsUnit;
			LengthAbs ax2 = (LengthAbs)x2.AsUnit;
			LengthAbs ay1 = (LengthAbs)y1.AsUnit;
			LengthAbs ay2 = (LengthAbs)y2.AsUnit;

			LengthAbs min_x, max_x, min_y, max_y;
			int int_cmp_x;
			// A result of -1 is read as ax1 before ax2; -2 throws; any other result, 0 included,
			// makes ax2 the minimum. Example: x1 = 3cm, x2 = 1cm gives min_x = 1cm, max_x = 3cm.
			if ((int_cmp_x = ax1.Compare(ax2, document, null)) == -1)
			{
				min_x = ax1;
				max_x = ax2;
			}
			else if(int_cmp_x == -2)
			{
				throw new ArgumentException();
			}
			else
			{
				min_x = ax2;
				max_x = ax1;
			}

			int int_cmp_y;
			// Same ordering for the y values, except that no result leads to an exception here.
			if ((int_cmp_y = ay1.Compare(ay2, document, null)) == -1)
			{
				min_y = ay1;
				max_y = ay2;
			}
			else
			{
				min_y = ay2;
				max_y = ay1;
			}

			// Equal x values mean a vertical line. Example: x = 2cm, y from 1cm to 5cm, line width
			// 1pt gives x = "2cm - (1pt) / 2", width = "1pt", height = "5cm-(1cm)", so the box is
			// one line width wide and centred on x.
			if(int_cmp_x == 0) //vertical 
			{
				x = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", min_x, shapeLine.Width));
				y = (Unit)min_y;
				width = new Unit((string)shapeLine.Width);
				height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", max_y, min_y));

				// The segment runs down the horizontal centre of the box from its top, Unit.Empty,
				// to SelfHeight.
				lineX1 = (Unit)LengthExp.Predefined.HorzCenter;
				lineY1 = Unit.Empty;
				lineX2 = (Unit)LengthExp.Predefined.HorzCenter;
				lineY2 = (Unit)LengthRef.Predefined.SelfHeight;
			}
			else if(int_cmp_y == 0) //horizontal 
			{
				x = (Unit)min_x;
				y = new Unit(string.Format(Utils.FloatFormatInfo, "{0} - ({1}) / 2", min_y, shapeLine.Width));
				width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", max_x, min_x));
				height = new Unit((string)shapeLine.Width);

				lineX1 = Unit.Empty;
				lineY1 = (Unit)LengthExp.Predefined.VertCenter;
				lineX2 = (Unit)LengthRef.Predefined.SelfWidth;
				lineY2 = (Unit)LengthExp.Predefined.VertCenter;
			}
			else //diagonal
			{
				// Diagonal line: the box spans both extents. Example: (4cm, 1cm) to (1cm, 3cm)
				// gives x = 1cm, y = 1cm, width = "4cm-(1cm)", height = "3cm-(1cm)".
				x = (Unit)min_x;
				y = (Unit)min_y;
				width = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", max_x, min_x));
				height = new Unit(string.Format(Utils.FloatFormatInfo, "{0}-({1})", max_y, min_y));

				// Each endpoint coordinate becomes Unit.Empty when it equals the minimum and the
				// self width or height otherwise. In the example above the line goes from
				// (SelfWidth, Empty) to (Empty, SelfHeight), which keeps its direction.
				lineX1 = min_x.Compare(ax1, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfWidth;
				lineY1 = min_y.Compare(ay1, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfHeight;
				lineX2 = min_x.Compare(ax2, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfWidth;
				lineY2 = min_y.Compare(ay2, document, null) == 0 ? Unit.Empty : (Unit)LengthRef.Predefined.SelfHeight;
			}
			
		}

		protected override RenderObject CreateSame()
		{
			// Returns a new empty line of the same type bound to the same document.
			return new RenderLine(Document);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new LineProps();
		}

		/// <summary>
		/// Narrows the inherited Line accessor to LineProps so that X1..Y2 can be reached.
		/// </summary>
		public new LineProps Line
		{
			get { return (LineProps)base.Line; }
		}
	}

	#endregion

	#region C1PolygonProps

	/// <summary>
	/// Props for a polyline or polygon with any number of points, plus a flag that marks it as
	/// closed.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class PolygonProps : LinePropsBase
	{
		#region properties ids
		/// <summary>
		/// Hides the inherited 1001 start with 2001, so this class's ids stay apart from the
		/// LinePropsBase ids that share the same stream and fall through to the base reader.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 2001;
		const int c_pidClosed = PolygonProps.c_pidFirst + 0;
		#endregion

		#region default values
		internal const bool c_DefClosed = false;
		#endregion

		#region privates
		/// <summary>
		/// Default is false; it is written only when it differs from c_DefClosed.
		/// </summary>
		[DefaultValue(false)]
		[XmlAttribute("Closed")]
		bool _closed;
		#endregion

		#region ctors

		public PolygonProps()
		{
			// Goes through the checking setter below, which returns early because the base array
			// is already null.
			Points = null;
			_closed = false;
		}

		#endregion

		#region serialization

		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			writer.WriteBoolProp(c_pidClosed, _closed, c_DefClosed);
		}

		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidClosed: _closed = reader.ReadBool(); break;
				default: base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion

		/// <summary>
		/// Copies the point array through the base class first, then copies the closed flag only
		/// when the source is also a polygon.
		/// </summary>
		public override void AssignFrom(ShapeProps source)
		{
			base.AssignFrom(source);

			PolygonProps aSource = source as PolygonProps;
			if (aSource != null)
			{
				_closed = aSource._closed;
			}
		}

		/// <summary>
		/// Checking version of the point list: every point's X and Y is validated before the array
		/// is stored.
		/// </summary>
		public new UnitPoint[] Points
		{
			get
			{
				return base.Points;
			}
			set
			{
				// Reference comparison: handing back the same array object skips the checks, even
				// if its elements changed since it was stored.
				if (base.Points == value)
					return;
				// Null is stored without checks and clears the point list.
				if (value != null)
				{
					foreach (UnitPoint pt in value)
					{
						CheckCoord(pt.X.AsUnit, s_PossibleLengthTypes);
						CheckCoord(pt.Y.AsUnit, s_PossibleLengthTypes);
					}
				}
				// Stores the caller's array itself, not a copy, so later changes to that array
				// change the shape.
				base.Points = value;
			}
		}

		public bool Closed
		{
			get { return _closed; }
			set { _closed = value; }
		}

		static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
	}

	#endregion

	#region C1RenderPolygon

	/// <summary>
	/// Polygon render object; it only adds the PolygonProps factory and a typed Line accessor to
	/// RenderLineBase.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class RenderPolygon : RenderLineBase
	{
		public RenderPolygon()
			: this(null)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderPolygon(C1PrintDocument document)
			: base(document)
		{
		}

		protected override RenderObject CreateSame()
		{
			return new RenderPolygon(Document);
		}

		protected override ShapeProps CreateProps()
		{
			return new PolygonProps();
		}

		/// <summary>
		/// Narrows the inherited Line accessor to PolygonProps so that Closed and the checking
		/// Points setter can be reached.
		/// </summary>
		public new PolygonProps Line
		{
			get { return (PolygonProps)base.Line; }
		}
	}

	#endregion

	#region C1RectangleProps

	/// <summary>
	/// Props for a shape bounded by a rectangle inside the render object, given as an X, Y, Width,
	/// Height box.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class RectangleProps : ShapeProps
	{
		#region properties ids

		/// <summary>
		/// Start of the rectangle property ids; EllipsePartProps continues from 2001.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		const int c_pidX = c_pidFirst + 0;
		const int c_pidY = c_pidFirst + 1;
		const int c_pidWidth = c_pidFirst + 2;
		const int c_pidHeight = c_pidFirst + 3;
		const int c_pidResolvedBounds = c_pidFirst + 4;

		#endregion

		#region privates

		[XmlAttribute("X")]
		Unit _x;
		[XmlAttribute("Y")]
		Unit _y;
		[XmlAttribute("Width")]
		Unit _width;
		[XmlAttribute("Height")]
		Unit _height;

		#endregion

		#region default values

		/// <summary>
		/// Defaults place the box at Unit.Empty and size it to SelfWidth by SelfHeight, so by
		/// default the shape fills the object's own area.
		/// </summary>
		static readonly Unit c_DefX = Unit.Empty;
		static readonly Unit c_DefY = Unit.Empty;
		static readonly Unit c_DefWidth = new Unit(LengthRef.Predefined.SelfWidth);
		static readonly Unit c_DefHeight = new Unit(LengthRef.Predefined.SelfHeight);

		#endregion

		#region ctors

		public RectangleProps()
		{
			_x = c_DefX;
			_y = c_DefY;
			_width = c_DefWidth;
			_height = c_DefHeight;
		}

		#endregion

		#region serialization

		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// Each value is passed to the writer together with its default; the reader leaves the
			// default set by the constructor for any id that is absent.
			writer.WriteStructProp(c_pidX, _x, c_DefX);
			writer.WriteStructProp(c_pidY, _y, c_DefY);
			writer.WriteStructProp(c_pidWidth, _width, c_DefWidth);
			writer.WriteStructProp(c_pidHeight, _height, c_DefHeight);
		}

		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidX: reader.ReadStruct(ref _x); break;
				case c_pidY: reader.ReadStruct(ref _y); break;
				case c_pidWidth: reader.ReadStruct(ref _width); break;
				case c_pidHeight: reader.ReadStruct(ref _height); break;
				default: base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion

		/// <summary>
		/// Base values are copied first, then the four box values when the source is also rectangle
		/// props; Unit values are copied on assignment.
		/// </summary>
		public override void AssignFrom(ShapeProps source)
		{
			base.AssignFrom(source);

			RectangleProps aSource = source as RectangleProps;
			if (aSource != null)
			{
				_x = aSource._x;
				_y = aSource._y;
				_width = aSource._width;
				_height = aSource._height;
			}
		}

		public Unit X
		{
			get
			{
				return _x;
			}
			set
			{
				// The same CheckCoord test is used by all four setters, with the three length
				// types in s_PossibleLengthTypes.
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_x = value;
			}
		}

		public Unit Y
		{
			get
			{
				return _y;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_y = value;
			}
		}

		public Unit Width
		{
			get
			{
				return _width;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_width = value;
			}
		}

		public Unit Height
		{
			get
			{
				return _height;
			}
			set
			{
				CheckCoord(value.AsUnit, s_PossibleLengthTypes);
				_height = value;
			}
		}

		/// <summary>
		/// Protected, so subclasses can reuse the same list of accepted length types.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected static Type[] s_PossibleLengthTypes = new Type[] { typeof(LengthAbs), typeof(LengthRef), typeof(LengthExp) };
	}

	#endregion

	#region C1RenderRectangle

	/// <summary>
	/// Rectangle render object. Its constructors store sizes and positions in the RectangleProps
	/// box (not in the object's own X, Y, Width, Height) and put line and fill settings on Style.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class RenderRectangle : RenderShapeBase
	{
		public RenderRectangle()
			: this(null)
		{
		}

		/// <summary>
		/// Constructors without a document pass null as the document to the matching overload
		/// below.
		/// </summary>
		public RenderRectangle(Unit width, Unit height)
			: this(null, width, height)
		{
		}

		public RenderRectangle(Unit width, Unit height, LineDef shapeLine)
			: this(null, width, height, shapeLine)
		{
		}

		public RenderRectangle(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(null, width, height, shapeLine, shapeFillColor)
		{
		}

		public RenderRectangle(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(null, width, height, shapeLine, shapeFillBrush)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height)
			: this(null, x, y, width, height)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this(null, x, y, width, height, shapeLine)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(null, x, y, width, height, shapeLine, shapeFillColor)
		{
		}

		public RenderRectangle(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(null, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height)
			: this(document)
		{
			// The size goes through the checking setters of the props.
			Rectangle.Width = width;
			Rectangle.Height = height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine)
			: this(document, width, height)
		{
			// Each longer overload first runs the shorter one and then adds a single style
			// setting, here the outline.
			Style.ShapeLine = shapeLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(document, width, height, shapeLine)
		{
			// Fill can be set either as a solid colour or as a brush; each of these two overloads
			// sets only the one it receives.
			Style.ShapeFillColor = shapeFillColor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(document, width, height, shapeLine)
		{
			Style.ShapeFillBrush = shapeFillBrush;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height)
			: this(document, width, height)
		{
			// Runs after the width and height overload, so the box size passes through the setters
			// twice with the same values.
			Rectangle.X = x;
			Rectangle.Y = y;
			Rectangle.Width = width;
			Rectangle.Height = height;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this(document, x, y, width, height)
		{
			Style.ShapeLine = shapeLine;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(document, x, y, width, height, shapeLine)
		{
			Style.ShapeFillColor = shapeFillColor;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderRectangle(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(document, x, y, width, height, shapeLine)
		{
			Style.ShapeFillBrush = shapeFillBrush;
		}

		protected override RenderObject CreateSame()
		{
			// Returns a new empty rectangle of the same type bound to the same document.
			return new RenderRectangle(Document);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override ShapeProps CreateProps()
		{
			return new RectangleProps();
		}

		public RectangleProps Rectangle
		{
			// Cast succeeds because CreateProps returns RectangleProps; RenderEllipse inherits
			// this factory, so its props have the same type.
			get { return (RectangleProps)base.Shape; }
		}
	}

	#endregion

	#region C1RenderEllipse

	/// <summary>
	/// Ellipse render object that reuses the rectangle's props and constructors; the box in its
	/// RectangleProps bounds the ellipse.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscate]
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class RenderEllipse : RenderRectangle
	{
		public RenderEllipse()
			: this(null)
		{
		}

		public RenderEllipse(Unit width, Unit height)
			: this(null, width, height)
		{
		}

		public RenderEllipse(Unit width, Unit height, LineDef shapeLine)
			: this(null, width, height, shapeLine)
		{
		}

		public RenderEllipse(Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(null, width, height, shapeLine, shapeFillColor)
		{
		}

		public RenderEllipse(Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(null, width, height, shapeLine, shapeFillBrush)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height)
			: this(null, x, y, width, height)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: this(null, x, y, width, height, shapeLine)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: this(null, x, y, width, height, shapeLine, shapeFillColor)
		{
		}

		public RenderEllipse(Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: this(null, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		/// <summary>
		/// Each constructor forwards straight to the RenderRectangle overload with the same
		/// arguments.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document)
			: base(document)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height)
			: base(document, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine)
			: base(document, width, height, shapeLine)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: base(document, width, height, shapeLine, shapeFillColor)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: base(document, width, height, shapeLine, shapeFillBrush)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height)
			: base(document, x, y, width, height)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine)
			: base(document, x, y, width, height, shapeLine)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Color shapeFillColor)
			: base(document, x, y, width, height, shapeLine, shapeFillColor)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEllipse(C1PrintDocument document, Unit x, Unit y, Unit width, Unit height, LineDef shapeLine, Brush shapeFillBrush)
			: base(document, x, y, width, height, shapeLine, shapeFillBrush)
		{
		}

		protected override RenderObject CreateSame()
		{
			// Returns a new RenderEllipse so that copies keep the ellipse type instead of becoming
			// rectangles.
			return new RenderEllipse(Document);
		}

		/// <summary>
		/// Another name for Rectangle that returns the same props object.
		/// </summary>
		public RectangleProps Ellipse
		{
			get { return Rectangle; }
		}
	}

	#endregion

	#region C1RenderEllipsePartProps

	/// <summary>
	/// Rectangle props extended with a start angle and a sweep angle, both floats, for a part of an
	/// ellipse.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	[SmartAssembly.Attributes.DoNotObfuscate]
	internal class EllipsePartProps : RectangleProps
	{
		#region properties ids

		/// <summary>
		/// Hides the rectangle's 1001 start with 2001, so the angle ids cannot clash with the box
		/// ids that fall through to the RectangleProps reader.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 2001;
		const int c_pidStartAngle = c_pidFirst + 0;
		const int c_pidSweepAngle = c_pidFirst + 1;

		#endregion

		#region default values
		/// <summary>
		/// With the default start of 0 and sweep of 360 the part covers the whole ellipse.
		/// </summary>
		internal const float c_DefStartAngle = 0.0f;
		internal const float c_DefSweepAngle = 360.0f;
		#endregion

		#region privates

		[DefaultValue(c_DefStartAngle)]
		[XmlAttribute("StartAngle")]
		float _startAngle;
		[DefaultValue(c_DefSweepAngle)]
		[XmlAttribute("SweepAngle")]
		float _sweepAngle = c_DefSweepAngle;

		#endregion

		#region ctors

		public EllipsePartProps()
		{
		}

		#endregion

		#region serialization

		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);

			// Both angles are written together with their defaults, so values left at the default
			// need not be stored.
			writer.WriteFloatProp(c_pidStartAngle, _startAngle, c_DefStartAngle);
			writer.WriteFloatProp(c_pidSweepAngle, _sweepAngle, c_DefSweepAngle);
		}

		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidStartAngle: _startAngle = reader.ReadFloat(); break;
				case c_pidSweepAngle: _sweepAngle = reader.ReadFloat(); break;
				default: base.NS_DeserializeProp(reader); break;
			}
		}

		#endregion

		/// <summary>
		/// Box values are copied through the base class first, then both angles when the source is
		/// also an ellipse part.
		/// </summary>
		public override void AssignFrom(ShapeProps source)
		{
			base.AssignFrom(source);

			EllipsePartProps aSource = source as EllipsePartProps;
			if (aSource != null)
			{
				_startAngle = aSource._startAngle;
				_sweepAngle = aSource._sweepAngle;
			}
		}

		/// <summary>
		/// Stored as given, with no range checks; the same holds for SweepAngle.
		/// </summary>
		public float StartAngle
		{
			get { return _startAngle; }
			set { _startAngle = value; }
		}

		public float SweepAngle
		{
			get { return _sweepAngle; }
			set { _sweepAngle = value; }
		}
	}

	#endregion
}
