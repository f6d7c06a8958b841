// Written from their callers: the marker MouseHandler shows while a column or row is resized or dragged, and the
// public bridge to the grid's drop-down editor (BrateTraBase.ComboBoxEditor).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    /// <summary>The line that marks where a resized or dragged row or column will end.</summary>
    internal class DragLine
    {
        readonly BrateTraBase _grid;
        Control _line;

        internal DragLine(BrateTraBase grid)
        {
            _grid = grid;
        }

        /// <summary>Shows the marker over the given part of the grid's client area.</summary>
        internal void SetRect(Rectangle rc)
        {
            if (_line == null)
            {
                _line = new Control();
                _line.BackColor = SystemColors.ControlDarkDark;
                _line.Enabled = false;
                _grid.Controls.Add(_line);
            }
            _line.Bounds = rc;
            _line.Visible = true;
            _line.BringToFront();
        }

        internal void Hide()
        {
            if (_line != null)
                _line.Visible = false;
        }
    }

    /// <summary>
    /// Gives access to the drop-down list the grid shows while a cell with a combo list is edited.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ComboBoxEditor
    {
        readonly BrateTraBase _grid;

        internal ComboBoxEditor(BrateTraBase grid)
        {
            _grid = grid;
        }

        ComboBox Combo
        {
            get { return _grid.Editor as ComboBox; }
        }

        /// <summary>The items of the open drop-down list (null when no list is being edited).</summary>
        public ComboBox.ObjectCollection Items
        {
            get { return Combo != null ? Combo.Items : null; }
        }

        /// <summary>The index of the selected item (-1 when none or no list is being edited).</summary>
        public int SelectedIndex
        {
            get { return Combo != null ? Combo.SelectedIndex : -1; }
            set { if (Combo != null) Combo.SelectedIndex = value; }
        }

        /// <summary>The selected item (null when none).</summary>
        public object SelectedItem
        {
            get { return Combo != null ? Combo.SelectedItem : null; }
        }
    }

    /// <summary>Raised when a string is about to be shown, so handlers can localize it.</summary>
    public delegate void GetLocalizedStringEventHandler(object sender, GetLocalizedStringEventArgs e);

    internal delegate void ItemCheckChangedEventHandler(object sender, ItemCheckChangedEventArgs e);

    /// <summary>A multi-column value map that knows which column to display.</summary>
    public interface IC1MultiColumnDictionary2 : IC1MultiColumnDictionary
    {
    }
}
