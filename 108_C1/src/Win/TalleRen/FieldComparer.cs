/*
 * Orders Field objects for sorting through the IComparer interface. Fields are ordered first by
 * section. Fields whose vertical extents overlap are then ordered by KeepTogether and ZOrder. Any
 * remaining ties are broken by top, anchor, background transparency and finally left position.
 */
using System;
using C1.Win.TalleRen;
using System.Drawing;

namespace C1.Win.TalleRen
{
	class FieldComparer:System.Collections.IComparer
	{
		public int Compare(object x,object y)
		{
			if (object.Equals(x,y)) return 0;
			Field c1Field1=(Field) x;
			Field c1Field2=(Field) y;
			int num=((int) c1Field1.Section - (int) c1Field2.Section);
			if (num!=0) return num;
			// True when either field's top lies inside the other's inclusive range from Top to
			// Top+Height; for example, tops 0 and 10 with the first field's height 10 overlap.
			bool flag=c1Field1.Top >= c1Field2.Top && c1Field1.Top <= c1Field2.Top + c1Field2.Height || c1Field2.Top >= c1Field1.Top && c1Field2.Top <= c1Field1.Top + c1Field1.Height;
			if (flag) 
			{
				// check if these items can be moved to different pages
				if (!c1Field1.ParentSection.KeepTogether)
					if ((c1Field1.KeepTogether != c1Field2.KeepTogether))
					{
						// A field without KeepTogether sorts after one that has it.
						if (!c1Field1.KeepTogether)return 1;
						return -1;
					}
				num=(c1Field1.ZOrder - c1Field2.ZOrder);
				if (num != 0) return num;
			}
			// Scaling by 100 before truncation ignores top differences under 0.01; for example,
			// 1.005 versus 1.0 gives 0, so the anchor decides.
			num=(int) ((c1Field1.Top * 100.0 - c1Field2.Top * 100.0));
			if (num != 0)return num;
			num=((int) c1Field1.Anchor - (int) c1Field2.Anchor);
			if (num!=0)return num;
			if (c1Field1.BackColor != c1Field2.BackColor)
			{
				// Transparent backgrounds sort after opaque ones.
				if (c1Field1.BackColor == Color.Transparent)return 1;
				if (c1Field2.BackColor == Color.Transparent)return -1;
			}
			num=(int) ((c1Field1.Left * 100.0 - c1Field2.Left * 100.0));
			return num;
		}
	}
}
