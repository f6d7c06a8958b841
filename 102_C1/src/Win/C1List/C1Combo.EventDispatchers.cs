using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.ComponentModel.Design.Serialization;
using C1.Util;
using C1.Util.Localization;
using C1.Win.C1List.Design;

namespace C1.Win.C1List
{
    public partial class C1Combo
    {
        #region Event Dispatchers

        
        /// <summary>
        /// Raises the Change event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnChange(EventArgs e)
        {
            if(this.Change != null)  this.Change(this,e);
        }


        /// <summary>
        /// Raises the LeftColChange event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_LeftColChange(object sender, C1.Win.C1List.SplitEventArgs e)
        {
            this.OnLeftColChange(e);
        }

        /// <summary>
        /// Raises the LeftColChange event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnLeftColChange(SplitEventArgs e)
        {
            if(this.LeftColChange != null)  this.LeftColChange(this,e);
        }

        
        private void _dropDownList_Click(object sender, System.EventArgs e)
        {
            // A click closes the list only when the list reports _isActivateWhenClick.
            if(this._dropDownList._isActivateWhenClick)
			{
                this.DroppedDown = false;
			}
        }

        private void _dropDownList_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicks are relayed only in simple combo style.
            if (this.ComboStyle == ComboStyleEnum.SimpleCombo)
            {
                this.OnDoubleClick(e);
            }
        }

        /// <summary>
        /// Raises the ColFootClick event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_ColFootClick(object sender, C1.Win.C1List.ColEventArgs e)
        {
            this.OnColFootClick(e);
        }
  
        /// <summary>
        /// Raises the ColFootClick event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnColFootClick(ColEventArgs e)
        {
            if(this.ColFootClick != null)  this.ColFootClick(this,e);
        }
        
        /// <summary>
        /// Raises the ColHeadClick event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_ColHeadClick(object sender, C1.Win.C1List.ColEventArgs e)
        {
            this.OnColHeadClick(e);
        }

        /// <summary>
        /// Raises the ColHeadClick event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnColHeadClick(ColEventArgs e)
        {
            if (this.ColHeadClick != null)  this.ColHeadClick(this,e);
        }

        /// <summary>
        /// Raises the AfterSort event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_AfterSort(object sender, C1.Win.C1List.FilterEventArgs e)
        {
            this.OnAfterSort(e);
        }

        /// <summary>
        /// Raises the AfterSort event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnAfterSort(FilterEventArgs e)
        {
            if (this.AfterSort != null)  this.AfterSort(this,e);
        }

        /// <summary>
        /// Raises the ColMove event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_ColMove(object sender, C1.Win.C1List.ColMoveEventArgs e)
        {
            this.OnColMove(e);
        }

        /// <summary>
        /// Raises the ColMove event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnColMove(ColMoveEventArgs e)
        {
            if (this.ColMove != null)  this.ColMove(this,e);
        }

        /// <summary>
        /// Raises the ColResize event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_ColResize(object sender, C1.Win.C1List.ColResizeEventArgs e)
        {
            this.OnColResize(e);
        }

        /// <summary>
        /// Raises the ColResize event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnColResize(ColResizeEventArgs e)
        {
            if (this.ColResize != null)  this.ColResize(this,e);
        }

        protected override void OnComboBoxStyleChanged(EventArgs e)
        {
            // The obsolete ComboStyleChange event is still raised, after the base handling.
            base.OnComboBoxStyleChanged(e);
            this.OnComboBoxStyleChange(EventArgs.Empty);
        }

        /// <summary>
        /// Raises the ComboStyleChange event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        [Obsolete("Please use OnComboBoxStyleChanged(), this method will be removed in next release.")]
        protected virtual void OnComboBoxStyleChange(EventArgs e)
        {
            if(this.ComboStyleChange != null) this.ComboStyleChange(this,e);
        }

        /// <summary>
        /// Raises the DataSourceChanged event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_DataSourceChanged(object sender, EventArgs e)
        {
            this.OnDataSourceChanged(e);
        }

