using System;
using CoreGraphics;
using Foundation;
using UIKit;
using C1.iOS.Core;

namespace C1.iOS.Chart.Annotation
{
	/// <summary>
	/// Represents a line in the <see cref="AnnotationLayer"/>.
	/// </summary>
	public class Line: Shape, ILine
	{
		/// <summary>
	    /// Identifies the <see cref="Start"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty StartProperty =
			DependencyPropertyEx.Register<Line, CGPoint>(p => p.Start, default(CGPoint));

	    /// <summary>
	    /// Identifies the <see cref="End"/> dependency property.
	    /// </summary>
	    public static readonly DependencyProperty EndProperty =
			DependencyPropertyEx.Register<Line, CGPoint>(p => p.End, default(CGPoint));

		public Line() : base()
		{
		}

		public Line(string value) : base(value)
		{
		}

		/// <summary>
		/// Both endpoints default to (0,0), so a line built without them measures 0 x 0.
		/// </summary>
		public Line(string value, CGPoint start, CGPoint end) : this(value)
		{
			Start = start;
			End = end;
		}

	    /// <summary>
		/// Gets or sets the starting coordinates of the <see cref="Line"/>.
		/// </summary>
		public CGPoint Start
		{
			get { return (CGPoint)GetValue(StartProperty); }
			set { SetValue(StartProperty, value); }
		}

	    /// <summary>
		/// Gets or sets the ending coordinates of the <see cref="Line"/>.
		/// </summary>
		public CGPoint End
		{
			get { return (CGPoint)GetValue(EndProperty); }
			set { SetValue(EndProperty, value); }
		}

		/// <summary>
		/// Copied from the CGPoint properties on every read, so later changes to Start or End show
		/// up here.
		/// </summary>
		_Point ILine.Start
		{
			get
			{
				return new _Point(Start.X, Start.Y);
			}
			set
			{
				// Do nothing.
			}
		}

		_Point ILine.End
		{
			get
			{
				return new _Point(End.X, End.Y);
			}
			set
			{
				// Do nothing.
			}
		}


	    /// <summary>
	    /// Returns the measured size of the <see cref="AnnotationBase"/>, 
	    /// which is used for the layout when positioning <see cref="FlexChart"/> elements.
	    /// </summary>
	    /// <returns>The measured size of the <see cref="AnnotationBase"/>, which is used for the layout.</returns>
	    protected override _Size GetSize()
	    {
		    // The bounding box of the two endpoints, whatever the direction. For example, (10,40)
		    // to (30,10) measures 20 x 30.
		    return new _Size(Math.Abs(Start.X - End.X), Math.Abs(Start.Y - End.Y));
	    }

	} 
}
