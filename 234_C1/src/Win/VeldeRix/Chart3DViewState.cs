/*
 * Holds one 3D view setting: tilt, rotation and twist angles, perspective, viewport scale and
 * shifts, and X and Y scales. The defaults are 45, 0 and 135 degrees, perspective 2.5, scale 1, no
 * shift and unit X and Y scales. A static table lists preset states, and GetViewEnum turns a state
 * into a View3DEnum value by finding the first preset that equals it in every field. The position
 * in the table is cast to the enum, so the table order must follow the enum's member order.
 */
using System.Drawing;

namespace C1.Win.VeldeRix
{
	public class Chart3DViewState
	{
		#region Fields (10)

		// internal data -----------------

		
		internal int rotationXValue = 45;
		internal int rotationYValue;
		internal int rotationZValue = 135;
		internal double perspectiveValue = 2.5;
		internal double viewportScaleValue = 1;
		internal double viewportHorizontalShiftValue;
		internal double viewportVerticalShiftValue;
		internal double xScaleValue = 1;
		internal double yScaleValue = 1;
		/// <summary>
		/// Entry 0 equals the defaults; the others use the four-argument constructor, so their
		/// scale, shifts and X and Y scales keep the defaults of 1, 0 and 1.
		/// </summary>
		internal static Chart3DViewState[] presetViews = { 	
														 new Chart3DViewState(),
														 new Chart3DViewState(0,0,180,10000),
														 new Chart3DViewState(180,0,180,10000),
														 new Chart3DViewState(90,0,0,10000),
														 new Chart3DViewState(90,0,180,10000),
														 new Chart3DViewState(90,0,90,10000),
														 new Chart3DViewState(90,0,270,10000),
														 new Chart3DViewState(60,0,60,1.5)};

		internal RectangleF		emptyRectangle = RectangleF.Empty;
		#endregion
		#region Constructors (2)

		internal Chart3DViewState() {}

		// user data ---------------
		internal Chart3DViewState( int tilt, 
			int rotation,
			int twist,
			double persp, 
			double scale,
			double hShift,
			double vShift,
			double xScale,
			double yScale)
		{
			rotationXValue   = tilt;
			rotationYValue   = rotation;
			rotationZValue   = twist;

			perspectiveValue = persp;
			viewportScaleValue = scale;
			viewportHorizontalShiftValue = hShift;
			viewportVerticalShiftValue = vShift;
			xScaleValue = xScale;
			yScaleValue = yScale;
		}

		/// <summary>
		/// Leaves the viewport scale, shifts and X and Y scales at their field defaults.
		/// </summary>
		internal Chart3DViewState( int tilt, 
			int rotation,
			int twist,
			double persp)
		{
			rotationXValue   = tilt;
			rotationYValue   = rotation;
			rotationZValue   = twist;

			perspectiveValue = persp;
		}
			
		#endregion
		#region Properties (9)

		
	
		internal int RotationX
		{
			get { return rotationXValue; }
			set { rotationXValue = value; }
		}

		internal int RotationY
		{
			get { return rotationYValue; }
			set { rotationYValue = value; }
		}

		internal int RotationZ
		{
			get { return rotationZValue; }
			set { rotationZValue = value; }
		}

		internal double Perspective
		{
			get { return perspectiveValue; }
			set { perspectiveValue = value; }
		}

		internal double ViewportScale
		{
			get { return viewportScaleValue; }
			set { viewportScaleValue = value; }
		}

		internal double ViewportHorizontalShift
		{
			get { return viewportHorizontalShiftValue; }
			set { viewportHorizontalShiftValue = value; }
		}

		internal double ViewportVerticalShift
		{
			get { return viewportVerticalShiftValue; }
			set { viewportVerticalShiftValue = value; }
		}

		internal double XScale
		{
			get { return xScaleValue; }
			set { xScaleValue = value; }
		}
		internal double YScale
		{
			get { return yScaleValue; }
			set { yScaleValue = value; }
		}
		#endregion
		#region Methods (2)

		// Internal Methods (2) 

		internal bool IsSameAs(Chart3DViewState b)
		{
			// Compares the doubles exactly, so a perspective of 2.5000001 does not match 2.5.
			return(
				RotationX == b.RotationX	&&
				RotationY == b.RotationY	&&
				RotationZ == b.RotationZ	&&
				Perspective == b.Perspective&&
				ViewportScale == b.ViewportScale &&
				ViewportHorizontalShift == b.ViewportHorizontalShift	&&
				ViewportVerticalShift == b.ViewportVerticalShift &&
				XScale == b.XScale &&
				YScale == b.YScale);
		}

		/// <summary>
		/// Example: a state built as (0,0,180,10000) with every other field at its default matches
		/// entry 1 and returns (View3DEnum)1; a state with all defaults returns (View3DEnum)0.
		/// </summary>
		internal static View3DEnum GetViewEnum(Chart3DViewState o)
		{
			// match existing states:
			for (int j=0; j<presetViews.Length; j++)
			{
				if (o.IsSameAs(presetViews[j]))
					return (View3DEnum)j;		
			}
			// Any state that matches no preset, such as one with a viewport shift, is reported as
			// Custom.
			return View3DEnum.Custom;
		}			
		#endregion
	}
}
