/*
 * Turns key events into editing actions on the owning ElteRo designer. Key-down moves, resizes or
 * deletes the selected fields, cycles the selection, or starts in-place editing, and key-press
 * starts editing with the typed character. Changes made during key-down are not announced at once;
 * they are recorded in a flag set. Key-up then fires SelectionChanged and ValuesChanged once for
 * whatever has built up, and clears the flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.TalleRen;

namespace C1.Win.ElteRo
{
    internal class KeyboardHandler
    {
        private ElteRo _owner;
        
        [Flags]
        private enum KeyChangeFlags
        {
            None = 0,
            ValuesChanged = 0x1,
            SelectionChanged = 0x2
        }
        
        /// <summary>
        /// Collects changes made between key-down events and the next key-up; only HandleKeyUp
        /// resets it to None.
        /// </summary>
        private KeyChangeFlags _changed;

        internal KeyboardHandler(ElteRo owner)
        {
            _owner = owner;
            _changed = KeyChangeFlags.None;
        }

        internal void HandleKeyDown(KeyEventArgs e)
        {
            bool resizeSel = e.Shift;
            // Arrow keys move fields by 5 units, or by 1 unit when Control is held; holding Shift
            // makes the same step resize the fields instead of moving them.
            int    step = e.Control ? 1 : 5;
            switch (e.KeyCode)
            {
                // For an IME key, editing starts, and the editor takes the control's IME mode and
                // is given empty text before composition fills it.
                case Keys.ProcessKey:	// IME key
                    _owner.StartEditingField();
                    if (_owner._fieldEditor != null)
                    {
                        _owner._fieldEditor.ImeMode = _owner.ImeMode;
                        _owner._fieldEditor.Text = string.Empty;
                    }
                    break;

                case Keys.F2:
                    _owner.StartEditingField();
                    break;

                case Keys.ControlKey:
                    _owner._mouseHandler.UpdateMoveCursor();
                    break;

                case Keys.Escape:
                    _owner._createFieldInfo = null;
                    _owner._mouseHandler.ResetMouseState();
                    break;

                case Keys.Tab:
                    _owner.ShiftSelection(e.Shift);
                    _changed |= KeyChangeFlags.SelectionChanged;
                    e.Handled = true;
                    break;

                case Keys.Delete:
                    // Undo state is saved before the delete, and both flags are set so that key-up
                    // reports a selection change and a value change.
                    _owner.SaveUndoState();
                    _owner.DeleteSelection();
                    _changed |= KeyChangeFlags.SelectionChanged;
                    _changed |= KeyChangeFlags.ValuesChanged;
                    break;

                case Keys.Up:
                    MoveSizeSelection(0, -step, resizeSel);
                    break;

                case Keys.Down:
                    MoveSizeSelection(0, step, resizeSel);
                    break;

                case Keys.Left:
                    MoveSizeSelection(-step, 0, resizeSel);
                    break;

                case Keys.Right:
                    MoveSizeSelection(step, 0, resizeSel);
                    break;
            }
            _owner.Update();
        }
        
        /// <summary>
        /// Listeners are asked first. A resize raises the resize event with a hit test at the first
        /// selected field's top-left corner, and a move raises MoveCopyFields. If the answer is
        /// false, the keystroke is dropped. A resize with an empty selection skips the event and
        /// goes ahead.
        /// </summary>
        internal void MoveSizeSelection(int dx, int dy, bool resize)
        {
            if (resize)
            {
                // fire ResizeField event:
                if (_owner._selection.Count > 0)
                {
                    Field f = (Field)_owner._selection[0];
                    Rectangle rc = _owner.GetFieldRect(f, true);
                    HitTestInfo hti = new HitTestInfo(_owner, rc.X, rc.Y);
                    if (!_owner.FireResizeFieldSection(hti))
                        return;
                }
            }
            else
            {
                // fire MoveCopyFields event:
                bool dummy1, dummy2;
                _owner.FireMoveCopyFields(out dummy1, out dummy2);
                if (!dummy1)
                    return;
            }
            // Undo state is saved only for the first change since the last key-up. For example,
            // three Right presses before release save undo once and shift the selection by 15 in
            // total.
            if (_changed == KeyChangeFlags.None)
                _owner.SaveUndoState();
            if (resize)
                _owner.ResizeSelection(dx, dy);
            else
                _owner.OffsetSelection(dx, dy);
            _changed |= KeyChangeFlags.ValuesChanged;
        }

        internal void HandleKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
                _owner._mouseHandler.UpdateMoveCursor();
            if ((_changed & KeyChangeFlags.SelectionChanged) != 0)
                _owner.FireSelectionChanged();
            if ((_changed & KeyChangeFlags.ValuesChanged) != 0)
                _owner.FireValuesChanged();
            _changed = KeyChangeFlags.None;
        }

        internal bool IsInputKey(Keys keyData)
        {
            // remove modifiers
            keyData &= ~(Keys.Shift | Keys.Control | Keys.Alt);
            switch (keyData)
            {
                case Keys.Tab: case Keys.Left: case Keys.Up:
                case Keys.Right: case Keys.Down: case Keys.Delete:
                    return true;
            }
            return false;
        }

        internal void HandleKeyPress(KeyPressEventArgs e)
        {
            // Editing starts only for characters with code 32 or above and only when no modifier
            // key is down, so control characters such as backspace are ignored.
            if (e.KeyChar >= 32 && Control.ModifierKeys == Keys.None)
                _owner.StartEditingField(e.KeyChar);
        }
    } //class KeyboardHandler
} //namespace C1.Win.ElteRo
