/*
 * Holds the result of a hit test on a page: settable references plus a bit field of flags, with a
 * comparison that decides whether two hits fall in the same area.
 */
namespace C1.Xaml.Document
{
	/// <summary>
	/// HitTestInfo contains information about the position on the page
	/// which has been hit, mostly used for internal purposes.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class HitTestInfo
	{
		/// <summary>
		/// Mask for bit 0 of _flags, which Utils.GetFlag and Utils.SetFlag read and write.
		/// </summary>
		private const int c_flgIsInsideText = 1 << 0;

		private int _flags;
		private PageArea _pageArea;
		private string _toolTip;
		private C1Hyperlink _hyperlink;
		private RenderFragment _fragment;
		private BeldaTorTextPosition _textPosition;

		public bool IsInsideText
		{
			get { return Utils.GetFlag(_flags, c_flgIsInsideText); }
			set { Utils.SetFlag(ref _flags, c_flgIsInsideText, value); }
		}
		public BeldaTorTextPosition TextPosition
		{
			get { return _textPosition; }
			set { _textPosition = value; }
		}
		public PageArea PageArea
		{
			get { return _pageArea; }
			set { _pageArea = value; }
		}
		public string ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}
		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
			set { _hyperlink = value; }
		}

		public RenderFragment Fragment
		{
			get { return _fragment; }
			set { _fragment = value; }
		}

		/// <summary>
		/// Compares the flag bits, page area, fragment and text position with ==, but not the
		/// tooltip or hyperlink, so two hits that differ only in those count as the same area. hti
		/// must not be null, since its fields are read directly.
		/// </summary>
		public bool IsSameArea(HitTestInfo hti)
		{
			return
				_flags == hti._flags &&
				_pageArea == hti._pageArea &&
				_fragment == hti._fragment &&
				_textPosition == hti._textPosition;
		}
	}
}
