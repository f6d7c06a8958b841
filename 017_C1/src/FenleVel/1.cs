/*
 * Holds the resolved geometry of a layout fragment and the settings used when a fragment is split.
 * FragmentResolvedInfo stores positions, sizes, spacing, border, padding and radii. A single long
 * bit field records which of them are set, so GetDim throws until SetDim, SetLeftTop or
 * SetRightBottom has marked the value resolved. While IsAutoWidthResolving or
 * IsAutoHeightResolving is on, width and height reads and writes go to separate auto-size slots.
 * FieldResolvedInfo adds more flag bits from c_flgMax upward. SplitParams and FieldSplitParams
 * carry split settings, which Clone copies through the virtual AssignFrom.
 */
namespace C1.FenleVel {
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Drawing.Drawing2D;
	using Resources = C1.FenleVel.Localization.Strings.ResolvedInfo;

	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class FragmentResolvedInfo {
		#region Flags
		/// <summary>
		/// Each c_flg constant is one bit in _flags. HasDim and ResetDim cast directly between
		/// RefDim and _flags, so every storable RefDim member must carry the same bit as its
		/// constant here.
		/// </summary>
		internal const long c_flgLeft = 0x000000000000000001L;
		internal const long c_flgTop = 0x000000000000000002L;
		internal const long c_flgRight = 0x000000000000000004L;
		internal const long c_flgBottom = 0x000000000000000008L;

		internal const long c_flgRelLeft = 0x000000000000000010L;
		internal const long c_flgRelTop = 0x000000000000000020L;
		internal const long c_flgWidth = 0x000000000000000040L;
		internal const long c_flgHeight = 0x000000000000000080L;

		internal const long c_flgSpacingLeft = 0x000000000000000100L;
		internal const long c_flgSpacingTop = 0x000000000000000200L;
		internal const long c_flgSpacingRight = 0x000000000000000400L;
		internal const long c_flgSpacingBottom = 0x000000000000000800L;

		internal const long c_flgBorderLeft = 0x000000000000001000L;
		internal const long c_flgBorderTop = 0x000000000000002000L;
		internal const long c_flgBorderRight = 0x000000000000004000L;
		internal const long c_flgBorderBottom = 0x000000000000008000L;

		internal const long c_flgPaddingLeft = 0x000000000000010000L;
		internal const long c_flgPaddingTop = 0x000000000000020000L;
		internal const long c_flgPaddingRight = 0x000000000000040000L;
		internal const long c_flgPaddingBottom = 0x000000000000080000L;

		internal const long c_flgAutoWidth = 0x000000000000100000L;
		internal const long c_flgAutoHeight = 0x000000000000200000L;

		internal const long c_flgRadiusX = 0x000000000000400000L;
		internal const long c_flgRadiusY = 0x000000000000800000L;

		/// <summary>
		/// These bits are state switches rather than markers of stored values; they are read and
		/// written only through GetFlag and SetFlag.
		/// </summary>
		internal const long c_flgIsAutoLeft = 0x000000000001000000L;
		internal const long c_flgIsAutoTop = 0x000000000002000000L;
		internal const long c_flgNeedFullReresolving = 0x000000000004000000L;

		internal const long c_flgPageActionsBeforeProcessed = 0x000000000008000000L;
		internal const long c_flgIsAutoWidthResolving = 0x000000000010000000L;
		internal const long c_flgIsAutoHeightResolving = 0x000000000020000000L;

		/// <summary>
		/// First bit left free for subclasses. FieldResolvedInfo starts its own flags at this same
		/// bit, so any new base flag has to stay below it.
		/// </summary>
		internal const long c_flgMax = 0x000000000040000000L;

		/// <summary>
		/// Composite masks. Passed to GetFlag, they test whether any one of their component bits is
		/// set, not whether all of them are.
		/// </summary>
		internal const long c_flgOffsetLeft = c_flgSpacingLeft | c_flgBorderLeft | c_flgPaddingLeft;
		internal const long c_flgOffsetTop = c_flgSpacingTop | c_flgBorderTop | c_flgPaddingTop;
		internal const long c_flgOffsetRight = c_flgSpacingRight | c_flgBorderRight | c_flgPaddingRight;
		internal const long c_flgOffsetBottom = c_flgSpacingBottom | c_flgBorderBottom | c_flgPaddingBottom;
		internal const long c_flgOffsetLeftRight = c_flgOffsetLeft | c_flgOffsetRight;
		internal const long c_flgOffsetTopBottom = c_flgOffsetTop | c_flgOffsetBottom;
		internal const long c_flgBordersAndRadiuses = c_flgBorderLeft | c_flgBorderTop | c_flgBorderRight | c_flgBorderBottom |
													  c_flgRadiusX | c_flgRadiusY;
		#endregion

		/// <summary>
		/// Supplies the document whose compatibility options choose BordersMode; it may be null.
		/// </summary>
		private IResolvedInfoOwner _owner;

		/// <summary>
		/// Left and Top share this page area, so setting either one replaces it for both.
		/// </summary>
		private PageAreaBase _leftTopPageArea;
		private double _left;
		private double _top;

		/// <summary>
		/// Right and Bottom share this page area, so setting either one replaces it for both.
		/// </summary>
		private PageAreaBase _rightBottomPageArea;
		private double _right;
		private double _bottom;

		private double _width;
		private double _height;

		private double _relLeft;
		private double _relTop;

		private double _spacingLeft;
		private double _spacingTop;
		private double _spacingRight;
		private double _spacingBottom;

		private double _borderLeft;
		private double _borderTop;
		private double _borderRight;
		private double _borderBottom;

		private double _paddingLeft;
		private double _paddingTop;
		private double _paddingRight;
		private double _paddingBottom;

		private double _radiusX;
		private double _radiusY;

		/// <summary>
		/// Bit set of c_flg constants telling which fields above hold resolved data. A field whose
		/// bit is clear may still hold a stale or default value.
		/// </summary>
		private long _flags;

		internal PointD CurPoint = PointD.Empty;

		/// <summary>
		/// Used in place of _width and _height while the matching IsAutoWidthResolving or
		/// IsAutoHeightResolving flag is on.
		/// </summary>
		private double _autoWidth;
		private double _autoHeight;

		/// <summary>
		/// Максимальная высота, необходимая, чтобы отрисовать содержимое объекта. Если свойство имеет значение 0d, то результат сброшен и никакие данные недействительны.
		/// Заполняется в ResolveVariant, возможно даже когда не выполняется ресолвинг, но фрагмент существующий.
		/// Используется, чтобы определить, какой объект не помещается на странице, когда осталось мало свободного места: следующая высота объекта больше
		/// доступной на странице высоты, но текущая высота объекта может уместиться.
		/// </summary>
		internal double MaxHeight = 0.0d;

		internal PageActions PageActionsBefore;
		internal PageActions PageActionsAfter;

        internal SplitCollection VertSplits;
		internal SplitCollection HorzSplits;

		public FragmentResolvedInfo(IResolvedInfoOwner owner) {
			_owner = owner;
		}

		/// <summary>
		/// Falls back to BordersModeEnum.Default when there is no owner, so the offset properties
		/// still work on an ownerless instance.
		/// </summary>
		BordersModeEnum BordersMode {
			get { return _owner != null ? _owner.Document.CompatibilityOptions.BordersMode : BordersModeEnum.Default; }
		}

		#region Flags methods

		internal long Flags {
			get { return _flags; }
		}

		/// <summary>
		/// Returns true when any bit of the mask is set. For a multi-bit mask such as
		/// c_flgOffsetLeft it does not require all of them.
		/// </summary>
		protected internal bool GetFlag(long flagMask) {
			return (_flags & flagMask) != 0x00;
		}
		/// <summary>
		/// Sets or clears every bit of the mask together and leaves all other bits as they were.
		/// </summary>
		protected internal void SetFlag(long flagMask, bool value) {
			if (value) {
				_flags |= flagMask;
			} else {
				_flags &= ~flagMask;
			}
		}
		#endregion

		/// <summary>
		/// Throws only when neither Right nor Bottom is resolved. If just one of them is set, the
		/// other is returned as stored, which is 0 if it was never set.
		/// </summary>
		public void GetRightBottom(out PageAreaBase rightBottomPageArea, out double right, out double bottom) {
			if ((_flags & FragmentResolvedInfo.c_flgBottom) == 0x00 && (_flags & FragmentResolvedInfo.c_flgRight) == 0x00) {
				throw new Exception(Resources.Errors.RightBottomPageAreaNotResolved);
			}
			rightBottomPageArea = _rightBottomPageArea;
			right = _right;
			bottom = _bottom;
		}

		/// <summary>
		/// Throws only when neither Left nor Top is resolved. If just one of them is set, the other
		/// comes back as stored.
		/// </summary>
		public void GetLeftTop(out PageAreaBase leftTopPageArea, out double left, out double top) {
			if ((_flags & FragmentResolvedInfo.c_flgLeft) == 0x00 && (_flags & FragmentResolvedInfo.c_flgTop) == 0x00) {
				throw new Exception(Resources.Errors.LeftTopPageAreaNotResolved);
			}
			leftTopPageArea = _leftTopPageArea;
			left = _left;
			top = _top;
		}

		/// <summary>
		/// Convenience overload that drops the page area. It throws in the same cases as the
		/// three-argument GetDim.
		/// </summary>
		public double GetDim(RefDim dim) {
			PageAreaBase tmpPageArea;
			double value;
			GetDim(dim, out tmpPageArea, out value);
			return value;
		}

		/// <summary>
		/// Passes a null page area, so calling it for Left, Top, Right or Bottom clears the stored
		/// page area for that corner.
		/// </summary>
		public void SetDim(RefDim dim, double value) {
			SetDim(dim, null, value);
		}

		/// <summary>
		/// HasDim runs first, so every case below, derived ones included, needs its bits set. A
		/// page area is returned only for the four absolute edges; every other case yields null.
		/// </summary>
		public void GetDim(RefDim dim, out PageAreaBase pageArea, out double value) {
			if (!HasDim(dim)) {
				throw new Exception(string.Format(Resources.Errors.DimensionNotResolved, dim));
			}
			pageArea = null;
			switch (dim) {
				case RefDim.Left:
					pageArea = _leftTopPageArea;
					value = _left;
					break;
				case RefDim.Top:
					pageArea = _leftTopPageArea;
					value = _top;
					break;
				case RefDim.Right:
					pageArea = _rightBottomPageArea;
					value = _right;
					break;
				case RefDim.Bottom:
					pageArea = _rightBottomPageArea;
					value = _bottom;
					break;
				case RefDim.RelLeft:
					value = _relLeft;
					break;
				case RefDim.RelTop:
					value = _relTop;
					break;
				case RefDim.RelRight:
					// Derived rather than stored. For example, relLeft 20 and width 100 give
					// RelRight 120.
					value = _relLeft + _width;
					break;
				case RefDim.RelBottom:
					value = _relTop + _height;
					break;
				case RefDim.None:
					value = 0.0d;
					break;
				case RefDim.ChildRight:
					// Content width inside the side offsets, using the auto width during
					// auto-width resolving. Each offset calls GetDim for spacing, border and
					// padding, so all six side values must be resolved or this throws. Example:
					// width 100, LeftOffset 6 and RightOffset 4 give 90.
					value = (IsAutoWidthResolving ? _autoWidth : _width) - LeftOffset - RightOffset;
					break;
				case RefDim.ChildBottom:
					// Same as ChildRight on the vertical axis. Example: auto height 50 during
					// auto-height resolving, TopOffset 5 and BottomOffset 5 give 40.
					value = (IsAutoHeightResolving ? _autoHeight : _height) - TopOffset - BottomOffset;
					break;
				case RefDim.Width:
					pageArea = null;
					// Width follows the auto-resolving flag, whereas the AutoWidth case below
					// always reads the auto slot whatever the flag says.
					value = IsAutoWidthResolving ? _autoWidth : _width;
					break;
				case RefDim.Height:
					pageArea = null;
					value = IsAutoHeightResolving ? _autoHeight : _height;
					break;
				case RefDim.AutoWidth:
					pageArea = null;
					value = _autoWidth;
					break;
				case RefDim.AutoHeight:
					pageArea = null;
					value = _autoHeight;
					break;
				case RefDim.SpacingLeft:
					value = _spacingLeft;
					break;
				case RefDim.SpacingRight:
					value = _spacingRight;
					break;
				case RefDim.SpacingTop:
					value = _spacingTop;
					break;
				case RefDim.SpacingBottom:
					value = _spacingBottom;
					break;
				case RefDim.BorderLeft:
					value = _borderLeft;
					break;
				case RefDim.BorderRight:
					value = _borderRight;
					break;
				case RefDim.BorderTop:
					value = _borderTop;
					break;
				case RefDim.BorderBottom:
					value = _borderBottom;
					break;
				case RefDim.PaddingLeft:
					value = _paddingLeft;
					break;
				case RefDim.PaddingRight:
					value = _paddingRight;
					break;
				case RefDim.PaddingTop:
					value = _paddingTop;
					break;
				case RefDim.PaddingBottom:
					value = _paddingBottom;
					break;
				case RefDim.RadiusY:
					value = _radiusY;
					break;
				case RefDim.RadiusX:
					value = _radiusX;
					break;
				default:
					throw new Exception(string.Format(Resources.Errors.UnsupportedDimension, dim));
			}
		}

		/// <summary>
		/// Stores the value and marks its bit. RelRight, RelBottom, ChildRight, ChildBottom and
		/// None have no case here and fall to the default branch, which throws.
		/// </summary>
		public void SetDim(RefDim dim, PageAreaBase pageArea, double value) {
			switch (dim) {
				case RefDim.Left:
					_leftTopPageArea = pageArea;
					_left = value;
					_flags |= c_flgLeft;
					break;
				case RefDim.Top:
					_leftTopPageArea = pageArea;
					_top = value;
					_flags |= c_flgTop;
					break;
				case RefDim.Right:
					_rightBottomPageArea = pageArea;
					_right = value;
					_flags |= c_flgRight;
					break;
				case RefDim.Bottom:
					_rightBottomPageArea = pageArea;
					_bottom = value;
					_flags |= c_flgBottom;
					break;
				case RefDim.RelLeft:
					_relLeft = value;
					_flags |= c_flgRelLeft;
					break;
				case RefDim.RelTop:
					_relTop = value;
					_flags |= c_flgRelTop;
					break;
				case RefDim.Width:
					// During auto-width resolving, a Width write goes to the auto slot and sets
					// c_flgAutoWidth. The regular width and its flag keep their previous state.
					if (IsAutoWidthResolving) {
						_autoWidth = value;
						_flags |= c_flgAutoWidth;
					} else {
						_width = value;
						_flags |= c_flgWidth;
					}
					break;
				case RefDim.Height:
					if (IsAutoHeightResolving) {
						_autoHeight = value;
						_flags |= c_flgAutoHeight;
					} else {
						_height = value;
						_flags |= c_flgHeight;
					}
					break;
				case RefDim.AutoWidth:
					_autoWidth = value;
					_flags |= c_flgAutoWidth;
					break;
				case RefDim.AutoHeight:
					_autoHeight = value;
					_flags |= c_flgAutoHeight;
					break;
				case RefDim.SpacingLeft:
					_spacingLeft = value;
					_flags |= c_flgSpacingLeft;
					break;
				case RefDim.SpacingTop:
					_spacingTop = value;
					_flags |= c_flgSpacingTop;
					break;
				case RefDim.SpacingRight:
					_spacingRight = value;
					_flags |= c_flgSpacingRight;
					break;
				case RefDim.SpacingBottom:
					_spacingBottom = value;
					_flags |= c_flgSpacingBottom;
					break;
				case RefDim.BorderLeft:
					_borderLeft = value;
					_flags |= c_flgBorderLeft;
					break;
				case RefDim.BorderTop:
					_borderTop = value;
					_flags |= c_flgBorderTop;
					break;
				case RefDim.BorderRight:
					_borderRight = value;
					_flags |= c_flgBorderRight;
					break;
				case RefDim.BorderBottom:
					_borderBottom = value;
					_flags |= c_flgBorderBottom;
					break;
				case RefDim.PaddingLeft:
					_paddingLeft = value;
					_flags |= c_flgPaddingLeft;
					break;
				case RefDim.PaddingTop:
					_paddingTop = value;
					_flags |= c_flgPaddingTop;
					break;
				case RefDim.PaddingRight:
					_paddingRight = value;
					_flags |= c_flgPaddingRight;
					break;
				case RefDim.PaddingBottom:
					_paddingBottom = value;
					_flags |= c_flgPaddingBottom;
					break;
				case RefDim.RadiusX:
					_radiusX = value;
					_flags |= c_flgRadiusX;
					break;
				case RefDim.RadiusY:
					_radiusY = value;
					_flags |= c_flgRadiusY;
					break;
				default:
					throw new Exception(string.Format(Resources.Errors.UnsupportedDimension, dim));
			}
		}

		/// <summary>
		/// Requires every bit of dim to be present in _flags, so a combined mask counts as resolved
		/// only if all its parts are. During auto resolving, the Width or Height bit is swapped for
		/// its auto bit to match where SetDim stored the value. Width is tested first, so when
		/// auto-width resolving is on, a mask holding both Width and Height has only Width swapped.
		/// </summary>
		public bool HasDim(RefDim dim) {
			if ((dim & RefDim.Width) != 0 && IsAutoWidthResolving) {
				dim &= ~RefDim.Width;
				dim |= RefDim.AutoWidth;
			} else if ((dim & RefDim.Height) != 0 && IsAutoHeightResolving) {
				dim &= ~RefDim.Height;
				dim |= RefDim.AutoHeight;
			}
			return (dim & (RefDim)_flags) == dim;
		}

		/// <summary>
		/// Sets both edges and their page area in one step and marks both flags.
		/// </summary>
		public void SetLeftTop(PageAreaBase pageArea, double left, double top) {
			_leftTopPageArea = pageArea;
			_left = left;
			_top = top;
			_flags |= c_flgLeft | c_flgTop;
		}

		/// <summary>
		/// Sets both edges and their page area in one step and marks both flags.
		/// </summary>
		public void SetRightBottom(PageAreaBase pageArea, double right, double bottom) {
			_rightBottomPageArea = pageArea;
			_right = right;
			_bottom = bottom;
			_flags |= c_flgRight | c_flgBottom;
		}

		/// <summary>
		/// Only clears the bits; the stored numbers remain. Unlike HasDim, a Width or Height bit is
		/// not redirected to its auto bit here.
		/// </summary>
		public void ResetDim(RefDim dimensions) {
			_flags &= ~(long)dimensions;
		}

		/// <summary>
		/// C1PrintDocument.GetOffset combines the three parts according to BordersMode. Each GetDim
		/// call throws if its part is unresolved.
		/// </summary>
		public double GetOffset(RefDim spacingDim, RefDim borderDim, RefDim paddingDim) {
			return C1PrintDocument.GetOffset(BordersMode, GetDim(spacingDim), GetDim(borderDim), GetDim(paddingDim));
		}

		/// <summary>
		/// Throws only when neither Left nor Top has been resolved.
		/// </summary>
		public PageAreaBase LeftTopPageArea {
			get {
				if ((_flags & FragmentResolvedInfo.c_flgLeft) == 0x00 && (_flags & FragmentResolvedInfo.c_flgTop) == 0x00) {
					throw new Exception(Resources.Errors.LeftTopPageAreaNotResolved);
				}
				return _leftTopPageArea;
			}
		}
		public PageAreaBase RightBottomPageArea {
			get {
				if ((_flags & FragmentResolvedInfo.c_flgBottom) == 0x00 && (_flags & FragmentResolvedInfo.c_flgRight) == 0x00) {
					throw new Exception(Resources.Errors.RightBottomPageAreaNotResolved);
				}
				return _rightBottomPageArea;

			}
		}

		public double Left {
			get { return GetDim(RefDim.Left); }
		}
		public double Top {
			get { return GetDim(RefDim.Top); }
		}

		public double RelLeft {
			get { return GetDim(RefDim.RelLeft); }
			set { SetDim(RefDim.RelLeft, value); }
		}
		public double RelTop {
			get { return GetDim(RefDim.RelTop); }
			set { SetDim(RefDim.RelTop, value); }
		}

		/// <summary>
		/// Reads and writes follow IsAutoWidthResolving, so during auto resolving this property
		/// returns and stores the auto width.
		/// </summary>
		public double Width {
			get { return GetDim(RefDim.Width); }
			set { SetDim(RefDim.Width, value); }
		}
		public double Height {
			get { return GetDim(RefDim.Height); }
			set { SetDim(RefDim.Height, value); }
		}

		public double RelRight { get { return GetDim(RefDim.RelRight); } }
		public double RelBottom { get { return GetDim(RefDim.RelBottom); } }

		public double ChildWidth { get { return GetDim(RefDim.ChildRight); } }
		public double ChildHeight { get { return GetDim(RefDim.ChildBottom); } }

		public double LeftOffset {
			get { return GetOffset(RefDim.SpacingLeft, RefDim.BorderLeft, RefDim.PaddingLeft); }
		}
		public double RightOffset {
			get { return GetOffset(RefDim.SpacingRight, RefDim.BorderRight, RefDim.PaddingRight); }
		}
		public double TopOffset {
			get { return GetOffset(RefDim.SpacingTop, RefDim.BorderTop, RefDim.PaddingTop); }
		}
		public double BottomOffset {
			get { return GetOffset(RefDim.SpacingBottom, RefDim.BorderBottom, RefDim.PaddingBottom); }
		}

		public bool IsAutoLeft {
			get { return GetFlag(c_flgIsAutoLeft); }
			set { SetFlag(c_flgIsAutoLeft, value); }
		}
		public bool IsAutoTop {
			get { return GetFlag(c_flgIsAutoTop); }
			set { SetFlag(c_flgIsAutoTop, value); }
		}

		/// <summary>
		/// True only when both axes are auto-positioned.
		/// </summary>
		public bool IsAutoPos {
			get { return IsAutoLeft && IsAutoTop; }
		}

		/// <summary>
		/// Space from Left to the right edge of the left-top page area. For example, bounds right
		/// 500 and left 120 leave 380. Left must be resolved and a page area stored.
		/// </summary>
		public double AvailWidth {
			get { return LeftTopPageArea.Bounds.Right - Left; }
		}

		/// <summary>
		/// Space from Top to the bottom edge of the left-top page area. For example, bounds bottom
		/// 800 and top 650 leave 150.
		/// </summary>
		public double AvailHeight {
			get { return LeftTopPageArea.Bounds.Bottom - Top; }
		}

		public bool NeedFullReresolving {
			get { return GetFlag(c_flgNeedFullReresolving); }
			set { SetFlag(c_flgNeedFullReresolving, value); }
		}

		public bool PageActionsBeforeProcessed {
			get { return GetFlag(c_flgPageActionsBeforeProcessed); }
			set { SetFlag(c_flgPageActionsBeforeProcessed, value); }
		}

		/// <summary>
		/// While on, Width get and set, ChildRight and HasDim use the auto slot. The regular width
		/// and its flag stay unchanged.
		/// </summary>
		public bool IsAutoWidthResolving {
			get { return GetFlag(c_flgIsAutoWidthResolving); }
			set { SetFlag(c_flgIsAutoWidthResolving, value); }
		}

		public bool IsAutoHeightResolving {
			get { return GetFlag(c_flgIsAutoHeightResolving); }
			set { SetFlag(c_flgIsAutoHeightResolving, value); }
		}
	}

