/*
 * Toolstrip button bound to one editor command. Its checked and enabled state is recomputed from
 * the editor on selection, document, mode and preview popup events, and also on clipboard changes
 * for Paste. Clicks and matching shortcut keys in the editor run the command through
 * CommandActions, passing the negation of the current checked state. Changing Editor detaches
 * handlers from the old editor before attaching them to the new one.
 */
using C1.Win.NormeRel;
using C1.Win.NormeRel.Localization;
using C1.Win.NormeRel.ToolStrips;
using System;
using System.ComponentModel;

namespace C1.Win.NormeRel.ToolStrips
{
    using System.ComponentModel;

    using System.Drawing.Design;
    using System.Windows.Forms;

    // toolstrip button with editor commands
    [ToolboxItem(false)]
    public class NormeRelToolStripButton : ToolStripButton
    {
        private CommandButton _command;
        private NormeRel _editor;

        #region Properties
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public CommandButton Command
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
            // OnEditorChanging runs while _editor still holds the old editor, so DetachEditor
            // removes the handlers from it. After the assignment, AttachEditor subscribes to the
            // new editor. Reversing these steps would leave the old editor calling into this
            // button.
            set
            {
                if (_editor != value)
                {
                    OnEditorChanging();
                    _editor = value;
                    OnEditorChanged();
                }
            }
        }
        #endregion

        #region Virtuals
        protected virtual void OnCommandChanged()
        {
            SetCommandImage();
            RefreshState();
        }
        protected virtual void OnEditorChanging()
        {
            // Cleared so the button shows no stale state while switching editors.
            this.Checked = false;
            DetachEditor();
        }
        protected virtual void OnEditorChanged()
        {
            AttachEditor();
            RefreshState();
        }
        #endregion

        #region Overrides
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // base.OnClick raises Click first, so Click subscribers see the event before the
            // command executes.
            CommandActions.ExecuteCommand(_editor, !this.Checked, _command);
        }
        #endregion

        #region Methods
        void SetCommandImage()
        {
            CommandActions.UpdateImage(this, _command);
        }
        void DetachEditor()
        {
            if (_editor != null)
            {
                _editor.SelectionChanged -= HandleSelectionChanged;
                _editor.DocumentChanged -= HandleDocumentChanged;
                _editor.ModeChanged -= HandleModeChanged;
                _editor.KeyDown -= HandleEditorKeyDown;
                _editor.ClipboardContentChanged -= HandleClipboardContentChanged;
                // The preview browser handler is detached only if an instance exists now. An
                // instance created after AttachEditor never had the handler attached.
                if (_editor.PreviewBrowserInstance != null)
                {
                    _editor.PreviewBrowserInstance.PopupMenu -= HandlePopupMenu;
                }
            }
        }
        void AttachEditor()
        {
            if (_editor != null)
            {
                _editor.SelectionChanged += HandleSelectionChanged;
                _editor.DocumentChanged += HandleDocumentChanged;
                _editor.ModeChanged += HandleModeChanged;
                _editor.KeyDown += HandleEditorKeyDown;
                _editor.ClipboardContentChanged += HandleClipboardContentChanged;
                if (_editor.PreviewBrowserInstance != null)
                {
                    _editor.PreviewBrowserInstance.PopupMenu += HandlePopupMenu;
                }
            }
        }
        void HandlePopupMenu(object sender, HtmlEventEventArgs e)
        {
            RefreshState();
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
        void HandleClipboardContentChanged(object sender, EventArgs e)
        {
            // Only the Paste button depends on clipboard content, so other buttons ignore this
            // event.
            if (_command == CommandButton.Paste)
                RefreshState();
        }
        void HandleEditorKeyDown(object sender, KeyEventArgs e)
        {
            // Skips keys another handler has already taken, and marks a matched key as handled.
            // When several buttons share one editor, only the first matching subscriber runs a
            // command.
            if (!e.Handled && ShortcutRegistry.MatchesShortcut(e.Control, e.Alt, e.Shift, e.KeyCode, _command))
            {
                CommandActions.ExecuteCommand(_editor, !this.Checked, _command);
                e.Handled = true;
            }
        }
        void RefreshState()
        {
            // Both values come from CommandActions for the current command and editor. The editor
            // may still be null if Editor has not been set.
            this.Checked = CommandActions.GetValue(_editor, _command);
            this.Enabled = CommandActions.CanExecute(_editor, _command);
        }
        #endregion
    }
}
