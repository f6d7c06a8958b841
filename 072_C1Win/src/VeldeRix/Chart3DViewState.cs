/*
 * Holds one 3D camera: three integer rotations, a perspective value, a view scale, horizontal and
 * vertical shifts, and X and Y scales. IsSameView compares those nine values with exact equality
 * and ignores bounds. ToViewEnum scans the Presets table and returns the matching index cast to
 * View3DEnum, or Custom if none match. The order of Presets therefore has to line up with the
 * values of View3DEnum.
 */
using System.Drawing;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// A helper class that encapsulates <see cref="C1.Win.VeldeRix.VeldeRix"/> camera settings.
	/// </summary>
    public class Chart3DViewState
	{
		internal Chart3DViewState()
		{}
		internal Chart3DViewState( int rotX, int rotY, int rotZ, double perspective, double viewScale, double viewHorShift, double viewVertShift, double scaleX, double scaleY )
		{
			rotationX = rotX;
			rotationY = rotY;
			rotationZ = rotZ;
			this.perspective = perspective;
			this.viewScale = viewScale;
			this.viewHorShift = viewHorShift;
			this.viewVertShift = viewVertShift;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
		}
		/// <summary>
		/// The view scale, shifts and scales keep their field defaults (1, 0, 0, 1, 1), so presets
		/// built here differ only in rotation and perspective.
		/// </summary>
		internal Chart3DViewState( int rotX, int rotY, int rotZ, double perspective )
		{
			rotationX = rotX;
			rotationY = rotY;
			rotationZ = rotZ;
			this.perspective = perspective;
		}

		internal int RotationX{ get{ return rotationX; } set{ rotationX = value; } }
		internal int RotationY{ get{ return rotationY; } set{ rotationY = value; } }
		internal int RotationZ{ get{ return rotationZ; } set{ rotationZ = value; } }
		internal double Perspective{ get{ return perspective; } set{ perspective = value; } }
		internal double ViewScale{ get{ return viewScale; } set{ viewScale = value; } }
		internal double ViewHorShift{ get{ return viewHorShift; } set{ viewHorShift = value; } }
		internal double ViewVertShift{ get{ return viewVertShift; } set{ viewVertShift = value; } }
		internal double ScaleX{ get{ return scaleX; } set{ scaleX = value; } }
		internal double ScaleY{ get{ return scaleY; } set{ scaleY = value; } }

		internal bool IsSameView( Chart3DViewState view )
		{
			// Doubles are compared with exact ==, so a view matches only when every value is
			// bit-for-bit equal.
			bool equ =	rotationX == view.rotationX &&
						rotationY == view.rotationY &&
						rotationZ == view.rotationZ &&
						perspective == view.perspective &&
						viewScale == view.viewScale &&
						viewHorShift == view.viewHorShift &&
						viewVertShift == view.viewVertShift &&
						scaleX == view.scaleX &&
						scaleY == view.scaleY;
			return equ;
		}

		internal static View3DEnum ToViewEnum( Chart3DViewState view )
		{
			// The first match wins. For example, rotations 0, 0, 180 with perspective 10000 and
			// default scales match Presets[1], which returns (View3DEnum)1.
			for( int i = 0; i < Presets.Length; i++ )
				if( view.IsSameView( Presets[i] ) )
					return (View3DEnum)i;
			return View3DEnum.Custom;
		}

		/// <summary>
		/// These defaults (45, 0, 135, 2.5, 1, 0, 0, 1, 1) are what the parameterless constructor
		/// produces, and so they define Presets[0].
		/// </summary>
		internal	int rotationX = 45;
		internal	int rotationY = 0;
		internal	int rotationZ = 135;
		internal double perspective = 2.5;
		internal	double viewScale = 1;
		internal	double viewHorShift = 0;
		internal double viewVertShift = 0;
		internal double scaleX = 1;
		internal double scaleY = 1;
		/// <summary>
		/// Not set by any constructor and not compared in IsSameView.
		/// </summary>
		internal RectangleF bounds = RectangleF.Empty;

		/// <summary>
		/// Each entry's array index is the enum value ToViewEnum returns for it, so reordering or
		/// inserting entries changes the mapping.
		/// </summary>
		internal static Chart3DViewState[] Presets = new Chart3DViewState[]{
            new Chart3DViewState(),
			new Chart3DViewState( 0, 0, 180, 10000 ),
			new Chart3DViewState( 180, 0, 180, 10000 ),
			new Chart3DViewState( 90, 0, 0, 10000 ),
			new Chart3DViewState( 90, 0, 180, 10000 ),
			new Chart3DViewState( 90, 0, 90, 10000 ),
			new Chart3DViewState( 90, 0, 270, 10000 ),
			new Chart3DViewState( 60, 0, 60, 1.5 )
		};
	}
}
