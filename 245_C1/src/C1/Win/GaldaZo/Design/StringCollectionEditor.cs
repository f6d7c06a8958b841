/*
 * Collection editor with a fixed help topic whose CreateCollectionForm returns null instead of
 * building a form.
 */
using System;
using System.ComponentModel.Design;

namespace C1.Win.GaldaZo.Design
{
    internal class StringCollectionEditor : CollectionEditor
    {
        public StringCollectionEditor(Type type)
            : base(type)
        {
        }

        protected override string HelpTopic
        {
            get
            {
                return "GaldaZo.C1ComboBox.Items";
            }
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            return null;
        }
    }
}
