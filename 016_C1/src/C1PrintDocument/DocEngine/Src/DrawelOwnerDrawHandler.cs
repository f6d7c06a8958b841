/*
 * Declares the owner-draw callback and its arguments: the Graphics and rectangle to paint into,
 * plus a page number and total that stay -1 until set.
 */
using System;
using System.ComponentModel;

using System.Drawing;

namespace C1.C1PrintDocument.DocEngine.Src
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public delegate void DrawelOwnerDrawHandler(object sender, DrawelOwnerDrawArgs e);

	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DrawelOwnerDrawArgs : EventArgs
	{
		public Graphics	Graphics	= null;
		public RectangleF	Rect		= RectangleF.Empty;
		public int		PageNo		= -1;
        public int      TotalPages  = -1;
	}
}
