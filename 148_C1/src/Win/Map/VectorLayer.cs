/*
 * Exposes the base layer's item collection publicly and adds it to the layer's serialization and
 * reset logic.
 */
using System.ComponentModel;

namespace C1.Win.Map
{
    /// <summary>
    /// Layer that displays vector elements.
    /// </summary>
    public class VectorLayer : VectorLayerBase
    {
        /// <summary>
        /// Gets the collection of vector items displayed in this layer.
        /// </summary>
        [
        C1Category("Data"),
        C1Description("VectorLayer.Items", "Gets the collection of vector items displayed in this layer."),
        NotifyParentProperty(true),
        Editor("C1.Win.Map.Design.VectorItemsCollectionEditor, C1.Win.Map.4.Design", typeof (System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public VectorItemsCollection Items
        {
            get { return InternalItems; }
        }

        private bool ShouldSerializeItems()
        {
            // An empty collection is not serialized, so a layer with no items writes nothing for
            // Items.
            return InternalItems != null && InternalItems.Count > 0;
        }

        private void ResetItems()
        {
            // Clearing goes through the collection's clear handling, which detaches each item's
            // parent styles; the layer then notifies.
            InternalItems.Clear();
            NotifyChanges();
        }

        internal override bool ShouldSerialize()
        {
            return base.ShouldSerialize()
                   || ShouldSerializeItems();
        }

        internal override void Reset()
        {
            // The base reset restores tracking, label visibility, opacity and both styles; the
            // items are cleared after that.
            base.Reset();
            ResetItems();
        }
    }
}
