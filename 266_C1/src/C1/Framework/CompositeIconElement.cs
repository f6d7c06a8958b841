using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;

namespace C1.Framework
{
    /// <summary>
    /// Defines the composite icon elements.
    /// This element has children tha render icon from the given <see cref="C1CompositeIcon"/>.
    /// </summary>
    public class CompositeIconElement : IconElement
    {
        #region ** fields

        private ElementList _list;

        #endregion ** fields

        #region ** ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeIconElement"/> class.
        /// </summary>
        public CompositeIconElement() : base()
        {
            _list = new ElementList(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeIconElement"/> class with given <see cref="C1Icon"/>.
        /// </summary>
        /// <param name="icon">The icon to use with composite icon element.</param>
        public CompositeIconElement(C1CompositeIcon icon) : this(icon, new Style()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeIconElement"/> class with given <see cref="C1Icon"/> and Style.
        /// </summary>
        /// <param name="icon">The icon to be used.</param>
        /// <param name="style">The style to be used.</param>
        public CompositeIconElement(C1CompositeIcon icon, Style style) : base(icon, style)
        {
            _list = new ElementList(this);
            // Child elements are rebuilt whenever the icon's Icons collection changes, so they
            // stay in step with it.
            icon.Icons.CollectionChanged += new NotifyCollectionChangedEventHandler(OnCollectionChanged);
            CreateChildrenForList(icon.Icons);
        }

        #endregion ** ctors

        #region ** overrides

        /// <summary>
        /// Initializes ui for this instance of <see cref="CompositeIconElement"/>.
        /// </summary>
        protected override void InitializeUI()
        {

        }

        /// <summary>
        /// Raises the <see cref="Element.IconChanged"/> event.
        /// </summary>
        /// <param name="icon">The icon associated with element.</param>
        /// <param name="e">A PropertyChangedEventArgs that contains the event data.</param>
        protected override void OnIconChanged(C1Icon icon, PropertyChangedEventArgs e)
        {
            base.OnIconChanged(icon, e);
            var icn = icon as C1CompositeIcon;
            // Only a Size change is propagated to the child icons; other property changes leave
            // them alone.
            if (e != null && e.PropertyName == "Size")
            {
                foreach (C1Icon cicn in icn.Icons)
                {
                    // Each child is scaled by the parent's size over the child's own size, which
                    // simply sets it to the parent's size. A child with a zero width or height
                    // gives infinite ratios.
                    var k = ((float)icn.Size.Width / (float)cicn.Size.Width);
                    var j = ((float)icn.Size.Height / (float)cicn.Size.Height);
                    SizeF s = new SizeF(cicn.Size.Width * k, cicn.Size.Height * j);
                    cicn.Size = s.ToSize();
                }
            }
        }

        /// <summary>
        /// Gets the collection of visible child elements.
        /// </summary>
        public override ElementList Children
        {
            get
            {
                return _list;
            }
            set
            {
                if (value != Children)
                {
                    if (value == null)
                        throw new ArgumentException("ElementList cannot be null.");
                    // The list must be created for this element; a list owned by another element
                    // is rejected.
                    if (value.Owner != this)
                        throw new ArgumentException("ElementList has invalid owner Element.");

                    _list = value;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Lay out the element using a supplied graphics device. 
        /// Size of element is not set - calculate default size and set.
        /// </summary>
        /// <param name="g">The graphics device to use.</param>
        public override void Layout(Graphics g)
        {
            // A fixed-size composite forces every child, including hidden ones, to its own size;
            // an auto-sized composite lays out only visible children at their own sizes.
            if (!AutoSize)
            {
                foreach (Element va in this.Children)
                {
                    va.SetSize(Size);
                    va.Layout(g);
                }
            }
            else
            {
                this.LayoutChildren(g);
            }
            // Cleared last, so marks set while children are laid out don't leave this element
            // dirty.
            SetDirty(false); // layed out elements are not marked anymore
        }

        #endregion ** overrides

        #region ** other

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The event sender is expected to be the icon collection; the whole child list is
            // rebuilt instead of applying the single change.
            var list = sender as IEnumerable<C1Icon>;
            CreateChildrenForList(list);
        }

        private void CreateChildrenForList(IEnumerable<C1Icon> list)
        {
            // Existing children are discarded, so any per-child state is lost on every collection
            // change.
            Children.Clear();
            foreach (C1Icon icon in list)
            {
                IconElement elm = IconElement.CreateElement(icon);
                Children.Add(elm);
            }
        }

        private void LayoutChildren(Graphics g)
        {
            foreach (Element va in Children)
            {
                if (va.Visible)
                {
                    va.Layout(g);
                }
            }
        }

        #endregion ** other
    }
}
