/*
 * Adapts the design-time collection editor to image entries, with a localized dialog title, new
 * items made by ImageEntry.Create and each item listed by its Key.
 */
using System;
using System.ComponentModel.Design;
using C1.Util.Localization;

namespace C1.Win.GaldaZoPanel
{
    internal class ImageCollectionEditor : CollectionEditor
    {
        public ImageCollectionEditor(System.Type type)
            : base(type)
        {
        }

        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            form.Text = C1Localizer.GetString("Edit Image Collection");
            return form;
        }

        protected override object CreateInstance(Type type)
        {
            // The requested type is ignored, so every added item comes from
            // ImageEntry.Create(true).
            return ImageEntry.Create(true);
        }

        protected override string GetDisplayText(object value)
        {
            ImageEntry entry = value as ImageEntry;
            if (entry != null)
            {
                return entry.Key;
            }
            // Null or non-ImageEntry items get a blank label.
            return string.Empty;
        }

        protected override System.Collections.IList GetObjectsFromInstance(object instance)
        {
            // An instance that is not an ArrayList yields null.
            return instance as System.Collections.ArrayList;
        }
    }

}
