using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using SmartAssembly.Attributes;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.Win.MisaVia.Design.Editors
{
    /// <summary>
    ///     Provides a user interface for editing <see cref="System.Collections.Generic.Dictionary{M, C1.MisaVia.TimeRegion}"/> objects.
    /// </summary>
    [DoNotObfuscateType]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DictionaryEditor : CollectionEditor
    {
        /// <summary>
        ///     Creates a new instance of the <see cref="DictionaryEditor"/> class.
        /// </summary>
        /// <param name="type">Collection type.</param>
        public DictionaryEditor(Type type)
            : base(type)
        {
        }
        #region Overrides

        /// <summary>
        ///     Retrieves a collection of items from the specified collection object.
        /// </summary>
        /// <param name="editValue">Collection object.</param>
        /// <returns>The items in the specified collection.</returns>
        protected override object[] GetItems(object editValue)
        {
            // Only the dictionary's values are handed to the editor, and the keys are not
            // included. A null or non-dictionary value gives an empty array.
            if (editValue != null && editValue is IDictionary)
            {
                ArrayList arrayList = new ArrayList();
                foreach (object item in ((IDictionary)editValue).Values)
                    arrayList.Add(item);
                // The copy keeps the dictionary's enumeration order.
                object[] res = new object[arrayList.Count];
                arrayList.CopyTo(res, 0);
                return res;
            }
            return new object[0];
        }
        #endregion
    }
}
