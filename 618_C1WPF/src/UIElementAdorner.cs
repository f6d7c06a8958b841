// Joined into C1.WPF from C1.WPF.Core's copy (507_C1WPFCore/src/UIElementAdorner.cs): no C1.WPF part holds it.
#nullable enable

using System;
using System.Collections;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace C1.WPF
{
    /// <summary>
    /// Hosts a single element in the adorner layer over the adorned element, shifted by OffsetLeft
    /// and OffsetTop.
    /// </summary>
    [SmartAssembly.Attributes.DoNotObfuscate]
    internal class UIElementAdorner : Adorner
    {
        UIElement? child;

        double offsetLeft;
        double offsetTop;


        public UIElementAdorner(UIElement adornedElement, UIElement elem)
            : base(adornedElement)
        {
            if (elem == null)
            {
                throw new ArgumentNullException("elem");
            }

            // An element can have only one visual and logical parent, so it is removed from any
            // other adorner hosting it before being added here.
            var existingAdorner = elem.GetVisualOrLogicalParent() as UIElementAdorner;
            if (existingAdorner != null && existingAdorner != this)
            {
                existingAdorner.RemoveLogicalChild(elem);
                existingAdorner.RemoveVisualChild(elem);
            }

            this.child = elem;

            this.AddLogicalChild(this.child);
            this.AddVisualChild(this.child);
        }

        [SmartAssembly.Attributes.DoNotObfuscate]
        public void Dispose()
        {
            // Releases the child so it can be hosted by another parent.
            this.RemoveLogicalChild(this.child!);
            this.RemoveVisualChild(this.child!);
            this.child = null;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {

            var total = new GeneralTransformGroup();
            total.Children.Add(base.GetDesiredTransform(transform));
            // The translation comes after the layer's own transform, so offsets of (10, 5) move
            // the element 10 right and 5 down in adorner-layer coordinates.
            total.Children.Add(new TranslateTransform(this.offsetLeft, this.offsetTop));
            return total;
        }

        public double OffsetLeft
        {
            get
            {
                return this.offsetLeft;
            }
            set
            {
                this.offsetLeft = value;
                this.UpdateLocation();
            }
        }

        public void SetOffsets(double left, double top)
        {
            // Skips the layer update when neither offset changed. The individual setters always
            // update.
            bool shouldUpdateLocation = this.offsetLeft != left || this.offsetTop != top;
            this.offsetLeft = left;
            this.offsetTop = top;
            if (shouldUpdateLocation)
                this.UpdateLocation();
        }

        public double OffsetTop
        {
            get
            {
                return this.offsetTop;
            }
            set
            {
                this.offsetTop = value;
                this.UpdateLocation();
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            if (this.child != null)
            {
                this.child.Measure(constraint);
                return this.child.DesiredSize;
            }
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (this.child != null)
            {
                // The child always fills the whole arranged area.
                this.child.Arrange(new Rect(finalSize));
            }
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.child!;
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                ArrayList list = new ArrayList();
                list.Add(this.child);
                return list.GetEnumerator();
            }
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        private void UpdateLocation()
        {
            // The update only takes effect once the adorner is in a layer. Before that, offsets
            // are stored and used at the next transform request.
            var adornerLayer = this.Parent as AdornerLayer;
            if (adornerLayer != null)
            {
                adornerLayer.Update(this.AdornedElement);
            }
        }
    }
}
