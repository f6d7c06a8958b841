/*
 * Base for custom painters attached to HTML elements. It implements the element behavior, behavior
 * factory and painter interfaces, and forwards painting to a virtual Draw that subclasses
 * override. The host calls Init with a site, which is kept as the paint site that Invalidate uses.
 * GetPainterInfo reports the paint flags, z-order and border margin set through the properties.
 * Painting happens only while IsActive is true, and Dispose drops the site references.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	internal abstract class RenderingBehaviorBase : IHTMLPainter, IElementBehavior, IElementBehaviorFactory, IDisposable
	{
		public RenderingBehaviorBase()
		{
			paintFlag = HTML_PAINTER.HTMLPAINTER_TRANSPARENT;
			zOrderFlag = HTML_PAINT_ZORDER.HTMLPAINT_ZORDER_BELOW_CONTENT;
			isActive = true;
		}

		#region IElementBehavior implementation

		void IElementBehavior.Detach()
		{
		}

		void IElementBehavior.Init(IElementBehaviorSite pBehaviorSite)
		{
			bsite = pBehaviorSite;
			_paintsite = (IHTMLPaintSite)bsite;
		}

		void IElementBehavior.Notify(int dwEvent, IntPtr pVar)
		{
			Notify(dwEvent, pVar);
		}
		#endregion

		#region IElementBehaviorFactory implementation

		/// <summary>
		/// The same instance serves as both factory and behavior, whatever name or URL is
		/// requested.
		/// </summary>
		IElementBehavior IElementBehaviorFactory.FindBehavior(string bstrBehavior, string bstrBehaviorUrl, IElementBehaviorSite pSite)
		{
			return this;
		}
		#endregion

		#region IHTMLPainter implementation

		void IHTMLPainter.Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, int leftUpdate, int topUpdate, int rightUpdate, int bottomUpdate, int lDrawFlags, IntPtr hdc, IntPtr pvDrawObject)
		{
			if (IsActive)
				Draw(leftBounds, topBounds, rightBounds, bottomBounds, hdc);
		}

		void IHTMLPainter.GetPainterInfo(HTML_PAINTER_INFO pInfo)
		{
			// The edges of the border margin are copied into the bounds rectangle of the painter
			// info, and no draw object interface is requested.
			pInfo.lFlags = (int)paintFlag;
			pInfo.lZOrder = (int)zOrderFlag;
			pInfo.iidDrawObject = System.Guid.Empty;
			pInfo.rcBounds = new RECT();
			pInfo.rcBounds.left = borderMargin.Left;
			pInfo.rcBounds.top = borderMargin.Top;
			pInfo.rcBounds.right = borderMargin.Right;
			pInfo.rcBounds.bottom = borderMargin.Bottom;
		}

		bool IHTMLPainter.HitTestPoint(int ptx, int pty, int[] pbHit, int[] plPartID)
		{
			// Reports no hit for any point.
			return false;
		}

		void IHTMLPainter.OnResize(int cx, int cy)
		{
		}
		#endregion

		#region Helper methods

		/// <summary>
		/// Asks the host to fetch the painter info again and repaint; before Init or after Dispose
		/// there is no site and the call does nothing.
		/// </summary>
		public void Invalidate()
		{
			if (_paintsite != null)
				_paintsite.InvalidatePainterInfo();
		}

		#endregion

		#region Properties

		public Rectangle BorderMargin
		{
			get
			{
				return borderMargin;
			}
			set
			{
				borderMargin = value;
			}
		}

		public Pen BorderPenStyle
		{
			get
			{
				return borderPenStyle;
			}
			set
			{
				borderPenStyle = value;
			}
		}

		public HTML_PAINTER PaintFlag
		{
			get
			{
				return paintFlag;
			}
			set
			{
				paintFlag = value;
			}
		}

		public HTML_PAINT_ZORDER ZOrderFlag
		{
			get
			{
				return zOrderFlag;
			}
			set
			{
				zOrderFlag = value;
			}
		}

		public bool IsActive
		{
			get
			{
				return isActive;
			}
			set
			{
				// Invalidates only on an actual change, so setting the same value again costs
				// nothing.
				if (isActive != value)
				{
					isActive = value;
					Invalidate();
				}
			}
		}
		#endregion

		#region IDisposable Members

		public virtual void Dispose()
		{
			_paintsite = null;
			bsite = null;
		}

		#endregion

		#region Virtual methods

		protected virtual void Notify(int dwEvent, IntPtr pVar)
		{
		}
		protected virtual void Draw(int leftBounds, int topBounds, int rightBounds, int bottomBounds, IntPtr hdc)
		{
		}
		#endregion

		#region Private stuff
		private IElementBehaviorSite bsite;
		private HTML_PAINTER paintFlag;
		protected IHTMLPaintSite _paintsite;
		private HTML_PAINT_ZORDER zOrderFlag;
		private Rectangle borderMargin;
		private Pen borderPenStyle;
		private bool isActive;
		#endregion
	}
}
