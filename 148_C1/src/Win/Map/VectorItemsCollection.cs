/*
 * Keeps each item's style chained to the owning layer: on insert, an item style without a parent
 * (and a placemark's label style) gets the layer's style as parent. On remove or clear, only
 * parents that point at this layer are detached. Nothing is changed while Layer is null.
 */
using System;

namespace C1.Win.Map
{
    /// <summary>
    /// A collection of vector items.
    /// </summary>
    public class VectorItemsCollection : MapCollectionBase<VectorItem>
    {
        /// <summary>
        /// No item is created here and any call throws, so items must be built by the caller and
        /// then added.
        /// </summary>
        internal override VectorItem CreateNew()
        {
            throw new NotSupportedException();
        }

        internal VectorLayerBase Layer { get; set; }

        internal override void OnInsert(int index, VectorItem item)
        {
            ApplyParentStyle(item);
            base.OnInsert(index, item);
        }

        internal override void OnRemove(int index, VectorItem item)
        {
            RemoveParentStyle(item);
            base.OnRemove(index, item);
        }

        internal override void OnClear()
        {
            // Parents are detached while the items are still enumerable, before the base clears
            // them.
            foreach (VectorItem item in this)
            {
                RemoveParentStyle(item);
            }
            base.OnClear();
        }

        private void ApplyParentStyle(VectorItem item)
        {
            if (Layer != null)
            {
                // An existing parent is kept, so an item that already inherits from another style
                // is not re-parented.
                if (item.Style.GetParent() == null) item.Style.SetParent(Layer.Style);
                if (item.Type == VectorType.Placemark)
                {
                    VectorPlacemark placemark = (VectorPlacemark) item;
                    // A placemark whose LabelStyle was set to null is skipped here.
                    if (placemark.LabelStyle != null && placemark.LabelStyle.GetParent() == null) placemark.LabelStyle.SetParent(Layer.LabelStyle);
                }
            }
        }

        private void RemoveParentStyle(VectorItem item)
        {
            if (Layer != null)
            {
                // The identity check lets a parent assigned elsewhere survive removal.
                if (item.Style.GetParent() == Layer.Style) item.Style.SetParent(null);
                if (item.Type == VectorType.Placemark)
                {
                    VectorPlacemark placemark = (VectorPlacemark)item;
                    if (placemark.LabelStyle != null && placemark.LabelStyle.GetParent() == Layer.LabelStyle) placemark.LabelStyle.SetParent(null);
                }
            }
        }
    }
}
