/*
 * Collection editor for the map's legends, built on CollectionEditorBase; entries added in the
 * dialog are created as MapLegend objects.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.Map.Design
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MapLegendsCollectionEditor : CollectionEditorBase
    {
        public MapLegendsCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override Type CreateCollectionItemType()
        {
            return typeof(MapLegend);
        }
    }
}
