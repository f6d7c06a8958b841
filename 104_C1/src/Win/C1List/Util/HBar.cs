using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1List.Util
{
	/// <summary>
	/// <para>The <see cref="HBar"/> is a horizontal scroll bar. It's used by the layout properties <see cref="Layout.ColHeaderBar"/>,  <see cref="Layout.ColFooterBar"/>,
	/// <see cref="Layout.RowHeaderBar"/>,  <see cref="Layout.RowFooterBar"/> and <see cref="Layout.DataArea"/>. It is also used by the main list object <see cref="C1List.HBar"/>
	/// or the boundary <see cref="Layout.HBar"/>.</para>
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class HBar : IDisposable
	{
		#region Class Initialization and Termination

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">The view where the scroll bar is.</param>
		public HBar(ListBase.View owner)
		{
			m_pView = owner;

			m_hbar = new System.Windows.Forms.HScrollBar();
			// Starts with an empty range; the Maximum and Minimum wrappers below ignore zero, so
			// the range cannot be set back to 0 through them.
			m_hbar.Minimum = m_hbar.Maximum = 0;

			m_hbar.Scroll += new ScrollEventHandler(OnScroll);
			m_hbar.MouseEnter += new EventHandler (OnMouseEnter);
		}

		void IDisposable.Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// To be done on termination
		/// </summary>
		/// <param name="disposing"></param>
		public virtual void Dispose(bool disposing)
		{
			if(! m_disposed)
			{
				if(disposing)
				{
					// Release resources:
					m_hbar.Scroll -= new ScrollEventHandler(OnScroll);
					m_hbar.MouseEnter -= new EventHandler (OnMouseEnter);

					m_hbar.Dispose();
				}

				// Document has been disposed:
				m_disposed = true;
			}
		}


		private void OnScroll(object sender, ScrollEventArgs e)
		{
			if(m_pView != null)
				m_pView.ScrollHorizontal (e);
		}

		private void OnMouseEnter(object sender, EventArgs e) 
		{ 
			if (m_pView != null) {
				// Entering the scroll bar counts as leaving the view's data area, so the view's
				// hover state and pushed cursor are undone.
				m_pView.OnMouseLeave();
				m_pView.PopCursor ();
			}
		}

		#endregion

		internal HScrollBar Control
		{
			get { return m_hbar; }
		}

		internal void Refresh()
		{
			// Height changes move the layout, so the view resizes its parts before repainting.
			m_pView.OnSize();
			m_pView.Invalidate();
		}

		/// <summary>
		/// <para>Sets or retrieves the height of the scroll bar.</para>
		/// </summary>
        public int Height
		{
			get { return m_hbar.Height; }
			set 
            {
				// Zero is accepted; only negative heights throw.
				if(value < 0)
					throw new ArgumentOutOfRangeException(C1.Win.C1List.Localization.Strings.ValueGreaterZeroIsValid);
				
				m_hbar.Height = value;

                if (Visible)
                    Refresh();
			}
		}

        /// <summary>
        /// Indicates whether the <see cref="Height"/> property should be persisted.
        /// </summary>
        /// <returns>A value indicating whether the <see cref="Height"/> property should be persisted.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeHeight()
		{
			// The system scroll bar height is the default, so it is persisted only when it differs
			// from that.
			return m_hbar.Height != SystemInformation.HorizontalScrollBarHeight;
		}
		/// <summary>
		/// Resets the <see cref="Height"/> property to its default value.
		/// </summary>
		public void ResetHeight()
		{
			m_hbar.Height = SystemInformation.HorizontalScrollBarHeight;
		}

		internal int Width
		{
			get { return m_hbar.Width; }
			set {  m_hbar.Width = value; }
		}

		/// <summary>
		/// <para>Sets or retrieves when the scroll bar should be displayed: never displayed, always displayed or automatically (only if needed).</para>
		/// </summary>
        [DefaultValue(ScrollBarStyleEnum.Automatic)]
		public ScrollBarStyleEnum Style
		{
			get { return m_bScrollBarStyle; }
			set
			{
				// Layout is redone only on a real change, so setting the same style costs nothing.
				if(value != Style)
				{
                    m_bScrollBarStyle = value;
					// Needs the owning view, because this setter does not check for null as the
					// event handlers do.
					m_pView.DisplayScrollBars();
				}
			}
		}
		
		/// <summary>
		/// <para>Sets or retrieves whether the scroll bar is displayed or hidden.</para>
		/// </summary>
		[Browsable(false)]
		public bool Visible
		{
			get { return m_hbar.Visible; }
		}

		/// <summary>
		/// Visible reads the control, which is false while any parent is hidden; Visibility keeps
		/// the value requested here.
		/// </summary>
		internal void SetVisible(bool visible)
		{
			m_hbar.Visible = visible;
			m_fVisible = visible;
		}

		internal bool Visibility
		{
			get { return m_fVisible; }
			set { m_fVisible = value; }
		}

		internal Point Location
		{
			get { return m_hbar.Location; }
			set { m_hbar.Location = value; }
		}
		internal int Maximum
		{
			get { return m_hbar.Maximum; }
			// Values of zero or less are ignored, for Minimum as well, so the minimum can only be
			// raised above 0.
			set { if (value > 0) { m_hbar.Maximum = value; } }
		}

		internal int Minimum
		{
			get { return m_hbar.Minimum; }
			set { if (value > 0) { m_hbar.Minimum = value; } }
		}

		internal int LargeChange
		{
			get { return m_hbar.LargeChange; }
			set { if (value > 0) { m_hbar.LargeChange = value; } }
		}

		internal int SmallChange
		{
			get { return m_hbar.SmallChange; }
			set { if (value > 0) { m_hbar.SmallChange = value; } }
		}

		internal int Value
		{
			get { return m_hbar.Value; }
			// Negative values are ignored; a value outside Minimum to Maximum is passed on to the
			// scroll bar.
			set { if (value >= 0) { m_hbar.Value = value; }}
		}

		/// <summary>
		/// Override the ToString.
		/// </summary>
		/// <returns>A string representation of the scrollbar name.</returns>
		public override string ToString()
		{
			return "Horizontal ScrollBar";
		}

		#region Data

        private C1.Win.C1List.ListBase.View m_pView;
		private bool m_fVisible;
		private bool m_disposed;
        private ScrollBarStyleEnum m_bScrollBarStyle = ScrollBarStyleEnum.Automatic;

		///<summary>
		/// 	HScrollBar.
		///</summary>
        private HScrollBar m_hbar;

		#endregion
	
	}
}
