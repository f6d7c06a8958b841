/*
 * Paints a small preview swatch of a gradient style in a property grid, reading BackColor and
 * BackColor2 from the edited object to build the brush.
 */
namespace C1.Win.VeldeRix 
{
	using System.Drawing;
	using System.Drawing.Design;
    using System.ComponentModel;
	using System.Drawing.Drawing2D;

	internal class GradientStyleEditorBase : UITypeEditor
	{
		#region Constructors        
		public GradientStyleEditorBase()
		{
		}
        #endregion
        
        #region Methods
		// tell the editor "GradientStyleEditor" will support the "rectangle" 
		// user interface. 
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true; 
		}
		
		// paint the user interface.     
		public override void PaintValue(PaintValueEventArgs e)
		{
			// Black and white are used when no edited object is available to read colors from.
			Color backColor = Color.Black, backColor2 = Color.White;	
			// Any exception, such as a value of another type or an object without BackColor or
			// BackColor2, is swallowed, and the swatch is left unpainted.
			try
			{
				C1.Util.Styles.GradientStyleEnum gs = (C1.Util.Styles.GradientStyleEnum)e.Value;
				if (e.Context !=null && e.Context.Instance!=null)
				{
					PropertyDescriptorCollection propColl = TypeDescriptor.GetProperties(e.Context.Instance);
					backColor = (Color)propColl["BackColor"].GetValue(e.Context.Instance);
					backColor2 = (Color)propColl["BackColor2"].GetValue(e.Context.Instance);
				}
				Brush draw_brush = null;
				// No gradient, or no second color, gives a solid fill in the first color.
				if (gs ==  C1.Util.Styles.GradientStyleEnum.None || backColor2.IsEmpty)
				{
					draw_brush = new SolidBrush(backColor);
				}
				else
				{
					draw_brush = C1.Util.Styles.StyleContext.CreateGradientBrush(backColor,backColor2,e.Bounds,gs);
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
