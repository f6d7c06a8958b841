/*
 * Defines double-precision point and rectangle value types, with conversions to and from the int
 * and float types of System.Drawing. PointD marks a missing point with NaN in both coordinates.
 * That marker becomes the (int.MinValue, int.MinValue) pair for Point and a NaN pair for PointF,
 * and converts back to NaN when read in. RectangleD stores location and size as four doubles and
 * derives Right and Bottom, with inclusive edges in its containment and overlap tests. Both
 * structs are mutable, so Offset, Add and Inflate change only the copy they are called on;
 * properties such as Location return new values.
 */
using System;
using System.Drawing;

#region Point

internal struct PointD
{
	private double	m_nPointX;
	private double	m_nPointY;

	//********************************************************************
	// class operators
	//********************************************************************
	public static bool IsValid(PointF pt)
	{
		// A point is invalid only when both coordinates are NaN; (NaN, 3) still counts as valid.
		return !(float.IsNaN(pt.X) && float.IsNaN(pt.Y));
	}
	public static bool IsValid(System.Drawing.Point pt)
	{
		// Invalid only when both coordinates equal int.MinValue, which matches the EmptyPoint
		// marker.
		return pt.X != int.MinValue || pt.Y != int.MinValue;
	}
	public static bool IsValid(PointD pt)
	{
		return !(double.IsNaN(pt.m_nPointX) && double.IsNaN(pt.m_nPointY));
	}
	/// <summary>
	/// Same test as IsValid(PointD), applied to this instance; ToPoint and ToPointF use it to
	/// choose the empty marker.
	/// </summary>
	private bool HasCoordinates
	{
		get { return !(double.IsNaN(m_nPointX) && double.IsNaN(m_nPointY)); }
	}
	/// <summary>
	/// Because NaN never equals NaN, IsSamePoint returns false for Empty even when it is compared
	/// with another Empty.
	/// </summary>
	public static PointD Empty
	{
		get { return new PointD(double.NaN,double.NaN); }
	}
	public static PointF EmptyF
	{
		get { return new PointF(float.NaN,float.NaN); }
	}
	public static System.Drawing.Point EmptyPoint
	{
		get { return new System.Drawing.Point(int.MinValue,int.MinValue); }
	}
	/// <summary>
	/// Unlike Empty, (0,0) is a valid point.
	/// </summary>
	public static PointD Zero
	{
		get { return new PointD(0,0); }
	}
	public PointD(int x, int y)
	{
		m_nPointX = x;
		m_nPointY = y;
	}
	public PointD(float x, float y)
	{
		m_nPointX = x;
		m_nPointY = y;
	}
	public PointD(double x, double y) 
	{
		m_nPointX = x;
		m_nPointY = y;
	}
	public PointD(PointD pt)
	{
		m_nPointX = pt.m_nPointX;
		m_nPointY = pt.m_nPointY;
	}
	/// <summary>
	/// Converts the EmptyPoint sentinel to the NaN pair, so an empty point survives a ToPoint and
	/// back round trip.
	/// </summary>
	public PointD(System.Drawing.Point pt)
	{
		if (IsValid(pt))
		{
			m_nPointX = pt.X;
			m_nPointY = pt.Y;
		}
		else
		{
			m_nPointX = double.NaN;
			m_nPointY = double.NaN;
		}
	}
	/// <summary>
	/// Only a PointF with both coordinates NaN becomes the NaN pair; float widens to double
	/// exactly.
	/// </summary>
	public PointD(System.Drawing.PointF pt)
	{
		if (IsValid(pt))
		{
			m_nPointX = pt.X;
			m_nPointY = pt.Y;
		}
		else
		{
			m_nPointX = double.NaN;
			m_nPointY = double.NaN;
		}
	}

