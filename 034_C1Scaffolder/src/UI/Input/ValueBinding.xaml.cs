/*
 * Code-behind for the value binding editor. When the model type selection changes, it keeps the
 * typed value path only if the binding's model type has a property with that exact name. Otherwise
 * it empties the value path box.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.Scaffolder.Models.Input;
using C1.Web.Mvc;

namespace C1.Scaffolder.UI.Input
{
    /// <summary>
    /// Interaction logic for ValueBinding.xaml
    /// </summary>
    public partial class ValueBinding : UserControl
    {
        public ValueBinding()
        {
            InitializeComponent();

            cbbModelType.SelectionChanged += CbbModelType_SelectionChanged;
        }

        private void CbbModelType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Assumes the path must be cleared, and only a property name that matches turns this
            // off.
            bool isClear = true;
            FormInputOptionsModel model = this.DataContext as FormInputOptionsModel;
            InputValueBinding binding = null;
            if( model != null && model.Input != null)
            {
                binding = model.Input.ValueBinding;
                if (binding != null)
                {
                    // Reads the path from the combo box text, so a typed name counts as well as a
                    // selected item.
                    var valuePath = cbbValuePath.Text;
                    if(!string.IsNullOrEmpty(valuePath))
                    {
                        foreach (var property in binding.ModelType.Properties)
                        {
                            // String Equals is ordinal and case-sensitive, so a path of "name"
                            // does not match a property called "Name".
                            if (property.Name.Equals(valuePath))
                            {
                                binding.ValuePath = valuePath;
                                isClear = false;
                                break;
                            }
                        }
                    }
                }
            }
            
            // Reached when the data context is not the expected model, when there is no binding,
            // when the text is empty or when no property matches. Both the index and the text are
            // reset so no stale path stays shown.
            if (isClear)
            {
                cbbValuePath.SelectedIndex = -1;
                cbbValuePath.Text = string.Empty;
            }
        }
    }
}
