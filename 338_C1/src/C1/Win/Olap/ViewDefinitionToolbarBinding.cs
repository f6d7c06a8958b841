/*
 * Ties the undo and redo toolbar buttons of a C1OlapPage to an undo stack of view-definition
 * strings. Each ViewDefinitionChanged event saves a state and then caches the page's new
 * definition, and a DataSourceChanged event refreshes the stack. Button clicks undo or redo, and
 * every path ends by setting the buttons' Enabled state from CanUndo and CanRedo.
 */
using System;
using System.Windows.Forms;
namespace C1.Win.Olap {
    internal class ViewDefinitionToolbarBinding : UndoStack {
        public ViewDefinitionToolbarBinding(C1OlapPage page, ToolStripButton undoButton, ToolStripButton redoButton) {
            this._page = page;
            this._undoButton = undoButton;
            this._redoButton = redoButton;
            this._undoButton.Click += new EventHandler(this.UndoButton_Click);
            this._redoButton.Click += new EventHandler(this.RedoButton_Click);
            this.UpdateButtons();
            this._page.ViewDefinitionChanged += new EventHandler(this.Page_ViewDefinitionChanged);
            this._page.DataSourceChanged += new EventHandler(this.Page_DataSourceChanged);
            // Seeds the cache with the starting definition so that the first change has a prior
            // value to report.
            this._viewDefinition = this._page.ViewDefinition;
        }
        private void UndoButton_Click(object sender, EventArgs e) {
            if (this._undoButton.Visible) {
                this.Undo();
                this.UpdateButtons();
            }
        }
        private void RedoButton_Click(object sender, EventArgs e) {
            if (this._redoButton.Visible) {
                this.Redo();
                this.UpdateButtons();
            }
        }
        private void Page_DataSourceChanged(object sender, EventArgs e) {
            this.Refresh();
            this.UpdateButtons();
        }
        private void Page_ViewDefinitionChanged(object sender, EventArgs e) {
            // SaveState runs before the cache is updated, so GetValue still returns the definition
            // from before this change.
            this.SaveState();
            this.UpdateButtons();
            this._viewDefinition = this._page.ViewDefinition;
        }
        private void UpdateButtons() {
            this._undoButton.Enabled = this.CanUndo();
            this._redoButton.Enabled = this.CanRedo();
        }
        public override object GetValue() {
            return this._viewDefinition;
        }
        public override void SetValue(object value) {
            // A failed cast or page assignment is swallowed, which leaves the page's definition
            // unchanged.
            try {
                this._page.ViewDefinition = (string)value;
            } catch {
            }
        }
        public override void Refresh() {
            base.Refresh();
            this.UpdateButtons();
        }
        private C1OlapPage _page;
        private ToolStripButton _undoButton;
        private ToolStripButton _redoButton;
        private string _viewDefinition;
    }
}
