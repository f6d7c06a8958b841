/*
 * Collection editor that names "Name" as the unique property to BaseCollectionEditor. It reads
 * each item's value as a string from the "Name" data of the item's proxy, and gives null when that
 * data is missing.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.GanttView
{
    class ResourceCollectionEditor : BaseCollectionEditor
    {
        public ResourceCollectionEditor(Type collectionType)
            : base(collectionType)
        {
        }

        protected override string Name
        {
            get { return "C1.Win.GanttView.Design.ResourceCollectionEditor"; }
        }

        protected override string GetUniquePropertyName()
        {
            return "Name";
        }

        protected override string GetUniquePropertyValue(object item)
        {
            return item.ToProxy().GetData("Name")?.ToString();
        }
    }
}
