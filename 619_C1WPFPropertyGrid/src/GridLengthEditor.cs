/*
 * Connects a GridLength property to GridLengthEditorControl. Attach pushes the current value into
 * the control and forwards its edits to valueChanged, and Detach removes that handler.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using C1.WPF;
using C1.WPF.Core;
using C1.WPF.Input;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Property editor that uses <see cref="GridLengthEditorControl"/>
    /// </summary>
    public class GridLengthEditor : BaseEditor<GridLength, GridLengthEditorControl>
    {
        public override GridLengthEditorControl Create(C1PropertyGrid parent)
        {
            var dp = new GridLengthEditorControl();
            ApplyEditorStyleProperties(parent, dp);
            return dp;
        }

        public override void Attach(GridLengthEditorControl editor, PropertyGroup group, Action<GridLengthEditorControl, object> valueChanged)
        {
            // Setting Value here does not trigger the callback, because the control raises
            // ValueChanged only after edits made in its unit or number parts.
            editor.Value = group.GetValue<GridLength>();
            EventHandler changed = (s, e) => valueChanged?.Invoke(editor, editor.Value);
            editor.ValueChanged += changed;
            editor.Tag = changed;
        }

        public override void Detach(GridLengthEditorControl editor)
        {
            var changed = editor.Tag as EventHandler;
            editor.ValueChanged -= changed;
        }
    }
}
