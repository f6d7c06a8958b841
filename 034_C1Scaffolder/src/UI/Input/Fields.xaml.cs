/*
 * Code-behind for the Input fields page, which links new fields to the binding info and refreshes
 * the editor after auto-generation.
 */
using System.Windows;
using System.Windows.Controls;

namespace C1.Scaffolder.UI.Input
{
    /// <summary>
    /// Interaction logic for Fields.xaml
    /// </summary>
    public partial class Fields : UserControl
    {
        public Fields()
        {
            InitializeComponent();
        }

        private void FieldsEditor_OnItemCreated(object sender, CollectionEditor.ItemCreatedEventArgs e)
        {
            var field = e.Item as Models.Field;
            if (field != null)
            {
                // The page's data context becomes the new field's binding info, so its Binding and
                // DataMap drop-downs are filled.
                field.SetBindingInfo(DataContext as Models.IBindingInfo);
            }
        }

        private void AutoGenerateFieldsCkb_OnChecked(object sender, RoutedEventArgs e)
        {
            // Checking auto-generate replaces the Fields list, so the editor's items source
            // binding is refreshed to show the new list.
            var bindingExpr = FieldsEditor.GetBindingExpression(CollectionEditor.ItemsSourceProperty);
            bindingExpr?.UpdateTarget();
        }
    }
}
