/*
 * A drop-down-only combo box that lists a TypeListConverter's standard values as strings and turns
 * the selected string back into a Type. Setting the converter or the selected type rebuilds the
 * list and reselects an item. Reading the selected type converts the current item's text through
 * the converter.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

#region ? TypeComboBox ?

internal class TypeComboBox : ComboBox
{
    public TypeComboBox()
    {
        this.DropDownStyle = ComboBoxStyle.DropDownList;
    }

    #region ? Public ?

    /// <summary>Gets a reference to the ComboBox object's collection.</summary>
    [Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ObjectCollection TypeItems
    {
        get { return this.Items; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Type SelectedType
    {
        get
        {
            // Returns null when nothing is selected or no converter is set, even if a type was
            // assigned.
            if (this.SelectedIndex < 0 || this._converter == null)
            {
                return null;
            }
            string s = this.SelectedItem as string;
            return _converter.ConvertFromString(s) as Type;
        }
        set
        {
            // The stored type only guides selection during the rebuild. The getter never returns
            // it directly.
            _selectedType = value;
            InitItems(true);
        }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TypeListConverter Converter
    {
        get
        {
            return _converter;
        }
        set
        {
            _converter = value;
            InitItems(true);
        }
    }
    #endregion

    #region ? Non-Public ?

    void InitItems(bool clear)
    {
        if (this._converter == null)
        {
            return;
        }

        if (this.TypeItems.Count == 0)
        {
            clear = true;
        }
        if (clear)
        {
            this.TypeItems.Clear();
        }

        TypeConverter.StandardValuesCollection types = this._converter.GetStandardValues() as TypeConverter.StandardValuesCollection;
        if (types == null) return;

        int selectedIndex = -1;
        for (int i = 0; i < types.Count; ++i)
        {
            object item = types[i];
            this.TypeItems.Add(this._converter.ConvertToString(item));
            // The cast expects each standard value to be a Type. Any other value throws
            // InvalidCastException.
            if (((Type)item) == this._selectedType)
            {
                selectedIndex = i;
            }
        }
        // With no match, the first item is chosen. For example, a null selected type over three
        // values selects index 0.
        if (selectedIndex == -1)
            selectedIndex = 0;

        if (selectedIndex >= 0)
            this.SelectedIndex = selectedIndex;

    }


    TypeListConverter _converter;
    Type _selectedType;

    #endregion


}
#endregion
