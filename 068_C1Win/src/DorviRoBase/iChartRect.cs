/*
 * Contract for a drawable chart rectangle: position, size, text, visibility, invalidation and
 * drawing within given bounds.
 */
using System.Drawing;


namespace C1.Win.DorviRoBase
{
	public interface iChartRect
	{
		Point Location {get;set;}
		Size Size {get;set;}
		string Text{get;set;}
		bool Visible{get;set;}
		void Invalidate();
		void Invalidate(Rectangle r);
		void Draw(Graphics g, Rectangle r);
	}
}
