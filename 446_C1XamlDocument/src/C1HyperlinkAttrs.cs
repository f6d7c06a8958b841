/*
 * Holds the background color, text color and underline flag for one hyperlink state, plus fixed
 * defaults for the visited, normal and hover states. Instances cannot change after construction
 * and compare by value, so two separately built sets of equal attributes are interchangeable as
 * dictionary keys.
 */
using System.ComponentModel;
using Windows.UI;

namespace C1.Xaml.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class C1HyperlinkAttrs
	{
		private static readonly C1HyperlinkAttrs s_VisitedDefault = new C1HyperlinkAttrs(C1Colors.Transparent, C1Colors.Magenta, null);
		private static readonly C1HyperlinkAttrs s_NormalDefault = new C1HyperlinkAttrs(C1Colors.Transparent, C1Colors.Blue, null);
		/// <summary>
		/// The hover default sets only the underline; both colors stay transparent.
		/// </summary>
		private static readonly C1HyperlinkAttrs s_HoverDefault = new C1HyperlinkAttrs(true);

		private Color _backColor = C1Colors.Transparent;
		private Color _foreColor = C1Colors.Transparent;
		/// <summary>
		/// Null is a third value, and Equals treats it as unequal to both true and false.
		/// </summary>
		private bool? _underline;

		public C1HyperlinkAttrs() { }

		public C1HyperlinkAttrs(Color backColor, Color foreColor, bool? underline)
		{
			_backColor = backColor;
			_foreColor = foreColor;
			_underline = underline;
		}
		public C1HyperlinkAttrs(bool? underline)
		{
			_underline = underline;
		}

		public override bool Equals(object obj)
		{
			var attrs = obj as C1HyperlinkAttrs;
			if (attrs == null)
				return false;
			return attrs._backColor == _backColor && attrs._foreColor == _foreColor && attrs._underline == _underline;
		}
		public override int GetHashCode()
		{
			// XOR of the three field hashes gives equal instances equal hashes, matching Equals.
			return _backColor.GetHashCode() ^ _foreColor.GetHashCode() ^ _underline.GetHashCode();
		}

		public Color BackColor { get { return _backColor; } }
		public Color ForeColor { get { return _foreColor; } }

		public bool? Underline { get { return _underline; } }

		/// <summary>
		/// Returns default attributes for visited hyperlink.
		/// </summary>
		public static C1HyperlinkAttrs VisitedDefault
		{ get { return s_VisitedDefault; } }

		/// <summary>
		/// Returns default attributes for non-visited hyperlink.
		/// </summary>
		public static C1HyperlinkAttrs NormalDefault
		{ get { return s_NormalDefault; } }

		/// <summary>
		/// Returns default attributes for hyperlink when mouse is over.
		/// </summary>
		public static C1HyperlinkAttrs HoverDefault
		{ get { return s_HoverDefault; } }
	}
}
