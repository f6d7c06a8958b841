/*
 * Holds a two-dimensional affine transform as six doubles and maps points by x' = A*x + C*y + E
 * and y' = B*x + D*y + F. Every public mapping method goes through the two private helpers that
 * compute those formulas. The TransformInPlace overloads overwrite the caller's array, while
 * TransformToPointFs and Transform fill new arrays. TransformBounds maps two rectangle corners and
 * rebuilds an axis-aligned box from them. Only the six-argument constructor and Reset change the
 * matrix.
 */
using System.Drawing;
using System;

internal class AffineTransform
{
	//**********************************************************************
	// 							Constructors
	//		
	public AffineTransform() 
	{
	}
	/// <summary>
	/// Arguments come in the order M11, M12, M21, M22, Dx, Dy, so fM12 scales x into the new Y and
	/// fM21 scales y into the new X.
	/// </summary>
	public AffineTransform(double fM11, double fM12, double fM21, double fM22, double fDx, double fDy) 
	{ 	
		m_fMatrixA		= fM11;
		m_fMatrixB	= fM12;
		m_fMatrixC	= fM21;
		m_fMatrixD	= fM22; 
		m_fMatrixE		= fDx; 	
		m_fMatrixF		= fDy;			 
	}
	
	/// <summary>
	/// Builds a new six-element array on each call, in the same order the six-argument constructor
	/// takes, so writing into it leaves this transform unchanged.
	/// </summary>
	public double[] ToArray
	{
		get
		{
			double[] arrMxData = new Double[6];
			arrMxData[0] = m_fMatrixA;
			arrMxData[1] = m_fMatrixB;
			arrMxData[2] = m_fMatrixC;
			arrMxData[3] = m_fMatrixD;
			arrMxData[4] = m_fMatrixE;
			arrMxData[5] = m_fMatrixF;
			return arrMxData;
		}
	}
	
	public double OffsetX
	{
		get { return m_fMatrixE; }
	}
	
	public double OffsetY
	{
		get { return m_fMatrixF; }
	}
	
	/// <summary>
	/// Uses exact floating-point equality on all six elements, so matrices that differ only by
	/// rounding do not match.
	/// </summary>
	public bool MatchesTransform(AffineTransform mxMatrix)
	{
		if (m_fMatrixA == mxMatrix.m_fMatrixA && m_fMatrixB == mxMatrix.m_fMatrixB 
			&& m_fMatrixC == mxMatrix.m_fMatrixC && m_fMatrixD == mxMatrix.m_fMatrixD 
			&& m_fMatrixE == mxMatrix.m_fMatrixE && m_fMatrixF == mxMatrix.m_fMatrixF)
		{
			return true;	 
		}
		else
		{
			return false;
		}
	}

	public bool IsIdentity
	{
		get
		{
			if (m_fMatrixA == 1 && m_fMatrixB == 0 && m_fMatrixC == 0 
				&& m_fMatrixD == 1 && m_fMatrixE == 0 && m_fMatrixF == 0)
			{
				return true;	 
			}
			else
			{
				return false;
			}
		}
	}
	// this matrix equals Identty matrix
	public void Reset()
	{
		m_fMatrixA = 1; 
		m_fMatrixB = 0; 
		m_fMatrixC = 0; 
		m_fMatrixD = 1; 
		m_fMatrixE = 0; 
		m_fMatrixF = 0; 
	}		
	
	public void Commit()
	{
	}
	
	//*************************************************************************
	//		XformPoint				=		 [m][P]
	//		
	private double GetNewOffsetX(double x, double y)
	{
		// Example: with A=2, C=0 and E=10, the point (3,4) maps to x' = 2*3 + 0*4 + 10 = 16.
		return m_fMatrixA*x + m_fMatrixC*y + m_fMatrixE;
	}
	
	private double GetNewOffsetY(double x, double y)
	{
		return m_fMatrixB*x + m_fMatrixD*y + m_fMatrixF;
	}
	
	//***************************************************************************
	//				transform primitives
	//
	public void TransformInPlace(Point[] arrPoints)
	{
		if (arrPoints == null)
		{
			throw new ArgumentNullException();  
		}
		for (int nIndex = 0; nIndex < arrPoints.Length; nIndex++)
		{
			// Both new coordinates are computed from the original X and Y before either is written
			// back; assigning X first would feed the new X into the Y formula.
			double dblOffsetX = GetNewOffsetX((double)arrPoints[nIndex].X, (double)arrPoints[nIndex].Y);
			double dblOffsetY = GetNewOffsetY((double)arrPoints[nIndex].X, (double)arrPoints[nIndex].Y);
			// Math.Round defaults to round-half-to-even, so 2.5 becomes 2 and 3.5 becomes 4,
			// unlike PointD.ToPoint, which turns 2.5 into 3.
			arrPoints[nIndex].X = (int)System.Math.Round(dblOffsetX);
			arrPoints[nIndex].Y = (int)System.Math.Round(dblOffsetY);
		}
	}
	
