/*
 * Connects the filter model to whatever data source the user supplies and moves its filter
 * expressions to and from XML. Assigning ItemSources normalizes the value through SetItemSource
 * into ItemsSource, and then reapplies the current filter expressions to the new source.
 * GetFilterInitializer and GetItemValue adapt filter creation and value reading to that normalized
 * source. The save and serialize methods write one XML list holding each filter's Expression. The
 * load and deserialize methods read such a list back and hand it to SetExpressions.
 */
using System.Linq;

namespace C1.WPF.DataFilter
{
    internal partial class DataFilterModel : DataFilterModelBase
    {
        private object _itemsSource;

        /// <summary>
        /// DataRow items are read by indexing the row with the property's name, so a column must
        /// share that name; any other item falls through to the base reader.
        /// </summary>
        protected override object GetItemValue(global::System.Reflection.PropertyInfo pi, object item)
        {
            if(item is global::System.Data.DataRow dr)
            {
                return dr[pi.Name];
            }
            return base.GetItemValue(pi, item);
        }

        /// <summary>
        /// General source input which supports any of Following
        /// 1) DataTable
        /// 2) object[]
        /// 3) BindingList
        /// 4) any IEnumerable
        /// </summary>
        public object ItemSources
        {
            get => _itemsSource;
            set
            {
                // The test compares references, so assigning the same instance again does not
                // rebuild ItemsSource or reapply expressions.
                if (value != _itemsSource)
                {
                    _itemsSource = value;
                    SetItemSource(_itemsSource);
                }
            }
        }

        internal void SetItemSource(object source)
        {
            // Order matters: a binding list view or DataTable must be wrapped as a data collection
            // before the general IEnumerable branch can claim it; any other value leaves
            // ItemsSource null.
            if(source is global::System.ComponentModel.IBindingListView bindingView)
            {
                ItemsSource = global::C1.DataCollection.BindingList.C1BindingListDataCollectionEx.AsDataCollection(bindingView);
            }
            else if (source is global::System.Data.DataTable dataTable)
            {
                ItemsSource = global::C1.DataCollection.BindingList.C1BindingListDataCollectionEx.AsDataCollection(dataTable);
            }
            else if (source is global::System.Collections.IEnumerable enumerable)
            {
                ItemsSource = enumerable;
            }
            else
            {
                ItemsSource = null;
            }
            // Runs after every source change, including a change to null, so existing expressions
            // are reapplied against the new source.
            SetExpressionsFromFilterExpression();
        }
        #region Filter Initializer
        protected override FilterInitializerBase GetFilterInitializer(System.ComponentModel.PropertyDescriptor property)
        {
            // The virtualizing flag is true only when the source supports virtualization and is
            // currently virtualizing; FilterInitializer then builds open-ended or text filters
            // instead of range and checklist ones.
            return new FilterInitializer(property, ItemsSource is global::C1.DataCollection.ISupportVirtualization vs && vs.IsVirtualizing);
        }
        #endregion
    }

    partial class DataFilterModel
    {
        public void SaveFilterExpression(string fileName)
        {
            // Each filter must have a distinct PropertyName: two filters on "Price" give a count
            // of 2 against 1 group, so the method throws before touching the file.
            if (Filters.Count != Filters.GroupBy(x => x.PropertyName).Count())
                throw new global::System.InvalidOperationException(Resources.Resources.False);

            // The extra types let XmlSerializer write the derived expression classes and object[]
            // values held in the Expression list.
            var dataContractSerializer = new global::System.Xml.Serialization.XmlSerializer(typeof(global::System.Collections.Generic.List<Expression>), new global::System.Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression), typeof(TextExpression) });
            // FileMode.Create replaces any existing file.
            using (var fs = new global::System.IO.FileStream(fileName, global::System.IO.FileMode.Create))
            {
                dataContractSerializer.Serialize(fs, Filters.Select(x => x.Expression).ToList());
            }
        }
        public void LoadFilterExpression(string fileName)
        {
            var dataContractSerializer = new global::System.Xml.Serialization.XmlSerializer(typeof(global::System.Collections.Generic.List<Expression>), new global::System.Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression), typeof(TextExpression) });
            var expressions = new global::System.Collections.Generic.List<Expression>();
            using (var fs = new global::System.IO.FileStream(fileName, global::System.IO.FileMode.OpenOrCreate))
            {
                expressions = (global::System.Collections.Generic.List<Expression>)dataContractSerializer.Deserialize(fs);
            }

            SetExpressions(expressions);
        }

        /// <summary>
        /// Unlike the save path, this does not check for duplicate property names; whatever list
        /// the XML holds goes straight to SetExpressions.
        /// </summary>
        public void DeserializeFilterExpression(string xmlContent)
        {
            var dataContractSerializer = new global::System.Xml.Serialization.XmlSerializer(typeof(global::System.Collections.Generic.List<Expression>), new global::System.Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression), typeof(TextExpression) });
            var expressions = new global::System.Collections.Generic.List<Expression>();

            using (var sr = new global::System.IO.StringReader(xmlContent))
            {
                expressions = (global::System.Collections.Generic.List<Expression>)dataContractSerializer.Deserialize(sr);
            }

            this.SetExpressions(expressions);
        }

        /// <summary>
        /// Produces the same XML as SaveFilterExpression, as a string, and is subject to the same
        /// duplicate-property check.
        /// </summary>
        public string SerializeFilterExpression()
        {
            if (Filters.Count != Filters.GroupBy(x => x.PropertyName).Count())
                throw new global::System.InvalidOperationException(Resources.Resources.False);

            var dataContractSerializer = new global::System.Xml.Serialization.XmlSerializer(typeof(global::System.Collections.Generic.List<Expression>), new global::System.Type[] { typeof(object[]), typeof(OperationExpression), typeof(CombinationExpression), typeof(TextExpression) });
            using (var sw = new global::System.IO.StringWriter())
            {
                dataContractSerializer.Serialize(sw, Filters.Select(x => x.Expression).ToList());

                return sw.ToString();
            }
        }
    }
}
