/*
 * Exposes a floatie's shape in two forms, as one Region and as an array of bounding Rectangles.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

namespace C1.Util.Design.Floaties
{
    interface IFloatieLayout
    {
		// Methods 
		Region GetRegion();
		Rectangle[] GetBounds();
    }
}
