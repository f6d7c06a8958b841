/*
 * Paints a hatch-pattern preview swatch in a property grid, using the edited object's BackColor
 * and BackColor2 for the pattern.
 */
namespace C1.Win.VeldeRix 
{
	using System.Drawing;
	using System.Drawing.Design;
    using System.ComponentModel;
	using System.Drawing.Drawing2D;

	internal class HatchStyleEditorBase : UITypeEditor
	{
		#region Constructors        
		public HatchStyleEditorBase()
		{
		}
        #endregion
        
        #region Methods
		// tell the editor "HatchStyleEditor" will support the "rectangle" 
		// user interface. 
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true; 
		}
		
		// paint the user interface.     
		public override void PaintValue(PaintValueEventArgs e)
		{
			Color backColor = Color.Black, backColor2 = Color.White;	
			// Any exception, including a value of another type or a missing color property, is
			// swallowed, leaving the swatch unpainted.
			try
			{
				C1.Util.Styles.HatchStyleEnum hs = (C1.Util.Styles.HatchStyleEnum)e.Value;
				if (e.Context !=null && e.Context.Instance!=null)
				{
					PropertyDescriptorCollection propColl = TypeDescriptor.GetProperties(e.Context.Instance);
					backColor = (Color)propColl["BackColor"].GetValue(e.Context.Instance);
					backColor2 = (Color)propColl["BackColor2"].GetValue(e.Context.Instance);
				}
				Brush draw_brush = null;
				// No hatch, or no second color, gives a solid fill in BackColor.
				if (hs ==  C1.Util.Styles.HatchStyleEnum.None || backColor2.IsEmpty)
				{
					draw_brush = new SolidBrush(backColor);
				}
				else
				{
					// The enum value is cast straight to the GDI+ HatchStyle, so the numeric
					// values must match; BackColor2 draws the hatch lines over a BackColor
					// background.
					draw_brush = new HatchBrush((System.Drawing.Drawing2D.HatchStyle)hs,backColor2,backColor);
				}
				if (draw_brush!= null)
				{
					e.Graphics.FillRectangle(draw_brush, e.Bounds);
					draw_brush.Dispose();
				}
			}
			catch{}
		}
        #endregion
	}
}
