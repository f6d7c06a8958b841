/*
 * Event data for a change to a style attribute: the style, the attribute name, and the old and new
 * values. Any field a constructor does not take stays null.
 */
namespace C1.Util.Styles {
	internal class StyleEventArgs:System.EventArgs {
		public readonly Style style;
		public readonly string attName;
		public readonly object oldValue;
		public readonly object newValue;
		public StyleEventArgs(Style s,string a, object ov,object nv):base() {
			style=s;
			attName=a;
			oldValue=ov;
			newValue=nv;
		}
		public StyleEventArgs():base() {
			style=null;
			attName=null;
			oldValue=null;
			newValue=null;
		}
		public StyleEventArgs(string a):base() {
			style=null;
			attName=a;
			oldValue=null;
			newValue=null;
		}
	}
}
