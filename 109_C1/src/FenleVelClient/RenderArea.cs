/*
 * A render object whose default layout lets it split across pages both horizontally and
 * vertically, and which can name two of its own children as vertical and horizontal headers. The
 * header setters accept only an object with no parent or with this area as its parent. A
 * parentless object is added to Children, so after a set the header is one of this area's
 * children. When copying, the base copy runs first, and the header fields are then filled in
 * through AdjustChild from the source's headers.
 */
namespace C1.FenleVelClient
{
	using System;
	using System.ComponentModel;
	using C1.FenleVelClient.Serialization;
	using System.Xml.Serialization;

    /// <exclude/>
	internal partial class RenderArea : RenderObject
	{
		#region Constructors
		#region Constructors
		public RenderArea() : this((C1PrintDocument)null)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderArea(C1PrintDocument doc) : base(doc)
		{
		}
		#endregion
		#endregion

		protected override int GetSerializeDefaultFlags()
		{
			// Adds both split bits to the base flags. With the base default of 0 the result is 3,
			// which matches the SplitIfNeeded defaults below, so the Flags setter sees no split
			// bit change for an unmodified area.
			return base.GetSerializeDefaultFlags() | RF_CanSplitHorz | RF_CanSplitVert;
		}
		protected override SplitBehaviorEnum GetDefSplitHorzBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}
		protected override SplitBehaviorEnum GetDefSplitVertBehavior()
		{
			return SplitBehaviorEnum.SplitIfNeeded;
		}

		protected override Unit GetDefaultWidth()
		{
			// Replaces the base Auto default; ShouldSerializeWidth compares against this value, so
			// an area with this width writes no Width attribute.
			return new Unit(LengthRef.POneInfinity);
		}

		public override void CopyFromInternal(RenderObject whatCopy, bool copyStyle, bool copyChildren, 
			bool copyAnchors, bool copyHyperlink, bool copyName, bool copyChangePageNumberCounter)
		{
			base.CopyFromInternal(whatCopy, copyStyle, copyChildren, 
				copyAnchors, copyHyperlink, copyName, copyChangePageNumberCounter);
			RenderArea ra = whatCopy as RenderArea;
			// Only a RenderArea source has headers; for any other source type the header fields
			// are left as they were.
			if (ra != null)
			{
				AdjustChild(ra, ra.HeaderVert, out m_HeaderVert);
				AdjustChild(ra, ra.HeaderHorz, out m_HeaderHorz);
			}

		}

		#region Header property support
		[C1ReferenceAttribute()]
		[XmlAttribute("HeaderVert")]
		private RenderObject m_HeaderVert;
		public RenderObject HeaderVert
		{
			get
			{
				return m_HeaderVert;
			}
			set
			{
				if (m_HeaderVert == value)
					return;
				// A parentless object is accepted here and then attached to Children below; one
				// owned by a different parent throws.
				if (value != null && value.Parent != null && value.Parent != this)
					throw new System.ArgumentException("Only child object of RenderArea can be specified as its header.");
				m_HeaderVert = value;
				// Adding is skipped when the object is already a child, so naming an existing
				// child does not insert it twice. Setting null clears the field but leaves the old
				// header in Children.
				if (m_HeaderVert != null && m_HeaderVert.Parent != this)
					Children.Add(m_HeaderVert);
			}
		}

		[XmlAttribute("HeaderHorz")]
		[C1ReferenceAttribute()]
		private RenderObject m_HeaderHorz;
		public RenderObject HeaderHorz
		{
			get
			{
				return m_HeaderHorz;
			}
			set
			{
				if (m_HeaderHorz == value)
					return;
				// Same rule as HeaderVert: only a parentless object or a child of this area is
				// accepted.
				if (value != null && value.Parent != null && value.Parent != this)
					throw new System.ArgumentException("Only child object of RenderArea can be specified as its header.");
				m_HeaderHorz = value;
				if (m_HeaderHorz != null && m_HeaderHorz.Parent != this)
					Children.Add(m_HeaderHorz);
			}
		}

		#endregion
	}
}
