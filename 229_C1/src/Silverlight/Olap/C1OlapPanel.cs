using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.Silverlight.Data;
using C1.Olap;
using System.ComponentModel;
using C1.Silverlight.Olap.Resources;

namespace C1.Silverlight.Olap
{
	/// <summary>
	/// Represents the control that allows end-users to design pivot tables (also known as "pivot tables" or "cubes").
	/// </summary>
	[TemplatePart(Name = ValuesElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = CmdTopSeparatorElementName, Type = typeof(C1Separator))]
	[TemplatePart(Name = RootElementName, Type = typeof(Grid))]
	[TemplatePart(Name = FieldsElementName, Type = typeof(ListBox))]
    [TemplatePart(Name = FilterElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = RowsElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = ColumnsElementName, Type = typeof(ListBox))]
	[TemplatePart(Name = CtxMenuElementName, Type = typeof(C1ContextMenu))]
	[TemplatePart(Name = CmdMoveUpElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveDownElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveToBegElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveToEndElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveToRowsElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveToColsElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveToValsElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdMoveToFilterElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdRemoveFieldElementName, Type = typeof(C1MenuItem))]
	[TemplatePart(Name = CmdFieldSettingsElementName, Type = typeof(C1MenuItem))]
	public partial class C1OlapPanel : Control
	{
		#region ** static stuff

		//------------------------------------------------------------

		/// <summary>
		/// Identifies the <see cref="DataSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
			"DataSource", typeof(object), typeof(C1OlapPanel),
			new PropertyMetadata(
				new PropertyChangedCallback(OnDataSourcePropertyChanged)));

		/// <summary>
		/// Identifies the <see cref="ShowTotalsRows"/> dependency property.
		/// </summary>
		[DefaultValueAttribute(ShowTotals.GrandTotals)]
		public static readonly DependencyProperty ShowTotalsRowsProperty = DependencyProperty.Register(
			"ShowTotalsRows", typeof(ShowTotals), typeof(C1OlapPanel),
			new PropertyMetadata(ShowTotals.GrandTotals,
				new PropertyChangedCallback(OnShowTotalsRowsPropertyChanged)));

		/// <summary>
		/// Identifies the <see cref="ShowTotalsColumns"/> dependency property.
		/// </summary>
		[DefaultValueAttribute(ShowTotals.GrandTotals)]
		public static readonly DependencyProperty ShowTotalsColumnsProperty = DependencyProperty.Register(
			"ShowTotalsColumns", typeof(ShowTotals), typeof(C1OlapPanel),
			new PropertyMetadata(ShowTotals.GrandTotals,
				new PropertyChangedCallback(OnShowTotalsColumnsPropertyChanged)));

		/// <summary>
		/// Identifies the <see cref="ShowZeros"/> dependency property.
		/// </summary>
		[DefaultValueAttribute(true)]
		public static readonly DependencyProperty ShowZerosProperty = DependencyProperty.Register(
			"ShowZeros", typeof(bool), typeof(C1OlapPanel),
			new PropertyMetadata(true,
				new PropertyChangedCallback(OnShowZerosPropertyChanged)));


