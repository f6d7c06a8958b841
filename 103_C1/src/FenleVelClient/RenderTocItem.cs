#region Using directives
using System;
using System.ComponentModel;
using SmartAssembly.Attributes;
using C1.FenleVel;
#endregion

namespace C1.FenleVelClient
{
#region Class RenderTocItem

    /// <summary>
    /// The document object that represents a TOC item.
    /// </summary>
    [DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class RenderTocItem : RenderParagraph
    {
        #region Public interface
        #region ** constructors

        /// <summary>
        /// Creates empty RenderTocItem.
        /// </summary>
        public RenderTocItem()
        {
        }

        /// <summary>
        /// Creates an empty RenderTocItem.
        /// </summary>
        /// <param name="renderToc">The owner TOC.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RenderTocItem(RenderToc renderToc)
            : base(renderToc.Document)
        {
            // Adding to the children makes this item check its parent in OnParentAdd; a null
            // renderToc throws before the base constructor runs.
            renderToc.Children.Add(this);
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Performs actions needed when the RenderObject is added to another RenderObject.
        /// </summary>
        /// <param name="parent">The parent RenderObject to which this RenderObject is added.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void OnParentAdd(RenderObject parent)
        {
            base.OnParentAdd(parent);

            // Any parent other than a RenderToc is rejected; a null parent is allowed so the item
            // can be detached.
            if ((parent != null) && !(parent is RenderToc))
                throw new Exception(string.Format("The [{0}] object can't be a parent for RenderTocItem. Only RenderToc can contains the RenderTocItem.", parent.GetType().Name));
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets the RenderToc object which contains this item.
        /// </summary>
        public RenderToc RenderToc
        {
            get 
            { 
                // Null when the item is detached or its parent is not a RenderToc.
                return Parent as RenderToc; 
            }
        }

        /// <summary>
        /// Determines whether this object may contains a text (the Content property is empty).
        /// </summary>
        public override bool HasText
        {
            get
            {
                // An item without its own content still counts as having text when its table shows
                // page numbers.
                return (HasContent || (RenderToc != null && RenderToc.ShowPageNumbers));
            }
        }

        /// <summary>
        /// Gets the length of the text.
        /// </summary>
        public override int TextLength
        {
            get
            {
                // Three characters are added to the base length for every item, whether or not
                // page numbers are shown.
                return base.TextLength + ("???").Length;
            }
        }

        /// <summary>
        /// Gets or sets the level of this TOC item. Increases the left indent.
        /// </summary>
        public int Level
        {
            get
            {
                // A null indent means the level was never set above 1.
                LengthAbs leftIndet = (LengthAbs)Style.GetPropValue(Style.c_propIdLeftIndent);
                if (leftIndet == null)
                    return 1;

                // Both lengths are converted to inches at the document's creation DPI, so a
                // spacing and an indent in different units are compared on one scale.
                LengthAbs levelSpacing = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
                double spacing = Utils.ConvertUnits(levelSpacing.Value, levelSpacing.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);
                double indent = Utils.ConvertUnits(leftIndet.Value, leftIndet.Units, UnitTypeEnum.Inch, Document.CreationDpi, Document.CreationDpi);

                // An indent smaller than one spacing still counts as level 1; otherwise whole
                // spacings plus one, e.g. a 25 mm indent with 10 mm spacing gives 2 + 1 = 3.
                if (indent < spacing)
                    return 1;
                else
                    return (int)(indent / spacing) + 1;
            }
            set
            {
                // Level 1 clears the local indent, so the value is inherited again rather than
                // stored as zero.
                if (value == 1)
                {
                    Style.SetPropValue(Style.c_propIdLeftIndent, null);
                    return;
                }

                LengthAbs levelSpacing = (LengthAbs)RenderToc.LevelSpacing.AsUnit;
                // Uses the same (level - 1) times spacing rule as RenderToc.AddItem, so the getter
                // can read the level back; a level of 0 or less gives a zero or negative indent.
                Style.SetPropValue(Style.c_propIdLeftIndent, new LengthAbs(levelSpacing.Value * (value - 1), levelSpacing.Units));
            }
        }
        #endregion
        #endregion
    }
    #endregion
}
