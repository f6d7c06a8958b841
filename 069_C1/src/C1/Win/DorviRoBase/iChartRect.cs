using System.Drawing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// This interface implements the behavior of the chart's individual rectangles.
	/// </summary>
	public interface iChartRect 
	{
        /// <summary>
        /// Gets or sets the point for the upper-left corner of the rectangle.
        /// </summary>
		Point Location{get;set;}
        /// <summary>
        /// Sets or gets the size of the rectangle. 
        /// </summary>
		Size Size{get;set;}
		/// <summary>
		/// Gets and sets the text to draw in the rectangle.
		/// </summary>
		string Text{get;set;}
		/// <summary>
		/// Visible indicates whether the rectangle should be drawn onscreen
		/// </summary>
		bool Visible{get;set;}
		/// <summary>
		/// Invalidates the rectangle causing a paint message to be sent to the control.
		/// </summary>
		void Invalidate();
		/// <summary>
		/// Invalidates the specified portion of the rectangle causing a paint message to be sent to the control.
		/// </summary>
		/// <param name="r"></param>
		void Invalidate(Rectangle r);
		/// <summary>
		/// Draws the rectangle on the specified graphics surface.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		void Draw(Graphics g, Rectangle r);
	}
}
