/*
 * Customer rows report changes to No through NotifyBase, while Text1 is a plain auto-property that
 * notifies nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace _202205FlexGridStudy
{
    public class Customer : NotifyBase
    {
        int _no;
        public int No
        {
            get { return _no; }
            set { SetField<int>(ref _no, value, nameof(No)); }
        }

        public string Text1 { get; set; }
    }

    public abstract class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Assigns the value and raises PropertyChanged only when it differs by the type's default
        /// equality, then returns whether it changed; setting No to 5 twice notifies once.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
