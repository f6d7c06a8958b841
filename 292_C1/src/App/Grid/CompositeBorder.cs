/*
 * Combines two borders into one, nested: Draw paints the first border over the full bounds and
 * then paints the second inside the first border's client bounds. GetMargins adds the two borders'
 * margins side by side. PrependBorder and AppendBorder wrap the existing border in a new
 * CompositeBorder, so any depth of nesting reduces to pairs.
 */
using System.Drawing;
using System.Drawing.Printing;


namespace App.Grid
{
	namespace Styles2
	{
		// ConcreteDecorator -- adding insets
		internal class CompositeBorder : BorderBase
		{
			protected BorderBase firstBorder, secondBorder;

			protected CompositeBorder ()
			{
			}

			public CompositeBorder (BorderBase c, BorderBase o)
			{
				firstBorder = c;
				secondBorder = o;
			}

			// adding an inset to an existing inset, so i should create a new CompositeBorder
			public void PrependBorder (BorderBase d)
			{
				firstBorder = firstBorder == null? d : new CompositeBorder (d, firstBorder);
			}

			// we're adding another level of inset, so we have to create another CompositeBorder
			public void AppendBorder (BorderBase d)
			{
				secondBorder = secondBorder == null ? d : new CompositeBorder (secondBorder, d);
			}

			public override bool IsEmpty()
			{
				return firstBorder.IsEmpty() && secondBorder.IsEmpty();
			}

			public override Margins GetMargins()
			{
				Margins myMargin = firstBorder.GetMargins();
				Margins otherMargin = secondBorder.GetMargins();
				return new Margins (myMargin.Left + otherMargin.Left, myMargin.Right + otherMargin.Right, 
									myMargin.Top + otherMargin.Top, myMargin.Bottom + otherMargin.Bottom); 
			}

			/// <summary>
			/// Splits the requested margins between the two borders: the first takes m's right and
			/// bottom and the second takes m's left and top, while each keeps its own other two
			/// sides.
			/// </summary>
			internal override void SetMargins (Margins m)
			{
				Margins myMargin = firstBorder.GetMargins();
				Margins otherMargin = secondBorder.GetMargins();
			
				myMargin.Right = m.Right;
				myMargin.Bottom = m.Bottom;
				otherMargin.Left = m.Left;
				otherMargin.Top = m.Top;
				
				firstBorder.SetMargins (myMargin);
				secondBorder.SetMargins (otherMargin);
			}

			public override void Draw (Graphics g, Rectangle bounds)
			{
				firstBorder.Draw (g, bounds);

				bounds = firstBorder.GetClientBounds (bounds);
				secondBorder.Draw (g, bounds);
			}
		}
	}
}
