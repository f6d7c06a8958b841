/*
 * Wraps a caller-supplied action as a toolbar command that is always visible and always enabled,
 * with localized text from module resources and an image fixed at construction. Execute runs the
 * action and ignores its parameter.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.Presentation.Implementation.Controls;
using C1.LightSwitch.FlexGrid.Resources;

namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    public class ExportCollectionDataCommand : IControlExtendedCommand, ICommand, INotifyPropertyChanged
    {
        #region ** ctor

        private Action _a;

        public ExportCollectionDataCommand(BitmapImage img, Action a)
        {
            Image = img;
            _a = a;
        }

        #endregion

        #region IControlExtendedCommand

        public string Description
        {
            get { return ModuleResources.ExportButton_Description; }
        }

        public string DisplayName
        {
            get { return ModuleResources.ExportButton_DisplayName; }
        }

        public ImageSource Image
        {
            get;
            private set;
        }

        public string Name
        {
            // Fixed identifier that stays the same across languages, unlike the resource-based
            // Description and DisplayName.
            get { return "ExportButton"; }
        }

        public Visibility Visibility
        {
            get
            {
                return Visibility.Visible;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers added through the INotifyPropertyChanged interface are discarded by these empty
        /// accessors, so they are kept apart from the public PropertyChanged event.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { }
            remove { }
        }

        #endregion

        #region ICommand

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // The constructor does not check the action, so a null action throws here when the
            // command runs.
            _a();
        }

        #endregion
    }
}
