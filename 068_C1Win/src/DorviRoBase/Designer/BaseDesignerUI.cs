/*
 * Provides the shared designer overlay logic for a baseChart. The chart comes from the
 * ControlDesigner's Control when a designer is set, otherwise from m_basechart, and every
 * coordinate, size and Graphics helper goes through that chart. InvalidateNotFireChanged is the
 * repaint path used by the button timer, ShowToolbar and the tooltip controller. The nested
 * ToolTipController uses its own timer in two phases: a 500 ms wait before drawing the tooltip,
 * then a 5000 ms wait before erasing it. The tooltip text comes from the two toolbar strips
 * through GetToolTipText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

#region obsolete
namespace C1.Win.DorviRoBase.Designer
{
    /// <summary>
    /// Most members are protected or virtual, so a derived designer UI can redirect coordinate
    /// conversion, hit testing and tooltip lookup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class BaseDesignerUI : IDisposable
    {
        #region const
        // intervals
        protected const int PopupTime = 1000;
		#endregion

		#region fields

		/// <summary>
		/// An empty string turns the status bar off, because PaintStatusBar draws only when the
		/// length is above zero.
		/// </summary>
		protected string m_statusText = "";

        /// <summary>
        /// timer_Tick stops this timer first, so each Start yields at most one tick. Dispose
        /// releases it.
        /// </summary>
        protected Timer m_timer = new Timer();		
		
        /// <summary>
        /// When this is set, BaseChart reads the chart from it and ignores m_basechart.
        /// </summary>
        protected ControlDesigner m_basedesigner = null;
        protected baseChart m_basechart = null;

        /// <summary>
        /// Dispose releases this and sets it to null, so the same instance is never disposed twice.
        /// </summary>
        internal ToolTipController toolTipController = null;

        /// <summary>
        /// timer_Tick reads these flags: buttons are shown only when m_inUI is false and, outside
        /// web mode, m_dragging is false.
        /// </summary>
        protected bool m_inUI = false;
        protected bool m_dragging = false;
        protected bool m_btn_visible = false;

        protected bool m_drawUI = true;

        protected bool m_runtime = false;
        protected bool m_editing_text = false;

        protected baseChartRect m_selection = null;
        protected baseChartRect m_crect = null;
        protected bool m_updateGallery = true;
        protected baseChartRect m_rect = null;
		#endregion

		#region properties

		protected baseChartRect Selection
		{
			get
			{
				return m_selection;
			}
		}

		/// <summary>
		/// If the designer's Control is not a baseChart, the `as` cast gives null even when
		/// m_basechart is set. Callers that dereference the result then throw.
		/// </summary>
		private baseChart BaseChart
		{
			get
			{
				if (m_basedesigner != null)
					return m_basedesigner.Control as C1.Win.DorviRoBase.baseChart;
				return m_basechart;
			}
		}

		protected string StatusText
		{
			get
			{
				return m_statusText;
			}
			set
			{
				m_statusText = value;
			}
		}

        /// <summary>
        /// Web mode lets buttons appear during a drag, and it clamps the tooltip to GetSize()
        /// instead of the chart width.
        /// </summary>
        protected bool m_isweb = false;
        #endregion
        
		#region methods

		public virtual void Dispose()
		{
			m_timer.Dispose();

            if (toolTipController != null)
            {
                toolTipController.Dispose();
                toolTipController = null;
            }
		}		

		/// <summary>
		/// Converts the screen mouse position into chart client coordinates, the same space used by
		/// the toolbar bounds and the tooltip placement.
		/// </summary>
		protected virtual Point GetCursorPosition()
		{
			Point pt = Control.MousePosition;
			return BaseChart.PointToClient(pt);
		}

		protected virtual Rectangle RectangleToScreen(Rectangle r)
		{
			return BaseChart.RectangleToScreen(r);
		}

		protected virtual Point PointToScreen(Point pt)
		{
			return BaseChart.PointToScreen(pt);
		}

		protected virtual Size GetSize()
		{
			return BaseChart.Size;
		}

		protected virtual Graphics CreateGraphics()
		{
            return BaseChart.CreateGraphics();
		}

		/// <summary>
		/// Repaints the chart while notifying is true so the invalidation is not treated as a user
		/// change; the flag is cleared right after Invalidate, which only queues the paint.
		/// </summary>
		protected virtual void InvalidateNotFireChanged()
		{
			baseChart chart = BaseChart;
			if(chart != null)
			{
				chart.notifying = true;
				chart.Invalidate();
				chart.notifying = false;	
			}
		}

		/// <summary>
		/// One-shot handler. It marks the buttons visible and repaints only when the pointer is not
		/// over the UI.
		/// </summary>
		protected virtual void timer_Tick(object sender, EventArgs e)
		{
			m_timer.Stop();

			if(!m_inUI)
			{
				if(!m_dragging || m_isweb)
				{
					m_btn_visible = true;

					InvalidateNotFireChanged();
				}
			}
		}

		// toolbar

		protected void ShowToolbar(bool show)
		{
			// The loop starts at index 1, so item 0 stays visible whatever the value of show.
			for (int i = 1; i < PrimaryToolbar.Items.Count; i++)
				PrimaryToolbar.Items[i].Visible = show;
		
			InvalidateNotFireChanged();
		}

        internal ButtonStrip PrimaryToolbar;
        internal ButtonStrip SecondaryToolbar;

		// UI

		protected void PaintStatusBar(Graphics g)
		{
			// With empty text nothing is drawn, not even the rounded background.
			if(m_statusText.Length > 0)
			{
				Font f = Control.DefaultFont;
				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;

				SizeF sz = g.MeasureString(m_statusText, f, PointF.Empty, format);
				// Adds 2 px of padding around the measured text before the box is sized.
				sz.Width += 2;
				sz.Height += 2;

				// The box sits 2 px from the left, with its bottom 3 px above the chart's bottom
				// edge. For example, height 300 and text height 13 give a padded height of 15 and
				// a top of 300 - 15 - 3 = 282.
				Rectangle rcText = new Rectangle(2, GetSize().Height - (int)sz.Height - 3, (int)sz.Width, (int)sz.Height);
				// Alpha 192 makes the background partly transparent over the chart. The brush is
				// disposed right after the rounded rectangle is drawn.
				SolidBrush br = new SolidBrush(Color.FromArgb(192, SystemColors.Window));
				ChartDrawing.C1DrawRoundedRect(g, br, SystemPens.Highlight, rcText, 2);
				br.Dispose();

				g.DrawString(m_statusText, f, SystemBrushes.ControlText, rcText, format);
				format.Dispose();
			}
		}

		/// <summary>
		/// When both strips contain the point, the primary toolbar wins. The result is an empty
		/// string when neither contains it or neither exists.
		/// </summary>
		protected virtual string GetToolTipText(int x, int y)
		{
			string tip  = "";
			if (PrimaryToolbar != null)
			{
                if (PrimaryToolbar.Bounds.Contains(x, y))
				{
					tip = PrimaryToolbar.GetToolTipAt(x, y);
					return tip;
				}
			}
            if (SecondaryToolbar != null)
            {
                if (SecondaryToolbar.Bounds.Contains(x, y))
                {
                    tip = SecondaryToolbar.GetToolTipAt(x, y);
                }
            }
			return tip;
		}
        public virtual bool GetHitTest(Point point)
        {
            return false;
        }

		///dialogs
		private Point m_location = Point.Empty;
		/// <summary>
		/// When no stored location exists, the dialog is anchored at the chart's top-right corner,
		/// converted to screen coordinates. A point that is still empty, including screen (0,0),
		/// leaves the form's own StartPosition unchanged.
		/// </summary>
		protected void PlaceDialog(Form frm)
		{
			Point pt = m_location;
			if (pt.IsEmpty && BaseChart != null)
			{
				pt = new Point(GetSize().Width, 0);
				pt = PointToScreen(pt);
			}

			if(!pt.IsEmpty)
			{
				frm.StartPosition = FormStartPosition.Manual;
				frm.Location = pt;

				C1.Win.DorviRo.Designer.ChartDesignerUtilities.KeepFormInWorkingArea(BaseChart, frm);
			}
		}
		#endregion

        #region ToolTipController
        /// <summary>
        /// Draws tooltips directly onto the chart's Graphics rather than through a Paint handler,
        /// so erasing one only takes an invalidate.
        /// </summary>
        internal class ToolTipController : IDisposable
        {
            const int IntervalOfShowToolTip = 500;
            const int IntervalOfHideToolTip = 5000;

            baseChart m_chart = null;
            BaseDesignerUI m_ui = null;

            System.Windows.Forms.Timer m_timer = null;
            bool m_isShown = false;
            string m_tooltip = "";

            /// <summary>
            /// The timer is created stopped. Nothing happens until SetCurrentText first changes the
            /// text.
            /// </summary>
            public ToolTipController(BaseDesignerUI ui)
            {
                m_ui = ui;

                m_timer = new System.Windows.Forms.Timer();
                m_timer.Interval = IntervalOfShowToolTip;
                m_timer.Tick += new EventHandler(this.DoToolTip);
            }

            public string GetCurrentText()
            {
                return m_tooltip;
            }

            /// <summary>
            /// Setting the same text does nothing, so the running countdown continues. New text
            /// erases any visible tip and restarts the 500 ms wait.
            /// </summary>
            public void SetCurrentText(string value)
            {
                if (m_tooltip != value)
                {
                    m_timer.Stop();
                    m_tooltip = value;

                    if (m_isShown)
                    {
                        m_isShown = false;

                        m_ui.InvalidateNotFireChanged();
                    }

                    m_timer.Interval = IntervalOfShowToolTip;
                    m_timer.Start();
                }
            }

            void DoToolTip(object sender, EventArgs e)
            {
                // The chart is resolved again on each tick. If it is gone, the timer stops and the
                // tooltip cycle ends.
                m_chart = m_ui.BaseChart;
                if (m_chart == null)
                {
                    m_timer.Stop();
                    return;
                }

                // A tick while the tip is shown means the 5000 ms hide delay has elapsed, so the
                // tip is erased and the timer stops.
                if (m_isShown)
                {
                    m_ui.InvalidateNotFireChanged();

                    m_isShown = false;
                    m_timer.Stop();
                }
                else
                {
                    Point pt = m_ui.GetCursorPosition();

                    string tip = m_ui.GetToolTipText(pt.X, pt.Y);
                    // The tip is drawn only when the text under the cursor still equals the
                    // pending text and is not empty. Otherwise the timer keeps running and retries
                    // every 500 ms.
                    if (tip == m_tooltip && m_tooltip.Length > 0)
                    {
                        m_isShown = true;

                        Graphics g = m_ui.CreateGraphics();
                        Font font = Control.DefaultFont;

                        SizeF size = g.MeasureString(m_tooltip, font);
                        // The box starts three quarters of a cursor height below the pointer, for
                        // example 24 px for a 32 px cursor.
                        RectangleF rect = new RectangleF(pt.X, pt.Y + 3 * Cursor.Current.Size.Height / 4, size.Width, size.Height);
                        rect.Inflate(2, 2);
                        // Shifts the box left so its right edge fits. For example, a width of 400
                        // and rect.Right of 430 give an offset of -30. The left edge is not
                        // clamped.
                        if (!m_ui.m_isweb)
                        {
                            if (rect.Right > m_chart.Width)
                                rect.Offset(m_chart.Width - rect.Right, 0);
                        }
                        else
                        {
                            Rectangle bounds = new Rectangle(Point.Empty, m_ui.GetSize());
                            if (rect.Right > bounds.Width)
                                rect.Offset(bounds.Width - rect.Right, 0);
                        }

                        ChartDrawing.C1DrawRoundedRect(g, SystemBrushes.Info, SystemPens.InfoText, Rectangle.Round(rect), 3);
                        StringFormat format = new StringFormat();
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;

                        g.DrawString(m_tooltip, font, SystemBrushes.WindowText, rect, format);
                        format.Dispose();

                        g.Dispose();

                        // Reuses the same timer for the hide phase, which the next tick handles
                        // through the m_isShown branch.
                        m_timer.Interval = IntervalOfHideToolTip;
                        m_timer.Start();
                    }
                }
            }

            #region IDisposable Members
            public void Dispose()
            {
                if (m_timer != null)
                {
                    m_timer.Dispose();
                }
            }
            #endregion
        }
        #endregion
    }
}
#endregion
