/*
 * Wraps the stock ColorEditor in a UITypeEditorControl and exposes its untyped Value as a Color.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace C1.Win.C1Sizer.Design
{
	// UITypeEditor control
	internal class ColorPicker : UITypeEditorControl
	{
		// ctor
		public ColorPicker() : base(new ColorEditor(), true) { }

		// Color property
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Color Color
		{
			get
			{
				// An unboxing cast, so it throws unless Value holds a Color.
				return (Color)Value;
			}
			set
			{
				Value = value;
			}
		}
	}
}
