/*
 * Supplies a property-page editor for a string property that shows the component's license state
 * and lets the user open an about box to change it. The exported provider builds one
 * LicenseActivator per property entry, and its constructor creates an EditCommand that checks the
 * installed license at once, sets Status and writes an encoded usage date into the entry's value.
 * GetEditorTemplate then picks a XAML template by that Status, while the command, exposed as
 * Context, re-checks the license after showing the about box.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using C1.Util.Licensing;
using Microsoft.LightSwitch.Designers.PropertyPages;
using Microsoft.LightSwitch.Designers.PropertyPages.UI;

namespace C1.LightSwitch.FlexGrid
{
    class LicenseActivator : IPropertyValueEditor
    {
        EditCommand _editCommand;

        public LicenseActivator(IPropertyEntry entry)
        {
            _editCommand = new EditCommand(entry);
        }

        public object Context
        {
            get { return _editCommand; }
        }

        public DataTemplate GetEditorTemplate(IPropertyEntry entry)
        {
            ResourceDictionary resDict = new ResourceDictionary()
            {
                Source = new Uri("C1.LightSwitch.FlexGrid.Design;component/EditorTemplates.xaml", UriKind.Relative)
            };

            // Any status other than Expired or Valid, such as Unlicensed, falls through to the
            // unlicensed template.
            switch (_editCommand.Status)
            {
                case LicenseStatus.Expired:
                    return (DataTemplate)resDict["LicenseExpiredTemplate"];
                case LicenseStatus.Valid:
                    return (DataTemplate)resDict["LicenseValidTemplate"];
                default:
                    return (DataTemplate)resDict["LicenseUnlicensedTemplate"];
            }
        }

        [LicenseProvider]
        internal class EditCommand : ICommand
        {
            IPropertyEntry _entry;
            public LicenseStatus Status { get; private set; }

            public EditCommand(IPropertyEntry entry)
            {
                _entry = entry;
                CheckLicense();
            }

            public void CheckLicense()
            {
                var license = ProductLicense.GetInstalledLicense(typeof(EditCommand));
                var usageDate = DateTime.MinValue;

                // With an installed license the usage date is a fixed constant; without one it is
                // today minus the evaluation days elapsed, so 10 elapsed days gives the date ten
                // days ago.
                if (license != null)
                {
                    usageDate = new DateTime(1983, 01, 01);
                    Status = LicenseStatus.Valid;
                }
                else
                {
                    LicenseInfo info = new LicenseInfo(typeof(EditCommand), LicenseStatus.Unlicensed);
                    usageDate = DateTime.Today.AddDays(-info.EvaluationDaysElapsed);
                    Status = info.IsExpired ? LicenseStatus.Expired : LicenseStatus.Unlicensed;
                }
                // ToBinary keeps both ticks and kind, and its decimal text is what the string
                // property stores.
                var usage = usageDate.ToBinary().ToString();
                _entry.PropertyValue.Value = usage;
            }

            #region ** ICommand
            bool ICommand.CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                // no event sources to expose here, so we have empty implementation.
                add { }
                remove { }
            }

            void ICommand.Execute(object parameter)
            {
                // Checking again after the about box lets Status and the stored value pick up a
                // license installed there.
                ProviderInfo.ShowAboutBox(this);
                CheckLicense();
            }
            #endregion ** ICommand
        }
    }

    /// <summary>
    /// Registered through MEF for string properties with this editor name.
    /// </summary>
    [Export(typeof(IPropertyValueEditorProvider))]
    [PropertyValueEditorName("C1.LightSwitch.FlexGrid:@LicenseActivator")]
    [PropertyValueEditorType("System.String")]
    class LicenseActivatorProvider : IPropertyValueEditorProvider
    {
        public IPropertyValueEditor GetEditor(IPropertyEntry entry)
        {
            return new LicenseActivator(entry);
        }
    }
}
