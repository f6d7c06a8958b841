/*
 * Pen-based border that draws dotted lines by default, or uses a DashStyle the caller chooses;
 * each new pen is handed to SetPen, which owns it from then on.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders {
	internal class BorderDashed : BorderPen {
		public BorderDashed (Color c,int thick) {
			Pen pTemp = new Pen(c,thick);
			pTemp.DashStyle = DashStyle.Dot;
			SetPen(pTemp);

			m_BorderStyle=BorderStyleEnum.Dashed;
		}
		public BorderDashed(Color c, int thick, DashStyle ds) {
			Pen pTemp = new Pen(c,thick);
			pTemp.DashStyle = ds;
			SetPen(pTemp);

			m_BorderStyle=BorderStyleEnum.Dashed;
		}
	}
}
