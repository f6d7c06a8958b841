/*
 * Exposes a print button for a control's command bar that runs a supplied action when clicked. Its
 * name, visibility and availability are fixed, and its text comes from module resources.
 */
namespace C1.LightSwitch.FlexGrid.Presentation.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.ComponentModel;

    using C1.LightSwitch.FlexGrid.Resources;

    using Microsoft.LightSwitch.Presentation.Implementation.Controls;

    using Microsoft.LightSwitch;
    using System.Windows.Controls;
    
    public class PrintCollectionDataCommand : IControlExtendedCommand
    {
        /// <summary>
        /// Invoked by Execute with no checks; the caller supplies whatever printing should do.
        /// </summary>
        private Action _a;
        public PrintCollectionDataCommand(BitmapImage img, Action a)
        {
            this.Image = img;
            this._a = a;
        }
        public bool CanExecute(object parameter)
        {
            // Always executable, so CanExecuteChanged is never raised in this class.
            return true;
        }
        public event EventHandler CanExecuteChanged;
        public void Execute(object parameter)
        {
            this._a();
        }
        public string Description
        {
            get { return ModuleResources.PrintButton_Description; }
        }
        public string DisplayName
        {
            get { return ModuleResources.PrintButton_DisplayName; }
        }
        public ImageSource Image
        {
            get;
            private set;
        }
        public string Name
        {
            get
            {
                return "PrintButton";
            }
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
        /// The explicit interface event has empty accessors, so handlers attached through
        /// INotifyPropertyChanged are not stored. The public PropertyChanged event is a separate
        /// member.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add
            {
            }
            remove
            {
            }
        }
    }
}