	/// <summary>
	/// Adds state flags for text fields on top of the base geometry flags, stored in the same
	/// _flags field.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class FieldResolvedInfo : FragmentResolvedInfo, ITextResolvedInfo, IAreaResolvedInfo {
		/// <summary>
		/// These bits continue upward from c_flgMax, the first one equal to it, so they do not
		/// overlap base flags as long as those stay below c_flgMax.
		/// </summary>
		internal const long c_flgIsTabPositionsResolved = 0x000000040000000L;

		internal const long c_flgIsTextIndentResolved = 0x000000080000000L;
		internal const long c_flgIsLinesDirectionResolved = 0x000000100000000L;
		internal const long c_flgChildrenProcessing = 0x000000200000000L;
		internal const long c_flgAutoSizeRequested = 0x000000400000000L;
		internal const long c_flgAutoHeightResolved = 0x000000800000000L;
		internal const long c_flgAutoWidthResolved = 0x000001000000000L;

		public FieldResolvedInfo(IResolvedInfoOwner owner) : base(owner) {

		}

		public bool IsTabPositionsResolved {
			get { return GetFlag(c_flgIsTabPositionsResolved); }
			set { SetFlag(c_flgIsTabPositionsResolved, value); }
		}

		public bool IsTextIndentResolved {
			get { return GetFlag(c_flgIsTextIndentResolved); }
			set { SetFlag(c_flgIsTextIndentResolved, value); }
		}

