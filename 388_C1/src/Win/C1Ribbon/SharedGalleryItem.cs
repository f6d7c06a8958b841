using System;

namespace C1.Win.C1Ribbon
{
    internal abstract class SharedGalleryBaseItem : SharedItem
    {
        private string _text=String.Empty;

        internal SharedGalleryBaseItem(XRibbonGalleryBaseItem firstElement)
            : base(firstElement)
        { 
        }

        /// <summary>
        /// Gives the new element the shared text before handing it to the base Append, so it joins
        /// already matching; an element that is not an XRibbonGalleryBaseItem makes the cast throw.
        /// </summary>
        internal override void Append(XRibbonElement newElement)
        {
            ((XRibbonGalleryBaseItem)newElement).Text = _text;
            base.Append(newElement);
        }

        internal string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as an empty string, so the getter never returns null.
                if (value == null)
                {
                    value = String.Empty;
                }
                // An unchanged value returns early and leaves the synced elements untouched.
                if (_text != value)
                {
                    _text = value;
                    foreach (XRibbonElement element in SyncElements)
                        ((XRibbonGalleryBaseItem)element).Text = value;
                }
            }
        }
    }

    internal class SharedGalleryLabel : SharedGalleryBaseItem
    {
        /// <summary>
        /// Only accepts a gallery label as the first element.
        /// </summary>
        internal SharedGalleryLabel(XRibbonGalleryLabel firstElement)
            : base(firstElement)
        {
        }
    }
}
