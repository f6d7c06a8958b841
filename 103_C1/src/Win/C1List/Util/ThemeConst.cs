/*
 * Holds edit-control theme part and state IDs, which DrawEditBorder passes to
 * VisualStyleRenderer.SetParameters. It also holds bit flags for edge kinds and border sides in
 * the style of the Win32 DrawEdge call.
 */
namespace C1.Win.C1List.Util
{
	internal class ThemeConst
	{
		internal const int EP_EDITTEXT = 1;
		internal const int EP_CARET = 2;

		internal const int ETS_NORMAL = 1;
		internal const int ETS_HOT = 2;
		internal const int ETS_SELECTED = 3;
		internal const int ETS_DISABLED = 4;
		internal const int ETS_FOCUSED = 5;
		internal const int ETS_READONLY = 6;
		internal const int ETS_ASSIST = 7;

		internal const int BDR_RAISEDOUTER = 0x0001;
		internal const int BDR_SUNKENOUTER = 0x0002;
		internal const int BDR_RAISEDINNER = 0x0004;
		internal const int BDR_SUNKENINNER = 0x0008;

		/// <summary>
		/// Composites are ORs of the four single bits: BDR_OUTER = 0x1|0x2 = 0x3, and BDR_RAISED =
		/// RAISEDOUTER|RAISEDINNER = 0x5.
		/// </summary>
		internal const int BDR_OUTER = 0x0003;
		internal const int BDR_INNER = 0x000c;
		internal const int BDR_RAISED = 0x0005;
		internal const int BDR_SUNKEN = 0x000a;

		internal const int EDGE_RAISED = 0x0005;
		internal const int EDGE_SUNKEN = 0x000a;
		/// <summary>
		/// EDGE_ETCHED = SUNKENOUTER|RAISEDINNER (0x2|0x4), and EDGE_BUMP = RAISEDOUTER|SUNKENINNER
		/// (0x1|0x8).
		/// </summary>
		internal const int EDGE_ETCHED = 0x0006;
		internal const int EDGE_BUMP = 0x0009;

		internal const int BF_LEFT = 0x0001;
		internal const int BF_TOP = 0x0002;
		internal const int BF_RIGHT = 0x0004;
		internal const int BF_BOTTOM = 0x0008;

		internal const int BF_TOPLEFT = (BF_TOP | BF_LEFT);
		internal const int BF_TOPRIGHT = (BF_TOP | BF_RIGHT);
		internal const int BF_BOTTOMLEFT = (BF_BOTTOM | BF_LEFT);
		internal const int BF_BOTTOMRIGHT = (BF_BOTTOM | BF_RIGHT);
		/// <summary>
		/// All four sides together give 0xF.
		/// </summary>
		internal const int BF_RECT = (BF_LEFT | BF_TOP | BF_RIGHT | BF_BOTTOM);

		internal const int BF_DIAGONAL = 0x0010;

		// line is from lower left to upper right; BF_RIGHT or BF_BOTTOM only
		internal const int BF_DIAGONAL_ENDTOPRIGHT = (BF_DIAGONAL | BF_TOP | BF_RIGHT);
		/// <summary>
		/// Each diagonal value adds BF_DIAGONAL (0x10) to two side bits, e.g. ENDTOPLEFT =
		/// 0x10|0x2|0x1 = 0x13.
		/// </summary>
		internal const int BF_DIAGONAL_ENDTOPLEFT = (BF_DIAGONAL | BF_TOP | BF_LEFT);
		internal const int BF_DIAGONAL_ENDBOTTOMLEFT = (BF_DIAGONAL | BF_BOTTOM | BF_LEFT);
		internal const int BF_DIAGONAL_ENDBOTTOMRIGHT = (BF_DIAGONAL | BF_BOTTOM | BF_RIGHT);

		internal const int BF_MIDDLE = 0x0800; // fill in the middle
		internal const int BF_SOFT = 0x1000; // for diagonal borders
		internal const int BF_ADJUST = 0x2000; // calculate the space left over
		internal const int BF_FLAT = 0x4000; // for flat  rather than 3D borders
		internal const int BF_MONO = 0x8000; // for monochrome borders
	}
}
