/*
 * Edits a view's columns by copying them, in index order, into a List<C1ViewColumn> and handing
 * that list to the base collection editor. The base editor's result is returned unchanged.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;

namespace C1.C1DataExtender.Design
{
    /// <summary>
    /// Collection editor for the columns of a view.
    /// </summary>
    public class C1ViewColumnCollectionEditor : NonCancellableCollectionEditor
    {
        /// <summary>
        /// The type argument is ignored. The editor is always configured for
        /// List&lt;C1ViewColumn&gt;, which matches the list that EditValue passes to the base
        /// editor.
        /// </summary>
        public C1ViewColumnCollectionEditor(Type type)
            : base(typeof(List<C1ViewColumn>))
        {
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            C1ViewColumnCollectionBase collection = (C1ViewColumnCollectionBase)value;
            List<C1ViewColumn> items = new List<C1ViewColumn>();
            for (int i = 0; i < collection.Count; i++)
            {
                items.Add(collection[i]);
            }
            object result = base.EditValue(context, provider, items);
            return result;
        }
    }
}
