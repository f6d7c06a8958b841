namespace C1.Xaml.C1_Xaml_XamlTypeInfo {
    using global::System;
    using global::System.Xml;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Runtime.CompilerServices;
    using global::System.Reflection;
    using global::C1.Xaml;
    using global::Windows.UI.Xaml;
    using global::Windows.UI.Xaml.Media;
    using global::Windows.UI.Xaml.Markup;
    using global::Windows.UI.Xaml.Controls;
    using global::Windows.UI.Xaml.Controls.Primitives;
    using global::Windows.UI.Xaml.Data;
    using global::Windows.UI.Xaml.Input;
    using global::Windows.UI.Xaml.Interop;
    using global::Windows.UI.Xaml.Media.Animation;
    internal partial class XamlTypeInfoProvider {
        private void VectorAdd_105_ReadOnlyCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<object> vector = (global::System.Collections.Generic.ICollection<object>)instance;
            object vectorItem = item;
            vector.Add(vectorItem);
        }
        private void VectorAdd_110_LineDefinitionCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::C1.Xaml.LineDefinition> vector = (global::System.Collections.Generic.ICollection<global::C1.Xaml.LineDefinition>)instance;
            global::C1.Xaml.LineDefinition vectorItem = (global::C1.Xaml.LineDefinition)item;
            vector.Add(vectorItem);
        }
        private void VectorAdd_111_ObservableCollection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::C1.Xaml.LineDefinition> vector = (global::System.Collections.Generic.ICollection<global::C1.Xaml.LineDefinition>)instance;
            global::C1.Xaml.LineDefinition vectorItem = (global::C1.Xaml.LineDefinition)item;
            vector.Add(vectorItem);
        }
        private void VectorAdd_112_Collection(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::C1.Xaml.LineDefinition> vector = (global::System.Collections.Generic.ICollection<global::C1.Xaml.LineDefinition>)instance;
            global::C1.Xaml.LineDefinition vectorItem = (global::C1.Xaml.LineDefinition)item;
            vector.Add(vectorItem);
        }
        private void VectorAdd_121_IList(object instance, object item) {
            global::System.Collections.Generic.ICollection<global::C1.Xaml.C1TreeViewItem> vector = (global::System.Collections.Generic.ICollection<global::C1.Xaml.C1TreeViewItem>)instance;
            global::C1.Xaml.C1TreeViewItem vectorItem = (global::C1.Xaml.C1TreeViewItem)item;
            vector.Add(vectorItem);
        }
    }
}
