/*
 * Defines the event argument types the filters raise. FilterAutoGeneratingEventArgs can be
 * cancelled and carries the property and the generated filter. FilterChangedEventArgs names the
 * filter that changed. ValueChangedEventArgs and ItemPropertyChangedEventArgs carry an ApplyFilter
 * flag.
 */
using System;

namespace C1.WPF.DataFilter
{
    #region FilterAutoGeneratingEventArgs
    public class FilterAutoGeneratingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public FilterAutoGeneratingEventArgs(global::System.ComponentModel.PropertyDescriptor property, Filter filter)
        {
            Property = property;
            Filter = filter;
        }

        public global::System.ComponentModel.PropertyDescriptor Property { get; }

        /// <summary>
        /// Settable, so a handler can swap in a different filter for the property.
        /// </summary>
        public Filter Filter { get; set; }
    }
    #endregion
    #region FilterChangedEventArgs
    public class FilterChangedEventArgs : System.EventArgs
    {
        // Arguments for filter changed
        public FilterChangedEventArgs(Filter filter)
        {
            Filter = filter;
        }

        public Filter Filter { get; }
    }
    #endregion
    #region ValueChangedEventArgs
    public class ValueChangedEventArgs : System.EventArgs
    {
        // Arguments for filter value changed
        public ValueChangedEventArgs()
        {
        }
        /// <summary>
        /// FullTextFilter.ApplyFilter fills this from its argument, which defaults to false.
        /// </summary>
        public bool ApplyFilter { get; set; }
    }
    #endregion
    #region ItemPropertyChangedEventArgs
    public class ItemPropertyChangedEventArgs : global::System.ComponentModel.PropertyChangedEventArgs
    {
        // Arguments for filter item property changed
        public ItemPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }
        public bool ApplyFilter { get; set; }
    }
    #endregion

}
