/*
 * Holds the changing state of one render pass: the current drawel nodes, a length and position
 * pair, item and column indexes, and objects waiting to be attached to the next drawel. Callers
 * change this state through the internal Set methods and read it through the public properties. A
 * queued outline or anchor is consumed by ApplyOutlineInfo or ApplyAnchor, which then clears it so
 * it reaches one drawel only. The context owns the multi-style text and both graphics objects:
 * setting a new one disposes the previous one.
 */
using System.Collections;
using System.Drawing;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	internal class RenderContext : ContextBase
	{
		private DrawelRoot root = null;
		private DrawelArea area = null;
		private Drawel container = null;
		private Drawel parentContainer = null;
		private Drawel lastContainer = null;
		private double availableWidthLocalPix = 0;
		private double availableHeightLocalPix = 0;
		
		#region Internal Data
		internal int itemIndex = 0;
		private int paginated = -1;
		private OutlineInfo pendingOutlineInfo = null;
		private RenderMultiStyleText rendMultiStyleText = null;
		private RenderGraphics rendFont = null;
		private RenderGraphics rendGraphics = null;
		private Unit rendFontHeightSource = null;
		private Unit rendGraphicsHeightSource = null;
		private RectangleF pendingRelocate = RectangleF.Empty;
		#endregion Internal Data

		public RenderContext(C1PrintDocument document)
		{
		}

		#region Public props
		public DrawelRoot RootDrawel
		{
			get {return root;}
		}
		public DrawelArea AreaDrawel
		{
			get {return area;}
		}
		public Drawel ContentDrawel
		{
			get {return container;}
		}
		public Drawel HeaderDrawel
		{
			get {return parentContainer;}
		}
		public Drawel FooterDrawel
		{
			get {return lastContainer;}
		}
		#region data
		public double Length
		{
			get {return availableWidthLocalPix;}
		}
		public double Position
		{
			get {return availableHeightLocalPix;}
		}
		public bool IsAtEnd
		{
			// True once Position reaches or passes Length.
			get {return availableHeightLocalPix >= availableWidthLocalPix;}
		}
		public int ItemIndex
		{
			get {return itemIndex;}
		}
		public int ColumnIndex
		{
			get {return paginated;}
		}
		public OutlineInfo OutlineInfo
		{
			get {return pendingOutlineInfo;}
		}
		public string AnchorName
		{
			get {return pendingAnchor;}
		}
		public object AnchorData
		{
			get {return pendingAnchorValue;}
		}
		public string AnchorKind
		{
			get {return pendingAnchorTarget;}
		}
		public RenderMultiStyleText MultiStyleText
		{
			get {return rendMultiStyleText;}
		}
		public RenderGraphics BaseGraphics
		{
			get {return rendFont;}
		}
		public RenderGraphics ScaledGraphics
		{
			get {return rendGraphics;}
		}
		public Unit HorizontalUnit
		{
			get {return rendFontHeightSource;}
		}
		public Unit VerticalUnit
		{
			get {return rendGraphicsHeightSource;}
		}
		public RectangleF Bounds
		{
			get {return pendingRelocate;}
		}
		#endregion data
		#endregion Public Props
		
		#region Internal Props
		internal void SetRootDrawel(DrawelRoot value)
		{
			root = value;
		}
		internal void SetAreaDrawel(DrawelArea value)
		{
			area = value;
		}
		internal void SetContentDrawel(Drawel value)
		{
			container = value;
		}
		internal void SetHeaderDrawel(Drawel value)
		{
			parentContainer = value;
		}
		internal void SetFooterDrawel(Drawel value)
		{
			lastContainer = value;
		}
		internal void SetLength(double value)
		{
			availableWidthLocalPix = value;
		}
		internal void SetPosition(double value)
		{
			availableHeightLocalPix = value;
		}
		/// <summary>
		/// A non-negative value lowers Position and stops at 0; a negative value raises it and
		/// stops at Length. With Length 100 and Position 30: Advance(50) gives 0, Advance(-20)
		/// gives 50, and Advance(-80) gives 100.
		/// </summary>
		internal void Advance(double value)
		{
			if(value >= 0)
			{
				if(availableHeightLocalPix > value)
					availableHeightLocalPix -= value;
				else
					availableHeightLocalPix = 0.0;
			}
			else
			{
				// This is the room left before Length; a step that does not fit sets Position to
				// Length instead of going past it.
				double numericInc = availableWidthLocalPix - availableHeightLocalPix;
				if(numericInc > -value)
					availableHeightLocalPix -= value;
				else
					availableHeightLocalPix = availableWidthLocalPix;
			}
		}
		internal void SetItemIndex(int value)
		{
			itemIndex = value;
		}
		internal void SetColumnIndex(int value)
		{
			paginated = value;
		}
		internal void SetOutlineInfo(OutlineInfo value)
		{
			pendingOutlineInfo = value;
		}
		internal void SetAnchor(string name, object value, string target)
		{
			pendingAnchor = name;
			pendingAnchorValue = value;
			pendingAnchorTarget = target;
		}
		/// <summary>
		/// Disposes the object being replaced, so the context owns whatever is passed in.
		/// </summary>
		internal void SetMultiStyleText(RenderMultiStyleText value)
		{
			if(rendMultiStyleText != null)
				rendMultiStyleText.Dispose();
			rendMultiStyleText = value;
		}
		internal void SetBaseGraphics(RenderGraphics value)
		{
			if(rendFont != null)
				rendFont.Dispose();
			rendFont = value;
		}
		/// <summary>
		/// The two units are stored with the graphics so all three are replaced together.
		/// </summary>
		internal void SetScaledGraphics(Unit f, Unit g, RenderGraphics graphics)
		{
			if(rendGraphics != null)
				rendGraphics.Dispose();
			rendGraphics = graphics;
			rendFontHeightSource = f;
			rendGraphicsHeightSource = g;
		}
		internal void SetBounds(RectangleF value)
		{
			pendingRelocate = value;
		}
		#endregion Internal Props
		
		#region Internal Methods
		/// <summary>
		/// Goes through the setters so the owned text and graphics are disposed; the anchor name
		/// and data are cleared, but the current AnchorKind is passed back in and kept.
		/// </summary>
		internal void Reset()
		{
			RenderContext r = this;
			r.SetRootDrawel(null);
			r.SetAreaDrawel(null);
			r.SetContentDrawel(null);
			r.SetHeaderDrawel(null);
			r.SetFooterDrawel(null);
			r.SetLength(0);
			r.SetPosition(0);
			r.SetItemIndex(0);
			r.SetColumnIndex(-1);
			r.SetOutlineInfo(null);
			r.SetAnchor(null, null, r.AnchorKind);
			r.SetMultiStyleText(null);
			r.SetBaseGraphics(null);
			r.SetScaledGraphics(null, null, null);
			r.SetBounds(RectangleF.Empty);
		}
		/// <summary>
		/// The pending outline moves to the drawel only when both its height and its width are
		/// non-zero or have non-absolute parts; otherwise it stays pending for a later drawel.
		/// </summary>
		internal void ApplyOutlineInfo(Drawel drawel)
		{
			if(pendingOutlineInfo != null && drawel != null)
			{
				// MoveNext on a new enumerator tells whether the width has any non-absolute parts.
				System.Collections.IEnumerator i = drawel.Width.GetNonAbsolutes().GetEnumerator(); 
				i.Reset();
				bool hasWidth = i.MoveNext();
				i = drawel.Height.GetNonAbsolutes().GetEnumerator(); 
				i.Reset();
				bool hasHeight = i.MoveNext();
				if(hasHeight || drawel.Height.ToLpix((LengthUnit)LengthUnit.Units.Lpix) != 0)
				{
					if(hasWidth || drawel.Width.ToLpix((LengthUnit)LengthUnit.Units.Lpix) != 0)
					{
						drawel.OutlineInfo = pendingOutlineInfo;
						this.pendingOutlineInfo = null;
					}
				}
			}
		}
		/// <summary>
		/// Adds the pending anchor to the drawel, then clears the name, data and target so it is
		/// added only once; with no pending name nothing happens.
		/// </summary>
		internal void ApplyAnchor(Drawel drawel)
		{
			if(this.pendingAnchor != null && drawel != null)
			{
				drawel.AddAnchor(pendingAnchor, pendingAnchorValue, pendingAnchorTarget);
				this.pendingAnchor = null;
				this.pendingAnchorValue = null;
				this.pendingAnchorTarget = null;
			}
		}
		/// <summary>
		/// While multi-style text is set, the anchor goes to it by name and data and the target is
		/// dropped; otherwise it waits for ApplyAnchor.
		/// </summary>
		internal void QueueAnchor(string name, object value, string target)
		{
			if(rendMultiStyleText != null)
				rendMultiStyleText.AddAnchor(name, value);
			else
				SetAnchor(name, value, target);
		}
		#endregion Internal Methods

		#region Local data
		/// <summary>
		/// Pending anchor, set by SetAnchor or QueueAnchor and consumed by ApplyAnchor.
		/// </summary>
		private string pendingAnchor = null;
		private string pendingAnchorTarget = null;
		private object pendingAnchorValue = null;
		#endregion Local data
		
	}

}
