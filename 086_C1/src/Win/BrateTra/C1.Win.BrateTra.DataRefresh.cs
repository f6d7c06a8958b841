/*
 * Declares the grid control's public events and the protected methods that raise them. Each event
 * uses custom add and remove accessors that combine subscribers into a private delegate field of
 * this partial class. The matching On method reads that same field and invokes it. Derived classes
 * can override an On method to act before or after subscribers run, or to suppress them. Two raise
 * methods do extra work: key-up clears an edit-state flag, and binding completion resets
 * AddNewHandler.
 */
using System;using System.Reflection;using System.Runtime;using System.Collections;using System.Collections.Generic;using System.ComponentModel;using System.Data;using System.Diagnostics;using System.Drawing;using System.IO.IsolatedStorage;using System.Security.Permissions;using System.Windows.Forms.VisualStyles;using C1.Win.Localization;using C1.Util.Localization;using C1.Util.Win;using System.Drawing.Design;using C1.Util.Licensing;
namespace C1.Win.BrateTra
{public abstract partial class BrateTraBase:Util.BaseControls.ScrollableControl,C1.Util.Localization.ILocalizableGrid,System.ComponentModel.ISupportInitialize
{
	/// <summary>
	/// Subscribing through this accessor is what makes OnCellChecked reach the handler, because the
	/// raise method reads the same field that add and remove update.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"CellChecked","Fires after a checkbox in a cell is checked or unchecked by the user.")]public event RowColEventHandler CellChecked{add{this.cellCheckedHandlers+=value;}remove{this.cellCheckedHandlers-=value;}}protected internal virtual void OnCellChecked(RowColEventArgs e){if(this.cellCheckedHandlers!=null){this.cellCheckedHandlers(this,e);}}
	[C1Description(typeof(RuntimeStrings),"ChangeEdit","Fires in edit mode, after the contents of the editor change.")]public event EventHandler ChangeEdit{add{this.changeEditHandlers+=value;}remove{this.changeEditHandlers-=value;}}protected internal virtual void OnChangeEdit(EventArgs e){if(this.changeEditHandlers!=null){this.changeEditHandlers(this,e);}}
	[C1Description(typeof(RuntimeStrings),"ComboDropDown","Fires in edit mode, when the dropdown portion of an editor opens.")]public event RowColEventHandler ComboDropDown{add{this.beforeMoveHandler+=value;}remove{this.beforeMoveHandler-=value;}}protected internal virtual void OnComboDropDown(RowColEventArgs e){if(this.beforeMoveHandler!=null){this.beforeMoveHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"ComboCloseUp","Fires in edit mode, when the dropdown portion of an editor closes.")]public event RowColEventHandler ComboCloseUp{add{this.afterMoveHandler+=value;}remove{this.afterMoveHandler-=value;}}protected internal virtual void OnComboCloseUp(RowColEventArgs e){if(this.afterMoveHandler!=null){this.afterMoveHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"KeyDownEdit","Fires in edit mode, when the user presses a key.")]public event KeyEditEventHandler KeyDownEdit{add{this.keyDownEditHandler+=value;}remove{this.keyDownEditHandler-=value;}}protected internal virtual void OnKeyDownEdit(KeyEditEventArgs e){if(this.keyDownEditHandler!=null){this.keyDownEditHandler(this,e);}}
	/// <summary>
	/// After subscribers run, the edit state's stayInEdit flag is cleared whenever an edit state
	/// exists, so a value set during this key-up dispatch does not carry over. When EditState is
	/// null, the step is skipped and no exception occurs.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"KeyUpEdit","Fires in edit mode, when the user releases a key.")]public event KeyEditEventHandler KeyUpEdit{add{this.keyUpEditHandler+=value;}remove{this.keyUpEditHandler-=value;}}protected internal virtual void OnKeyUpEdit(KeyEditEventArgs e){if(this.keyUpEditHandler!=null){this.keyUpEditHandler(this,e);}if(this.EditState!=null){this.EditState.stayInEdit=false;}}
	[C1Description(typeof(RuntimeStrings),"KeyPressEdit","Fires in edit mode, when the user presses a character key.")]public event KeyPressEditEventHandler KeyPressEdit{add{this.keyPressEditHandler+=value;}remove{this.keyPressEditHandler-=value;}}protected internal virtual void OnKeyPressEdit(KeyPressEditEventArgs e){if(this.keyPressEditHandler!=null){this.keyPressEditHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"CellChanged","Fires after the contents of a cell have changed.")]public event RowColEventHandler CellChanged{add{this.cellChangedHandler+=value;}remove{this.cellChangedHandler-=value;}}protected internal virtual void OnCellChanged(RowColEventArgs e){if(this.cellChangedHandler!=null){this.cellChangedHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"AfterDataRefresh","Fires after any data source change notifications.")]
	public event ListChangedEventHandler AfterDataRefresh{add{this.afterDataRefreshHandlers+=value;}remove{this.afterDataRefreshHandlers-=value;}}
	/// <summary>
	/// Raises AfterDataRefresh, passing the caller's ListChangedEventArgs through unchanged, so
	/// subscribers see the same change type and indices the caller received.
	/// </summary>
	protected internal virtual void OnDataRefresh(ListChangedEventArgs e)
	{
        // Invoking a null delegate throws, so with no subscribers the call is skipped. Every raise
        // method in this class uses the same guard.
        if (this.afterDataRefreshHandlers != null)
            this.afterDataRefreshHandlers(this, e);
	}
	/// <summary>
	/// Handlers receive the caller's GridErrorEventArgs instance itself, so any value they set on
	/// it is visible to the caller after this method returns.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"GridError","Fires after the data source reports an error condition.")]public event GridErrorEventHandler GridError{add{this.gridErrorHandler+=value;}remove{this.gridErrorHandler-=value;}}protected internal virtual void OnGridError(GridErrorEventArgs e){if(this.gridErrorHandler!=null){this.gridErrorHandler(this,e);}}
	/// <summary>
	/// Whatever a handler places on the shared UnboundValueEventArgs is what the caller reads after
	/// this returns. With no subscriber, the arguments stay exactly as the caller built them.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"GetUnboundValue","Fires when the grid needs to retrieve data for an unbound cell.")]public event UnboundValueEventHandler GetUnboundValue{add{this.getUnboundValueHandlers+=value;}remove{this.getUnboundValueHandlers-=value;}}protected internal virtual void OnGetUnboundValue(UnboundValueEventArgs e){if(this.getUnboundValueHandlers!=null){this.getUnboundValueHandlers(this,e);}}
	/// <summary>
	/// This method stores nothing itself: the value to keep travels in the UnboundValueEventArgs
	/// and is handled only by subscriber code, so with no handler attached the value goes nowhere.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"SetUnboundValue","Fires when the grid needs to store data in an unbound cell.")]public event UnboundValueEventHandler SetUnboundValue{add{this.setUnboundValueHandlers+=value;}remove{this.setUnboundValueHandlers-=value;}}protected internal virtual void OnSetUnboundValue(UnboundValueEventArgs e){if(this.setUnboundValueHandlers!=null){this.setUnboundValueHandlers(this,e);}}
	[C1Description(typeof(RuntimeStrings),"DataBindingComplete","Fires after a data-binding operation has finished.")]public event EventHandler DataBindingComplete{add{this.beforeSubtotalHandler+=value;}remove{this.beforeSubtotalHandler-=value;}}
        /// <summary>
        /// AddNewHandler is reset before subscribers run, so DataBindingComplete handlers already
        /// observe the reset state. The reset happens even when nobody is subscribed, since it sits
        /// outside the null check.
        /// </summary>
        protected virtual void OnDataBindingComplete(EventArgs e)
        {
            AddNewHandler.Reset();
            if (this.beforeSubtotalHandler != null) { this.beforeSubtotalHandler(this, e); }
        }
	/// <summary>
	/// Like OnDataBindingComplete and OnDataMemberChanged, this raise method is protected rather
	/// than protected internal. Only this class and its derived classes can raise it, not other
	/// types in the assembly.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"DataSourceChanged","Fires when the value of the DataSource property changes.")]public event EventHandler DataSourceChanged{add{this.afterSubtotalHandler+=value;}remove{this.afterSubtotalHandler-=value;}}protected virtual void OnDataSourceChanged(EventArgs e){if(this.afterSubtotalHandler!=null){this.afterSubtotalHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"DataMemberChanged","Fires when the value of the DataMember property changes.")]public event EventHandler DataMemberChanged{add{this.dataMemberChangedHandlers+=value;}remove{this.dataMemberChangedHandlers-=value;}}protected virtual void OnDataMemberChanged(EventArgs e){if(this.dataMemberChangedHandlers!=null){this.dataMemberChangedHandlers(this,e);}}
	/// <summary>
	/// BeforeCollapse and AfterCollapse keep their subscribers in separate delegate fields, so
	/// handling one never triggers the other.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"BeforeCollapse","Fires before a node row is collapsed or expanded.")]public event RowColEventHandler BeforeCollapse{add{this.beforeCollapseHandlers+=value;}remove{this.beforeCollapseHandlers-=value;}}protected internal virtual void OnBeforeCollapse(RowColEventArgs e){if(this.beforeCollapseHandlers!=null){this.beforeCollapseHandlers(this,e);}}
	[C1Description(typeof(RuntimeStrings),"AfterCollapse","Fires after a node row is collapsed or expanded.")]public event RowColEventHandler AfterCollapse{add{this.afterCollapseHandlers+=value;}remove{this.afterCollapseHandlers-=value;}}protected internal virtual void OnAfterCollapse(RowColEventArgs e){if(this.afterCollapseHandlers!=null){this.afterCollapseHandlers(this,e);}}
	/// <summary>
	/// Handlers run synchronously on the caller's thread, so any drawing a subscriber does through
	/// the OwnerDrawCellEventArgs is finished before this method returns.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"OwnerDrawCell","Fires before the grid draws a cell, when the DrawMode property is set to OwnerDraw.")]public event OwnerDrawCellEventHandler OwnerDrawCell{add{this.ownerDrawCellHandler+=value;}remove{this.ownerDrawCellHandler-=value;}}protected internal virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e){if(this.ownerDrawCellHandler!=null){this.ownerDrawCellHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"BeforePageBreak","Fires while the control is being printed to provide control over page breaks.")]public event RowColEventHandler BeforePageBreak{add{this.afterCellFormatHandler+=value;}remove{this.afterCellFormatHandler-=value;}}protected internal virtual void OnBeforePageBreak(RowColEventArgs e){if(this.afterCellFormatHandler!=null){this.afterCellFormatHandler(this,e);}}
	/// <summary>
	/// BeginPrint, EndPrint and PrintPage use the System.Drawing.Printing delegate and argument
	/// types, so handlers written for a PrintDocument's events fit these signatures directly.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"BeginPrint","Fires before the grid starts printing.")]public event System.Drawing.Printing.PrintEventHandler BeginPrint{add{this.beforePrintHandler+=value;}remove{this.beforePrintHandler-=value;}}protected internal virtual void OnBeginPrint(System.Drawing.Printing.PrintEventArgs e){if(this.beforePrintHandler!=null){this.beforePrintHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"EndPrint","Fires after the grid finishes printing.")]public event System.Drawing.Printing.PrintEventHandler EndPrint{add{this.afterPrintHandler+=value;}remove{this.afterPrintHandler-=value;}}protected internal virtual void OnEndPrint(System.Drawing.Printing.PrintEventArgs e){if(this.afterPrintHandler!=null){this.afterPrintHandler(this,e);}}
	[C1Description(typeof(RuntimeStrings),"PrintPage","Fires after the grid finishes printing a page.")]public event System.Drawing.Printing.PrintPageEventHandler PrintPage{add{this.printPageHandler+=value;}remove{this.printPageHandler-=value;}}protected internal virtual void OnPrintPage(System.Drawing.Printing.PrintPageEventArgs e){if(this.printPageHandler!=null){this.printPageHandler(this,e);}}
	/// <summary>
	/// StartDrag uses the standard Windows Forms DragEventHandler. The DragEventArgs instance is
	/// shared with subscribers, so a change they make to its Effect property is visible to the
	/// caller afterwards.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"StartDrag","Fires before the grid starts an automatic OLE drag operation.")]public event System.Windows.Forms.DragEventHandler StartDrag{add{this.dragDropHandler+=value;}remove{this.dragDropHandler-=value;}}protected internal virtual void OnStartDrag(System.Windows.Forms.DragEventArgs e){if(this.dragDropHandler!=null){this.dragDropHandler(this,e);}}
	/// <summary>
	/// The RowColEventArgs object the caller passes is the one handlers receive, so the caller can
	/// read back anything a handler set before the row is added.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"BeforeAddRow","Fires before a new row is added by the user.")]public event RowColEventHandler BeforeAddRow{add{this.beforeAddRowHandlers+=value;}remove{this.beforeAddRowHandlers-=value;}}protected internal virtual void OnBeforeAddRow(RowColEventArgs e){if(this.beforeAddRowHandlers!=null){this.beforeAddRowHandlers(this,e);}}
	/// <summary>
	/// Multicast delegates invoke subscribers in the order they were added. Removing a handler that
	/// was never added leaves the field unchanged instead of failing.
	/// </summary>
	[C1Description(typeof(RuntimeStrings),"AfterAddRow","Fires after a new row is added by the user.")]public event RowColEventHandler AfterAddRow{add{this.afterAddRowHandlers+=value;}remove{this.afterAddRowHandlers-=value;}}protected internal virtual void OnAfterAddRow(RowColEventArgs e){if(this.afterAddRowHandlers!=null){this.afterAddRowHandlers(this,e);}}}}