		// handle changes to DataSource property
		static private void OnDataSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c = d as C1OlapPanel;
			object oldValue = (object)e.OldValue;
			// Forwards only the old value; the instance method reads the new one from DataSource
			// itself.
			c.OnDataSourceChanged(oldValue);
		}

		// handle changes to ShowTotalsRows property
		static private void OnShowTotalsRowsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c = d as C1OlapPanel;
			ShowTotals oldValue = (ShowTotals)e.OldValue;
			c.OnShowTotalsRowsChanged(oldValue);
		}

		// handle changes to ShowTotalsColumns property
		static private void OnShowTotalsColumnsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c = d as C1OlapPanel;
			ShowTotals oldValue = (ShowTotals)e.OldValue;
			c.OnShowTotalsColumnsChanged(oldValue);
		}

		// handle changes to ShowZeros property
		static private void OnShowZerosPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1OlapPanel c = d as C1OlapPanel;
			bool oldValue = (bool)e.OldValue;
			c.OnShowZerosChanged(oldValue);
		}

		#endregion

		#region ** ctor

		/// <summary>
		/// Never read in the shown code; double-clicks are detected through
		/// MouseButtonEventArgs.ClickCount instead.
		/// </summary>
		const int DBLCLICK_TIME = 500;

		/// <summary>
		/// Never read in the shown code; double-click detection relies on ClickCount.
		/// </summary>
		DateTime _lastMouseDown = DateTime.MinValue;
		/// <summary>
		/// The engine exists from construction, so OlapEngine, ViewDefinition and OlapTable work
		/// before any template is applied.
		/// </summary>
		C1OlapEngine _olap = new C1OlapEngine();
		/// <summary>
		/// Created with the control, but drop targets are registered only once the template parts
		/// are found.
		/// </summary>
		C1DragDropManager _dd = new C1DragDropManager();

		/// <summary>
		/// Initializes a new instance of the <see cref="C1OlapPanel"/> class.
		/// </summary>
		public C1OlapPanel()
		{
			// initialize control's default style key
			DefaultStyleKey = typeof(C1OlapPanel);

			// set up custom default property values
			SetCustomDefaultValues();
		}

		#endregion

		#region ** template stuff

		internal const string RootElementName = "Root";

		internal const string FieldsElementName = "Fields";
        
        internal const string FilterElementName = "Filter";

		internal const string RowsElementName = "Rows";
		
        internal const string ColumnsElementName = "Columns";
		
        internal const string ValuesElementName = "Values";
		
        internal const string CtxMenuElementName = "CtxMenu";
		internal const string CmdMoveUpElementName = "CmdMoveUp";
		internal const string CmdMoveDownElementName = "CmdMoveDown";
		internal const string CmdMoveToBegElementName = "CmdMoveToBeg";
		internal const string CmdMoveToEndElementName = "CmdMoveToEnd";
		internal const string CmdMoveToRowsElementName = "CmdMoveToRows";
		internal const string CmdMoveToColsElementName = "CmdMoveToCols";
		internal const string CmdMoveToValsElementName = "CmdMoveToVals";
        internal const string CmdMoveToFilterElementName = "CmdMoveToFilter";
		internal const string CmdRemoveFieldElementName = "CmdRemoveField";
		internal const string CmdFieldSettingsElementName = "CmdFieldSettings";

		internal const string CmdTopSeparatorElementName = "CmdTopSeparator";

		// parts
		internal Grid _elementRoot;
		internal ListBox _elementFields, _elementFilter, _elementRows, _elementColumns, _elementValues;
		internal C1ContextMenu _elementCtxMenu;
		internal C1MenuItem _elementCmdMoveUp;
		internal C1MenuItem _elementCmdMoveDown;
		internal C1MenuItem _elementCmdMoveToBeg;
		internal C1MenuItem _elementCmdMoveToEnd;
		internal C1MenuItem _elementCmdMoveToRows;
		internal C1MenuItem _elementCmdMoveToCols;
		internal C1MenuItem _elementCmdMoveToVals;
        internal C1MenuItem _elementCmdMoveToFilter;
		internal C1MenuItem _elementCmdRemoveField;
		internal C1MenuItem _elementCmdFieldSettings;
		internal C1Separator _elementCmdTopSeparator;

		#endregion

		#region ** customizable stuff

		private void SetCustomDefaultValues()
		{
			// Engine events are relayed through the panel's own virtual On* methods, so subclasses
			// and panel subscribers see them with the panel as sender.
			_olap.Updating += new EventHandler(_olap_Updating);
			_olap.Updated += new EventHandler(_olap_Updated);
			_olap.LoadedFields += new EventHandler(_olap_LoadedFields);
		}

		// called from OnApplyTemplate when everything is ready (template, _part references, localization, etc)
		private void OnAfterApplyTemplate()
		{
			// hook up stuff
			_elementFields.ItemsSource = _olap.Fields;
            // The list boxes bind directly to the engine's live field collections, so moving a
            // field in a collection also moves it on screen.
            _elementFilter.ItemsSource = _olap.FilterFields;
			_elementRows.ItemsSource = _olap.RowFields;
			_elementColumns.ItemsSource = _olap.ColumnFields;
			_elementValues.ItemsSource = _olap.ValueFields;

			// handle context menu
			if (_elementCtxMenu != null)
			{
				// The menu is shared by all fields; the clicked field travels in the menu's
				// DataContext, set when the menu is shown.
				_elementCtxMenu.ItemClick += new EventHandler<SourcedEventArgs>(_ctxMenu_ItemClick);
			}

			// set up drag drop
			var lstBoxes = new ItemsControl[] {
				_elementFields, _elementFilter, _elementRows, _elementColumns, _elementValues	
			};
			foreach (var lb in lstBoxes)
			{
				// All five lists are drop targets, including the available-fields list, where a
				// drop removes a field from the view.
				_dd.RegisterDropTarget(lb, true);
			}
			_dd.DragDrop += new DragDropEventHandler(_dd_DragDrop);
			// Auto-scroll is off, so dragging near the edge of a list does not scroll it.
			_dd.AutoScroll = false;

			// hook up defer updates checkbox
			var chkDeferUpdates = GetTemplateChild("_chkDeferUpdates") as CheckBox;
			// Assumes the template contains a CheckBox named "_chkDeferUpdates"; this part is not
			// checked in OnApplyTemplate.
			chkDeferUpdates.Click += new RoutedEventHandler(_chkDeferUpdates_Click);
		}

		/// <summary>
		/// Gets the <see cref="C1.Silverlight.Data.DataTable"/> created by the control from the
		/// underlying data source and the current view definition.
		/// </summary>
		public DataTable OlapTable
		{
			get { return _olap.OlapTable; }
		}

		/// <summary>
		/// Gets a reference to the <see cref="C1.Olap.C1OlapEngine"/> object used
		/// by this control to transform data.
		/// </summary>
        /// <remarks>
        /// Although most frequently used operations have corresponding properties
        /// or methods (such as <see cref="OlapTable"/>, <see cref="ViewDefinition"/>,
        /// etc), it is still possible to gain access to the underlying OLAP engine
        /// through this property to instruct it to perform more complex operations.
        /// </remarks>
		public C1OlapEngine OlapEngine
		{
			get { return _olap; }
		}

		/// <summary>
		/// Occurs when the <b>OlapEngine</b> is about to begin updating its <b>OlapTable</b>
		/// based on the underlying data source and the current view definition.
		/// </summary>
		public event EventHandler Updating;

		/// <summary>
		/// Raises the <see cref="Updating"/> event.
		/// </summary>
		/// <param name="e">
		/// Passed as a parameter to the <see cref="Updating"/> event.
		/// </param>
		protected virtual void OnUpdating(EventArgs e)
		{
			// Runs before Updating is raised, so ViewDefinitionChanged subscribers see the new
			// definition before the table is rebuilt.
			OnViewDefinitionChanged(e);
			if (Updating != null)
			{
				Updating(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <b>OlapEngine</b> has finished updating its <b>OlapTable</b>
		/// based on the underlying data source and the current view definition.
		/// </summary>
		public event EventHandler Updated;

		/// <summary>
		/// Raises the <see cref="Updated"/> event.
		/// </summary>
		/// <param name="e">
		/// Passed as a parameter to the <see cref="Updated"/> event.
		/// </param>
		protected virtual void OnUpdated(EventArgs e)
		{
			if (Updated != null)
			{
				Updated(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <b>OlapEngine</b> has finished loading the <b>DataSource</b>'s fields.
		/// </summary>
		public event EventHandler LoadedFields;

		/// <summary>
		/// Raises the <see cref="LoadedFields"/> event.
		/// </summary>
		/// <param name="e">
		/// Passed as a parameter to the <see cref="LoadedFields"/> event.
		/// </param>
		protected virtual void OnLoadedFields(EventArgs e)
		{
			if (LoadedFields != null)
			{
				LoadedFields(this, e);
			}
		}

		/// <summary>
		/// Gets or sets the xml definition that specifies what fields appear on what axes in the control.
		/// </summary>
		/// <remarks>
		/// Use this property to save and restore the current state of the control.
		/// The control also uses this property internally so changes to the view definition
		/// cause the control to update.
		/// </remarks>
		public string ViewDefinition
		{
			get { return _olap.ViewDefinition; }
			set { _olap.ViewDefinition = value; }
		}

		/// <summary>
		/// Last definition reported; ViewDefinitionChanged fires only when the serialized string
		/// actually differs.
		/// </summary>
		private string _lastViewDefinition;

		/// <summary>
		/// Occurs when the value of the <see cref="ViewDefinition"/> property changes.
		/// </summary>
		public event EventHandler ViewDefinitionChanged;

		/// <summary>
		/// Raises the <see cref="ViewDefinitionChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// Passed as a parameter to the <see cref="ViewDefinitionChanged"/> event.
		/// </param>
		protected virtual void OnViewDefinitionChanged(EventArgs e)
		{
			string vd = ViewDefinition;
			// Compares by string value, so an update that leaves axes and settings unchanged
			// raises no event.
			if (vd != _lastViewDefinition)
			{
				_lastViewDefinition = vd;
				if (ViewDefinitionChanged != null)
				{
					ViewDefinitionChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Occurs when the value of the <see cref="C1OlapPanel.DataSource"/> property changes.
		/// </summary>
		public event EventHandler DataSourceChanged;

		/// <summary>
		/// Raises the <see cref="DataSourceChanged"/> event.
		/// </summary>
		/// <param name="e">
		/// Passed as a parameter to the <see cref="DataSourceChanged"/> event.
		/// </param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
			{
				DataSourceChanged(this, e);
			}
		}

		internal void RegisterOlapFieldPresenter(FrameworkElement item)
		{
			// Presenters are recycled, so this can run more than once for the same element.
			_dd.RegisterDragSource(item, DragDropEffect.Move, ModifierKeys.None);
            // Remove-then-add keeps one handler per element when the same presenter is registered
            // again.
            item.MouseLeftButtonDown -= new MouseButtonEventHandler(item_MouseLeftButtonDown);
			item.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseLeftButtonDown);
			item.MouseRightButtonUp -= new MouseButtonEventHandler(item_MouseRightButtonUp);
			item.MouseRightButtonUp += new MouseButtonEventHandler(item_MouseRightButtonUp);
			// Unlike the handlers above, this one is not removed first and can be attached more
			// than once; marking the event handled twice has no further effect.
			item.MouseRightButtonDown += new MouseButtonEventHandler(item_MouseRightButtonDown);
		}
		void item_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Handling right-button-down stops the default Silverlight context menu, so the
			// right-button-up handler can show this control's menu.
			e.Handled = true;
		}
		void item_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (_elementCtxMenu != null) 
			{
				e.Handled = true;
				var elem = sender as FrameworkElement;
				var olapField = elem.DataContext as C1OlapField;
				var fieldList = olapField.ParentList;
				// A field that is not in any list gets index -1, which hides the reorder commands.
				var index = fieldList != null ? fieldList.IndexOf(olapField) : -1;
				// Reordering appears only inside an axis list with at least two fields; the
				// available-fields list is never reordered.
				var isInAxis = fieldList != _olap.Fields && fieldList != null && fieldList.Count > 1;
				_elementCmdMoveUp.Visibility = isInAxis && index > 0 ? Visibility.Visible : Visibility.Collapsed;
				// With index 0 in a three-field list, Move Down and Move To End show, while Move
				// Up and Move To Beginning hide.
				_elementCmdMoveDown.Visibility = isInAxis && index < fieldList.Count - 1 ? Visibility.Visible : Visibility.Collapsed;
				_elementCmdMoveToBeg.Visibility = isInAxis && index > 0 ? Visibility.Visible : Visibility.Collapsed;
				_elementCmdMoveToEnd.Visibility = isInAxis && index < fieldList.Count - 1 ? Visibility.Visible : Visibility.Collapsed;
				_elementCmdTopSeparator.Visibility = isInAxis ? Visibility.Visible : Visibility.Collapsed;
				// Each "move to" command is hidden for the axis the field is already in.
				_elementCmdMoveToRows.Visibility = fieldList == null || fieldList != _olap.RowFields ? Visibility.Visible : Visibility.Collapsed;
				_elementCmdMoveToCols.Visibility = fieldList == null || fieldList != _olap.ColumnFields ? Visibility.Visible : Visibility.Collapsed;
				_elementCmdMoveToVals.Visibility = fieldList == null || fieldList != _olap.ValueFields ? Visibility.Visible : Visibility.Collapsed;
                _elementCmdMoveToFilter.Visibility = fieldList == null || fieldList != _olap.FilterFields ? Visibility.Visible : Visibility.Collapsed;
				// Remove is offered only for a field that belongs to a list.
				_elementCmdRemoveField.Visibility = fieldList != null ? Visibility.Visible : Visibility.Collapsed;
				foreach (var obj in _elementCtxMenu.Items)
				{
					// Menu font size is copied at every opening so it follows changes to the
					// panel's FontSize; separators are skipped.
					var item = obj as C1MenuItem;
					if (item != null)
						item.FontSize = FontSize;
				}
				_elementCtxMenu.DataContext = olapField;
				_elementCtxMenu.Show(elem, e.GetPosition(elem));
			}
		}
		void item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// ClickCount of 2 opens the settings dialog on double-click; DBLCLICK_TIME is not
			// used.
			if (e.ClickCount == 2)
			{
				var elem = sender as FrameworkElement;
				var olapField = elem.DataContext as C1OlapField;
				ShowFieldEditor(olapField);
			}
		}

		// handle defer updates
		private void _chkDeferUpdates_Click(object sender, EventArgs e)
		{
			var chk = sender as CheckBox;
			if (chk != null && _olap != null)
			{
				// Checked defers recalculation until it is unchecked; each check must be matched
				// by an uncheck, or the engine stays in update mode.
				if (chk.IsChecked.Value)
				{
					_olap.BeginUpdate();
				}
				else
				{
					_olap.EndUpdate();
				}
			}
		}
		// handle context menu item clicks
		void _ctxMenu_ItemClick(object sender, SourcedEventArgs e)
		{
			var olapField = _elementCtxMenu.DataContext as C1OlapField;
			if (olapField != null)
			{
                try
                {
                    // Updates are batched so a remove plus insert triggers one recalculation; the
                    // finally block keeps BeginUpdate and EndUpdate paired even if a move throws.
                    _olap.BeginUpdate();

                    var fieldList = olapField.ParentList;
                    var menuItem = e.Source as C1MenuItem;
                    var index = fieldList != null ? fieldList.IndexOf(olapField) : -1;
                    if (menuItem == _elementCmdMoveUp)
                    {
                        fieldList.Remove(olapField);
                        // Move Up and Move Down rely on menu visibility, which ensures index is in
                        // range (index > 0 or index < Count - 1).
                        fieldList.Insert(index - 1, olapField);
                    }
                    else if (menuItem == _elementCmdMoveDown)
                    {
                        fieldList.Remove(olapField);
                        fieldList.Insert(index + 1, olapField);
                    }
                    else if (menuItem == _elementCmdMoveToBeg)
                    {
                        fieldList.Remove(olapField);
                        fieldList.Insert(0, olapField);
                    }
                    else if (menuItem == _elementCmdMoveToEnd)
                    {
                        fieldList.Remove(olapField);
                        // Count is read after Remove, so the field goes back at the last slot.
                        fieldList.Insert(fieldList.Count, olapField);
                    }
                    else if (menuItem == _elementCmdMoveToRows)
                    {
                        // Adding to another axis is expected to move the field out of its previous
                        // list; no explicit Remove is done here.
                        _olap.RowFields.Add(olapField);
                    }
                    else if (menuItem == _elementCmdMoveToCols)
                    {
                        _olap.ColumnFields.Add(olapField);
                    }
                    else if (menuItem == _elementCmdMoveToVals)
                    {
                        _olap.ValueFields.Add(olapField);
                    }
                    else if (menuItem == _elementCmdMoveToFilter)
                    {
                        _olap.FilterFields.Add(olapField);
                    }
                    else if (menuItem == _elementCmdRemoveField)
                    {
                        fieldList.Remove(olapField);
                    }
                    else if (menuItem == _elementCmdFieldSettings)
                    {
                        // The dialog opens inside the batch; its edits are applied when EndUpdate
                        // runs.
                        ShowFieldEditor(olapField);
                    }
                }
                finally
                {
                    _olap.EndUpdate();
                }
			}
		}

		private void ShowFieldEditor(C1OlapField f)
		{
			C1OlapFieldEditor fieldEditor = new C1OlapFieldEditor(f);
			var w = new C1Window();
			// The window title takes its format from localized resources, with the field caption
			// in {0}.
			w.Header = string.Format(C1.Silverlight.Olap.Resources.Resources.FieldSettingsParam, f.Caption);
            w.FontFamily = FontFamily;
            w.FontSize = FontSize;
			w.Content = fieldEditor;
			w.Width = 600;
			w.Height = 350;
			w.CenterOnScreen();
			// ShowModal blocks interaction with the rest of the page until the window closes.
			w.ModalBackground = Util.ModalBackground;
			w.ShowModal();
		}

		void _olap_Updating(object sender, EventArgs e)
		{
			OnUpdating(e);
		}
		void _olap_Updated(object sender, EventArgs e)
		{
			OnUpdated(e);
		}
		void _olap_LoadedFields(object sender, EventArgs e)
		{
			OnLoadedFields(e);
		}

		void _dd_DragDrop(object source, DragDropEventArgs e)
		{
			// The drag source is the field presenter inside a ContentPresenter, whose Content is
			// the field that was dragged.
			var cp = VisualTreeHelper.GetParent(e.DragSource) as ContentPresenter;
			var srcField = cp.Content as C1OlapField;
			var tgtList = e.DropTarget as ItemsControl;
			var fieldList = tgtList.ItemsSource as C1OlapFieldList;

			// Point is in root coordinates (GetPosition(null)); a drop onto a field in another
			// list, or onto empty space, appends to the end.
			var tgtField = GetItemAtPoint(e.GetPosition(null)) as C1OlapField;
			var index = tgtField != null && fieldList.Contains(tgtField)
				? fieldList.IndexOf(tgtField)
				: fieldList.Count;

			// drop in 'available fields' list deactivates field and we're done
			if (fieldList == _olap.Fields)
			{
				// Fields reordered within the available list are left active; only fields dragged
				// in from an axis are deactivated.
				if (!ContainsElement(_elementFields, e.DragSource))
				{
					srcField.IsActive = false;
				}
				return;
			}

			// dropping in the same list may not require anything
			var srcIndex = fieldList.IndexOf(srcField);
			// srcIndex is -1 when the field comes from another list, and it is then always
			// inserted.
			if (srcIndex != index)
			{
                try
                {
                    _olap.BeginUpdate();
                    if (srcIndex > -1)
                    {
                        fieldList.RemoveAt(srcIndex);
                        if (index > srcIndex)
                        {
                            // Removing the source first shifts later items up by one. Example:
                            // moving from 1 to target 3 in [A,B,C,D] inserts at 2, giving
                            // [A,C,B,D].
                            index--;
                        }
                    }

                    // Inserting a field that belongs to another list is expected to take it from
                    // that list, as with the context menu.
                    fieldList.Insert(index, srcField);
                }
                finally
                {
                    _olap.EndUpdate();
                }
			}
		}
		private object GetItemAtPoint(Point point)
		{
            // Returns the content of the first ContentPresenter found at the point, in the order
            // FindElementsInHostCoordinates gives, which is topmost first.
            foreach (UIElement elem in VisualTreeHelper.FindElementsInHostCoordinates(point, this))
			{
				var cp = elem as ContentPresenter;
				if (cp != null)
				{
					return cp.Content;
				}
			}
			return null;
		}
		private bool ContainsElement(UIElement parent, UIElement child)
		{
			// Walks the visual parents of the child up to the root; true when parent is the child
			// or one of its ancestors.
			for (DependencyObject node = child; node != null; node = VisualTreeHelper.GetParent(node))
			{
				if (object.Equals(node, parent))
				{
					return true;
				}
			}
			return false;
		}

		private void OnDataSourceChanged(object oldValue)
		{
			// Anything that is not IEnumerable becomes null for the engine, which clears its data.
			_olap.DataSource = this.DataSource as IEnumerable;
			OnDataSourceChanged(EventArgs.Empty);
		}

		private void OnShowTotalsRowsChanged(ShowTotals oldValue)
		{
			_olap.ShowTotalsRows = this.ShowTotalsRows;
		}

		private void OnShowTotalsColumnsChanged(ShowTotals oldValue)
		{
			_olap.ShowTotalsColumns = this.ShowTotalsColumns;
		}

        /// <summary>
        /// No dependency property calls this overload; it writes the engine's own ViewDefinition
        /// back to it.
        /// </summary>
        private void OnViewDefinitionChanged(string oldValue)
        {
            _olap.ViewDefinition = this.ViewDefinition;
        }

		private void OnShowZerosChanged(bool oldValue)
		{
			_olap.ShowZeros = this.ShowZeros;
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Gets or sets the object that provides data for the pivot table (also known as "cube").
		/// </summary>
		/// <remarks>
		/// The data source is used when it implements the <see cref="System.Collections.IEnumerable"/>
		/// interface.
		/// </remarks>
		public object DataSource
		{
			get { return GetValue(DataSourceProperty); }
			set { SetValue(DataSourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether grand totals are displayed for the rows axis.
		/// </summary>
		[DefaultValueAttribute(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsRows
		{
			get { return (ShowTotals)GetValue(ShowTotalsRowsProperty); }
			set { SetValue(ShowTotalsRowsProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether grand totals are displayed for the columns axis.
		/// </summary>
		[DefaultValueAttribute(ShowTotals.GrandTotals)]
		public ShowTotals ShowTotalsColumns
		{
			get { return (ShowTotals)GetValue(ShowTotalsColumnsProperty); }
			set { SetValue(ShowTotalsColumnsProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value that specifies whether value cells that contain zeros should
		/// display zeros, or should they be left blank instead.
		/// </summary>
		[DefaultValueAttribute(true)]
		public bool ShowZeros
		{
			get { return (bool)GetValue(ShowZerosProperty); }
			set { SetValue(ShowZerosProperty, value); }
		}

		#endregion
	}
}