	//********************************************************************
	// class members
	//********************************************************************
	public double X
	{
		get { return m_nPointX; }
		set { m_nPointX = value; }
	}
	public double Y
	{
		get { return m_nPointY; }
		set { m_nPointY = value; }
	}
	public bool IsZero
	{
		get { return m_nPointX == 0 && m_nPointY == 0; }
	}
	public void Offset(double x, double y)
	{
		m_nPointX += x;
		m_nPointY += y;
	}
	public bool IsSamePoint(PointD pt)
	{
		// Exact comparison of doubles; any NaN coordinate makes the result false.
		return m_nPointX == pt.m_nPointX && m_nPointY == pt.m_nPointY;
	}

	/// <summary>
	/// Any object that is not a boxed PointD, null included, gives false; otherwise the check is
	/// the same as IsSamePoint.
	/// </summary>
	public bool EqualsObject(object obj)
	{
		return (obj is PointD) && this.IsSamePoint((PointD)obj);
	}
	public System.Drawing.Point ToPoint()
	{
		if (HasCoordinates)
		{
			// Adding 0.5 and truncating rounds to the nearest integer for positive values: 2.5
			// gives 3 and 2.4 gives 2.
			return new System.Drawing.Point((int)(m_nPointX + 0.5),(int)(m_nPointY + 0.5));
		}
		else
		{
			// Returns the same sentinel as EmptyPoint, so the PointD(Point) constructor turns it
			// back into the NaN pair.
			return new System.Drawing.Point(int.MinValue,int.MinValue);
		}
	}

	public PointF ToPointF()
	{
		if (HasCoordinates)
		{
			return new PointF((float)m_nPointX,(float)m_nPointY);
		}
		else
		{
			return new PointF(float.NaN,float.NaN);
		}
	}
	/// <summary>
	/// Euclidean distance: from (0,0) to (3,4) it is sqrt(9+16) = 5. A NaN coordinate makes the
	/// result NaN.
	/// </summary>
	public double DistanceTo(PointD pt)
	{
		double	fDX	= pt.m_nPointX - m_nPointX;
		double	fDY	= pt.m_nPointY - m_nPointY;
		return (double)Math.Sqrt(fDX*fDX + fDY*fDY);
	}
	public void Add(PointD pt)
	{
		m_nPointX += pt.m_nPointX;
		m_nPointY += pt.m_nPointY;
	}
	public void Add(System.Drawing.PointF pt)
	{
		m_nPointX += pt.X;
		m_nPointY += pt.Y;
	}
	public void Add(System.Drawing.Point pt)
	{
		m_nPointX += pt.X;
		m_nPointY += pt.Y;
	}
	/// <summary>
	/// The size's Width() is added to X and its Height() to Y.
	/// </summary>
	public void Offset(DoubleSize size)
	{
		m_nPointX += size.Width();
		m_nPointY += size.Height();
	}
	public void Offset(System.Drawing.SizeF size)
	{
		m_nPointX += size.Width;
		m_nPointY += size.Height;
	}
	public void Offset(System.Drawing.Size size)
	{
		m_nPointX += size.Width;
		m_nPointY += size.Height;
	}
	/// <summary>
	/// An empty input array returns null rather than an empty array. Each element goes through
	/// ToPointF, so empty points stay as NaN pairs.
	/// </summary>
	public static System.Drawing.PointF[] ToPointFArray(PointD[] arrPoints)
	{
		System.Drawing.PointF[] drawPtsArr = null;
		int nPointsCount = arrPoints.Length;
		if (nPointsCount != 0)
		{
			drawPtsArr = new PointF[nPointsCount];
			for(int nIndex = 0; nIndex < nPointsCount; nIndex++)
			{
				drawPtsArr[nIndex] = arrPoints[nIndex].ToPointF();
			}
		}
		return drawPtsArr;
	}
	/// <summary>
	/// An empty input array returns null. Each element goes through the PointF constructor, which
	/// keeps a PointF only when at least one coordinate is not NaN.
	/// </summary>
	public static PointD[] FromPointFArray(System.Drawing.PointF[] drawPtsArr)
	{
		PointD[] arrPts = null;
		int nPointsCount = drawPtsArr.Length;
		if (nPointsCount != 0)
		{
			arrPts = new PointD[nPointsCount];
			for(int nIndex = 0; nIndex < nPointsCount; nIndex++)
			{
				arrPts[nIndex] = new PointD(drawPtsArr[nIndex]);
			}
		}
		return arrPts;
	}
}

