/*
 * Collection editor for the map's layers, built on CollectionEditorBase; its Add button creates
 * VectorLayer items, the only item type it offers.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using C1.Win.Localization;
using C1.FlexMap;

namespace C1.Win.Map.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLayersCollectionEditor : CollectionEditorBase
    {
        public MapLayersCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(VectorLayer);
        }
    }
}
