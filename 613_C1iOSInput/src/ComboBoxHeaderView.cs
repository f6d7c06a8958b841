/*
 * Provides the combo box's text-field header. It forwards key commands to the combo box, flags cut
 * operations for its delegate, and copies font, color, placeholder, text and alignment from the
 * combo box through Update.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;

using C1.CollectionView;
using C1.iOS.Core;

namespace C1.iOS.Input
{
    internal class ComboBoxHeaderView : UITextField
    {
        #region Variables
        internal C1ComboBox _comboBox;
        /// <summary>
        /// Set only for the duration of base.Cut, so that a delegate can tell a cut apart from an
        /// ordinary deletion.
        /// </summary>
        internal bool cuting;
        #endregion

        internal ComboBoxHeaderViewDelegate T { get; set; }
        #region Constructors
        internal ComboBoxHeaderView(C1ComboBox comboBox)
        {
            _comboBox = comboBox;
            var delegat = new ComboBoxHeaderViewDelegate(_comboBox);
            Delegate = delegat;
            T = delegat;
        }

        #endregion
        public override void Cut(NSObject sender)
        {
            cuting = true;
            base.Cut(sender);
            cuting = false;
        }

        public override UIKeyCommand[] KeyCommands
        {
            get
            {
                return _comboBox.GetCommands();
            }
        }

        [Export("OnKeyDown:")]
        void OnKeyDown(UIKeyCommand cmd)
        {
            _comboBox.ProcessKeyboardHandling(cmd.GetKey());
        }

        /// <summary>
        /// The combo box's Header must be a ComboBoxHeaderView, or the cast below throws. When an
        /// editable header is in use, typing happens there, so the main header stops taking
        /// touches. Otherwise the main header accepts input exactly when the control is editable.
        /// </summary>
        internal void Update()
        {
            SetFont(this, _comboBox._textFont);
            TextColor = _comboBox.TextColor;
            Placeholder = _comboBox.Placeholder;
            Text = _comboBox.Text;
            TextAlignment = _comboBox.TextAlignment;
            if (_comboBox.Header != null)
            {
                ((ComboBoxHeaderView)_comboBox.Header).Text = Text;
                if (_comboBox.IsEditable && _comboBox.EditableHeader != null)
                    _comboBox.Header.UserInteractionEnabled = false;
                else
                    _comboBox.Header.UserInteractionEnabled = _comboBox.IsEditable;
            }
        }

        /// <summary>
        /// Keeps the field's current font when the C1Font yields no UIFont.
        /// </summary>
        private void SetFont(UITextField text, C1Font font)
        {
            var uiFont = font.GetUIFont();
            if (uiFont != null)
            {
                text.Font = uiFont;
            }
        }
    }
}
