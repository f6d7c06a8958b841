/*
 * Toolstrip combo box bound to one editor command. EditorComboBoxBinder fills the list when the
 * command changes, and updates the text and enabled state when the editor's selection, document or
 * mode changes. It also receives the typed or chosen value on selection change, loss of focus or
 * Return. Changing Editor detaches the three handlers from the old editor before attaching them to
 * the new one.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Localization;
using C1.Win.NormeRel.ToolStrips;
using System;

namespace C1.Win.NormeRel.ToolStrips
{
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;

    public class NormeRelToolStripComboBox : ToolStripComboBox
    {
        private CommandComboBox _command;
        private NormeRel _editor;

        #region Properties
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CommandComboBox Command
        {
            get { return _command; }
            set
            {
                if (_command != value)
                {
                    _command = value;
                    OnCommandChanged();
                }
            }
        }
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public NormeRel Editor
        {
            get { return _editor; }
            set
            {
                // OnEditorChanging detaches while _editor is still the old editor. Only then is
                // the field replaced and the new editor attached and read.
                if (_editor != value)
                {
                    OnEditorChanging();
                    _editor = value;
                    OnEditorChanged();
                }
            }
        }
        /// <summary>
        /// Items and Text are hidden from the designer and not serialized, because the binder fills
        /// and sets them at run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ComboBox.ObjectCollection Items { get { return base.Items; } }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new string Text { get { return base.Text; } set { base.Text = value; } }
        #endregion

        #region Virtuals
        protected virtual void OnCommandChanged()
        {
            PopulateItems();
            RefreshState();
        }
        protected virtual void OnEditorChanging()
        {
            DetachEditor();
        }
        protected virtual void OnEditorChanged()
        {
            AttachEditor();
            RefreshState();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// The value is pushed to the editor on three paths, so one edit can be applied more than
        /// once, for example by pressing Return and then leaving the box.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            ApplyValue();
        }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            ApplyValue();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return)
                ApplyValue();
        }
        #endregion

        #region Methods
        void PopulateItems()
        {
            EditorComboBoxBinder.PopulateComboBox(this, _command);
        }
        void DetachEditor()
        {
            if (_editor != null)
            {
                _editor.SelectionChanged -= HandleSelectionChanged;
                _editor.DocumentChanged -= HandleDocumentChanged;
                _editor.ModeChanged -= HandleModeChanged;
            }
        }
        void AttachEditor()
        {
            if (_editor != null)
            {
                _editor.SelectionChanged += HandleSelectionChanged;
                _editor.DocumentChanged += HandleDocumentChanged;
                _editor.ModeChanged += HandleModeChanged;
            }
        }
        void HandleSelectionChanged(object sender, EventArgs e)
        {
            RefreshState();
        }
        void HandleDocumentChanged(object sender, EventArgs e)
        {
            RefreshState();
        }
        void HandleModeChanged(object sender, EventArgs e)
        {
            RefreshState();
        }

        void RefreshState()
        {
            EditorComboBoxBinder.UpdateComboBox(_editor, this, _command);
            this.Enabled = EditorComboBoxBinder.IsComboBoxEnabled(_editor, _command);
        }
        /// <summary>
        /// Copies the current list into a string array so the binder gets both the text and the
        /// known choices for the command.
        /// </summary>
        void ApplyValue()
        {
            string[] items = new string[this.Items.Count];
            this.Items.CopyTo(items, 0);

            EditorComboBoxBinder.ApplyComboBoxValue(_editor, this.Text, items, _command);
        }
        #endregion
    }
}