#endregion Point

#region Rect

/// <summary>
/// РРЅРєР°РїСЃР»РёСЂСѓРµС‚ РіРµРѕРјРµС‚СЂРёСЋ РїСЂСЏРјРѕРіРѕР»СЊРЅРёРєР°.
/// </summary>
/// <exclude/>
internal struct RectangleD
{
	//**********************************************************************
	// 							Constructors
	//		
	public RectangleD(double x, double y, double width, double height) 
	{ 
		// Values are stored as given; a negative width or height is not normalized.
		m_rectX			= x; 
		m_rectY			= y; 
		m_rectWidth		= width; 
		m_rectHeight	= height; 
	}
	public RectangleD(System.Drawing.Rectangle rcInt)
	{ 
		m_rectX			= rcInt.X;
		m_rectY			= rcInt.Y;
		m_rectWidth		= rcInt.Width;
		m_rectHeight	= rcInt.Height; 
	}
	/// <summary>
	/// Float values widen to double exactly.
	/// </summary>
	public RectangleD(System.Drawing.RectangleF rcDbl)
	{ 
		m_rectX			= rcDbl.X;
		m_rectY			= rcDbl.Y;
		m_rectWidth		= rcDbl.Width;
		m_rectHeight	= rcDbl.Height; 
	}
	public RectangleD(RectangleD rc)
	{
		m_rectX			= rc.m_rectX; 
		m_rectY			= rc.m_rectY; 
		m_rectWidth		= rc.m_rectWidth; 
		m_rectHeight	= rc.m_rectHeight;
	}
	public RectangleD(PointD ptLocation, DoubleSize size)
	{
		m_rectX			= ptLocation.X;
		m_rectY			= ptLocation.Y;
		m_rectWidth		= size.Width();
		m_rectHeight	= size.Height();
	}
	/// <summary>
	/// All four values are zero, which is exactly the test IsEmpty applies; a zero-size rectangle
	/// away from the origin is not empty.
	/// </summary>
	public static RectangleD Empty
	{
		get { return new RectangleD(0, 0, 0, 0); }
	}

	//**********************************************************************
	// 								Data access
	//	
	public double X
	{ 
		get { return m_rectX; }
		set { m_rectX = value; }
	}
	public double Y
	{ 
		get { return m_rectY; }
		set { m_rectY = value; }
	}
	public double Width
	{ 
		get { return m_rectWidth; }
		set { m_rectWidth = value; }
	}
	public double Height
	{ 
		get { return m_rectHeight; }
		set { m_rectHeight = value; }
	}
	public double Left
	{
		get { return m_rectX; }
	}
	public double Top
	{
		get { return m_rectY; }
	}
	public double Right
	{
		// Derived on each read: X=2 with Width=3 gives Right=5.
		get { return m_rectX + m_rectWidth; }
	}
	public double Bottom
	{
		get { return m_rectY + m_rectHeight; }
	}
	public bool IsEmpty
	{
		get { return (m_rectX == 0.0 && m_rectY == 0.0 && m_rectWidth == 0.0 && m_rectHeight == 0.0); }
	}

	/// <summary>
	/// Returns a new PointD, so calling Offset on the result does not move the rectangle.
	/// </summary>
	public PointD Location
	{
		get { return new PointD(m_rectX, m_rectY); }
	}

	public DoubleSize Size
	{
		get { return new DoubleSize(m_rectWidth, m_rectHeight); }
	}

	//**********************************************************************
	// 							Operations with rectangle
	//	

