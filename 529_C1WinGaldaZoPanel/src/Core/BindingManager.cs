using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// The panel's data binding (GaldaZoPanel.DataSource, DataMember and SetDataBinding): it keeps the panel's
    /// source and member, moves the components that follow the panel's source to a new one, and can fill the
    /// panel with a navigator and a labelled editor for each field of the source. Written from its callers.
    /// </summary>
    internal class BindingManager
    {
        private readonly GaldaZoPanel _panel;
        private object _dataSource;
        private string _dataMember = string.Empty;

        internal BindingManager(GaldaZoPanel panel)
        {
            _panel = panel;
        }

        internal object DataSource
        {
            get { return _dataSource; }
            set { SetDataBindingDirect(value, _dataMember); }
        }

        internal string DataMember
        {
            get { return _dataMember; }
            set { SetDataBindingDirect(_dataSource, value); }
        }

        /// <summary>
        /// Binds the panel to a source and member; the components bound to the previous source follow.
        /// </summary>
        internal void SetDataBindingDirect(object dataSource, string dataMember)
        {
            if (dataMember == null)
                dataMember = string.Empty;
            object prev = _dataSource;
            if (object.Equals(prev, dataSource) && _dataMember == dataMember)
                return;
            _dataSource = dataSource;
            _dataMember = dataMember;
            foreach (InputComponent c in _panel.Items)
                c.UpdateDataSource(dataSource, prev);
        }

        /// <summary>
        /// Binds the panel to a source and member and replaces its items with a navigator over the list and, for
        /// each field of the list's items, a label with the field's name and an editor bound to the field, one
        /// field a row.
        /// </summary>
        internal void PopulateWithBoundComponents(object dataSource, string dataMember)
        {
            SetDataBindingDirect(dataSource, dataMember);
            _panel.BeginUpdate();
            try
            {
                _panel.Items.Clear();
                if (dataSource == null)
                    return;

                InputDataNavigator navigator = new InputDataNavigator();
                navigator.SetDataBinding(dataSource, dataMember);
                navigator.Break = BreakType.Row;
                _panel.Items.Add(navigator);

                PropertyDescriptorCollection fields = ListBindingHelper.GetListItemProperties(dataSource, dataMember, null);
                foreach (PropertyDescriptor field in fields)
                {
                    if (typeof(System.Collections.IList).IsAssignableFrom(field.PropertyType))
                        continue;   // a child list, not a field

                    InputLabel label = new InputLabel();
                    label.Text = field.DisplayName;
                    label.Break = BreakType.None;
                    _panel.Items.Add(label);

                    InputComponent editor = CreateEditor(field.PropertyType);
                    editor.Break = BreakType.Row;
                    editor.DataSource = dataSource;
                    editor.DataField = dataMember.Length > 0 ? dataMember + "." + field.Name : field.Name;
                    _panel.Items.Add(editor);
                }
            }
            finally
            {
                _panel.EndUpdate();
            }
        }

        // the editor that shows and edits a value of the field's type
        private static InputComponent CreateEditor(Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(bool))
                return new InputCheckBox();
            if (t == typeof(DateTime))
                return new InputDatePicker();
            if (typeof(Image).IsAssignableFrom(t))
                return new InputImage();
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return new InputNumericBox();
            }
            return new InputTextBox();
        }
    }
}
