using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.Map.Rendering;

namespace C1.Win.Map
{
  /// <summary>
  /// Base class for style objects that defines how element is drawn. Style object can participate in cascading when 
  /// some style attribute can be taken from this style, base style class (<see cref="Style"/> class that 
  /// is between e=<see cref="StyleObject"/> and C1 default style values) or from the parent style. 
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public abstract class StyleObject : NotifyObject
  {
    #region Fields and constructors
    /// <summary>
    /// Lookup fallback goes own attributes, then parent, then base.
    /// </summary>
    private readonly StyleObject _base;
    private StyleObject _parent;
    /// <summary>
    /// An attribute is present only when set on this object. Its absence is what makes it
    /// inherited.
    /// </summary>
    private readonly IDictionary<string, object> _attrs = new Dictionary<string, object>();

    /// <summary>
    /// Initializes a new instance of the <see cref="StyleObject"/> class.
    /// </summary>
    /// <param name="baseStyle">Base style object.</param>
    /// <param name="parentStyle">Parent style object.</param>
    protected StyleObject(StyleObject baseStyle, StyleObject parentStyle)
    {
      _base = baseStyle;
      _parent = parentStyle;
    }
    #endregion

    #region Internal Methods
    internal StyleObject GetParent()
    {
      return _parent;
    }

    /// <summary>
    /// Changing the parent can change every inherited value, so a notification is raised.
    /// </summary>
    internal virtual void SetParent(StyleObject parent)
    {
      _parent = parent;
      NotifyChanges();
    }
    #endregion

    #region Protected Methods

    /// <summary>
    /// Checks if the style object has an attribute.
    /// </summary>
    /// <param name="name">The name of the attribute to check.</param>
    /// <returns><c>true</c> if style object has attribute with this name, <c>false</c> otherwise.</returns>
    internal bool HasAttribute(string name)
    {
      return _attrs.ContainsKey(name);
    }

    /// <summary>
    /// Sets the attribute of the style object.
    /// </summary>
    /// <param name="name">The name of the attribute to set.</param>
    /// <param name="value">The value of the attribute to set.</param>
    /// <exception cref="ArgumentNullException">If the name is <c>null</c>.</exception>
    internal void SetAttribute(string name, object value)
    {
      // Setting an existing key to an equal value is a no-op with no notification. A new key is
      // always stored, even with a null value.
      if ( _attrs.ContainsKey(name) && EqualityComparer<object>.Default.Equals(_attrs[name], value) ) return;
      _attrs[name] = value;
      NotifyChanges();
    }

    /// <summary>
    /// Gets the value of the attribute of the style object.
    /// </summary>
    /// <param name="name">The name of the attribute to retrieve.</param>
    /// <returns>Value of the attribute.</returns>
    /// <remarks>If attribute is missing in this style object then it is taken from parent style object (when any) and 
    /// when base style object (when any) from the base. This is the way style asking allowing cascading.</remarks>
    /// <exception cref="ArgumentNullException">If the name is <c>null</c>.</exception>
    internal object GetAttribute(string name)
    {
      object value;
      // When a parent exists, the base is never consulted here; the parent's own chain supplies
      // the fallback. Null is returned only when no style in the chain has the attribute.
      if (_attrs.TryGetValue(name, out value)) return value;
      else if (_parent != null) return _parent.GetAttribute(name);
      else if (_base != null) return _base.GetAttribute(name);
      else return null;
    }

    /// <summary>
    /// Removes the attribute from this style object. Now it cannot ask for this attribute. This method 
    /// is made to have certain behavior as described in <see cref="GetAttribute"/>.
    /// </summary>
    /// <param name="name">The name of the attribute to remove.</param>
    /// <remarks>This method is usefull to remove attributes from the style that are need to be inherited from 
    /// some other styles.</remarks>
    /// <exception cref="ArgumentNullException">If the name is <c>null</c>.</exception>
    internal void RemoveAttribute(string name)
    {
      // Removing an absent attribute raises no notification.
      if (_attrs.ContainsKey(name))
      {
        _attrs.Remove(name);
        NotifyChanges();
      }
    }
    #endregion

    #region Internals
    internal virtual bool ShouldSerialize()
    {
      // Only attributes set on this object count; inherited values are never saved.
      return _attrs.Count > 0;
    }

    internal virtual void Reset()
    {
      // This clears silently; callers raise the notification.
      _attrs.Clear();
    }
    #endregion
  }
}