		public bool IsLinesDirectionResolved {
			get { return GetFlag(c_flgIsLinesDirectionResolved); }
			set { SetFlag(c_flgIsLinesDirectionResolved, value); }
		}

		public bool IsChildrenProcessing {
			get { return GetFlag(c_flgChildrenProcessing); }
			set { SetFlag(c_flgChildrenProcessing, value); }
		}

		public bool AutoSizeRequested {
			get { return GetFlag(c_flgAutoSizeRequested); }
			set { SetFlag(c_flgAutoSizeRequested, value); }
		}

		public bool AutoHeightResolved {
			get { return GetFlag(c_flgAutoHeightResolved); }
			set { SetFlag(c_flgAutoHeightResolved, value); }
		}

		public bool AutoWidthResolved {
			get { return GetFlag(c_flgAutoWidthResolved); }
			set { SetFlag(c_flgAutoWidthResolved, value); }
		}
	}

	/// <summary>
	/// Split settings for one fragment, with per-child settings keyed by fragment in
	/// ChildrenSplitParams.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class SplitParams {
		public Dictionary<RenderFragment, SplitParams> ChildrenSplitParams;
		public SplitPos SplitPos;
		public double SpacingMin; // Определяются сверху в соответствии с SplitPos и SplitVert
		public double SpacingMax; // Определяются сверху в соответствии с SplitPos и SplitVert
		public double PaddingMin;
		public double PaddingMax;
		public double BorderMin;
		public double BorderMax;
		public double SplitDimensionSize;
		public double NonSplitDimensionContentSize;
		public BordersSplitMode BordersSplitMode;
		public bool SplitVert;
		public bool ChildrenAlwaysCanSplit;
		public SplitContext SplitContext;
		public bool TopParentHardBreak;
		public double NewFragmentSize;
		public double ContentSplitOffset;
		public double ContentRealSplitPos;
		public double ChildrenSplitPosOffset;
		public double ReprintFooterSize; // Сколько на фрагменте, на который пришлось первый перенос, будет занимать футер на прочих фрагментах
		public double ReprintHeaderSize; // Сколько на содержащемся фрагменте, будет занимать хедер при печати
		public bool NeedReresolving;
		public bool AllChildrenSplitInSamePlace;

		public SplitParams() { }

		/// <summary>
		/// Сделать копию исходного объекта.
		/// </summary>
		/// <returns>базовый SplitParams</returns>
		public SplitParams Clone() {
			// Looks up a public parameterless constructor on the runtime type, so a subclass is
			// cloned as its own type. If a subclass has no such constructor, GetConstructor
			// returns null and Clone fails.
			System.Reflection.ConstructorInfo ctor = GetType().GetConstructor(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, new Type[0], null);
			SplitParams r = (SplitParams)ctor.Invoke(new object[0]);
			// Copying goes through the virtual AssignFrom, so a subclass adds its own fields by
			// overriding it.
			r.AssignFrom(this);
			return r;
		}

		/// <summary>
		/// Shallow copy. ChildrenSplitParams is assigned by reference, so the copy and the source
		/// share one dictionary and changes to it show in both.
		/// </summary>
		public virtual void AssignFrom(SplitParams source) {
			SplitPos = source.SplitPos;
			NewFragmentSize = source.NewFragmentSize;
			ContentSplitOffset = source.ContentSplitOffset;
			ContentRealSplitPos = source.ContentRealSplitPos;
			ChildrenSplitPosOffset = source.ChildrenSplitPosOffset;

			SpacingMin = source.SpacingMin;
			SpacingMax = source.SpacingMax;
			PaddingMin = source.PaddingMin;
			PaddingMax = source.PaddingMax;
			BorderMin = source.BorderMin;
			BorderMax = source.BorderMax;

			SplitDimensionSize = source.SplitDimensionSize;
			NonSplitDimensionContentSize = source.NonSplitDimensionContentSize;

			ReprintFooterSize = source.ReprintFooterSize;
			ReprintHeaderSize = source.ReprintHeaderSize;

			BordersSplitMode = source.BordersSplitMode;
			SplitVert = source.SplitVert;
			ChildrenAlwaysCanSplit = source.ChildrenAlwaysCanSplit;
			ChildrenSplitParams = source.ChildrenSplitParams;
			NeedReresolving = source.NeedReresolving;
			SplitContext = source.SplitContext;
			AllChildrenSplitInSamePlace = source.AllChildrenSplitInSamePlace;
			TopParentHardBreak = source.TopParentHardBreak;

		}

		/// <summary>
		/// Sum of the three minimum offsets; for example, spacing 1, border 0.5 and padding 2 give
		/// 3.5.
		/// </summary>
		public double InnerMin {
			get { return SpacingMin + BorderMin + PaddingMin; }
		}
		/// <summary>
		/// Sum of the three maximum offsets, built the same way as InnerMin.
		/// </summary>
		public double InnerMax {
			get { return SpacingMax + BorderMax + PaddingMax; }
		}

		/// <summary>
		/// False for both a null and an empty dictionary.
		/// </summary>
		public bool ExistSplittedChildren {
			get { return ChildrenSplitParams != null && ChildrenSplitParams.Count > 0; }
		}
	}

	/// <summary>
	/// Extends SplitParams with the text-fit fields of ITextSplitParams, which AssignFrom copies
	/// only from text-capable sources.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class FieldSplitParams : SplitParams, ITextSplitParams {
		public bool AllCharsFitted;
		public bool IsNewParagraph;

		public int FittedCharCount;

		/// <summary>
		/// SplitParams.Clone needs this constructor, because it invokes a public parameterless
		/// constructor by reflection.
		/// </summary>
		public FieldSplitParams() { }

		public override void AssignFrom(SplitParams source) {
			// Text split fields are copied only when the source is an ITextSplitParams; otherwise
			// they keep their current values.
			base.AssignFrom(source);
			ITextSplitParams textSource = source as ITextSplitParams;
			if (textSource != null) {
				AllCharsFitted = textSource.AllCharsFitted;
				FittedCharCount = textSource.FittedCharCount;
				IsNewParagraph = textSource.IsNewParagraph;
			}
		}

		/// <summary>
		/// The explicit interface members map straight onto the public fields, so both routes read
		/// and write the same storage.
		/// </summary>
		bool ITextSplitParams.AllCharsFitted {
			get { return AllCharsFitted; }
			set { AllCharsFitted = value; }
		}

		bool ITextSplitParams.IsNewParagraph {
			get { return IsNewParagraph; }
			set { IsNewParagraph = value; }
		}

		int ITextSplitParams.FittedCharCount {
			get { return FittedCharCount; }
			set { FittedCharCount = value; }
		}
	}
}