        /// <summary>
        /// Raises the DataSourceChanged event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            if(DataSourceChanged != null)  this.DataSourceChanged(this, e);
        }


        /// <summary>
        /// Raises the DisplayMemberChanged event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_DisplayMemberChanged(object sender, EventArgs e)
        {
            this.OnDisplayMemberChanged(e);
        }

        /// <summary>
        /// Raises the Error event.
        /// </summary>
        /// <param name="e">An ErrorEventArgs object that contains the event data.</param>
        private void _dropDownList_Error(object sender, C1.Win.C1List.ErrorEventArgs e)
        {
            this.OnError(e);
        }

        /// <summary>
        /// Raises the Error event.
        /// </summary>
        /// <param name="e">An ErrorEventArgs object that contains the event data.</param>
        protected virtual void OnError(ErrorEventArgs e)
        {
            if(this.Error != null) {
                this.Error(this,e);
            }        
        }

        /// <summary>
        /// Raises the DisplayMemberChanged event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnDisplayMemberChanged(EventArgs e)
        {
            if(DisplayMemberChanged != null)  this.DisplayMemberChanged(this, e);
        }

        /// <summary>
        /// Raises the FetchRowStyle event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        private void _dropDownList_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
        {
            this.OnFetchRowStyle(e);
        }

        /// <summary>
        /// Raises the FetchRowStyle event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
        {
            if(this.FetchRowStyle != null)
                this.FetchRowStyle(this,e);
        }

        /// <summary>
        /// Handle FetchSellaRex event from list
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void _dropDownList_FetchSellaRex(object sender, FetchSellaRexEventArgs e)
        {
            this.OnFetchSellaRex(e);
        }
        /// <summary>
        /// Raise FetchSellaRex event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnFetchSellaRex(FetchSellaRexEventArgs e)
        {
            if (this.FetchSellaRex != null)
            {
                this.FetchSellaRex(this, e);
            }
        }
        
        /// <summary>
        /// Handle FetchCellTips event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_FetchCellTips(object sender, FetchCellTipsEventArgs e)
        {
            this.OnFetchCellTips(e);
        }

        /// <summary>
        /// Raise FetchCellTips event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
        {
            if (this.FetchCellTips != null)
            {
                this.FetchCellTips(this, e);
            }
        }

        /// <summary>
        /// Handle FetchScrollTips event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_FetchScrollTips(object sender, FetchScrollTipsEventArgs e)
        {
            this.OnFetchScrollTips(e);
        }

        /// <summary>
        /// Raise FetchScrollTips event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
        {
            if (this.FetchScrollTips != null)
            {
                this.FetchScrollTips(this, e);
            }
        }


        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            // Arms the next mouse down to reselect the whole text; otherwise the click that
            // brought focus would replace the SelectAll below with a caret.
            this._firstChangeSel = true;
            if (this.ComboStyle != ComboStyleEnum.DropdownList)
            {
                this._contentCtrl.Focus();
                this._contentCtrl.SelectAll();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            // Leaving collapses the selection to the start, so an unfocused combo shows no
            // highlight.
            this._firstChangeSel = false;
            if (this.ComboStyle != ComboStyleEnum.DropdownList)
            {
                this._contentCtrl.SelectionLength = 0;
                this._contentCtrl.SelectionStart = 0;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Only the first press after focus reselects; later presses place the caret normally.
            if (_firstChangeSel)
            {
                if (this.ComboStyle != ComboStyleEnum.DropdownList)
                {
                    this._contentCtrl.Focus();
                    this._contentCtrl.SelectAll();
                }
                this._firstChangeSel = false;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            if (this.ComboStyle != ComboStyleEnum.SimpleCombo)
            {
                if (this.DroppedDown)
                {
                    this._dropDownList.OnMouseWheel(e);
                }
                else
                {
                    // ReadOnly blocks stepping the selection with the wheel, but not scrolling an
                    // open list.
                    if (this.ReadOnly) return;

                    KeyEventArgs newke;
                    // A closed list steps one row per wheel message. A negative delta (wheel
                    // turned toward the user) acts as Down, a positive one as Up.
                    if (e.Delta < 0)
                    {
                        newke = new KeyEventArgs(System.Windows.Forms.Keys.Down);
                    }
                    else
                    {
                        newke = new KeyEventArgs(System.Windows.Forms.Keys.Up);
                    }
                    this._dropDownList.OnKeyDown(newke);
                }
            }
            else
            {
                // A simple combo's list is always visible, so the wheel only scrolls it.
                this._dropDownList.OnMouseWheel(e);
            }
        }

        /// <summary>
        /// Raises the FormatText event.
        /// </summary>
        /// <param name="e">An FormatTextEventArgs object that contains the event data.</param>
        private void _dropDownList_FormatText(object sender, FormatTextEventArgs e)
        {
            this.OnFormatText(e);
        }

        /// <summary>
        /// Raises the FormatText event.
        /// </summary>
        /// <param name="e">An FormatTextEventArgs object that contains the event data.</param>
        protected virtual void OnFormatText(FormatTextEventArgs e)
        {
            if(this.FormatText != null)
                this.FormatText(this,e);
        }

        /// <summary>
        /// Handle ItemChanged event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_ItemChanged(object sender, EventArgs e)
        {
            // In the designer the editor text is left alone.
            if(this.DesignMode) return;

            // The editor is updated before ItemChanged is raised, so handlers read the new text.
            this._contentCtrl.Text = this.DisplayString;

            this.OnItemChanged(e);
        }

        /// <summary>
        /// Raises the ItemChanged event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnItemChanged(EventArgs e)
        {
            if (this.ItemChanged != null)
                this.ItemChanged(this,e);
        }


        /// <summary>
        /// Copies the selected row's display text into the editor and sets the highlight.
        /// </summary>
        private void UpdateContentSel()
        {
            // Does nothing while _ignoreSelectedValue is false, that is, while a change that
            // started from the editor text is under way.
            if(!this._ignoreSelectedValue) return;
            string str = this.DisplayString;
            if(str != this._contentCtrl.Text) this._contentCtrl.Text = str;

            // An unfocused editable combo shows its text without a highlight. When focused, or in
            // DropdownList style, the whole text is selected.
            if(this.ComboStyle != ComboStyleEnum.DropdownList && !this.ContainsFocus)
            {
                this._contentCtrl.SelectionLength = 0;
                this._contentCtrl.SelectionStart = 0;
            }
            else
            {
                this._contentCtrl.SelectAll();
            }
        }

        /// <summary>
        /// Handle RowChange event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_RowChange(object sender, System.EventArgs e)
        {
            if(this.DesignMode) return;

            // This also suppresses the RowChange event itself, so selection changes driven from
            // the editor text do not raise it.
            if(!this._ignoreSelectedValue) return;

            this.UpdateContentSel();

            this.OnRowChange(e);
        }

        /// <summary>
        /// Raises the RowChange event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnRowChange(EventArgs e)
        {
            if(this.RowChange != null)
                this.RowChange(this,e);
        }

        /// <summary>
        /// Handle RowResize event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_RowResize(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.OnRowResize(e);
        }

        /// <summary>
        /// Raises the RowResize event.
        /// </summary>
        /// <param name="e">A CancelEventArgs object that contains the event data.</param>
        [Obsolete("This method is obselected.")]
        protected virtual void OnRowResize(System.ComponentModel.CancelEventArgs e)
        {
            if(this.RowResize != null)
                this.RowResize(this,e);
        }

        /// <summary>
        /// Handle OnScroll event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_OnScroll(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.OnScroll(e);
        }

        /// <summary>
        /// Raises the Scroll event.
        /// </summary>
        /// <param name="e">A CancelEventArgs object that contains the event data.</param>
        protected virtual void OnScroll(System.ComponentModel.CancelEventArgs e)
        {
            if(this.Scroll != null) 
                this.Scroll(this,e);
        }

        private void _dropDownList_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            OnDrawItem(e);   
        }

        /// <summary>
        /// Raises the DrawItem event.
        /// </summary>
        /// <param name="e">An OwnerDrawCellEventArgs object that contains the event data.</param>
        protected virtual void OnDrawItem(OwnerDrawCellEventArgs e)
        {
            if (this.DrawItem != null)
                this.DrawItem(this,e);
        }

        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs drgevent)
        {
            // Cleared first, so a drop always ends any pending drag start.
            this._isLeftButtonDown = false;
            if (!this.AllowDrop || !this._contentCtrl.Visible) return;
            base.OnDragDrop(drgevent);

            // The drop point is the current mouse position, converted to editor client
            // coordinates.
            Point pt = Control.MousePosition;
            pt = this._contentCtrl.PointToClient(pt);
            try
            {
                // Any failure, such as data without a text form, ends the drop silently.
                string data = drgevent.Data.GetData(DataFormats.Text).ToString();
                if (data != null && data.Length > 0)
                {
                    int idx = GetPosW(pt);
                    // The text is inserted at the character under the pointer, and the caret is
                    // placed at the insertion point with no selection.
                    if (idx >= 0)
                    {
                        string str = this._contentCtrl.Text;
                        str = str.Insert(idx, data);
                        this._contentCtrl.Text = str;
                        this._contentCtrl.SelectionLength = 0;
                        this._contentCtrl.SelectionStart = idx;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Shared by DragEnter and DragOver. In Automatic DragMode it sets the effect itself and
        /// returns true, so the base handlers and their events are skipped. Otherwise it returns
        /// false and the base handles the drag.
        /// </summary>
        bool OnDragOverAndEnter(DragEventArgs drgevent)
        {
            if (!this.AllowDrop || !this._contentCtrl.Visible) return false;
            if (this._dragMode == DragModeEnum.Automatic)
            {
                if (drgevent.Data.GetDataPresent(DataFormats.Text))
                {
                    Point pt = Control.MousePosition;
                    pt = this._contentCtrl.PointToClient(pt);
                    // Dropping onto the dragged selection itself is refused; text dropped anywhere
                    // else is copied.
                    if (IsPointInSelection(pt)) drgevent.Effect = DragDropEffects.None;
                    else drgevent.Effect = DragDropEffects.Copy;
                }
                else drgevent.Effect = DragDropEffects.None;
                return true;
            }
            return false;
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            if (!this.AllowDrop || !this._contentCtrl.Visible) return;
            if (!OnDragOverAndEnter(drgevent)) base.OnDragEnter(drgevent);
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            if (!this.AllowDrop || !this._contentCtrl.Visible) return;
            if (!OnDragOverAndEnter(drgevent)) base.OnDragOver(drgevent);
        }

        /// <summary>
        /// Handle SelChange event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_SelChange(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // SelectionChangeCommitted fires on click activation, or when the list is closed
            // (keyboard or wheel stepping). Moving through an open list commits only on Enter.
            // SelChange is always raised.
            if (this._dropDownList._isActivateWhenClick || !this.DroppedDown)
            {
                this.OnSelectionChangeCommitted(EventArgs.Empty);
            }
            this.OnSelChange(e);
        }

        /// <summary>
        /// Raises the SelChange event.
        /// </summary>
        /// <param name="e">A CancelEventArgs object that contains the event data.</param>
        protected virtual void OnSelChange(CancelEventArgs e)
        {
            if(this.SelChange != null)
                this.SelChange(this,e);
        }

        /// <summary>
        /// Raises the SelectionChangeCommitted event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnSelectionChangeCommitted(EventArgs e)
        {
            if (this.SelectionChangeCommitted != null)
                this.SelectionChangeCommitted(this, e);
        }

        private void CloseDDL()
        {
            // Only an open popup is closed; a simple combo's list stays visible.
            if(ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
                DroppedDown = false;
        }

        /// <summary>
        /// Handle SelectedValueChanged event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_SelectedValueChanged(object sender, EventArgs e)
        {
            this.OnSelectedValueChanged(e);
        }


        /// <summary>
        /// Raise SelectedValueChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            if(this.SelectedValueChanged != null)
                this.SelectedValueChanged(this,e);
        }
        
        /// <summary>
        /// Relays the editor's TextChanged as this control's TextChanged and Change events.
        /// </summary>
        private void TextChangedEvent(object sender, EventArgs e)
        {
            base.OnTextChanged(e);

            OnChange(e); 
            // In DropdownList style the hidden editor's text is painted by OnPaintContent, so its
            // area is repainted.
            if (ComboStyle == ComboStyleEnum.DropdownList)
                this.Invalidate(_contentCtrl.Bounds);
        }

        /// <summary>
        /// Handle TopIndexChange event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_TopIndexChange(object sender, C1.Win.C1List.SplitEventArgs e)
        {
            this.OnTopIndexChange(e);
        }

        /// <summary>
        /// Raises the TopIndexChange event.
        /// </summary>
        /// <param name="e">A SplitEventArgs object that contains the event data.</param>
        protected virtual void OnTopIndexChange(SplitEventArgs e)
        {
            if (this.TopIndexChange != null)
                this.TopIndexChange(this,e);
        }

        /// <summary>
        /// Handle UnboundColumnFetch event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_UnboundColumnFetch(object sender, UnboundColumnFetchEventArgs e)
        {
            this.OnUnboundColumnFetch(e);
        }

        /// <summary>
        /// Raises the UnboundColumnFetch event.
        /// </summary>
        /// <param name="e">An UnboundColumnFetchEventArgs object that contains the event data.</param>
        protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
        {
            if(this.UnboundColumnFetch != null)
                this.UnboundColumnFetch(this,e);
        }


        /// <summary>
        /// Handle ValueMemberChanged event from list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _dropDownList_ValueMemberChanged(object sender, System.EventArgs e)
        {
            this.OnValueMemberChanged(e);
        }

        private void _dropDownList_checkEnableChanged(object sender, EventArgs e)
        {
            // Re-synchronizes the editor text when the list raises checkEnableChanged.
            this.UpdateContentSel();
        }
        /// <summary>
        /// Raises the NotInList event.
        /// </summary>
        /// <param name="e">A NotInListEventArgs object that contains the event data.</param>
        protected void OnNotInList(NotInListEventArgs e)
        {
            if (this.NotInList != null)
                this.NotInList(this, e);
        }

        /// <summary>
        /// Raises the Mismatch event.
        /// </summary>
        /// <param name="e">A MismatchEventArgs object that contains the event data.</param>
        protected void OnMismatch(MismatchEventArgs e)
        {
            if (this.Mismatch != null)
                this.Mismatch(this, e);
        }

        /// <summary>
        /// Raises the ValueMemberChanged event.
        /// </summary>
        /// <param name="e">An EventArgs object that contains the event data.</param>
        protected virtual void OnValueMemberChanged(EventArgs e)
        {
            if(this.ValueMemberChanged != null)
                this.ValueMemberChanged(this,e);
        }

        /// <summary>
        /// The base runs first, so KeyDown handlers see the key even when ReadOnly blocks the rest.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (this.ReadOnly) return;

            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.PageUp:
                case System.Windows.Forms.Keys.PageDown:
                    // Paging is forwarded only while the list is open; a closed combo ignores
                    // PageUp and PageDown.
                    if (this.DroppedDown)
                    {
                        this._dropDownList.OnKeyDown(e);
                        e.Handled = true;
                    }
                    break;
                case System.Windows.Forms.Keys.Return:
                    // With the list closed, and always in a simple combo, Enter commits the typed
                    // text to the matching row.
                    if (this.ComboStyle == ComboStyleEnum.SimpleCombo || !this.DroppedDown)
                    {
                        // An empty editor has nothing to commit.
                        if (this._contentCtrl.Text == String.Empty) return;
                        int idx = -1;
                        idx = this.SearchDataItemE(this._contentCtrl.Text);
                        if (idx == -1)
                        {
                            // NotInList lets a handler add the text to the list and set Retry,
                            // which repeats the exact search once. Without a match, the selection
                            // and the text are left as they are.
                            NotInListEventArgs enle = new NotInListEventArgs(this._contentCtrl.Text, false);
                            this.OnNotInList(enle);
                            if (enle.Retry)
                                idx = this.SearchDataItemE(this._contentCtrl.Text);
                        }
                        if (idx >= 0)
                            this.SelectedIndex = idx;
                    }
                    else
                    {
                        // With the list open, Enter accepts the highlighted row and closes the
                        // list.
                        this.OnSelectionChangeCommitted(EventArgs.Empty);
                        this.DroppedDown = false;
                    }
                    break;
                case System.Windows.Forms.Keys.F4:
                    // Only plain F4 toggles the drop-down; Alt+F4 and Ctrl+F4 are ignored here.
                    if(!e.Alt && !e.Control)
                    {
                        // Mouse capture is taken before the list opens, as in OpenCombo.
                        this.Capture = true;
                        this.DroppedDown = !this.DroppedDown;
                        this.Cursor = this.Cursor;
                    }
                    break;
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Down:
                    // Alt+Up or Alt+Down toggles the list. Plain arrows go to the list, which
                    // moves the selection even while closed, and are marked handled.
                    if(e.Alt)
                    {
                        this.Capture = true;
                        this.DroppedDown = !this.DroppedDown;
                    }
                    else
                    {
                        this._dropDownList.OnKeyDown(e);
                        e.Handled = true;
                    }
                    break;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (this.ReadOnly) return;
            // Esc (27) and Enter are not typing, so they never open the list.
            if (e.KeyChar == (char)27)
                return;
            if (e.KeyChar == '\r')
                return;

            // AutoDropDown opens the list on the first typed character.
            if (this.AutoDropDown && !this.DroppedDown)
            {
                this.DroppedDown = true;
                this.Capture = true;
                this.Cursor = null;
            }

            // In DropdownList style the editor is hidden, so characters go to the list's own
            // incremental search.
            if (this.ComboStyle == ComboStyleEnum.DropdownList)
                this._dropDownList.OnKeyPress(e);
        }


        /// <summary>
        /// Prefix (PartiallyEqual) search on the DisplayMember column. Callers treat -1 as no
        /// match.
        /// </summary>
        private int SearchDataItemR(string sstr)
        {
            return this._dropDownList.SearchDataItem(sstr, MatchColEnum.DisplayMember, MatchCompareEnum.PartiallyEqual, false, true);
        }

        /// <summary>
        /// Exact search on the DisplayMember column, with the same -1 convention.
        /// </summary>
        private int SearchDataItemE(string sstr)
        {
            return this._dropDownList.SearchDataItem(sstr, MatchColEnum.DisplayMember, MatchCompareEnum.Equal, false, true);
        }
        #endregion

        #region Overridden & Helper Routines


        #region Key Routines


        /// <summary>
        /// Predicts the text after a Backspace: the selection if there is one, otherwise the
        /// character before the caret, is removed. Example: "abc" with the caret at 2 gives "ac". A
        /// caret at 0 with no selection leaves the text unchanged.
        /// </summary>
        private string GetText4NormalK()
        {
            string ctl = this._contentCtrl.Text;
            string nt = ctl;
            int ss = this._contentCtrl.SelectionStart;
            int sl = this._contentCtrl.SelectionLength;
            if (sl > 0) { nt = ctl.Remove(ss, sl); }
            else if (ss > 0) { nt = ctl.Remove(ss - 1, 1); }
            return nt;
        }

        /// <summary>
        /// Predicts the text after a Delete combination. An empty editor always yields an empty
        /// string.
        /// </summary>
        private string GetText4K(Keys kk)
        {
            string ctl = this._contentCtrl.Text;
            string nt = ctl;
            int ss = this._contentCtrl.SelectionStart;
            int sl = this._contentCtrl.SelectionLength;
            if (ctl == string.Empty) return string.Empty;

            switch (kk)
            {
                case Keys.Delete:
                    // Plain Delete removes the selection, or the one character after the caret. At
                    // the end of the text nothing changes. Example: "abc" with the caret at 1
                    // gives "ac".
                    if (ss < ctl.Length)
                    {
                        nt = ctl.Remove(ss, sl > 0 ? sl : 1);
                    }
                    break;
                case Keys.Delete | Keys.Control:
                    if (sl > 0) nt = ctl.Remove(ss, sl);
                    else nt = ctl.Substring(0, ss);
                    break;
                case Keys.Delete | Keys.Shift:
                    // Shift+Delete is predicted with the Backspace rule.
                    nt = this.GetText4NormalK();
                    break;
            }
            return nt;
        }

        /// <summary>
        /// Predicts paste, cut and clear. With dl true only the selection is removed; otherwise s
        /// replaces the selection at the caret. Example: "hello" with "ell" selected (start 1,
        /// length 3) and s = "ipp" gives "hippo".
        /// </summary>
        private string GetText4IME(string s, bool dl)
        {
            string ctl = this._contentCtrl.Text;
            string nt = ctl;
            int ss = this._contentCtrl.SelectionStart;
            int sl = this._contentCtrl.SelectionLength;
            if (dl)
            {
                if (sl > 0) nt = ctl.Remove(ss, sl);
            }
            else
            {
                if (sl > 0) nt = ctl.Remove(ss, sl);
                nt = nt.Insert(ss, s);
            }
            return nt;
        }

        /// <summary>
        /// Predicts the result of typing one character. Backspace uses GetText4NormalK; any other
        /// character replaces the selection. Example: "cat" with "a" selected and 'u' typed gives
        /// "cut".
        /// </summary>
        private string GetText4K(char k)
        {
            bool dF = false;
            if (k == 8) dF = true;

            if (dF) return this.GetText4NormalK();

            string ctl = this._contentCtrl.Text;
            string nt = ctl;
            int ss = this._contentCtrl.SelectionStart;
            int sl = this._contentCtrl.SelectionLength;
            if (sl > 0)
            {
                nt = ctl.Remove(ss, sl);
            }
            nt = nt.Insert(ss, k.ToString());

            return nt;
        }
        #endregion

        #region Keys Inc

        /// <summary>
        /// Standard Win32 message numbers examined by PrefilterMsg. EM_CHARFROMPOS asks an edit
        /// control for the character nearest a point.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSCHAR = 0x0106;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const int WM_MBUTTONDOWN = 0x0207;
        private const int WM_MBUTTONUP = 0x0208;
        private const int WM_IME_CHAR = 0x0286;
        private const int WM_CUT = 0x0300;
        private const int WM_PASTE = 0x0302;
        private const int WM_CLEAR = 0x0303;
        private const int EM_CHARFROMPOS = 0x00D7;

        /// <summary>
        /// Filters out a message before it is dispatched.
        /// </summary>
        /// <param name="m">The message to be dispatched. You cannot modify this message.</param>
        /// <returns>true to filter the message and stop it from being dispatched; false to allow the message to continue to the next filter or control.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool PrefilterMsg(ref System.Windows.Forms.Message m)
        {
            // Runs before the message is dispatched. The handlers below therefore see the editor
            // text as it was before the keystroke and must predict the result. Returning true
            // drops the message. The base filter gets the first chance, and its true wins.
            bool ret = base.PrefilterMsg(ref m);
            if (ret) return true;

            #region
            switch (m.Msg)
            {
                case WM_CHAR:
                case WM_SYSCHAR:
                case WM_IME_CHAR:
                    // Character messages carry the character in WParam and go through the list
                    // matching before the editor inserts them.
                    char keyChar = (char)(int)m.WParam;
                    return OnKeyCharPress(keyChar);
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:
                    // Modifiers are ORed into the key code so GetText4K can tell Delete,
                    // Ctrl+Delete and Shift+Delete apart.
                    System.Windows.Forms.Keys virtKeyCode = (Keys)(int)m.WParam | ModifierKeys;
                    return OnKeyPress(virtKeyCode);
                case WM_PASTE:// Paste the current contents of the clipboard, if the current contents are in text format. (CF_TEXT format)
                    // Only text on the clipboard is validated. Other formats fall through, and the
                    // editor handles the paste on its own.
                    IDataObject icoptpaste = Clipboard.GetDataObject();
                    if (icoptpaste != null)
                    {
                        if (icoptpaste.GetDataPresent(DataFormats.Text))
                        {
                            string s = (string)icoptpaste.GetData(DataFormats.Text);
                            // A paste is treated like typing: the clipboard text replaces the
                            // selection, and the result is validated with completion allowed.
                            return GenerateRoutine(s, false);
                        }
                    }
                    break;

                case WM_CUT: // Cut the current selection, if any, to the clipboard.
                    icoptpaste = Clipboard.GetDataObject();
                    // Cut and clear remove the selection, and the result is validated as an
                    // insertion, not a deletion. If validation swallows the message, the editor
                    // never performs the cut.
                    return GenerateRoutine(string.Empty, true);
                  

                case WM_CLEAR: // Clear the current selection, if any, from the edit control.
                    icoptpaste = Clipboard.GetDataObject();
                    return GenerateRoutine(string.Empty, true);
                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                case WM_MBUTTONDOWN:
                case WM_MBUTTONUP:
                    // With a ContextMenu assigned, right and middle button messages are sent
                    // straight to this control's WndProc and then dropped. In the designer they
                    // also continue to their target.
                    if (ContextMenu != null)
                    {
                        this.WndProc(ref m);
                        if (this.DesignMode) return false;
                        else return true;
                    }
                    break;
                case WM_LBUTTONDOWN:
                    // An arrow cursor means the pointer is over a draggable selection (see
                    // IsPointInSelection). The press is swallowed so the editor does not collapse
                    // the selection before a drag can start.
                    if (this._contentCtrl.Visible && this._contentCtrl.Cursor == Cursors.Arrow)
                    {
                        this._isLeftButtonDown = true;
                        return true;
                    }
                    break;
                case WM_LBUTTONUP:
                    // This handles a release after a swallowed press that never became a drag. The
                    // caret goes where the press would have put it, and the selection is cleared.
                    if (this._contentCtrl.Cursor == Cursors.Arrow)
                    {
                        // The coordinates are unpacked from LParam (low word x, high word y) and
                        // used as editor client coordinates.
                        int msn = Win32Native.LoWord(m.LParam);
                        int mmN = Win32Native.HiWord(m.LParam);
                        Point ptn = new Point(msn, mmN);
                        try
                        {
                            int pos = GetPosW(ptn);
                            if (pos >= 0)
                                this._contentCtrl.SelectionStart = pos;
                        }
                        catch { }
                        this._contentCtrl.SelectionLength = 0;
                    }
                    // Any release ends a pending drag start.
                    this._isLeftButtonDown = false;
                    break;

                case WM_MOUSEMOVE:
                    if (this._contentCtrl.Visible)
                    {
                        int mss = Win32Native.LoWord(m.LParam);
                        int mms = Win32Native.HiWord(m.LParam);
                        Point pts = new Point(mss, mms);
                        // With no button held, only the cursor shape changes: an arrow over a
                        // draggable selection, an I-beam elsewhere.
                        if (Control.MouseButtons == MouseButtons.None)
                        {
                            if (IsPointInSelection(pts))
                                this._contentCtrl.Cursor = System.Windows.Forms.Cursors.Arrow;
                            else
                                this._contentCtrl.Cursor = System.Windows.Forms.Cursors.IBeam;
                        }
                        else
                        {
                            // Moving with the left button held after a swallowed press starts
                            // dragging the selected text. DoDragDrop does not return until the
                            // drag ends.
                            if (this._isLeftButtonDown)
                            {
                                if (this._contentCtrl.SelectionLength > 0)
                                {
                                    this._contentCtrl.DoDragDrop(this._contentCtrl.SelectedText, DragDropEffects.Copy | DragDropEffects.Move);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            #endregion

            // Unhandled messages continue to the editor.
            return false;
        }

        /// <summary>
        /// Checks a typed character against the list before the editor inserts it. Returns true to
        /// swallow it.
        /// </summary>
        private bool OnKeyCharPress(char keyChar)
        {
            if (this.ReadOnly)
                return false;

            // Control characters below 32 other than Backspace (8), such as Esc, Enter or Ctrl+A,
            // pass through untouched.
            if(keyChar < 32 && keyChar != 8) return false;

            bool dF = false;
            if (keyChar == 8) dF = true;

            // Under AutoCompletion and LimitToList, Backspace may not leave text that is not
            // exactly a list entry, so such a Backspace is swallowed. With SuperBack the selection
            // grows one character to the left instead. Example: "Apple" with "ple" selected (start
            // 2, length 3) would become "Ap". If "Ap" is no entry, SuperBack leaves start 1,
            // length 4, selecting "pple".
            if (dF && this.AutoCompletion && this.LimitToList && this._contentCtrl.Text.Length >= 1)
            {
                string ps = this.GetText4NormalK();
                int idx = this.SearchDataItemE(ps);
                if (idx == -1)
                {
                    if (this._superBack && this._contentCtrl.SelectionStart > 0)
                    {
                        this._contentCtrl.SelectionStart -= 1;
                        this._contentCtrl.SelectionLength += 1;
                    }
                    return true;
                }
            }

            // An unchanged prediction, such as Backspace at the start of the text, needs no
            // validation.
            string str = this.GetText4K(keyChar);
            if (str != this._contentCtrl.Text)
            {
                // Backspace is validated as a deletion so it is not completed again.
                bool ret = this.ValidRoutine(str, dF);
                return ret;
            }

            return false;
        }

        /// <summary>
        /// Handles the Delete key family from WM_KEYDOWN; all other keys pass through.
        /// </summary>
        private bool OnKeyPress(System.Windows.Forms.Keys keyData)
        {
            if (this.ReadOnly)
                return false;
            if ((keyData & Keys.KeyCode) == Keys.Delete)
            {
                string str = this.GetText4K(keyData);
                if (str != this._contentCtrl.Text)
                {
                    bool ret = this.ValidRoutine(str, true);
                    // A swallowed message never reaches the control, so KeyDown is raised here by
                    // hand.
                    if (ret) this.OnKeyDown(new KeyEventArgs(keyData));
                    return ret;
                }
            }
            return false;
        }


        /// <summary>
        /// Shared by paste, cut and clear. It predicts the text with GetText4IME and validates it
        /// as an insertion.
        /// </summary>
        private bool GenerateRoutine(string text, bool dF)
        {
            if (this.ReadOnly)
                return false;

            string str = this.GetText4IME(text, dF);
            if (str != this._contentCtrl.Text)
            {
                bool ret = this.ValidRoutine(str, false);
                return ret;
            }
            return false;
        }
        /// <summary>
        /// Overload that validates as an insertion, not a deletion.
        /// </summary>
        private bool ValidRoutine(string str)
        {
            return this.ValidRoutine(str, false);
        }
        /// <summary>
        /// Decides whether a proposed editor text is accepted. Returning true swallows the
        /// keystroke, paste or cut in PrefilterMsg, either because the change is refused or because
        /// the text has already been written here. Returning false lets the editor apply the text
        /// itself. valKey is true for deletions (Backspace and Delete), which are never completed.
        /// </summary>
        private bool ValidRoutine(string str, bool valKey)
        {
            // A null text clears the selection and lets the message through.
            if (str == null)
            {
                this.SelectedIndex = -1;
                return false;
            }
            // In Normal mode with no DataSource there is nothing to search, so every edit is
            // accepted without checks.
            if (this._dropDownList.DataMode == DataModeEnum.Normal && this._dropDownList.DataSource == null)
                return false;

            int idx = -1;

            bool limit = this._limitToList;
            bool auto = this._autoCompletion;
            bool sCase = false;

            // The exact search runs first, then a prefix search. sCase ends up true when the exact
            // search succeeded or when the text is empty, so an empty string never counts as a
            // prefix-only hit.
            idx = this.SearchDataItemE(str);
            if (idx == -1 && str.Length > 0)
            {
                idx = this.SearchDataItemR(str);
            }
            else
            {
                sCase = true;
            }
            if (idx == -1)
            {
                // Under LimitToList, text that matches nothing is refused. Mismatch lets a handler
                // ask for Reposition instead.
                if (limit)
                {
                    MismatchEventArgs enmm = new MismatchEventArgs(str, false);
                    this.OnMismatch(enmm);
                    if (enmm.Reposition)
                    {
                        // Reposition jumps to the first row, or to -1 when the list is empty. If
                        // that row is already selected, no RowChange will rewrite the editor, so
                        // its text is restored by hand.
                        int iRePosn = this.ListCount > 0 ? 0 : -1;
                        if (this.SelectedIndex != iRePosn)
                            this.SelectedIndex = iRePosn;
                        else
                            this._contentCtrl.Text = this.DisplayString;
                    }
                    else if (valKey && str.Length == 0)
                    {
                        // Deleting everything is allowed even under LimitToList. The selection is
                        // cleared, the editor shows the text of no row, which is empty, and the
                        // deletion passes.
                        SelectedIndex = -1;
                        this._contentCtrl.Text = this.DisplayString;
                        return false;
                    }
                    // Any other unmatched text under LimitToList is swallowed, so the editor keeps
                    // its previous text.
                    return true;
                }

                // Free text without LimitToList clears the selection. The flag is lowered while
                // doing so, so UpdateContentSel does not overwrite what the user typed.
                this._ignoreSelectedValue = false;
                this.SelectedIndex = -1;
                this._ignoreSelectedValue = true;
            }
            else
            {
                // A prefix-only match with LimitToList but no AutoCompletion cannot become a whole
                // list entry, so it is refused like a miss.
                if (!sCase)
                    if (limit && !auto)
                    {
                        MismatchEventArgs enmm = new MismatchEventArgs(str, false);
                        this.OnMismatch(enmm);
                        return true;
                    }

                if (auto)
                {
                    // Deletions are never completed; otherwise Backspace would retype the
                    // characters it just removed.
                    if (valKey)
                    {
                        if (this.SelectedIndex != idx)
                        {
                            // An exact match on a different row is selected silently, and the
                            // deletion is allowed to change the editor.
                            if (sCase)
                            {
                                this._ignoreSelectedValue = false;
                                this.SelectedIndex = idx;
                                this._ignoreSelectedValue = true;
                                return false;
                            }
                        }

                        // Under LimitToList every other deletion raises Mismatch and is refused,
                        // including one whose result is the entry already selected. Without
                        // LimitToList the deletion passes uncompleted.
                        if (limit)
                        {
                            MismatchEventArgs enmm = new MismatchEventArgs(str, false);
                            this.OnMismatch(enmm);
                            return true;
                        }
                    }
                    else
                    {
                        // Typing or pasting with AutoCompletion selects the matched row. That
                        // rewrites the editor with the row's full text through RowChange. When the
                        // row is already current, no rewrite happens, so it is done here.
                        if (this.SelectedIndex != idx)
                        {
                            this.SelectedIndex = idx;
                        }
                        else
                        {
                            this._contentCtrl.Text = this.DisplayString;
                        }

                        // The completed tail stays selected so the next keystroke replaces it.
                        // Example: typing "Ap" against the entry "Apple" leaves "Apple" with
                        // Select(2, 3) highlighting "ple". When nothing was added, the caret goes
                        // to the end.
                        if (this._contentCtrl.Text.Length > str.Length)
                            this._contentCtrl.Select(str.Length, this._contentCtrl.Text.Length - str.Length);
                        else
                            this._contentCtrl.Select(this._contentCtrl.Text.Length, 0);

                        // The text is already written, so the original keystroke must be swallowed
                        // or it would be inserted a second time.
                        return true;
                    }
                }
                else
                {
                    // Without AutoCompletion the matching row is only tracked. The flag is lowered
                    // so the user's partial text stays in the editor.
                    this._ignoreSelectedValue = false;
                    this.SelectedIndex = idx;
                    this._ignoreSelectedValue = true;
                }
            }
            return false;
        }


        #endregion

        /// <summary>
        /// Applies the draw mode to all display columns of the drop-down list.
        /// </summary>
        private void OnDrawModeChanged()
        {
            // Any mode other than Normal turns on owner drawing for every display column of every
            // split. Columns created later get it when EndInit calls this again.
            if (_dropDownList != null)
            {
                foreach (Split sp in _dropDownList.Splits)
                {
                    foreach (C1DisplayColumn dsc in sp.DisplayColumns)
                    {
                        dsc.OwnerDraw = this._drawMode != DrawMode.Normal;
                    }
                }
            }
        }

        /// <summary>
        /// Selects all of the text in the editing window.
        /// </summary>
        public new void Select()
        {
            // In editable styles the editor is focused as well; in DropdownList style the editor
            // is hidden.
            base.Select();
            if (this.ComboStyle != ComboStyleEnum.DropdownList && this._contentCtrl != null)
            {
                this._contentCtrl.Select();
            }
        }
        
        #endregion
        #region Methods

        #region design
        /// <summary>
        /// Controls the font and color of cells within a list, column, or split according to value.
        /// </summary>
        [C1Description("Controls the font and color of cells within a list, column, or split according to value.")]
        public void AddSellaRex(SellaRexFlag conditional, Style style)
        {
            _dropDownList.AddSellaRex(conditional, style);
        }

        #endregion

        /// <summary>
        /// Adds a new item to the end in the AddItem mode.
        /// </summary>
        [C1Description("Add a new item to the end in the AddItem mode.")]
        public void AddItem(string newItem)
        {
            _dropDownList.AddItem(newItem);
        }

        /// <summary>
        /// Sets the column titles in the AddItem mode.
        /// </summary>
        [C1Description("Sets the column titles in the AddItem mode.")]
        public void AddItemTitles(string titles)
        {
            _dropDownList.AddItemTitles(titles);
        }


        [Obsolete("Please use SuspendBinding(), this method will be removed in next release."), Browsable(false)]
        public void AddItemBegin()
        {
            _dropDownList.SuspendBinding();
        }

        [Obsolete("Please use AddItem(), this method will be removed in next release."), Browsable(false)]
        public void AddItemF(string newItem)
        {
            AddItem(newItem);
        }

        [Obsolete("Please use ResumeBinding(), this method will be removed in next release."), Browsable(false)]
        public void AddItemEnd()
        {
            _dropDownList.ResumeBinding();
        }


        [C1Description("Temporary suspension of data binding notifications from the datasource.")]
        public void SuspendBinding()
        {
            _dropDownList.SuspendBinding();
        }

        [C1Description("Resumes data binding notification from the datasource.")]
        public void ResumeBinding()
        {
            _dropDownList.ResumeBinding();
        }

        /// <summary>
        /// Controls the font and color of cells within a list, column, or split according to their contents.
        /// </summary>
        [C1Description("Controls the font and color of cells within a list, column, or split according to their contents.")]
        public void AddRegexSellaRex(SellaRexFlag conditional, Style style, string regex)
        {
            _dropDownList.AddRegexSellaRex(conditional, style, regex);
        }
        /// <summary>
        /// Removes the specified set of regular expression-based cell styles.
        /// </summary>
        /// <param name="condition"></param>
        public void ClearRegexSellaRex(SellaRexFlag condition)
        {
            _dropDownList.ClearRegexSellaRex(condition);
        }

        /// <summary>
        /// Removes a regular expression cell style for a given set.
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="regex"></param>
        public void ClearRegexSellaRex(SellaRexFlag condition, string regex)
        {
            _dropDownList.ClearRegexSellaRex(condition, regex);
        }

        /// <summary>
        /// Returns an image of the drop down list control.
        /// </summary>
        [C1Description("Returns an image of the drop down list control.")]
        public void CaptureImage()
        {
            _dropDownList.CaptureImage();
        }

        /// <summary>
        /// Returns the cell position for a set of coordinates.
        /// </summary>
        [C1Description("Returns the cell position for a set of coordinates.")]
        public bool CellContaining(int x, int y, out int rowAt, out int colAt)
        {
            return _dropDownList.CellContaining(x, y, out rowAt, out colAt);
        }

        /// <summary>
        /// Returns the column index containing the specified coordinate.
        /// </summary>
        [C1Description("Returns the column index containing the specified coordinate.")]
        public int ColContaining(int x)
        {
            return _dropDownList.ColContaining(x);
        }

        /// <summary>
        /// Removes a cell condition established with a previous call to the AddSellaRex method.
        /// </summary>
        [C1Description("Removes a cell condition established with a previous call to the AddSellaRex method.")]
        public void ClearSellaRex(SellaRexFlag conditional)
        {
            _dropDownList.ClearSellaRex(conditional);
        }
        
        /// <summary>
        /// Restores the default list layout.
        /// </summary>
        [C1Description("Restores the default list layout.")]
        public void ClearFields()
        {
            _dropDownList.ClearFields();
        }

        /// <summary>
        /// Clear all of the items in the AddItem mode.
        /// </summary>
        [C1Description("Clear all of the items in the AddItem mode.")]
        public void ClearItems()
        {
            _dropDownList.ClearItems();
        }

        /// <summary>
        /// Deselects all selected columns in the current split.
        /// </summary>
        [C1Description("Deselects all selected columns in the current split.")]
        public void ClearSelCols()
        {
            _dropDownList.ClearSelCols();
        }
        
        /// <summary>
        /// Clears all selected rows.
        /// </summary>
        [C1Description("Clears all selected rows.")]
        public void ClearSelected()
        {
            // Clears both the single selection and the multi-selection set.
            this._dropDownList.SelectedIndex = -1;
            this._dropDownList.SelectedIndices.Clear();
        }

        /// <summary>
        ///	Closes the dropdown list of the combo.
        /// </summary>
        [C1Description("Closes the dropdown list of the combo.")]
        public void CloseCombo()
        {
            this.DroppedDown = false;
        }

        /// <summary>
        /// Find the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.
        /// </summary>
        [C1Description("Find the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s)
        {
            return _dropDownList.FindString(s);
        }

        /// <summary>
        /// Find the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.
        /// </summary>
        [C1Description("Find the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
        public int FindString(string s, int startIndex)
        {
            return _dropDownList.FindString(s, startIndex);
        }

        /// <summary>
        /// Find the first row index after startIndex such that the cell text starts with string s in the given column.
        /// </summary>
        [C1Description("Find the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, int col)
        {
            return _dropDownList.FindString(s, startIndex, col);
        }

        /// <summary>
        /// Find the first row index after startIndex such that the cell text starts with string s in the given column.
        /// </summary>
        [C1Description("Find the first row index after startIndex such that the cell text starts with string s in the given column.")]
        public int FindString(string s, int startIndex, string field)
        {
            return _dropDownList.FindString(s, startIndex, field);
        }

        /// <summary>
        /// Find the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.
        /// </summary>
        [C1Description("Find the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s)
        {
            return _dropDownList.FindStringExact(s);
        }

        /// <summary>
        /// Find the first row index after startIndex such that the cell text is exactly same with string s in the given column.
        /// </summary>
        [C1Description("Find the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, int col)
        {
            return _dropDownList.FindStringExact(s, startIndex, col);
        }

        /// <summary>
        /// Find the first row index after startIndex such that the cell text is exactly same with string s in the given column.
        /// </summary>
        [C1Description("Find the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
        public int FindStringExact(string s, int startIndex, string field)
        {
            return _dropDownList.FindStringExact(s, startIndex, field);
        }

        /// <summary>
        /// Find the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.
        /// </summary>
        [C1Description("Find the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
        public int FindStringExact(string s, int startIndex)
        {
            return _dropDownList.FindStringExact(s, startIndex);
        }

        /// <summary>
        /// Get the cell text for C1Combo.
        /// </summary>
        [C1Description("Get the cell text for C1Combo.")]
        public string GetItemText(int rowIndex, int colIndex)
        {
            return _dropDownList.GetItemText(rowIndex, colIndex);
        }

        /// <summary>
        /// Gets the cell text for any cell.
        /// </summary>
        [C1Description("Gets the cell text for any cell.")]
        public string GetItemText(int rowIndex, string colName)
        {
            return _dropDownList.GetItemText(rowIndex, colName);
        }

        /// <summary>
        /// Holds the current column/field layout.
        /// </summary>
        [C1Description("Holds the current column/field layout.")]
        public void HoldFields()
        {
            _dropDownList.HoldFields();
        }

        /// <summary>
        /// Hides the default recently added context menu.
        /// </summary>
        [Obsolete("Will be removed in next release."), EditorBrowsable(EditorBrowsableState.Never)]
        public void HideDefaultContextMenu()
        { }

        /// <summary>
        /// Show the default recently added context menu.
        /// </summary>
        [Obsolete("Will be removed in next release."), EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowDefaultContextMenu()
        { }
        
        /// <summary>
        /// Inserts a horizontal split at the specified index.
        /// </summary>
        [C1Description("Inserts a horizontal split at the specified index.")]
        public void InsertHorizontalSplit(int idx)
        {
            _dropDownList.InsertHorizontalSplit(idx);
        }

        /// <summary>
        /// Inserts a new item at the index position in the AddItem mode.
        /// </summary>
        [C1Description("Inserts a new item at the index position in the AddItem mode.")]
        public void InsertItem(string newItem, int index)
        {
            _dropDownList.InsertItem(newItem, index);
        }

        /// <summary>
        /// Inserts a vertical split at the specified index.
        /// </summary>
        [C1Description("Inserts a vertical split at the specified index.")]
        public void InsertVerticalSplit(int idx)
        {
            _dropDownList.InsertVerticalSplit(idx);
        }

        /// <summary>
        /// Drops down the list of the combo.
        /// </summary>
        [C1Description("Drops down the list of the combo.")]
        public void OpenCombo()
        {
            // A disabled combo never opens.
            if (!this.Enabled) return;
            // Capture is taken before the list drops down.
            this.Capture = true;
            this.DroppedDown = true;
        }

        /// <summary>
        /// Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.
        /// </summary>
        [C1Description("Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
        public PointAtEnum PointAt(int x, int y)
        {
            return _dropDownList.PointAt(x, y);
        }

        /// <summary>
        /// 	Re-establishes the connection with the bound data source.
        /// </summary>
        [C1Description("Re-establishes the connection with the bound data source.")]
        public void Rebind()
        {
            _dropDownList.Rebind();
        }
        
        /// <summary>
        /// Re-establishes the connection with the bound data source.
        /// </summary>
        [C1Description("Re-establishes the connection with the bound data source.")]
        public void Rebind(bool holdFields)
        {
            _dropDownList.Rebind(holdFields);
        }

        /// <summary>
        /// Removes a horizontal split at the specified index.
        /// </summary>
        [C1Description("Removes a horizontal split at the specified index.")]
        public void RemoveHorizontalSplit(int idx)
        {
            _dropDownList.RemoveHorizontalSplit(idx);
        }

        /// <summary>
        /// Removes the item at the given position in the AddItem mode.
        /// </summary>
        [C1Description("Removes the item at the given position in the AddItem mode.")]
        public void RemoveItem(int index)
        {
            // Ignored outside AddItem mode.
            if (_dropDownList.DataMode != DataModeEnum.AddItem)
                return;
            // The selection is read before removal. If the removed row was the selected one, the
            // editor text is refreshed.
            int i = SelectedIndex;
            _dropDownList.RemoveItem(index);
            if (i >= 0 && i == index)
            {
                UpdateContentSel();
            }
        }

        /// <summary>
        /// Removes a vertical split at the specified index.
        /// </summary>
        [C1Description("Removes a vertical split at the specified index.")]
        public void RemoveVerticalSplit(int idx)
        {
            _dropDownList.RemoveVerticalSplit(idx);
        }

        /// <summary>
        /// Returns the zero-based index of the display row containing the specified coordinate.
        /// </summary>
        [C1Description("Returns the zero-based index of the display row containing the specified coordinate.")]
        public int RowContaining(int y)
        {
            return _dropDownList.RowContaining(y);
        }

        /// <summary>
        /// Returns the Y coordinate of the top of a visible row.
        /// </summary>
        [C1Description("Returns the Y coordinate of the top of a visible row.")]
        public int RowTop(int y)
        {
            return _dropDownList.RowTop(y);
        }

        /// <summary>
        /// Scrolls the list data area by the specified number of rows and columns.
        /// </summary>
        [C1Description("Scrolls the list data area by the specified number of rows and columns.")]
        public void ScrollCtl(int cols, int rows)
        {
            _dropDownList.ScrollCtl(cols, rows);
        }

        /// <summary>
        /// Selects specified text in a combo box's text box.
        /// </summary>
        [C1Description("Selects specified text in a combo box's text box.")]
        public void Select(int start, int length)
        {
            // Focus comes first so the selection is visible.
            this._contentCtrl.Focus();
            this._contentCtrl.Select(start, length);
        }

        /// <summary>
        /// Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.
        /// </summary>
        [DefaultValue(false), C1Description("Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.")]
        public bool AutoSelect
        {
            get
            {
                return this._dropDownList._autoSelect;
            }
            set
            {
                this._dropDownList._autoSelect = value;

                // Turning it on applies it at once; turning it off leaves the current selection.
                if (value)
                {
                    this._dropDownList.AutoSelect();
                }

            }
        }


        /// <summary>
        /// Selects all of the text in a combo box's text box.
        /// </summary>
        [C1Description("Selects all of the text in a combo box's text box.")]
        public void SelectAll()
        {
            this._contentCtrl.Focus();
            this._contentCtrl.SelectAll();
        }

        /// <summary>
        /// Updates the cell data for the AddItem mode.
        /// </summary>
        [C1Description("Updates the cell data for the AddItem mode.")]
        public void SetAddItemData(int row, int col, string data)
        {
            _dropDownList.SetAddItemData(row, col, data);
        }

        /// <summary>
        /// Sorts a specific column for the control.
        /// </summary>
        [C1Description("Sorts a specific column for the control.")]
        public void Sort(int col, SortDirEnum dir)
        {
            _dropDownList.Sort(col, dir);
        }

        /// <summary>
        /// Sorts a specific column for the control.
        /// </summary>
        [C1Description("Sorts a specific column for the control.")]
        public void Sort(string colName, SortDirEnum dir)
        {
            _dropDownList.Sort(colName, dir);
        }

        /// <summary>
        /// Returns the Index value of the split containing the specified coordinate pair. 
        /// </summary>
        [C1Description("Returns the Index value of the split containing the specified coordinate pair.")]
        public int SplitContaining(int x, int y)
        {
            return _dropDownList.SplitContaining(x, y);
        }        
        #endregion Methods

        #region DropDown Width
        internal override int GetDropDownWidth()
        {
            // A non-negative DropDownWidth takes precedence; otherwise the list supplies its own
            // width. Both are clamped to the largest window size the system allows. Example: a
            // 3000-pixel list with a 2560-pixel limit opens 2560 wide.
            if (base.DropDownWidth >= 0)
                return Math.Min(base.GetDropDownWidth(), SystemInformation.MaxWindowTrackSize.Width);

            if (_dropDownList != null)
            {
                return Math.Min(this._dropDownList.GetDropDownWidth(), SystemInformation.MaxWindowTrackSize.Width);
            }
            // Without a list the width is 0.
            return 0;
        }
        #endregion
        #region Initialization

        private void InitDropDownList()
        {
            // The list starts hidden and out of the tab order; it is shown only as the drop-down.
            this._dropDownList.Visible = false;
            this._dropDownList.TabStop = false;
            // AllowColSelect, MatchEntry and ScrollTips must agree with the DefaultValue
            // attributes of the matching C1Combo properties, or the designer serializes values
            // that were never changed.
            this._dropDownList.AllowColSelect = false;
            this._dropDownList.Text = "_dropDownList";
            this._dropDownList.SpringMode = false;
            this._dropDownList.SelectionMode = SelectionModeEnum.One;
            this._dropDownList.CausesValidation = false;
            this._dropDownList._autoSelect = false;
            this._dropDownList.AddItemSeparator = ';';
            this._dropDownList.AllowRowSizing = RowSizingEnum.AllRows;
            this._dropDownList.BackColor = SystemColors.Window;
            this._dropDownList.Caption = "";
            // The constructor copies this height into _captionHeight.
            this._dropDownList.CaptionHeight = 17;
            this._dropDownList.DeadAreaBackColor = Color.Empty;
            this._dropDownList.MatchCompare = MatchCompareEnum.PartiallyEqual;
            this._dropDownList.MatchEntry = MatchEntryEnum.Standard;
            this._dropDownList.ItemHeight = 15;
            this._dropDownList.ScrollTips = false;
            this._dropDownList.Size = new System.Drawing.Size(120, 160);
        }

        /// <summary>
        /// Every subscription here has a matching removal in UnInitDropDownListEventHandlers; add
        /// and remove them in pairs.
        /// </summary>
        private void InitDropDownListEventHandlers()
        {
            this._dropDownList.Click += new System.EventHandler(this._dropDownList_Click);
            this._dropDownList.DoubleClick += new System.EventHandler(this._dropDownList_DoubleClick);
            this._dropDownList.ColFootClick += new ColEventHandler(this._dropDownList_ColFootClick);
            this._dropDownList.ColHeadClick += new ColEventHandler(this._dropDownList_ColHeadClick);
            this._dropDownList.ColMove += new ColMoveEventHandler(this._dropDownList_ColMove);
            this._dropDownList.ColResize += new ColResizeEventHandler(this._dropDownList_ColResize);
            this._dropDownList.AfterSort += new FilterEventHandler(this._dropDownList_AfterSort);
            this._dropDownList.DataSourceChanged += new System.EventHandler(this._dropDownList_DataSourceChanged);
            this._dropDownList.DisplayMemberChanged += new System.EventHandler(this._dropDownList_DisplayMemberChanged);
            this._dropDownList.Error += new ErrorEventHandler(this._dropDownList_Error);
            this._dropDownList.FetchSellaRex += new FetchSellaRexEventHandler(this._dropDownList_FetchSellaRex);
            this._dropDownList.FetchCellTips += new FetchCellTipsEventHandler(this._dropDownList_FetchCellTips);
            this._dropDownList.FetchRowStyle += new FetchRowStyleEventHandler(this._dropDownList_FetchRowStyle);
            this._dropDownList.FetchScrollTips += new FetchScrollTipsEventHandler(this._dropDownList_FetchScrollTips);
            this._dropDownList.FormatText += new FormatTextEventHandler(this._dropDownList_FormatText);
            this._dropDownList.ItemChanged += new System.EventHandler(this._dropDownList_ItemChanged);
            this._dropDownList.LeftColChange += new SplitEventHandler(this._dropDownList_LeftColChange);
            this._dropDownList.RowChange += new System.EventHandler(this._dropDownList_RowChange);
            this._dropDownList.RowResize += new System.ComponentModel.CancelEventHandler(this._dropDownList_RowResize);
            this._dropDownList.OnScroll += new System.ComponentModel.CancelEventHandler(this._dropDownList_OnScroll);
            this._dropDownList.OwnerDrawCell += new OwnerDrawCellEventHandler(this._dropDownList_OwnerDrawCell);
            this._dropDownList.SelChange += new System.ComponentModel.CancelEventHandler(this._dropDownList_SelChange);
            this._dropDownList.SelectedValueChanged += new EventHandler(this._dropDownList_SelectedValueChanged);
            this._dropDownList.TopIndexChange += new SplitEventHandler(this._dropDownList_TopIndexChange);
            this._dropDownList.UnboundColumnFetch += new UnboundColumnFetchEventHandler(this._dropDownList_UnboundColumnFetch);
            this._dropDownList.ValueMemberChanged += new System.EventHandler(this._dropDownList_ValueMemberChanged);
            this._dropDownList.checkEnableChanged += new EventHandler(_dropDownList_checkEnableChanged);
        }

        private void UnInitDropDownListEventHandlers()
        {
            this._dropDownList.Click -= new System.EventHandler(this._dropDownList_Click);
            this._dropDownList.DoubleClick -= new System.EventHandler(this._dropDownList_DoubleClick);
            this._dropDownList.ColFootClick -= new ColEventHandler(this._dropDownList_ColFootClick);
            this._dropDownList.ColHeadClick -= new ColEventHandler(this._dropDownList_ColHeadClick);
            this._dropDownList.ColMove -= new ColMoveEventHandler(this._dropDownList_ColMove);
            this._dropDownList.ColResize -= new ColResizeEventHandler(this._dropDownList_ColResize);
            this._dropDownList.AfterSort -= new FilterEventHandler(this._dropDownList_AfterSort);
            this._dropDownList.DataSourceChanged -= new System.EventHandler(this._dropDownList_DataSourceChanged);
            this._dropDownList.DisplayMemberChanged -= new System.EventHandler(this._dropDownList_DisplayMemberChanged);
            this._dropDownList.Error -= new ErrorEventHandler(this._dropDownList_Error);
            this._dropDownList.FetchSellaRex -= new FetchSellaRexEventHandler(this._dropDownList_FetchSellaRex);
            this._dropDownList.FetchCellTips -= new FetchCellTipsEventHandler(this._dropDownList_FetchCellTips);
            this._dropDownList.FetchRowStyle -= new FetchRowStyleEventHandler(this._dropDownList_FetchRowStyle);
            this._dropDownList.FetchScrollTips -= new FetchScrollTipsEventHandler(this._dropDownList_FetchScrollTips);
            this._dropDownList.FormatText -= new FormatTextEventHandler(this._dropDownList_FormatText);
            this._dropDownList.ItemChanged -= new System.EventHandler(this._dropDownList_ItemChanged);
            this._dropDownList.LeftColChange -= new SplitEventHandler(this._dropDownList_LeftColChange);
            this._dropDownList.RowChange -= new System.EventHandler(this._dropDownList_RowChange);
            this._dropDownList.RowResize -= new System.ComponentModel.CancelEventHandler(this._dropDownList_RowResize);
            this._dropDownList.OnScroll -= new System.ComponentModel.CancelEventHandler(this._dropDownList_OnScroll);
            this._dropDownList.OwnerDrawCell -= new OwnerDrawCellEventHandler(this._dropDownList_OwnerDrawCell);
            this._dropDownList.SelChange -= new System.ComponentModel.CancelEventHandler(this._dropDownList_SelChange);
            this._dropDownList.SelectedValueChanged -= new EventHandler(this._dropDownList_SelectedValueChanged);
            this._dropDownList.TopIndexChange -= new SplitEventHandler(this._dropDownList_TopIndexChange);
            this._dropDownList.UnboundColumnFetch -= new UnboundColumnFetchEventHandler(this._dropDownList_UnboundColumnFetch);
            this._dropDownList.ValueMemberChanged -= new System.EventHandler(this._dropDownList_ValueMemberChanged);
            this._dropDownList.checkEnableChanged -= new EventHandler(_dropDownList_checkEnableChanged);
        }



        /// <summary>
        /// The editor's TextChanged drives this control's TextChanged and Change events.
        /// </summary>
        private void InitContentEventHandler()
        {
            this._contentCtrl.TextChanged += new EventHandler(this.TextChangedEvent);
        }

        private void UnInitContentEventHandler()
        {
            this._contentCtrl.TextChanged -= new EventHandler(this.TextChangedEvent);
        }
        #endregion

        internal override void AjustContentStyle(System.Windows.Forms.Control control)
        {
            EditorCtrl edit = control as EditorCtrl;
            if (edit == null) return;

            // The editor is visible except in DropdownList style, where OnPaintContent draws the
            // text.
            edit.Visible = this.ComboStyle == ComboStyleEnum.DropdownList ? false : true;
            edit.Name = this.Name;
        }

        internal override void AjustDropDownStyle(System.Windows.Forms.Control control)
        {
            DropDownList drop = control as DropDownList;
            if (drop == null) return;

            // The inline list of a simple combo gets a 3-D border; the popup gets a single line.
            if (this.ComboStyle == ComboStyleEnum.SimpleCombo)
            {
                drop.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            }
            else
            {
                drop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        #region Draw Routins

        internal override void OnPaintContent(Graphics graphics, Rectangle rect, bool focused)
        {
            if (this.ComboStyle == ComboStyleEnum.DropdownList)
            {
                // Draws only in DropdownList style, while the editor is hidden and the area is not
                // empty.
                if (this._contentCtrl != null
                    && !this._contentCtrl.Visible
                    && rect.Width > 0
                    && rect.Height > 0)
                {
                    // When enabled and focused, the ActiveCaption colors mark the focus. When
                    // disabled, the stored editor back color is used with GrayText, unless
                    // KeepForeColor keeps the editor's fore color.
                    Brush backbr = this.Enabled ?
                        (focused ?
                            new SolidBrush(SystemColors.ActiveCaption) :
                            new SolidBrush(this._editorBackColor))
                        : new SolidBrush(this._editorBackColor);
                    graphics.FillRectangle(backbr, rect);
                    // Each brush is disposed right after use.
                    backbr.Dispose();

                    backbr = this.Enabled ? (focused ?
                        new SolidBrush(SystemColors.ActiveCaptionText) :
                        new SolidBrush(this.EditorForeColor))
                        : new SolidBrush(this._keepForeColor ? this.EditorForeColor : SystemColors.GrayText);

                    // Text is not wrapped and follows RightToLeft.
                    StringFormat stf = new StringFormat(StringFormatFlags.NoWrap | (RightToLeft == System.Windows.Forms.RightToLeft.Yes ? StringFormatFlags.DirectionRightToLeft : 0));

                    stf.Alignment = StringAlignment.Near;
                    stf.LineAlignment = StringAlignment.Center;

                    // TextAlign maps Left, Center and Right to Near, Center and Far.
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            stf.Alignment = StringAlignment.Near;
                            break;
                        case HorizontalAlignment.Center:
                            stf.Alignment = StringAlignment.Center;
                            break;
                        case HorizontalAlignment.Right:
                            stf.Alignment = StringAlignment.Far;
                            break;
                    }
                    graphics.DrawString(this._contentCtrl.Text, this._contentCtrl.Font, backbr, rect, stf);
                    backbr.Dispose();
                }
            }
        }

        #endregion

        internal override void UpdateContentCtrl()
        {
            if (null == this._contentCtrl)
                return;

            if (this.IsOffice2007Style)
            {
                // The themed color replaces only the default Window color, so a custom
                // EditorBackColor is kept. Hover or focus picks the Focused shade.
                if (this._editorBackColor == SystemColors.Window)
                {
                    bool isActive = this.IsMouseInside() || this.Focused;
                    this._contentCtrl.BackColor = this.Renderer.GetColor(isActive ? C1.Win.VisualStyles.OfficeItemState.Focused : C1.Win.VisualStyles.OfficeItemState.Normal);
                }
            }
            else if (!this.ReadOnly && !this.Enabled)
            {
                // A disabled, editable combo's editor is set to the Window color.
                this._contentCtrl.BackColor = SystemColors.Window;
            }

            this.Invalidate();
        }

        internal override bool _InternalFocus(IntPtr handle)
        {
            // While the list's scrollbar thumb is being dragged, focus requests are reported as
            // handled without passing them on.
            if (this._dropDownList._inScrollDrag)
            {
                return true;
            }
            return base._InternalFocus(handle);
        }

        /// <summary>
        /// Returns the last part of a dot-separated member name.
        /// </summary>
        /// <param name="member"></param>
        /// <returns></returns>
        internal string GetLastNamePart(string member)
        {
            // Example: "Orders.CustomerName" gives "CustomerName"; a name without a dot is
            // returned whole.
            string r_dispMember;
            string[] spl;
            char[] del = new char[1];
            del[0] = '.';

            r_dispMember = member;

            spl = r_dispMember.Split(del);

            if (spl.GetLength(0) > 0)
            {
                return spl[spl.GetLength(0) - 1];
            }
            return member;
        }

        /// <summary>
        /// Retrieves the display string for a given row in the data source
        /// </summary>
        /// <param name="i">The row index of the value that is to be fetched</param>
        /// <returns>The fetched string</returns>
        private string FetchString(int i)
        {
            // A negative index means no selection, which shows as empty text.
            if (i < 0) return "";
            string ret_str;
            try
            {
                // The last part of DisplayMember names the column; without a DisplayMember, column
                // 0 is used.
                string disp = GetLastNamePart(DisplayMember);
                if(disp != null && disp.Length > 0)
                    ret_str = _dropDownList.FetchData(i, disp);
                else ret_str = _dropDownList.FetchData(i, 0);
                return ret_str;
            }
            catch
            {
                // A failed fetch shows empty text instead of throwing.
                return "";
            }
        }
        /// <summary>
        /// Fetches the current displayed text string
        /// </summary>
        /// <returns>The current text</returns>
        private string DisplayString
        {
            get
            {
                // Empty when nothing is selected.
                return this.FetchString(this.SelectedIndex);
            }
        }

        private int GetPosW(Point pt)
        {
            // EM_CHARFROMPOS packs the character index in the low word and the line index in the
            // high word. Callers that need only the index take LoWord.
            return (int)Win32Native.SendMessage(_contentCtrl.Handle, EM_CHARFROMPOS, IntPtr.Zero, Win32Native.MakeParam(pt));
        }

        internal bool IsPointInSelection(Point pt)
        {
            int sss = _contentCtrl.SelectionStart;
            int sll = _contentCtrl.SelectionLength;
            // Only with AllowDrag and a non-empty selection can a point be inside it.
            if (this._allowDrag && sll > 0)
            {
                try
                {
                    int idx = GetPosW(pt);
                    idx = Win32Native.LoWord(idx);
                    // The end is inclusive, so the position just after the last selected character
                    // counts. A start of 3 with a length of 4 accepts indices 3 through 7.
                    if (idx >= sss && idx <= sss + sll) return true;
                }
                catch { return false; }
            }
            return false;
        }

        internal void NotifyComponentChanged()
        {
            // Designer only: tells the change service the component changed, so the form is marked
            // modified. Failures are ignored.
            if (this.DesignMode)
            {
                System.ComponentModel.Design.IComponentChangeService ccs = (System.ComponentModel.Design.IComponentChangeService)this.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
                if (ccs != null)
                {
                    try
                    {
                        ccs.OnComponentChanging(this, null);
                        ccs.OnComponentChanged(this, null, null, null);
                    }
                    catch { }
                }
            }
        }

        protected override void PerformCloseUp()
        {
            if (_dropDownList != null)
            {
                // The multi-selection is cleared on every close attempt.
                _dropDownList.SelectedIndices.Clear();

                // The close is abandoned while the list's _bmNode is visible.
                if (this._dropDownList._bmNode != null && this._dropDownList._bmNode.Visible) return;
            }
            base.PerformCloseUp();
        }
    
    }
}
