namespace C1.Xaml.C1_UWP_XamlTypeInfo
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Windows.Foundation.Metadata;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Input;
    using Windows.UI.Xaml.Interop;
    using Windows.UI.Xaml.Markup;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;

    partial class XamlTypeInfoProvider
    {
        private object Activate_120_C1TabControl() => new C1.Xaml.C1TabControl();
        private object Activate_124_C1LinePanel() => new C1.Xaml.C1LinePanel();
        private object Activate_125_LineDefinitionCollection() => new C1.Xaml.LineDefinitionCollection();
        private object Activate_126_ObservableCollection() => new global::System.Collections.ObjectModel.ObservableCollection<global::C1.Xaml.LineDefinition>();
        private object Activate_127_Collection() => new global::System.Collections.ObjectModel.Collection<global::C1.Xaml.LineDefinition>();
        private object Activate_128_LineDefinition() => new C1.Xaml.LineDefinition();
        private object Activate_130_C1TabPanel() => new C1.Xaml.C1TabPanel();
        private object Activate_131_C1LayoutRounder() => new C1.Xaml.C1LayoutRounder();
        private object Activate_133_C1TreeView() => new C1.Xaml.C1TreeView();
        private object Activate_135_C1TreeViewItem() => new C1.Xaml.C1TreeViewItem();
        private object Activate_140_C1TreeViewLine() => new C1.Xaml.C1TreeViewLine();
        private object Activate_142_C1TreeViewLinePanel() => new C1.Xaml.C1TreeViewLinePanel();
        private object Activate_144_C1TreeViewExpandButton() => new C1.Xaml.C1TreeViewExpandButton();
        private object Activate_146_C1NumericBox() => new C1.Xaml.C1NumericBox();
        private object Activate_151_C1TextBoxBase() => new C1.Xaml.C1TextBoxBase();
        private object Activate_153_VisibilityConverter() => new C1.Xaml.VisibilityConverter();
        private object Activate_154_C1SideThicknessConverter() => new C1.Xaml.C1SideThicknessConverter();
        private object Activate_155_C1SideRadiusConverter() => new C1.Xaml.C1SideRadiusConverter();
        private object Activate_156_C1ProjectThicknessConverter() => new C1.Xaml.C1ProjectThicknessConverter();
        private object Activate_158_C1DateSelector() => new C1.Xaml.C1DateSelector();
        private object Activate_160_C1TimeSelector() => new C1.Xaml.C1TimeSelector();
        private object Activate_162_C1DateTimeSelector() => new C1.Xaml.C1DateTimeSelector();
        private object Activate_165_C1WrapPanel() => new C1.Xaml.C1WrapPanel();
        private void VectorAdd_50_ObservableCollection(object instance, object item)
        {
            ICollection<global::C1.Xaml.C1Icon> collection = (ICollection<global::C1.Xaml.C1Icon>)instance;
            global::C1.Xaml.C1Icon collectionItem = (global::C1.Xaml.C1Icon)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_51_Collection(object instance, object item)
        {
            ICollection<global::C1.Xaml.C1Icon> collection = (ICollection<global::C1.Xaml.C1Icon>)instance;
            global::C1.Xaml.C1Icon collectionItem = (global::C1.Xaml.C1Icon)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_56_C1ItemCollection(object instance, object item)
        {
            ICollection<object> collection = (ICollection<object>)instance;
            object collectionItem = (object)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_121_ReadOnlyCollection(object instance, object item)
        {
            ICollection<object> collection = (ICollection<object>)instance;
            object collectionItem = (object)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_125_LineDefinitionCollection(object instance, object item)
        {
            ICollection<global::C1.Xaml.LineDefinition> collection = (ICollection<global::C1.Xaml.LineDefinition>)instance;
            global::C1.Xaml.LineDefinition collectionItem = (global::C1.Xaml.LineDefinition)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_126_ObservableCollection(object instance, object item)
        {
            ICollection<global::C1.Xaml.LineDefinition> collection = (ICollection<global::C1.Xaml.LineDefinition>)instance;
            global::C1.Xaml.LineDefinition collectionItem = (global::C1.Xaml.LineDefinition)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_127_Collection(object instance, object item)
        {
            ICollection<global::C1.Xaml.LineDefinition> collection = (ICollection<global::C1.Xaml.LineDefinition>)instance;
            global::C1.Xaml.LineDefinition collectionItem = (global::C1.Xaml.LineDefinition)item;
            collection.Add(collectionItem);
        }

        private void VectorAdd_136_IList(object instance, object item)
        {
            ICollection<global::C1.Xaml.C1TreeViewItem> collection = (ICollection<global::C1.Xaml.C1TreeViewItem>)instance;
            global::C1.Xaml.C1TreeViewItem collectionItem = (global::C1.Xaml.C1TreeViewItem)item;
            collection.Add(collectionItem);
        }
    }
}
