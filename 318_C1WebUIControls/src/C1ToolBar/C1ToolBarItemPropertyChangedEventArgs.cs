namespace C1.Web.UI.Controls.C1ToolBar
{
    using System;
    using C1.Util.Licensing;

    /// <summary>
    /// Provides data for ItemPropertyChanged event.
    /// </summary>
    public class C1ToolBarItemPropertyChangedEventArgs : EventArgs
    {
        private readonly C1ToolBarItem _item;
        private readonly string _propertyName;
        /// <summary>
        /// NewValue holds the boxed value as sent, e.g. an int for the index properties or a bool
        /// for EnabledDefaultButton.
        /// </summary>
        private object _newValue;
        /// <summary>
        /// Gets the item.
        /// </summary>
        public C1ToolBarItem Item {
            get{
                return _item;
            }
        }
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public string PropertyName {
            get{
                return _propertyName;
            }
        }
        /// <summary>
        /// Gets the value of the property.
        /// </summary>
        public object NewValue {
            get{
                return _newValue;
            }
        }
        /// <summary>
        /// Internal, so these args are only built inside this assembly, when property changes are
        /// loaded from client data.
        /// </summary>
        internal C1ToolBarItemPropertyChangedEventArgs(C1ToolBarItem item, string propertyName, object newValue)
        {
            _item = item;
            _propertyName = propertyName;
            _newValue = newValue;
        }
    }
}
