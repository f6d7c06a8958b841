// Written for the build from its callers (the grid's events hand it on: PropertyBoxChangedEventArgs,
// ChangingPropertyBoxEventArgs), after C1.WPF.Extended's PropertyBox (165_C1WPFExtended/src/PropertyBox.cs): one
// row of the grid, the label of a property group, its editor and its reset button. An edit in the editor writes the
// value to the group's properties and is reported by ValueChanged.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// A row of the <see cref="C1PropertyGrid"/>: the label and the editor of one property.
    /// </summary>
    public class PropertyBox : ContentControl
    {
        private readonly C1PropertyGrid _grid;
        private readonly System.Windows.Controls.Grid _layout;
        private readonly TextBlock _label;
        private ResetButton _resetButton;

        internal PropertyBox(C1PropertyGrid grid, PropertyGroup group)
        {
            _grid = grid;
            PropertyGroup = group;
            IsTabStop = false;
            _layout = new System.Windows.Controls.Grid();
            _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            _layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _label = new TextBlock { Margin = new Thickness(4, 2, 4, 2), VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
            _layout.Children.Add(_label);
            Content = _layout;
        }

        /// <summary>
        /// Gets the group of properties the box edits.
        /// </summary>
        public PropertyGroup PropertyGroup { get; internal set; }

        /// <summary>
        /// Gets the attribute of the first property of the group.
        /// </summary>
        public PropertyAttribute PropertyAttribute
        {
            get { return PropertyGroup.Properties[0]; }
        }

        /// <summary>
        /// Gets the editor that edits the property, null when no available editor supports it.
        /// </summary>
        public IPropertyGridEditor Editor { get; private set; }

        /// <summary>
        /// Gets the element the editor made.
        /// </summary>
        public FrameworkElement EditorElement { get; private set; }

        /// <summary>
        /// Occurs when the editor wrote a value to the properties.
        /// </summary>
        public event PropertyChangedEventHandler ValueChanged;

        internal bool IsWriting { get; private set; }

        internal void AttachEditor()
        {
            _label.Text = PropertyGroup.DisplayName;
            ToolTip = string.IsNullOrEmpty(PropertyAttribute.Description) ? null : PropertyAttribute.Description;
            if (Editor == null)
            {
                Editor = PropertyGridItems.GetEditor(PropertyGroup, _grid.AvailableEditors);
                if (Editor == null) return;
                EditorElement = Editor.Create(_grid);
                System.Windows.Controls.Grid.SetColumn(EditorElement, 1);
                _layout.Children.Add(EditorElement);
            }
            if (EditorElement != null)
                Editor.Attach(EditorElement, PropertyGroup, OnEditorValueChanged);
            if (_grid.ShowResetButton && _resetButton == null && !PropertyGroup.IsReadOnly)
            {
                _resetButton = new ResetButton { Margin = new Thickness(2, 0, 0, 0) };
                _resetButton.Click += (s, e) => Reset();
                System.Windows.Controls.Grid.SetColumn(_resetButton, 2);
                _layout.Children.Add(_resetButton);
            }
        }

        internal void DetachEditor()
        {
            if (Editor != null && EditorElement != null)
                Editor.Detach(EditorElement);
        }

        // what the editor reports: the edited value, written to each property of the group
        private void OnEditorValueChanged(FrameworkElement editor, object value)
        {
            // while the value is written, the objects' own change notices do not re-attach this box's editor
            IsWriting = true;
            try
            {
                PropertyGroup.SetValue(value);
            }
            finally
            {
                IsWriting = false;
            }
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyGroup.MemberName));
        }

        private void Reset()
        {
            PropertyGroup.ResetValue();
            DetachEditor();
            AttachEditor();
            ValueChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyGroup.MemberName));
        }
    }
}