	/// <summary>
	/// Р‘РѕР»РµРµ СЌС„С„РµРєС‚РёРІРЅР°СЏ РІРµСЂСЃРёСЏ СЃРјРµС‰РµРЅРёСЏ,
	/// СЂР°СЃС€РёСЂСЏРµС‚ РїСЂСЏРјРѕРіРѕР»СЊРЅРѕРµ РЅР° РѕРїСЂРµРґРµР»С‘РЅРЅРѕРµ С‡РёСЃР»Рѕ РїРёРєСЃРµР»РµР№ РїРѕ РіРѕСЂРёР·РѕРЅС‚Р°Р»Рё Рё РІРµСЂС‚РёРєР°Р»Рё 
	/// Рё СЃРјРµС‰Р°РµС‚ РµРіРѕ Р»РµРІС‹Р№ РІРµСЂС…Р»РЅРёР№ СѓРіРѕР».
	/// </summary>
	public void Inflate(double verticalExpand, double horizontalExpand)
	{
		// The first argument moves X left and adds twice its value to Width, and the second does
		// the same for Y and Height. Example: Inflate(2,1) on (10,10,4,4) gives (8,9,8,6).
		m_rectX		-= verticalExpand;
		m_rectWidth	+= (verticalExpand + verticalExpand);
		m_rectY		-= horizontalExpand;
		m_rectHeight += (horizontalExpand + horizontalExpand); 
	}

	public void Inflate(DoubleSize size)
	{
		Inflate(size.Width(),size.Height());
	}
	/// <summary>
	/// Р‘РѕР»РµРµ СЌС„С„РµРєС‚РёРІРЅР°СЏ РІРµСЂСЃРёСЏ СЃРјРµС‰РµРЅРёСЏ,
	/// Р·Р°РґР°С‘С‚ СЃРјРµС‰РµРЅРёРµ Р»РµРІРѕРіРѕ РІРµСЂС…РЅРµРіРѕ СѓРіР»Р°.
	/// </summary>
	public void Offset(double horizontal, double vertical)
	{
		// Moves only the location; width and height are unchanged.
		m_rectX += horizontal; 
		m_rectY += vertical; 
	}

	public void Offset(PointD pt)
	{
		Offset(pt.X,pt.Y);
	}

	public bool IsSameRect(RectangleD rc)
	{
		// Exact equality of all four doubles.
		return ((m_rectX == rc.m_rectX) && (m_rectY == rc.m_rectY) &&
			(m_rectWidth == rc.m_rectWidth) && (m_rectHeight == rc.m_rectHeight));
	}

	public bool EqualsObject(object obj)
	{
		return (obj is RectangleD) && this.IsSameRect((RectangleD)obj);
	}
	public System.Drawing.Rectangle ToRectangle()
	{
		// The location is rounded through PointD.ToPoint, so halves round up for positive values.
		return new System.Drawing.Rectangle(this.Location.ToPoint(),this.Size.ToSize());
	}

	public System.Drawing.RectangleF ToRectangleF()
	{
		return new System.Drawing.RectangleF(this.Location.ToPointF(),this.Size.ToSizeF());
	}

	public bool Contains(double fX, double fY)
	{
		// Edges are inclusive, so (Right, Bottom) counts as inside. With a negative width or
		// height, no point passes.
		return ((fX >= Left) && (fX <= Right) && (fY >= Top) && (fY <= Bottom));
	}

	public bool Contains(PointD pt)
	{
		return Contains(pt.X,pt.Y);
	}

	public bool Contains(RectangleD rc)
	{
		// Tests all four corners of rc; for boxes with non-negative size this is enough to show
		// that the whole of rc lies inside.
		return (this.Contains(rc.m_rectX,rc.m_rectY) && this.Contains(rc.Right,rc.Top) 
			&& this.Contains(rc.Left,rc.Bottom) && this.Contains(rc.Right,rc.Bottom));
	}

	public bool IntersectsWith(RectangleD rc)
	{
		// True when rc overlaps or touches this rectangle. Edges are inclusive, as in Contains,
		// which assumes a non-negative width and height.
		return ((rc.Left <= this.Right) && (rc.Right >= this.Left) 
			&& (rc.Top <= this.Bottom) && (rc.Bottom >= this.Top));
	}

