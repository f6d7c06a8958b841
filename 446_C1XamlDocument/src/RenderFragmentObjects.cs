using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using C1.Xaml.Document.Util;
using Windows.Foundation;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Holds the border size and style, and the border draw parameters.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public struct BorderSide
    {
        /// <summary>
        /// An empty <see cref="BorderSide"/>.
        /// </summary>
        public static readonly BorderSide Empty;

        /// <summary>
        /// Holds the border line, it may be empty or null.
        /// </summary>
        public Line Line;
        /// <summary>
        /// Contains the border width in pixels.
        /// </summary>
        public double WidthPx;

        /// <summary>
        /// Gets a value indicating whether the object is null or empty.
        /// </summary>
        /// <returns>The value.</returns>
        public bool IsEmpty()
        {
            // A side counts as empty when it has no width, no style, or a color that is not
            // visible, so nothing needs to be drawn for it.
            if (WidthPx <= 0)
                return true;
            if (Line.Style == DashStyle.None)
                return true;
            return !C1Colors.IsVisible(Line.Color);
        }

        /// <summary>
        /// Gets a value indicating whether the specified object is equal to this one.
        /// </summary>
        /// <param name="other">The object to compare with.</param>
        /// <returns>The value.</returns>
        public bool IsSame(BorderSide other)
        {
            // Widths are compared with a tolerance, not with exact floating-point equality.
            if (!FC.EQ(WidthPx, other.WidthPx))
                return false;
            return VisualPrimitive.Compare(Line, other.Line);
        }

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        /// <param name="line">The border <see cref="Line"/>.</param>
        /// <param name="dpi">The resolution.</param>
        /// <param name="units">Border measurement units.</param>
        /// <returns>The new <see cref="BorderSide"/>.</returns>
        public static BorderSide Create(Line line, double dpi, UnitTypeEnum units)
        {
            // A null line or a None style gives Empty, whose WidthPx is zero, so IsEmpty is true
            // for it.
            if (line == null || line.Style == DashStyle.None)
                return Empty;
            return new BorderSide
            {
                Line = line,
                WidthPx = Unit.Convert(line.Width, units, dpi)
            };
        }
    }

    /// <summary>
    /// Structure containing various information for drawing borders entirely.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public struct BorderParams
    {
        /// <summary>
        /// Each corner has its own bit in _flags, so the four rounding options can be set
        /// independently.
        /// </summary>
        private const int c_flgRoundTopLeft = 0x01;
        private const int c_flgRoundTopRight = 0x02;
        private const int c_flgRoundBottomRight = 0x04;
        private const int c_flgRoundBottomLeft = 0x08;

        private int _flags;

        /// <summary>
        /// The bounds of the element in pixels including borders.
        /// </summary>
        public Rect BoundsPx;
        /// <summary>
        /// Left border.
        /// </summary>
        public BorderSide Left;
        /// <summary>
        /// Top border.
        /// </summary>
        public BorderSide Top;
        /// <summary>
        /// Right border.
        /// </summary>
        public BorderSide Right;
        /// <summary>
        /// Bottom border.
        /// </summary>
        public BorderSide Bottom;

        /// <summary>
        /// Radius of element borders.
        /// </summary>
        public CornerRadius CornerRadiusPx;

        /// <summary>
        /// Gets a value indicating whether all borders are the same.
        /// </summary>
        /// <returns>The value.</returns>
        public bool IsAllSame()
        {
            // Every side is compared against Left, so sameness is checked through one reference
            // side.
            return Left.IsSame(Top) && Left.IsSame(Right) && Left.IsSame(Bottom);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to round the border of the element.
        /// </summary>
        public bool RoundTopLeft
        {
            get { return Utils.GetFlag(_flags, c_flgRoundTopLeft); }
            set { Utils.SetFlag(ref _flags, c_flgRoundTopLeft, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to round the border of the element.
        /// </summary>
        public bool RoundTopRight
        {
            get { return Utils.GetFlag(_flags, c_flgRoundTopRight); }
            set { Utils.SetFlag(ref _flags, c_flgRoundTopRight, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to round the border of the element.
        /// </summary>
        public bool RoundBottomRight
        {
            get { return Utils.GetFlag(_flags, c_flgRoundBottomRight); }
            set { Utils.SetFlag(ref _flags, c_flgRoundBottomRight, value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to round the border of the element.
        /// </summary>
        public bool RoundBottomLeft
        {
            get { return Utils.GetFlag(_flags, c_flgRoundBottomLeft); }
            set { Utils.SetFlag(ref _flags, c_flgRoundBottomLeft, value); }
        }

        /// <summary>
        /// Region for clipping round borders.
        /// </summary>
        public IClipRegion RoundBordersClipRegion;
    }

    /// <summary>
    /// Represents a collection of <see cref="RenderFragment"/> objects.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class RenderFragmentCollection : Collection<RenderFragment>, ICloneableObject
    {
        private IPageObject _owner;

        internal virtual RenderFragmentCollection CreateSame()
        {
            return new RenderFragmentCollection();
        }

        /// <summary>
        /// The destination collection is created only when it is missing and gets the given owner;
        /// a null source clears and detaches the destination.
        /// </summary>
        internal static void Assign(IPageObject owner, RenderFragmentCollection src, ref RenderFragmentCollection dst)
        {
            if (src == null)
            {
                if (dst != null)
                    dst._owner = null;
                dst = null;
                return;
            }
            if (dst == null)
            {
                dst = src.CreateSame();
                dst._owner = owner;
            }
            dst.AssignFrom(src);
        }

        internal IPageObject Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        protected override void ClearItems()
        {
            // Items are detached from the owner before they are removed, so cleared fragments no
            // longer report this collection's owner as their parent.
            foreach (var item in this)
                item.Parent = null;
            base.ClearItems();
        }
        /// <summary>
        /// Inserts a new item.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="item">The item.</param>
        protected override void InsertItem(int index, RenderFragment item)
        {
            base.InsertItem(index, item);
            // Every inserted fragment becomes a child of the collection's owner, which may be null
            // if no owner has been set.
            item.Parent = _owner;
        }
        /// <summary>
        /// Removes an item.
        /// </summary>
        /// <param name="index">The index.</param>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.Parent = null;
        }
        /// <summary>
        /// Sets new item's value.
        /// </summary>
        /// <param name="index">The item index.</param>
        /// <param name="item">The new value.</param>
        protected override void SetItem(int index, RenderFragment item)
        {
            var oldItem = this[index];
            base.SetItem(index, item);
            // The new item is attached before the old item is detached; if both are the same
            // object, its parent ends up null.
            item.Parent = _owner;
            oldItem.Parent = null;
        }

        /// <summary>
        /// Assigns an appropriate <see cref="RenderFragment"/> collection from another.
        /// </summary>
        /// <param name="source">The source collection.</param>
        public void AssignFrom(RenderFragmentCollection source)
        {
            // AssignFrom replaces the contents; each source item is deep-copied through CreateSame
            // and AssignFrom, so the two collections share no fragments.
            Clear();
            foreach (var item in source)
            {
                var r = item.CreateSame();
                r.AssignFrom(item);
                base.Add(r);
            }
        }

        /// <summary>
        /// Extracts <see cref="RenderFragment"/>s having <see cref="RenderObject"/> and puts them into the specified list.
        /// </summary>
        /// <param name="ro"><see cref="RenderObject"/> that must be in <see cref="RenderFragment"/></param>
        /// <param name="fragments">List to contain retrieved fragments.</param>
        public void GetRenderObjectFragments(RenderObject ro, List<RenderFragment> fragments)
        {
            foreach (var fragment in this)
                fragment.GetRenderObjectFragments(ro, fragments);
        }

        /// <summary>
        /// Returns a <see cref="RenderFragment"/> that corresponds to the specified bookmark. The specified collection is not scanned.
        /// </summary>
        /// <param name="bookmark">The bookmark text.</param>
        /// <returns>Found fragment or null.</returns>
        public RenderFragment FindBookmark(string bookmark)
        {
            // The search is depth-first in collection order and returns the first match, with a
            // fragment checked before its children.
            foreach (var fr in this)
            {
                if (fr.RenderObject.Bookmark == bookmark)
                    return fr;
                if ((fr.HasChildFragments))
                {
                    var f = fr.ChildFragments.FindBookmark(bookmark);
                    if (f != null)
                        return f;
                }
            }
            return null;
        }

        object ICloneableObject.CreateSame()
        {
            return CreateSame();
        }

        void ICloneableObject.AssignFrom(object source)
        {
            AssignFrom((RenderFragmentCollection) source);
        }
    }
}
