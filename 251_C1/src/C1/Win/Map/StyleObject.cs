namespace C1.Win.Map
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Defines a Stylable object.
	/// </summary>
	public abstract class StyleObject : NotifyObject
    {
		#region Fields

		private readonly StyleObject _baseStyle;
		private StyleObject _parentStyle;
		private readonly IDictionary<string, object> _properties = new Dictionary<string, object>();

		#endregion

		#region Ctor
        
		/// <summary>
		/// Initializes a new instance of the <see cref="StyleObject"/> class.
		/// </summary>
		/// <param name="baseStyle">The base style.</param>
		/// <param name="parentStyle">The parent style.</param>
		protected StyleObject(StyleObject baseStyle, StyleObject parentStyle)
        {
			_baseStyle = baseStyle;
			_parentStyle = parentStyle;
		}

        #endregion

        #region Methods        

		/// <summary>
		/// Gets the parent style of the current <see cref="StyleObject"/> object.
		/// </summary>
        /// <returns>Returns a <see cref="StyleObject"/> object.</returns>
		internal StyleObject GetParentStyle()
		{
			return _parentStyle;
		}

		internal virtual void SetParentStyle(StyleObject parentStyle)
		{
            _parentStyle = parentStyle;
            NotifyChanges();
		}        

        /// <summary>
        /// Indicates whether the <see cref="StyleObject"/> contains a property value identified by the name.
        /// </summary>
        /// <returns>true if the <see cref="StyleObject"/> contains the property value; otherwise, false.</returns>
		internal bool HasValue(string name)
		{
			return _properties.ContainsKey(name);
		}

		internal void SetValue(string name, object value)
		{
            // Re-setting an equal value (compared with object.Equals) is ignored and raises no
            // notification.
            if (_properties.ContainsKey(name) && object.Equals(_properties[name], value))
                return;
			_properties[name] = value;
            NotifyChanges();
        }

		/// <summary>
		/// Lookup order is local value, then parent style, then base style; a local null still wins
		/// over inherited values. Returns null when no style in the chain holds the name.
		/// </summary>
		internal object GetValue(string name)
		{
			object value;
			if (_properties.TryGetValue(name, out value))
			{
				return value;
			}
			if (_parentStyle != null)
			{
				return _parentStyle.GetValue(name);
			}
			if (_baseStyle != null)
			{
				return _baseStyle.GetValue(name);
			}
			return null;
		}

		internal void RemoveValue(string name)
		{
			if (_properties.ContainsKey(name))
			{
				_properties.Remove(name);
				NotifyChanges();
			}
		}

        /// <summary>
        /// Only values stored locally count; inherited values never make a style non-default.
        /// </summary>
        internal virtual bool HasLocalValues()
		{
			return _properties.Count > 0;
		}

		/// <summary>
		/// Clears all local values without raising a notification; callers notify when needed.
		/// </summary>
		internal virtual void ClearValues()
		{
			_properties.Clear();
		}

		#endregion Methods
	}
}
