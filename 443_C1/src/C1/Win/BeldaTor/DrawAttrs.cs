using System;
using System.ComponentModel;
#if (UseImports)
using C1.Win.ImportServices;
#endif
using PNTR = System.IntPtr;

namespace C1.Win.BeldaTor
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct DrawAttrs
	{
		private System.Drawing.Color _fillColor;

		public System.Drawing.Color FillColor { get { return _fillColor; } set { _fillColor = value; } }

		public static readonly DrawAttrs Default = new DrawAttrs()
		{
			FillColor = Interop.C1Colors.Transparent,
		};

		public static readonly DrawAttrs Whiten = new DrawAttrs()
		{
			FillColor = Interop.C1Colors.White,
		};
	}
}
