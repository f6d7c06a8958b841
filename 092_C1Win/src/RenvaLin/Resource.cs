/*
 * Holds a Gantt resource's name, type, cost and unit of measure, and raises a property-changed
 * notification through the base class only when a setter actually changes a value. Cloning builds
 * a new instance and fills it through CopyTo, which writes fields directly so the copy raises no
 * notifications. XML saving writes each value as an attribute, passing a default, then hands off
 * to the base class. Loading reads the same attributes back through the public setters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
  /// <summary>
  /// Represents a Gantt resource.
  /// </summary>
  [TypeConverter(typeof(ResourceConverter))]
  public class Resource : BaseObject, ICloneable
  {
    private string _name = string.Empty;
    private ResourceType _type;
    private decimal _cost;
    private string _uom = string.Empty;

    /// <summary>
    /// Gets or sets the resource name.
    /// </summary>
    [Localizable(true)]
    [C1Description("Resource.Name", "Specifies the resource name.")]
    [DefaultValue("")]
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Null becomes the empty string, so Name is never null and matches its "" default.
        if(value == null) value = string.Empty;
        // Assigning the current value again is silent; only a real change notifies listeners.
        if (_name != value)
        {
          _name = value;
          NotifyPropertyChanged("Name");
        }
      }
    }
    /// <summary>
    /// Gets or sets the type of the resource.
    /// </summary>
    [DefaultValue(ResourceType.Work)]
    [C1Description("Resource.ResourceType", "Specifies the type of the resource.")]
    public ResourceType ResourceType
    {
      get
      {
        return _type;
      }
      set
      {
        if (_type != value)
        {
          _type = value;
          NotifyPropertyChanged("ResourceType");
        }
      }
    }
    /// <summary>
    /// Gets or sets the cost of the resource.
    /// </summary>
    [C1Description("Resource.Cost", "Specifies the cost of the resource.")]
    public decimal Cost
    {
      get
      {
        return _cost;
      }
      set
      {
        if (_cost != value)
        {
          _cost = value;
          NotifyPropertyChanged("Cost");
        }
      }
    }
    /// <summary>
    /// The designer calls this and ResetCost, since attribute arguments can't be decimal constants
    /// and DefaultValue can't express a decimal zero; Cost is persisted only when nonzero.
    /// </summary>
    private bool ShouldSerializeCost()
    {
      return Cost != 0;
    }
    /// <summary>
    /// Resets the Cost property to zero.
    /// </summary>
    public void ResetCost()
    {
      Cost = 0;
    }

    /// <summary>
    /// Gets or sets the unit of measure for the resource.
    /// </summary>
    [C1Description("Resource.UnitOfMeasure", "Specifies the unit of measure for the resource.")]
    [DefaultValue("")]
    public string UnitOfMeasure
    {
      get
      {
        return _uom;
      }
      set
      {
        if (value == null) value = string.Empty;
        if (_uom != value)
        {
          _uom = value;
          NotifyPropertyChanged("UnitOfMeasure");
        }
      }
    }

    object ICloneable.Clone()
    {
      Resource result = new Resource();
      this.CopyTo(result);
      return result;
    }

    internal override void CopyTo(object obj)
    {
      base.CopyTo(obj);
      // Throws InvalidCastException if obj is not a Resource.
      Resource r = (Resource)obj;
      // Fields are assigned directly, bypassing the setters, so the target raises no change
      // notifications while it is filled.
      r._name = Name;
      r._type = ResourceType;
      r._cost = Cost;
      r._uom = UnitOfMeasure;
    }

    internal override void SaveAttributes(XmlWriter writer)
    {
      XmlAttributeHelper.WriteAttr(writer, "name", Name, string.Empty);
      XmlAttributeHelper.WriteEnumAttr<ResourceType>(writer, "resourceType", ResourceType,
        ResourceType.Work);
      XmlAttributeHelper.WriteAttr(writer, "cost", Cost, decimal.Zero);
      XmlAttributeHelper.WriteAttr(writer, "unitOfMeasure", UnitOfMeasure, string.Empty);

      // The base class writes its attributes after this class's own.
      base.SaveAttributes(writer);
    }

    internal override void LoadAttributes(XmlNode node)
    {
      // Values are loaded through the setters, so each one that differs from the current value
      // raises a notification.
      Name = XmlAttributeHelper.ReadStringAttr(node, "name", string.Empty);
      ResourceType = XmlAttributeHelper.ReadEnumAttr<ResourceType>(node, "resourceType", ResourceType.Work);
      Cost = XmlAttributeHelper.ReadDecimalAttr(node, "cost", decimal.Zero);
      UnitOfMeasure = XmlAttributeHelper.ReadStringAttr(node, "unitOfMeasure", string.Empty);

      base.LoadAttributes(node);
    }
  }
}
