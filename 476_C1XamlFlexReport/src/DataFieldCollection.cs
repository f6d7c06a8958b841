using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#if WINFORMS
using C1.Win.FlexReport.ScriptEngine;
#else
using C1.Xaml.FlexReport.ScriptEngine;
#endif

#if !WINFORMS
using winRT = global::Windows.UI;
using wucp = global::Windows.UI.ViewManagement;
using wux = global::Windows.UI.Xaml;
using wuxc = global::Windows.UI.Xaml.Controls;
using wuxd = global::Windows.UI.Xaml.Documents;
using wuxi = global::Windows.UI.Xaml.Input;
using wuxm = global::Windows.UI.Xaml.Media;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// This collection is a special collection that allows fileds without indices.
    /// </summary>
    public class DataFieldCollection : System.Collections.ObjectModel.ReadOnlyCollection<DataField>
    {
        internal readonly Dictionary<String, DataField> m_FieldByName;

        internal DataFieldCollection(IList<DataField> list) : base(list)
        {
            // Lookup by name ignores case, so Add throws ArgumentException when two fields share a
            // name differing only in case, and a null name also throws.
            m_FieldByName = new Dictionary<string, DataField>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < list.Count; ++i)
            {
                m_FieldByName.Add(list[i].Name, list[i]);
            }
        }

        /// <summary>
        /// returns the index of an item in the collection
        /// </summary>
        public int IndexByName(string name)
        {
            for (int i = 0; i < Count; ++i)
            {
                // This scans linearly and returns the first match, rather than using the name
                // dictionary.
                if (ScriptEngine.ScriptEngine.CompareIdent(this[i].Name, name) == 0)
                {
                    return i;
                }
            }
            // An unknown name gives -1 here, whereas the string indexer throws.
            return -1;
        }

        /// <summary>
        /// Returns the field by name. If the fild does not exist than an Exception object is thrown.
        /// </summary>
        public new DataField this[string name]
        {
            get
            {
                DataField df;
                // A null name makes TryGetValue throw ArgumentNullException.
                if (!m_FieldByName.TryGetValue(name, out df))
                    throw new Exception(string.Format(Strings.FieldNotFound, name));
                return df;
            }
        }
    }
}
