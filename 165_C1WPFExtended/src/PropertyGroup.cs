using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.IO;
using System.Windows.Markup;
using System.Text;
using C1.WPF.Extended.PropertyGrid;
using System.Windows.Media;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.WPF.Extended
{
  /// <summary>
  /// Represents a group of <see cref="PropertyAttribute"/> which having same Property Type, DisplayName, MemberName, Browsable, Category, MinimumValue and MaximumValue
  /// </summary>
  public class PropertyGroup
  {

    internal Action<bool, object> OnValChanged;
    internal PropertyGroup()
    {
      this.Properties = new List<PropertyAttribute>();
    }

    internal PropertyGroup(PropertyAttribute prop)
      : this()
    {
      this.MemberName = prop.MemberName;
      this.DisplayName = prop.DisplayName;
      this.PropertyInfoType = prop.PropertyInfo.PropertyType;
      this.Category = prop.Category;
      this.Browsable = prop.Browsable;
      this.MinimumValue = prop.MinimumValue;
      this.MaximumValue = prop.MaximumValue;
      this.DefaultValue = prop.DefaultValue;
      this.Format = prop.Format;
      this.Properties.Add(prop);
    }

    private List<BindingData> listdata = new List<BindingData>();
    /// <summary>
    /// Clear all bindingdata in listdata and remove all items inside listdata
    /// </summary>
    private void InitialBindingData()
    {
      // Callbacks are detached and bindings cleared before removal so old BindingData objects stop
      // calling back into this group.
      for (int i = this.listdata.Count - 1; i >= 0; i--)
      {
        this.listdata[i].OnBindingDataChanged = null;
        this.listdata[i].ClearValue(BindingData.DataProperty);
        this.listdata.RemoveAt(i);
      }
      if (this.Properties.Count > 0)
      {
        foreach (PropertyAttribute attr in Properties)
        {
          if(attr.PropertyInfo.CanWrite)
          {
            // OneWay binding to the source property makes each source change raise the Data
            // callback and refresh the editor.
            Binding binding = new Binding(attr.PropertyInfo.Name);
            binding.Mode = BindingMode.OneWay;
            binding.Source = attr.SelectedObject;
            BindingData val = new BindingData();
            val.SetBinding(BindingData.DataProperty, binding);
            listdata.Add(val);
            val.OnBindingDataChanged = this.OnBindingDataChanged;
          }
        }

      }
    }

    bool _updatePropertyValue;
    private void OnBindingDataChanged(object obj)
    {
      if (_updatePropertyValue)
      {
        return;
      }
      else
      {
        UpdatePropertyValueToControl();
      }
    }

    /// <summary>
    /// Attributes contained in PropertyGroup.
    /// </summary>
    public PropertyAttribute[] PropertyAttributes
    {
      get { return this.Properties.ToArray(); }
    }

    /// <summary>
    /// Attributes contained in PropertyGroup
    /// </summary>
    internal List<PropertyAttribute> Properties { get; set; }

    /// <summary>
    /// The name for control editor which is used to create editor for the PropertyAttributes contained in this group.
    /// </summary>
    internal string MemberName;

    /// <summary>
    /// The display name in the property grid.
    /// </summary>
    internal string DisplayName;

    /// <summary>
    /// The property type of the PropertyAttributes contained in this group.
    /// </summary>
    internal Type PropertyInfoType;


    /// <summary>
    /// The category for the PropertyAttributes contained in this group.
    /// </summary>
    internal string Category;

    /// <summary>
    /// The default value for the PropertyAttributes contained in this group.
    /// </summary>
    internal object DefaultValue;

    /// <summary>
    /// Whether the PropertyAttributes contained in this group will display in the property grid.
    /// </summary>
    internal bool Browsable;

    /// <summary>
    /// The min value for PropertyAttributes contained in this group (if <see cref="PropertyInfoType"/> is double)
    /// </summary>
    internal double MinimumValue;

    /// <summary>
    /// The max value for PropertyAttributes contained in this group (if <see cref="PropertyInfoType"/> is double)
    /// </summary>
    internal double MaximumValue;

    /// <summary>
    /// String format for editor when PropertyAttributes containes in this group are double, numerical ...
    /// </summary>
    internal string Format;

    internal string EditControlPropertyName { get; set; }

    internal System.Windows.Controls.Control EditorControl;

    internal System.Windows.DependencyProperty EditorProperty;

    internal System.Windows.Data.IValueConverter ValueConverter;


    internal PropertyBox PropertyBox { get; set; }
    bool _updateControlValue;
    internal void BindDataControl(System.Windows.Controls.Control editorControl, string DependencyPropertyName, System.Windows.DependencyProperty editorProperty, IValueConverter converter)
    {
      EditControlPropertyName = DependencyPropertyName;
      EditorControl = editorControl;
      EditorProperty = editorProperty;
      ValueConverter = converter;
      UpdatePropertyValueToControl();
      // Removing before adding keeps one subscription when BindDataControl is called more than
      // once.
      PropertyBox.ValueChanged -= PropertyBox_ValueChanged;
      PropertyBox.ValueChanged += PropertyBox_ValueChanged;
      // Bindings are rebuilt after the first refresh; only writable properties get a watcher, so
      // changes to read-only sources do not refresh the editor.
      this.InitialBindingData();
    }


    void PropertyBox_ValueChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (_updateControlValue)
        return;
      // While this flag is set, the source change notifications raised by the writes below do not
      // push values back into the editor.
      _updatePropertyValue = true;
      // The editor value is read by reflection through EditControlPropertyName, which
      // BindDataControl must have set first.
      var editorValue = this.EditorControl.GetType().GetProperty(EditControlPropertyName).GetValue(EditorControl, null);
      try
      {
        // The handler is detached while writing so a ValueChanged raised during the writes cannot
        // re-enter; finally always reattaches it.
        PropertyBox.ValueChanged -= PropertyBox_ValueChanged;
        foreach (PropertyAttribute attr in this.Properties)
        {
          if (attr.PropertyInfo.CanWrite)
          {
            var ss = this.ConvertControlValueToPropertyValue(attr.PropertyInfo, editorValue);
            attr.PropertyInfo.SetValue(attr.SelectedObject, ss, null);
          }
        }
      }
      catch
      {
        //When user input a invalid value for the editors, revert their values. E.g. Font size = aaa (where the editor is numeric editor, partial validation is invalid)
        System.Windows.VisualStateManager.GoToState(EditorControl as System.Windows.FrameworkElement, "InvalidUnfocused", false);
      }
      finally
      {
        PropertyBox.ValueChanged += PropertyBox_ValueChanged;
      }
      // This runs after finally, so an exception escaping the catch would leave the flag set and
      // block later source refreshes.
      _updatePropertyValue = false;
    }

    private object ConvertControlValueToPropertyValue(PropertyInfo property, object obj)
    {
      if (property.PropertyType == typeof(bool))
      {
        return obj;
      }
      if (property.PropertyType.Name == ("Brush"))
      {
        return obj;
      }
      if (property.PropertyType == typeof(ColorPalette))
      {
        return obj;
      }
      // Enum text is parsed case-insensitively against the non-nullable type, so nullable enums
      // parse too; text that names no value throws and is handled by the caller's catch.
      if (TypeEx.GetNonNullableType(property.PropertyType).IsEnum)
      {
        return Enum.Parse(TypeEx.GetNonNullableType(property.PropertyType), obj.ToString(), true);
      }
      if (this.EditorControl is ImageSourceEditor)
      {
        return new BitmapImage(Extensions.GetAbsoluteUri(obj as string));
      }
      if (TypeEx.GetNonNullableType(property.PropertyType).Name == ("Double"))
      {
        // A nullable double editor yields NaN when empty; that is stored as null.
        if (TypeEx.IsNullableType(property.PropertyType) && double.IsNaN((double)obj))//When textbox editor is empty, return null instead of Nan value
          return null;

        return obj;
      }
      if (property.PropertyType == typeof(Thickness))//Thickness
      {
        try
        {
          // The text is XML-escaped and parsed as a XAML Thickness element, so "1,2,3,4" becomes a
          // Thickness; on a parse failure the raw value is returned.
          string xaml = string.Format("<Thickness xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>{0}</Thickness>", System.Security.SecurityElement.Escape(Convert.ToString(obj)));
          MemoryStream _memXaml = new MemoryStream(Encoding.ASCII.GetBytes(xaml));
          var val = XamlReader.Load(_memXaml);
          return val;
        }
        catch { }
        //It's no problem to set string. string will be convert back to Thickness when load template.
        return obj;
      }
      if (obj is string)
      {
        return obj;
      }
      // Any other non-string value converts to null, so the property is set to null.
      return null;
    }

    /// <summary>
    /// Values are compared through ToString, so two distinct objects with equal text count as the
    /// same. Null matches only null. Properties must not be empty, since index 0 is read.
    /// </summary>
    private bool ValidateSameValue(out object val, out bool isReadOnly)
    {
      val = null;
      var firstval = Properties[0].PropertyInfo.GetValue(Properties[0].SelectedObject, null);
      // Read-only is taken from the first property alone.
      isReadOnly = !Properties[0].PropertyInfo.CanWrite;
      for (int i = 1; i < Properties.Count; i++)
      {
        var ss = Properties[i].PropertyInfo.GetValue(Properties[i].SelectedObject, null);
        if (firstval != null && ss != null)
        {
          if (firstval.ToString() != ss.ToString())
            return false;
          continue;
        }
        else
        {
          if (firstval == null ^ ss == null)
            return false;
          continue;
        }
      }
      val = firstval;
      return true;
    }
    private void UpdatePropertyValueToControl()
    {
      object val = null;
      bool isReadOnly = false;
      bool isSame = ValidateSameValue(out val, out isReadOnly);
      // While this flag is set, ValueChanged raised by rebinding or resetting the editor is
      // ignored instead of being written back to the objects.
      _updateControlValue = true;
      // A shared non-null value is bound OneTime from the first object, so later changes reach the
      // editor only through UpdatePropertyValueToControl again.
      if (isSame && !isReadOnly  &&  val != null)
      {
        Binding b = new Binding(this.Properties[0].MemberName);
        b.Converter = ValueConverter;
        b.Source = Properties[0].SelectedObject;
        b.Mode = BindingMode.OneTime;
        EditorControl.SetBinding(EditorProperty, b);
        
      }
      else
      {
        (this.PropertyBox.CurrentEditor as ITypeMutipleEditorControl).SetDefaultValue();
      }
      _updateControlValue = false;
    }
  }


  class BindingData : FrameworkElement
  {
    internal Action<object> OnBindingDataChanged;
    private static System.Windows.PropertyChangedCallback gl;
    /// <summary>
    /// Every change to Data, including the first value from SetBinding, calls OnBindingDataChanged
    /// when one is attached.
    /// </summary>
    internal static readonly DependencyProperty DataProperty =
        DependencyProperty.Register("Data", typeof(object), typeof(BindingData),
        new PropertyMetadata(null, new PropertyChangedCallback((s, e) =>
        {
          var d = s as BindingData;
          if (d.OnBindingDataChanged != null)
          {
            d.OnBindingDataChanged(d.Data);
          }
        })));
    internal object Data
    {
      get
      {
        return (object)GetValue(DataProperty);
      }
      set { SetValue(DataProperty, value); }
    }
  }
  static class PropertyGroupHelper
  {

    internal static bool IsBelongtoGroup(this PropertyAttribute prop, PropertyGroup group)
    {
      // The Contains result is overwritten on the next line, so membership is decided by the field
      // comparison and the SelectedObject check below.
      bool isValidProperty = !group.Properties.Contains(prop);
      isValidProperty = group.MemberName == prop.MemberName &&
                        group.DisplayName == prop.DisplayName &&
                        group.PropertyInfoType == prop.PropertyInfo.PropertyType &&
                        group.Category == prop.Category &&
                        group.Browsable == prop.Browsable &&
                        group.Format == prop.Format;
      // A NaN bound on the incoming property means no bound, so that side is not compared; a NaN
      // bound kept by the group never equals a set bound.
      if (!double.IsNaN(prop.MaximumValue))
        isValidProperty = isValidProperty && group.MaximumValue == prop.MaximumValue;
      if (!double.IsNaN(prop.MinimumValue))
        isValidProperty = isValidProperty && group.MinimumValue == prop.MinimumValue;
      // A group holds at most one property per selected object, so two matching properties of the
      // same object start separate groups.
      isValidProperty = isValidProperty && group.Properties.FirstOrDefault(x => x.SelectedObject == prop.SelectedObject) == null;
      return isValidProperty;
    }




    internal static PropertyGroup InitGroupbyPropertyAttribute(PropertyGroup group, PropertyAttribute pa)
    {
      if (group == null)
      {
        group = new PropertyGroup(pa);
      }
      else
      {
        if(pa.IsBelongtoGroup(group))
        {
          group.Properties.Add(pa);
        }
      }
      return group;
    }

    /// <summary>
    /// Each property joins the first existing group it matches, otherwise it starts a new group;
    /// the order of listprop decides which group that is.
    /// </summary>
    internal static PropertyGroup[] CreateGroupsbyProperties(IEnumerable<PropertyAttribute> listprop, int objCount)
    {
      List<PropertyGroup> lstGroup = new List<PropertyGroup>();
      foreach (PropertyAttribute prop in listprop)
      {
        var group = lstGroup.FirstOrDefault<PropertyGroup>(x => prop.IsBelongtoGroup(x));
        if (group != null)
        {
          group.Properties.Add(prop);
          continue;
        }
        else
        {
          group = new PropertyGroup(prop);
          lstGroup.Add(group);
          continue;
        }
      }
      // Only groups with one property for each selected object survive, so a property missing from
      // any object is not shown. With 3 objects, a group of 2 is dropped.
      for (int j = lstGroup.Count - 1; j >= 0; j--)
      {
        if (lstGroup[j].Properties.Count < objCount)
        {
          // this action makes some properties aren't available on PropertyGrid
          lstGroup.RemoveAt(j);
        }
      }
      return lstGroup.ToArray();
    }

  }
}