	public RectangleD Intersect(RectangleD rc)
	{
		// Starts as Empty, so it is returned all zeros when no branch below finds an overlap.
		RectangleD rcIntersection = Empty;
		// The branches split on whether rc's left edge starts inside this rectangle or before it,
		// and then on whether its top edge does. Example: this=(0,0,10,10) and rc=(5,5,10,10) take
		// the first path and yield (5,5,5,5), because rc.Right 15 exceeds Right 10.
		if (rc.m_rectX >= m_rectX)
		{
			if (rc.m_rectX <= Right)
			{
				if (rc.m_rectY >= m_rectY)
				{
					if (rc.m_rectY <= Bottom)
					{
						rcIntersection.m_rectX = rc.m_rectX;
						rcIntersection.m_rectY = rc.m_rectY;
						if (rc.Right <= this.Right)
						{
							rcIntersection.m_rectWidth	= rc.m_rectWidth;
						}
						else
						{
							rcIntersection.m_rectWidth	= Right - rcIntersection.m_rectX;
						}
						if (rc.Bottom <= this.Bottom)
						{
							rcIntersection.m_rectHeight	= rc.m_rectHeight;
						}
						else
						{
							rcIntersection.m_rectHeight = Bottom - rcIntersection.m_rectY;
						}
					}
				}
				else if (rc.Bottom >= m_rectY)
				{
					rcIntersection.m_rectX = rc.m_rectX;
					rcIntersection.m_rectY = m_rectY;
					if (rc.Right <= this.Right)
					{
						rcIntersection.m_rectWidth = rc.m_rectWidth;
					}
					else
					{
						rcIntersection.m_rectWidth = Right - rcIntersection.m_rectX;
					}
					if (rc.Bottom <= this.Bottom)
					{
						rcIntersection.m_rectHeight	= rc.Bottom - rcIntersection.m_rectY;
					}
					else
					{
						rcIntersection.m_rectHeight = Bottom - rcIntersection.m_rectY;
					}
				}
			}
		}
		else if (rc.Right >= m_rectX)
		{
			if (rc.m_rectY >= m_rectY)
			{
				if (rc.m_rectY <= Bottom)
				{
					rcIntersection.m_rectX = m_rectX;
					rcIntersection.m_rectY = rc.m_rectY;
					if (rc.Right >= this.Right)
					{
						rcIntersection.m_rectWidth	= m_rectWidth;
					}
					else
					{
						rcIntersection.m_rectWidth	= rc.Right - rcIntersection.m_rectX;
					}
					if (rc.Bottom >= this.Bottom)
					{
						rcIntersection.m_rectHeight	= this.Bottom - rcIntersection.m_rectY;
					}
					else
					{
						rcIntersection.m_rectHeight	= rc.Bottom - rcIntersection.m_rectY;
					}
				}
			}
			else if (rc.Bottom >= m_rectY)
			{
				rcIntersection.m_rectX = m_rectX;
				rcIntersection.m_rectY = m_rectY;
				if (rc.Right >= this.Right)
				{
					rcIntersection.m_rectWidth	= m_rectWidth;
				}
				else
				{
					rcIntersection.m_rectWidth	= rc.Right - rcIntersection.m_rectX;
				}
				if (rc.Bottom >= this.Bottom)
				{
					rcIntersection.m_rectHeight = m_rectHeight;
				}
				else
				{
					rcIntersection.m_rectHeight = rc.Bottom - rcIntersection.m_rectY;
				}
			}
		}
		// Rectangles that only touch give a zero width or height: rc=(10,0,5,5) against
		// (0,0,10,10) yields (10,0,0,5), which IsEmpty does not report as empty.
		return rcIntersection;
	}

	//**********************************************************************
	//							class members
	//
	// data members
	private double m_rectX;
	private double m_rectY;
	private double m_rectWidth;
	private double m_rectHeight;
}

#endregion Rect