	public void TransformInPlace(PointF[] arrPoints)
	{
		if (arrPoints == null)
		{
			throw new ArgumentNullException();  
		}
		for (int nIndex = 0; nIndex < arrPoints.Length; nIndex++)
		{
			double dblOffsetX = GetNewOffsetX((double)arrPoints[nIndex].X, (double)arrPoints[nIndex].Y);
			double dblOffsetY = GetNewOffsetY((double)arrPoints[nIndex].X, (double)arrPoints[nIndex].Y);
			arrPoints[nIndex].X = (float)dblOffsetX;
			arrPoints[nIndex].Y = (float)dblOffsetY;
		}
	}
	
	public void TransformInPlace(PointD[] arrPoints)
	{
		if (arrPoints == null)
		{
			throw new ArgumentNullException();  
		}
		for (int nPtIndex = 0; nPtIndex < arrPoints.Length; nPtIndex++)
		{
			double dX = this.GetNewOffsetX(arrPoints[nPtIndex].X,arrPoints[nPtIndex].Y);
			double dY = this.GetNewOffsetY(arrPoints[nPtIndex].X,arrPoints[nPtIndex].Y);
			arrPoints[nPtIndex].X = dX;
			arrPoints[nPtIndex].Y = dY;
		}
	}

	/// <summary>
	/// A null array returns null here rather than throwing as the TransformInPlace overloads do,
	/// and the input array is left untouched.
	/// </summary>
	public PointF[] TransformToPointFs(PointD[] arrPoints)
	{
		if (arrPoints == null)
		{
			return null;
		}
		PointF[] ptArrF = new PointF[arrPoints.Length];
		for (int nPtIndex = 0; nPtIndex < arrPoints.Length; nPtIndex++)
		{
			ptArrF[nPtIndex].X = (float)this.GetNewOffsetX(arrPoints[nPtIndex].X,arrPoints[nPtIndex].Y);
			ptArrF[nPtIndex].Y = (float)this.GetNewOffsetY(arrPoints[nPtIndex].X,arrPoints[nPtIndex].Y);
		}
		return ptArrF;
	}
	public PointD[] Transform(PointD[] arrPoints)
	{
		if (arrPoints == null)
		{
			return null;
		}
		PointD[] arrOut = new PointD[arrPoints.Length];
		for (int nPtIndex = 0; nPtIndex < arrPoints.Length; nPtIndex++)
		{
			arrOut[nPtIndex].X = this.GetNewOffsetX(arrPoints[nPtIndex].X,arrPoints[nPtIndex].Y);
			arrOut[nPtIndex].Y = this.GetNewOffsetY(arrPoints[nPtIndex].X,arrPoints[nPtIndex].Y);
		}
		return arrOut;
	}

	/// <summary>
	/// Maps only the top-left and bottom-right corners; Min and Abs keep the width and height
	/// non-negative when an axis is flipped. Example: with A=-1, the rectangle (0,0,10,5) maps its
	/// corners to (0,0) and (-10,5), giving (-10,0,10,5).
	/// </summary>
	public RectangleD TransformBounds(RectangleD rc)
	{
		PointD[] ptArr = new PointD[2];
		ptArr[0] = rc.Location;
		ptArr[1] = new PointD(rc.Right, rc.Bottom);
		this.TransformInPlace(ptArr);
		double fOffsetX		= Math.Min(ptArr[0].X,ptArr[1].X);
		double fOffsetY		= Math.Min(ptArr[0].Y,ptArr[1].Y);
		double fWidth		= Math.Abs(ptArr[0].X - ptArr[1].X);
		double fHeight		= Math.Abs(ptArr[0].Y - ptArr[1].Y);
		return new RectangleD(fOffsetX,fOffsetY,fWidth,fHeight);
	}

	public PointF TransformToPointF(PointD pt)
	{
		float fOffsetX = (float)this.GetNewOffsetX(pt.X,pt.Y);
		float fOffsetY = (float)this.GetNewOffsetY(pt.X,pt.Y);
		return new PointF(fOffsetX,fOffsetY);
	}

	/// <summary>
	/// These initial values make the parameterless constructor produce the identity transform.
	/// </summary>
	private double	m_fMatrixA	= 1;
	private double	m_fMatrixB	= 0;
	private double	m_fMatrixC	= 0;
	private double	m_fMatrixD	= 1;
	private double	m_fMatrixE	= 0;
	private double	m_fMatrixF	= 0;
}
