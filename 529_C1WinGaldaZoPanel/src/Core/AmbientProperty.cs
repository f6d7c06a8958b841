using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// A property whose value, until it is set, comes from the nearest parent control that has a property of
    /// the same name and type (the panel's VisualStyle follows its form's). Written from its caller
    /// (GaldaZoPanel.VisualStyle).
    /// </summary>
    internal class AmbientProperty<T>
    {
        private readonly Control _owner;
        private readonly string _name;
        private readonly T _defaultValue;
        private T _value;
        private bool _isSet;

        internal AmbientProperty(Control owner, string name, T defaultValue)
        {
            _owner = owner;
            _name = name;
            _defaultValue = defaultValue;
        }

        /// <summary>The value set on the owner, else a parent's value, else the default.</summary>
        internal T GetValue()
        {
            if (_isSet)
                return _value;
            for (Control c = _owner.Parent; c != null; c = c.Parent)
            {
                PropertyInfo pi = c.GetType().GetProperty(_name, BindingFlags.Public | BindingFlags.Instance);
                if (pi != null && pi.PropertyType == typeof(T))
                    return (T)pi.GetValue(c, null);
            }
            return _defaultValue;
        }

        internal void SetValue(T value)
        {
            _value = value;
            _isSet = true;
        }

        /// <summary>True when the value was set on the owner (the designer writes it).</summary>
        internal bool ShouldSerializeValue()
        {
            return _isSet;
        }

        /// <summary>The value follows the parents again.</summary>
        internal void ResetValue()
        {
            _isSet = false;
            _value = default(T);
        }
    }
}
