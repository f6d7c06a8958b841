// The grid's split scroll bars, which stand in no part under the grid's namespace (the list's HBar/VBar are the
// list's): written from their callers (the control's HScrollBar/VScrollBar, Split, C1TrueDBDropdown, the column's
// drop-down). Each wraps a Windows Forms scroll bar, shown by its style (always, never, or when needed), and
// scrolls its split.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid.BaseGrid;

namespace C1.Win.C1TrueDBGrid.Util
{
	/// <summary>What a split's two scroll bars share: the bar, its style and whether it shows.</summary>
	public abstract class SplitScrollBar<T> : IDisposable where T : ScrollBar, new()
	{
		internal readonly View m_view;
		internal readonly T m_bar = new T();
		private ScrollBarStyleEnum m_style = ScrollBarStyleEnum.Automatic;

		internal SplitScrollBar(View view)
		{
			m_view = view;
		}

		internal T Control
		{
			get { return m_bar; }
		}

		/// <summary>When the bar is shown.</summary>
		[DefaultValue(ScrollBarStyleEnum.Automatic)]
		public ScrollBarStyleEnum Style
		{
			get { return m_style; }
			set
			{
				if (m_style == value)
					return;
				m_style = value;
				m_view.OnSize();
			}
		}

		/// <summary>Whether the bar is shown now.</summary>
		internal bool Visible
		{
			get { return m_bar.Visible; }
			set { m_bar.Visible = value; }
		}

		/// <summary>A new thickness (not negative): the split is laid out again.</summary>
		internal void SetThickness(int value, Action<int> set)
		{
			if (value < 0)
				throw new ArgumentOutOfRangeException("value");
			set(value);
			m_view.OnSize();
		}

		public void Dispose()
		{
			m_bar.Dispose();
		}
	}

	/// <summary>A split's horizontal scroll bar.</summary>
	public class HBar : SplitScrollBar<HScrollBar>
	{
		internal HBar(View view) : base(view)
		{
			m_bar.Scroll += (s, e) => m_view.ScrollHorizontal(e);
		}

		/// <summary>The bar's height (the system's, until set).</summary>
		public int Height
		{
			get { return m_bar.Height; }
			set { SetThickness(value, v => m_bar.Height = v); }
		}

		/// <summary>Whether the style lets the bar show (Always, or Automatic with columns past the split's width).</summary>
		internal bool Visibility
		{
			get { return Style == ScrollBarStyleEnum.Always || (Style == ScrollBarStyleEnum.Automatic && m_view.m_colTotalWidth > m_view.m_dataRect.Width); }
		}
	}

	/// <summary>A split's vertical scroll bar.</summary>
	public class VBar : SplitScrollBar<VScrollBar>
	{
		internal VBar(View view) : base(view)
		{
			m_bar.Scroll += (s, e) => m_view.scrollWindowV(e.OldValue, e.NewValue);
		}

		/// <summary>The bar's width (the system's, until set).</summary>
		public int Width
		{
			get { return m_bar.Width; }
			set { SetThickness(value, v => m_bar.Width = v); }
		}

		/// <summary>The scroll position (the top row).</summary>
		public int Value
		{
			get { return m_bar.Value; }
			set
			{
				int v = Math.Max(m_bar.Minimum, Math.Min(m_bar.Maximum, value));
				int old = m_bar.Value;
				m_bar.Value = v;
				m_view.scrollWindowV(old, v);
			}
		}
	}
}
