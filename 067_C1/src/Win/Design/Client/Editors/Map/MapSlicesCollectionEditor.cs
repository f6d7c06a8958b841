/*
 * Opens the map slices collection with the base editor but switches the dialog to non-editable. It
 * finds a non-public instance property named CollectionEditable on the form by reflection and sets
 * it to false. If the form has no such property, the form is returned unchanged.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Client.Editors;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.Map
{
    internal class MapSlicesCollectionEditor : CollectionEditorBase
    {
        public MapSlicesCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name => "C1.Win.Map.Design.MapSlicesCollectionEditor";

        protected override ICollectionForm CreateCollectionForm(ObjectProxy viewModel)
        {
            var collectionForm = base.CreateCollectionForm(viewModel);

            if (collectionForm is Form form && form.GetType().GetProperty("CollectionEditable", BindingFlags.Instance | BindingFlags.NonPublic) is PropertyInfo prop)
            {
                prop.SetValue(form, false);
            }

            return collectionForm;
        }
    }
}
