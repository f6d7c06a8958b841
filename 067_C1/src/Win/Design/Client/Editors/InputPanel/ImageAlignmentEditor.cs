/*
 * Drop-down property editor for values held as an EnumProxy. It shows a reused
 * ImageAlignmentEditorUI loaded with the proxy's integer value and returns the UI's value unless
 * the UI called SetCancel while open. The UI can also close the drop-down through CloseDropDown.
 * AlignmentRadioButton turns arrow keys into moves between neighbouring buttons: it records a
 * direction, and its GetNextControl picks the matching neighbour, which becomes the editor UI's
 * ActiveControl.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;

namespace C1.Win.Design.Client.Editors.InputPanel
{
    internal class ImageAlignmentEditor : UITypeEditor
    {
        /// <summary>
        /// Created on the first edit and reused by every later edit of this editor instance.
        /// </summary>
        private ImageAlignmentEditorUI _editorUI = null;
        private IWindowsFormsEditorService _editorService = null;
        /// <summary>
        /// Cleared before each drop-down so a cancel from an earlier session cannot discard the
        /// current edit.
        /// </summary>
        private bool _cancel = false;

        public ImageAlignmentEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        internal void SetCancel()
        {
            _cancel = true;
        }
        /// <summary>
        /// Works only while EditValue is showing the drop-down; at any other time _editorService is
        /// null.
        /// </summary>
        internal void CloseDropDown()
        {
            _editorService.CloseDropDown();
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Values that aren't an EnumProxy pass through unchanged, as they do when no editor
            // service can be obtained.
            if (!(value is EnumProxy proxy)) return value;
            _editorService = null;
            if (context != null && provider != null)
                _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            if (_editorService == null)
                return value;

            if (_editorUI == null)
                _editorUI = new ImageAlignmentEditorUI();

            _cancel = false;
            _editorUI.SetValue(this, (int)proxy.Value);
            // DropDownControl returns only after the drop-down closes, so the _cancel check below
            // sees what the UI did meanwhile.
            _editorService.DropDownControl(_editorUI);

            if (!_cancel)
                value = _editorUI.GetValue();

            _editorService = null;
            return value;
        }
    }

    class AlignmentRadioButton : RadioButton
    {
        internal ImageAlignmentEditorUI _editor;

        public enum NavigationDirection
        {
            Up,
            Down,
            Left,
            Right,
            None
        }

        /// <summary>
        /// Set from the last arrow key pressed; None makes GetNextControl fall back to the base
        /// behaviour.
        /// </summary>
        internal NavigationDirection _direction { get; set; } = NavigationDirection.None;

        internal AlignmentRadioButton(ImageAlignmentEditorUI editor)
        {
            _editor = editor;
        }

        internal RadioButton LeftButton { get; set; }
        internal RadioButton UpperButton { get; set; }
        internal RadioButton RightButton { get; set; }
        internal RadioButton LowerButton { get; set; }

        /// <summary>
        /// Declared with new, not override, so only calls made through an AlignmentRadioButton
        /// reference reach this version.
        /// </summary>
        public new Control GetNextControl(Control ctl, bool forward)
        {
            Control ctlParent = null;

            switch (_direction)
            {
                case NavigationDirection.Left:
                    ctlParent = LeftButton;
                    break;
                case NavigationDirection.Up:
                    ctlParent = UpperButton;
                    break;
                case NavigationDirection.Right:
                    ctlParent = RightButton;
                    break;
                case NavigationDirection.Down:
                    ctlParent = LowerButton;
                    break;
                default:
                    return base.GetNextControl(ctl, forward);
            }

            return ctlParent;
        }

        public override bool PreProcessMessage(ref Message m)
        {
            const Keys key_mask = Keys.KeyCode;

            if (m.Msg != 0x100)  // WM_KEYDOWN
                return base.PreProcessMessage(ref m);

            // WParam of WM_KEYDOWN holds the key code; the mask keeps only the key-code bits for
            // the comparisons below.
            Keys keyDownCode = (Keys)(int)(m.WParam) & key_mask;

            // Reset first so a non-arrow key leaves no stale direction behind.
            _direction = NavigationDirection.None;

            if (keyDownCode != Keys.Left && keyDownCode != Keys.Up && keyDownCode != Keys.Right && keyDownCode != Keys.Down)
                return base.PreProcessMessage(ref m);

            _editor.ProcessKeyboardNavigation = true;

            switch (keyDownCode)
            {
                case Keys.Left:
                    _direction = NavigationDirection.Left;
                    break;
                case Keys.Up:
                    _direction = NavigationDirection.Up;
                    break;
                case Keys.Right:
                    _direction = NavigationDirection.Right;
                    break;
                case Keys.Down:
                    _direction = NavigationDirection.Down;
                    break;
            }

            // Returning true marks the arrow key as handled, so the base handling does not also
            // run for it.
            _editor.ActiveControl = GetNextControl(this, true);
            return true;
        }
    }
}
