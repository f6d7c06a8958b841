/*
 * A paragraph meant to live only under a RenderToc, with its nesting level stored as a left
 * margin. The toc-taking constructor appends the item to that toc's children, and SetParent
 * rejects any other kind of parent. Level converts between a depth starting at 1 and a margin that
 * is a multiple of the toc's LevelSpacing.
 */
#region Using directives

using System;
using System.ComponentModel;
using C1.FenleVelClient.Scripting;
using SmartAssembly.Attributes;

#endregion

namespace C1.FenleVelClient
{
    [DoNotObfuscateType]
    internal class RenderTocItem : RenderParagraph
    {
        #region Ctor
        /// <summary>
        /// Construct a new instance of the RenderTocItem.
        /// </summary>
        public RenderTocItem()
        {
        }
        /// <summary>
        /// Construct new instance of the RenderTocItem class.
        /// </summary>
        /// <param name="renderToc">Owner RenderToc instance</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderTocItem(RenderToc renderToc)
            : base(renderToc.Document)
        {
            renderToc.Children.Add(this);
        }
        #endregion Ctor

        #region Tree Layout

        /// <summary>
        /// Set an object's owner.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void SetParent(RenderObject parent)
        {
            base.SetParent(parent);
            // A null parent passes the check, so the item can still be detached.
            if (parent != null && !(parent is RenderToc))
                throw new Exception(string.Format("The [{0}] object can't be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.", parent.GetType().Name));
        }
        #endregion Tree Layout

        #region public

        public RenderToc RenderToc
        {
            get { return Parent as RenderToc; }
        }

        /// <summary>
        /// Get a value indicating whether the object has any text.
        /// </summary>
        public override bool HasText
        {
            get
            {
                // An item with empty content still counts as having text when its toc shows page
                // numbers.
                return HasContent || (RenderToc != null && RenderToc.ShowPageNumbers);
            }
        }

        public override int TextLength
        {
            get
            {
                return base.TextLength + 3/*length of '???'*/;
            }
        }

        public int Level
        {
            get
            {
                LengthAbs margin = (LengthAbs)Style.GetPropValue(StylePropID.MarginLeft);
                if (margin == null)
                    return 1;

                LengthAbs spacing = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
                // Both lengths are converted to inches at the document's creation DPI, so a margin
                // and a spacing in different units can be compared.
                double spacingInch = LengthConverter.Convert(spacing.Value, spacing.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);
                double marginInch = LengthConverter.Convert(margin.Value, margin.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);
                if (marginInch < spacingInch)
                    return 1;

                // Each full spacing in the margin adds one level: spacing 0.5in and margin 1.2in
                // gives (int)2.4 + 1 = 3.
                return (int)(marginInch / spacingInch) + 1;
            }
            set
            {
                if (value == 1)
                {
                    // Level 1 clears the margin, which the getter reads back as 1.
                    Style.SetPropValue(StylePropID.MarginLeft, null);
                    return;
                }
                LengthAbs spacing = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
                // Spacing comes from the parent toc, so the item must already be under one; level
                // 3 with 0.5in spacing stores 1.0in, which reads back as 3.
                Style.SetPropValue(StylePropID.MarginLeft, new LengthAbs(spacing.Value * (value - 1), spacing.Units));
            }
        }
        #endregion public
    }
}
