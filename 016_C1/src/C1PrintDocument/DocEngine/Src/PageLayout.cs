/*
 * Stores one element's position, size and anchor on a page, plus a bit set that records which of
 * these values have been assigned. Each coordinate setter stores its value and raises its bit, so
 * the Has queries can tell an assigned zero from a value never set. Setting the locked flag makes
 * all four position and size queries report true. The LengthTypeEnum methods map generic
 * X/Y/Width/Height access onto the properties, and ComputeReferenceValue derives an edge or extent
 * from them, reduced by the element's side widths for border-type sources.
 */
using System;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// Dimensions of an element on a page.
	/// </summary>
	internal class PageLayout
	{
		// bits
		private const uint FlagX = 0x00000001U; // X
		private const uint FlagY = 0x00000002U; // Y
		private const uint FlagWidth = 0x00000004U; // Width
		private const uint FlagHeight = 0x00000008U; // Height
		private const uint FlagAnchorX = 0x00000010U;
		private const uint FlagAnchorY = 0x00000020U;
		/// <summary>
		/// The locked bit is checked together with each of the four position and size bits by HasX,
		/// HasY, HasWidth and HasHeight.
		/// </summary>
		private const uint FlagLocked = 0x00000040U;
		private const uint FlagHidden = 0x00000080U;
		private const uint FlagMirrored = 0x00000100U;
		// masks
		private const uint MaskPosition = FlagX + FlagY + FlagWidth + FlagHeight;

		// fields
		private long pageId = -1L;
		/// <summary>
		/// Values start at zero, so whether a value was assigned is known only from the flags, not
		/// from the value.
		/// </summary>
		private float x = 0;
		private float y = 0;
		private float width = 0;
		private float height = 0;
		private float anchorX = 0;
		private float anchorY = 0;
		/// <summary>
		/// Combination of the Flag constants; the coordinate setters only raise bits, and only
		/// Reset or SetFlag clears them.
		/// </summary>
		private uint flags = 0U;

		public PageLayout(long pageId)
		{
			this.pageId = pageId;
		}

		public long PageId { get { return pageId; } }

        /// <summary>
        /// Raises or clears the given bits; the boolean state properties use it so they can also be
        /// turned off.
        /// </summary>
        private void SetFlag(uint flag, bool value)
        {
            if (value)
                flags |= flag;
            else
                flags &= ~flag;
        }

        public bool IsLocked
        {
            get { return (flags & FlagLocked) != 0U; }
            set { SetFlag(FlagLocked, value); }
        }
        public bool IsHidden
        {
            get { return (flags & FlagHidden) != 0U; }
            set { SetFlag(FlagHidden, value); }
        }

		public bool HasSize
		{
			// Tests the stored values, not the flags: an assigned width of 0, or a negative size,
			// counts as no size.
			get { return Width > 0 && Height > 0; }
		}

		public void Reset()
		{
			// Clears every value and flag, including locked, hidden and mirrored; the page id is
			// kept.
			x = y = width = height = anchorX = anchorY = 0;
			flags = 0;
		}

		public float X
		{
			get { return x; }
			set
			{
				x = value;
				flags |= FlagX;
			}
		}

		public float Y
		{
			get { return y; }
			set
			{
				y = value;
				flags |= FlagY;
			}
		}

		public float Width
		{
			get { return width; }
			set
			{
				width = value;
				flags |= FlagWidth;
			}
		}

		public float Height
		{
			get { return height; }
			set
			{
				height = value;
				flags |= FlagHeight;
			}
		}

		public float AnchorX
		{
			get { return anchorX; }
			set
			{
				anchorX = value;
				flags |= FlagAnchorX;
			}
		}

		public float AnchorY
		{
			get { return anchorY; }
			set
			{
				anchorY = value;
				flags |= FlagAnchorY;
			}
		}

		public bool IsMirrored
		{
			get { return (flags & FlagMirrored) != 0U; }
			set { SetFlag(FlagMirrored, value); }
		}

		/// <summary>
		/// A locked layout reports every position and size as present even if no setter ran, in
		/// which case the values read as zero.
		/// </summary>
		public bool HasX { get { return (flags & (FlagX + FlagLocked)) != 0U; } }
		public bool HasY { get { return (flags & (FlagY + FlagLocked)) != 0U; } }
		public bool HasWidth { get { return (flags & (FlagWidth + FlagLocked)) != 0U; } }
		public bool HasHeight { get { return (flags & (FlagHeight + FlagLocked)) != 0U; } }

		/// <summary>
		/// Unlike the position queries, the anchor queries ignore the locked flag.
		/// </summary>
		public bool HasAnchorX { get { return (flags & FlagAnchorX) != 0U; } }
		public bool HasAnchorY { get { return (flags & FlagAnchorY) != 0U; } }

		// HasX, HasY, HasWidth or HasHeight
        public bool HasValueFor(DrawelBase.LengthTypeEnum lengthType)
        {
            // Any value other than the four listed throws ArgumentOutOfRangeException; the same
            // holds in GetValueFor and SetValueFor.
            switch(lengthType)
            {
                case DrawelBase.LengthTypeEnum.X:
                    return HasX;
                case DrawelBase.LengthTypeEnum.Y:
                    return HasY;
                case DrawelBase.LengthTypeEnum.Width:
                    return HasWidth;
                case DrawelBase.LengthTypeEnum.Height:
                    return HasHeight;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

		// X, Y, Width or Height
        public float GetValueFor(DrawelBase.LengthTypeEnum lengthType)
        {
            switch (lengthType)
            {
                case DrawelBase.LengthTypeEnum.X:
                    return X;
                case DrawelBase.LengthTypeEnum.Y:
                    return Y;
                case DrawelBase.LengthTypeEnum.Width:
                    return Width;
                case DrawelBase.LengthTypeEnum.Height:
                    return Height;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

		// X, Y, Width or Height
        public void SetValueFor(DrawelBase.LengthTypeEnum lengthType, float position)
        {
            // Assigns through the property setters, so the matching Has query becomes true
            // afterwards.
            switch (lengthType)
            {
                case DrawelBase.LengthTypeEnum.X:
                    X = position;
                    break;
                case DrawelBase.LengthTypeEnum.Y:
                    Y = position;
                    break;
                case DrawelBase.LengthTypeEnum.Width:
                    Width = position;
                    break;
                case DrawelBase.LengthTypeEnum.Height:
                    Height = position;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public float ComputeReferenceValue(Names.RefDim refDim, Names.RefSource refSource, DrawelBase grportel, DrawelBase.LengthTypeEnum lengthType)
        {
            float position = 0;
            // Border, Borders, Whole and Padding sources measure inside the side widths from
            // GetSideWidths; any other source uses the raw box.
            bool borders = refSource == Names.RefSource.Border || refSource == Names.RefSource.Borders || refSource == Names.RefSource.Whole || refSource == Names.RefSource.Padding;

            // With no explicit dimension, Width and Height map to themselves, while X and Y map to
            // left and top only for non-border sources; border sources map X to width and Y to
            // height.
            if(refDim == Names.RefDim.none)
            {
                switch(lengthType)
                {
                    case DrawelBase.LengthTypeEnum.X:
                        if (borders)
                            refDim = Names.RefDim.width;
                        else
                            refDim = Names.RefDim.left;
                        break;
                    case DrawelBase.LengthTypeEnum.Y:
                        if (borders)
                            refDim = Names.RefDim.height;
                        else
                            refDim = Names.RefDim.top;
                        break;
                    case DrawelBase.LengthTypeEnum.Width:
                        refDim = Names.RefDim.width;
                        break;
                    case DrawelBase.LengthTypeEnum.Height:
                        refDim = Names.RefDim.height;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            switch (refDim)
            {
                case Names.RefDim.left:
                    position = X;
                    // Left and top edges move inward by the side width, for example X 10 with a
                    // left side width of 2 gives 12.
                    if (borders)
                        position += grportel.GetSideWidths().Left;
                    break;
                case Names.RefDim.top:
                    position = Y;
                    if (borders)
                        position += grportel.GetSideWidths().Top;
                    break;
                case Names.RefDim.right:
                    // Example: X 10, Width 100 and a right side width of 2 give 108 for a border
                    // source, and 110 otherwise.
                    position = X + Width;
                    if (borders)
                        position -= grportel.GetSideWidths().Right;
                    break;
                case Names.RefDim.bottom:
                    position = Y + Height;
                    if (borders)
                        position -= grportel.GetSideWidths().Bottom;
                    break;
                case Names.RefDim.width:
                    position = Width;
                    // Example: Width 100 with left and right side widths of 2 and 3 gives 95 for a
                    // border source.
                    if (borders)
                        position -= grportel.GetSideWidths().Left + grportel.GetSideWidths().Right;
                    break;
                case Names.RefDim.height:
                    position = Height;
                    if (borders)
                        position -= grportel.GetSideWidths().Top + grportel.GetSideWidths().Bottom;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return position;
        }
	}
}
