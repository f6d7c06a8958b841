/*
 * Base view model that keeps the wizard's replacement dictionary by reference, so setters in
 * derived view models write straight into the dictionary the wizard later uses. It raises
 * PropertyChanged only when a handler is attached.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace C1Wizard
{
    internal class WizardContentViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private Dictionary<string, string> _replacementsDictionary;
        public Dictionary<string, string> ReplacementDictionary { get { return _replacementsDictionary; } }

        public WizardContentViewModelBase(Dictionary<string, string> src)
        {
            _replacementsDictionary = src;
        }
    }
}
