/*
 * Builds composite borders from an outer part and an inner part: Draw paints the outer part in the
 * rectangle, then paints the inner part in the space the outer part leaves. BorderInsetBevel
 * derives two colors from one base color. BorderMulti chains solid rings separated by empty gaps,
 * nesting further BorderMulti objects as parts are added. BorderGroove and BorderFillet pair the
 * two bevel kinds in opposite orders, and BorderDouble is a two-ring BorderMulti.
 */
namespace C1.Util.Styles.Borders {
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Printing;
	using C1.Util.Localization;
	
	internal class BorderInsetBevel : BorderCompound {
		void Init(Color c, int thick) {
			Color cOuter,cInner;
			// Both part colors come from the one base color, which is kept in m_Color and returned
			// by the getter.
			CalcInsetBevelColors(c,out cOuter,out cInner);
			m_Color = c;
			m_beveled = true;			
			// The two parts get complementary four-value patterns, 0,1,0,1 and 1,0,1,0.
			m_Outer  = new Border(cOuter,0,1,0,1);
			m_Inner  = new Border(cInner,1,0,1,0);
			base.Thickness=thick;
			m_BorderStyle=BorderStyleEnum.InsetBevel;
		}
		public BorderInsetBevel() {
			Init(Color.Empty,1);
		}
		public BorderInsetBevel(int thick) {
			Init(Color.Empty,thick);
		}
		public BorderInsetBevel(Color c, int thick) {
			Init(c,thick);
		}
		public override Color Color {
			set {
				Color cOuter1,cInner1;
				// Setting the color recomputes both part colors, so they stay derived from the new
				// base color.
				CalcInsetBevelColors(value,out cOuter1, out cInner1);
				m_Outer.Color=cOuter1;
				m_Inner.Color=cInner1;
				m_Color=value;
			}
			get { return m_Color; }
		}
	}

	internal class BorderMulti : BorderCompound {
		protected BorderMulti() {
		}
		public BorderMulti(Color c, int n, int thick) {
			InitializeLevels(c,n,thick,thick);
		}
		public BorderMulti(Color c, int n, int thickfirst, int thicknext) {
            InitializeLevels(c, n, thickfirst, thicknext);
        }
		public BorderMulti(Color c, int[] thicks) {
			if (thicks.Length<3) {
				throw new System.ArgumentException(LocalizationStrings.GetString("BorderMulti needs an array with at least three values."));
			}
			m_Outer=new Border(c,thicks[0]);
			// Example: thicks {2,1,2,1,2} gives an outer ring of 2, then a gap of 1, a ring of 2,
			// a gap of 1 and a ring of 2.
			for(int i=1;i<thicks.Length-1;i+=2) {
				this.AddInner(new BorderEmpty(thicks[i]));
				this.AddInner(new Border(c,thicks[i+1]));
			}
		}
		protected void InitializeLevels(Color c,int n, int thickfirst, int thicknext) {
			if (n<2) {
				throw new System.ArgumentException(LocalizationStrings.GetString("BorderMulti needs at least two levels"));
			}
			m_Outer = new Border(c,thickfirst);
			// Example: with n=3 the body runs twice, giving three rings of thickfirst separated by
			// two gaps of thicknext.
			while (--n>0) {
				this.AddInner(new BorderEmpty(thicknext));
				this.AddInner(new Border(c,thickfirst));
			}
		}
		public BorderMulti(Border ob1,Border ob2) {
			m_Outer=ob1;
			m_Inner=ob2;
		}
		public override void AddOuter(Border b) {
			if (m_Outer==null) m_Outer=b; else m_Outer = new BorderMulti(b,m_Outer);
		}
		public override void AddInner(Border b) {
			// Each further inner part wraps the existing chain in a new BorderMulti, so parts
			// added earlier are drawn farther out.
			if (m_Inner==null) m_Inner=b; else m_Inner = new BorderMulti(m_Inner,b);
		}
		public override Color Color {
			set {
				m_Color=value;
				m_Outer.Color=value;
				m_Inner.Color=value;
			}
			get { return m_Outer.Color; }
		}
		public override void Draw(Graphics g,Rectangle r) {
			Prepare();
			m_Outer.m_isOuter=true;
			m_Outer.Draw(g,r);
			// The inner part, which may itself be a nested BorderMulti, is drawn in what the outer
			// part leaves free.
			r=m_Outer.GetInside(r);
			m_Inner.Draw(g,r);
		}
	}

	internal class BorderGroove : BorderMulti {
		public BorderGroove() {
			m_Outer = new BorderInsetBevel();
			m_Inner = new BorderRaisedBevel();
			m_BorderStyle=BorderStyleEnum.Groove;
		}
		public BorderGroove(Color c,int thick) {
			m_Outer = new BorderInsetBevel(c,thick);
			m_Inner = new BorderRaisedBevel(c,thick);
			m_BorderStyle=BorderStyleEnum.Groove;
		}
	}
	
	internal class BorderFillet : BorderMulti {
		public BorderFillet() {
			m_Outer = new BorderRaisedBevel();
			m_Inner = new BorderInsetBevel();
			m_BorderStyle=BorderStyleEnum.Fillet;
		}
		public BorderFillet(Color c,int thick) {
			m_Color = c;
			m_Outer = new BorderRaisedBevel(c,thick);
			m_Inner = new BorderInsetBevel(c,thick);
			m_BorderStyle=BorderStyleEnum.Fillet;
		}
	}
	internal class BorderDouble : BorderMulti {
		public BorderDouble(Color c, int thick) {
			InitializeLevels(c,2,thick,thick);
			m_BorderStyle=BorderStyleEnum.Double;
		}
		public BorderDouble(Color c, int thicko, int thicki) {
			// The second thickness sets the width of the gap between the rings; both rings use
			// thicko.
			InitializeLevels(c,2,thicko,thicki);
			m_BorderStyle=BorderStyleEnum.Double;
		}
	}
}
