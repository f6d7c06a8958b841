/*
 * Collection editor for vector items, built on CollectionEditorBase.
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
    public class VectorItemsCollectionEditor : CollectionEditorBase
    {
        public VectorItemsCollectionEditor(Type type)
            : base(type)
        {
        }

        /// <summary>
        /// Returning three types makes the Add button offer a choice of placemark, polyline or
        /// polygon instead of a single default type.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return new[] { typeof(VectorPlacemark), typeof(VectorPolyline), typeof(VectorPolygon) };
        }
    }
}
