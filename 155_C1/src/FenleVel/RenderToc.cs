// In no part of the newer engine: the table of contents (RenderToc, RenderTocItem, RenderTocItemFragment) that 019's
// C1PrintDocument.cs names in its native aliases (46, 47, 90), and whose rules 155's Strings carry
// (RenderToc.Errors.InvalidChild, RenderTocItem.Errors.InvalidParent). Written from those callers after the classic
// engine's model (104's RenderToc: an area holding only TOC items; an item a paragraph with a level), over this
// engine's RenderArea, RenderParagraph and their fragments; RenderObject.OnChildAdd (src/FenleVel) refuses a TOC item
// under any other parent.
using System;
using C1.FenleVel.Localization;

namespace C1.FenleVel
{
    /// <summary>A table of contents: an area whose children are only <see cref="RenderTocItem"/>s.</summary>
    public class RenderToc : RenderArea
    {
        public RenderToc()
            : this(null)
        {
        }

        public RenderToc(C1PrintDocument document)
            : base(document)
        {
        }

        protected override RenderObject CreateSame()
        {
            return new RenderToc(Document);
        }

        /// <summary>Only a TOC item may be a child of the TOC.</summary>
        protected internal override void OnChildAdd(RenderObject child)
        {
            if (child != null && !(child is RenderTocItem))
                throw new ArgumentException(string.Format(Strings.RenderToc.Errors.InvalidChild, child.GetType().Name));
            base.OnChildAdd(child);
        }

        /// <summary>Adds an item of <paramref name="text"/> at <paramref name="level"/> (1 the top).</summary>
        public RenderTocItem AddItem(string text, int level)
        {
            RenderTocItem item = new RenderTocItem(this);
            item.Level = level;
            item.Content.AddText(text);
            Children.Add(item);
            return item;
        }
    }

    /// <summary>One line of a table of contents, indented by its level.</summary>
    public class RenderTocItem : RenderParagraph
    {
        private int _level = 1;

        public RenderTocItem()
        {
        }

        public RenderTocItem(RenderToc renderToc)
            : this(renderToc == null ? null : renderToc.Document)
        {
        }

        internal RenderTocItem(C1PrintDocument document)
            : base(document)
        {
        }

        /// <summary>The TOC holding the item (its parent).</summary>
        public RenderToc RenderToc
        {
            get { return Parent as RenderToc; }
        }

        /// <summary>The item's level, 1 the top; a level below 1 is refused.</summary>
        public int Level
        {
            get { return _level; }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException("value");
                _level = value;
            }
        }

        protected override RenderObject CreateSame()
        {
            RenderTocItem result = new RenderTocItem(Document);
            result._level = _level;
            return result;
        }

        internal override RenderFragment CreateFragment()
        {
            return new RenderTocItemFragment(this);
        }
    }

    /// <summary>The part of a TOC item placed on a page.</summary>
    public class RenderTocItemFragment : RenderParagraphFragment
    {
        internal RenderTocItemFragment()
        {
        }

        internal RenderTocItemFragment(RenderObject ro)
            : base(ro)
        {
        }
    }
}
