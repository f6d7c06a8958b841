/*
 * Provides collection editors for map layers, legends and legend items. Each one is a thin
 * subclass that only supplies a Name string to the design-tools CollectionEditor. The shared base
 * class turns on the help pane of the property grid inside the editor form, so property
 * descriptions show beneath the grid while items are edited.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Map
{
    internal abstract class CollectionEditorBase : CollectionEditor
    {
        protected CollectionEditorBase(Type collectionType) : base(collectionType)
        {
        }

        protected override CollectionEditor.ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            var form = base.CreateCollectionForm(viewModel);
            if (form is Form frm)
            {
                // Find searches nested controls (second argument true) for one named
                // propertyBrowser, and the first match is cast to PropertyGrid, so the form is
                // expected to hold a grid by that name.
                var children = frm.Controls.Find("propertyBrowser", true);
                if (children != null)
                {
                    ((PropertyGrid)children[0]).HelpVisible = true;
                }
            }
            return form;
        }
    }

    internal class MapLayersCollectionEditor : CollectionEditorBase
    {
        public MapLayersCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Map.Design.MapLayersCollectionEditor";
    }

    internal class MapLegendItemsCollectionEditor : CollectionEditorBase
    {
        public MapLegendItemsCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Map.Design.MapLegendItemsCollectionEditor";
    }
    internal class MapLegendsCollectionEditor : CollectionEditorBase
    {
        public MapLegendsCollectionEditor(Type collectionType) : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Map.Design.MapLegendsCollectionEditor";
    }
}
