using System;
using System.Text;
using System.Windows.Forms;
using C1.Framework;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;

namespace C1.Win.BrateTra
{
    /// <summary>
    ///		ColumnFilterEditor allows to perform editing of grid's column filter
    ///		through graphical user interface.
    /// </summary>
	[
	ToolboxItem(false)
	]
    public class ColumnFilterEditor : UserControl, IC1ColumnFilterEditor
    {

		private FilterEditorTabs _filterEditorTabs;
		private IC1ColumnFilterEditor _activeEditor;

		private BrateTraBase _flexGrid;

		internal System.Drawing.Size DefaultViewSize
		{
			get
			{
				return new System.Drawing.Size(150, 220);
			}
		}
		
		/// <summary>
		/// An instance of <see cref="C1.Win.BrateTra.ValueFilterEditor"/> class.
		/// </summary>
		public ValueFilterEditor ValueFilterEditor;

		/// <summary>
		/// An instance of <see cref="C1.Win.BrateTra.ConditionFilterEditor"/> class.
		/// </summary>
		public ConditionFilterEditor ConditionFilterEditor;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.Win.BrateTra.ColumnFilterEditor"/> class.
		/// </summary>
		public ColumnFilterEditor()
		{
			SuspendLayout();
			this._filterEditorTabs = new FilterEditorTabs();

			this._filterEditorTabs.Dock = DockStyle.Top;
			this._filterEditorTabs.Location = new System.Drawing.Point(0, 0);

			this.ValueFilterEditor = new ValueFilterEditor();
			this.ValueFilterEditor.Dock = DockStyle.Fill;
			this.ValueFilterEditor.Location = new System.Drawing.Point(0, 0);

			this.ConditionFilterEditor = new ConditionFilterEditor();
			this.ConditionFilterEditor.Dock = DockStyle.Fill;
			this.ConditionFilterEditor.Location = new System.Drawing.Point(0, 0);

			this.ValueFilterEditor.Visible = false;
			this.ConditionFilterEditor.Visible = false;
			
			//
			//  _filterEditorTabs
			//
			this.Controls.Add(this._filterEditorTabs);
			//
			//  _valueFilter
			//
			this.Controls.Add(this.ValueFilterEditor);
			//
			//  _conditionFilter
			//
			this.Controls.Add(this.ConditionFilterEditor);

			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Adds a tab for each filter editor placed on the control.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			// Only filter editors get a tab; the tab strip itself and any other child control skip
			// both the base handler and the tab and size updates.
			if (!(e.Control is IC1ColumnFilterEditor) || e.Control is FilterEditorTabs)
			{
				return;
			}
			base.OnControlAdded(e);

			this._filterEditorTabs.AddEditor(this, e.Control);
			// Each pass moves one control to the front, so the final order is reversed. The tab
			// strip is then sent to the back, so with Dock.Top it takes the top strip before the
			// Fill editors lay out.
			foreach (Control control in this.Controls)
			{
				this.Controls.SetChildIndex(control, 0);
			}
			this.Controls.SetChildIndex(this._filterEditorTabs, -1);

			// Adding an editor can change the widest and tallest child, so the size is
			// recalculated after every add.
			UpdateSize();
		}

		/// <summary>
		/// Updates the size of the control when a child control is removed.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			UpdateSize();
		}

		/// <summary>
		/// Moves the tabs to the end of the child controls before loading.
		/// </summary>
		/// <param name="e">Event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// The child order may have changed since the last add, so the tab strip is sent to the
			// back again before the first layout.
			this.Controls.SetChildIndex(this._filterEditorTabs, -1);
			base.OnLoad(e);
		}
    
		/// <summary>
		/// Initialization
		/// </summary>
		/// <param name="grid">BrateTraBase Control for which the ColumnFilterEditor has been initialized</param>
		/// <param name="columnIndex">Index of the column whose filter need to be edited</param>
		/// <param name="filter">Column filter to be edited</param>
		public virtual void Initialize(BrateTraBase grid, int columnIndex, IC1ColumnFilter filter)
		{
			_flexGrid = grid;
			// The cast gives null for a filter that is not a ColumnFilter, and the ValueFilter
			// access below would then throw.
			Filter = filter as ColumnFilter;
			
			Column col = grid.Cols[columnIndex];
			// This runs before the editors are initialized, so the column's editor setup is in
			// place for them.
			ColumnFilterHelper.CreateColumnFilterEditor(col);

			IC1ColumnFilterEditor valueFilterEditor = this.ValueFilterEditor;
			IC1ColumnFilterEditor conditionFilterEditor = this.ConditionFilterEditor;

			valueFilterEditor.Initialize(grid, columnIndex, Filter.ValueFilter);
			conditionFilterEditor.Initialize(grid, columnIndex, Filter.ConditionFilter);

			string text = C1.Win.Localization.StringsManager.GetString(
				typeof(RuntimeStrings), "Forms.ColumnFilterEditor._valueFilter.Text",
				"&Value Filter",
				RuntimeStrings.GetLocalizationCulture(grid));

			this.ValueFilterEditor.Text = text;

			text = C1.Win.Localization.StringsManager.GetString(
				typeof(RuntimeStrings), "Forms.ColumnFilterEditor._conditionalFilter.Text",
				"Con&ditional Filter",
				RuntimeStrings.GetLocalizationCulture(grid));

			this.ConditionFilterEditor.Text = text;
			

			_filterEditorTabs.FlexGrid = grid;
			if (grid.ExpressionCollection != null)
			{
				this.ApplyTheme(grid.ExpressionCollection);
			}
			ApplyStyle(grid._xStyle, grid._xColor);

			// An active condition filter, or a value filter with the active row filter enabled,
			// both open on the conditions tab. Otherwise the value list opens.
			if (Filter.ConditionFilter.IsActive)
			{
				ActiveEditor = conditionFilterEditor;
			}
			else if (Filter.ValueFilter.IsActive && Filter.ValueFilter.IsActiveRowFilterEnabled)
			{
				ActiveEditor = conditionFilterEditor;
			}
			else
			{
				ActiveEditor = valueFilterEditor;
			}

			BorderStyle = BorderStyle.None;
			RightToLeft = grid.RightToLeft;
			_filterEditorTabs.RightToLeft = RightToLeft;
			// This resume has no matching suspend in this method; the layout is simply flushed
			// here after the properties above change.
			ResumeLayout(false);
			PerformLayout();
		}

		bool IC1ColumnFilterEditor.KeepFormOpen
		{
			get
			{
				// With no active editor, the form is never held open.
				if (ActiveEditor == null)
				{
					return false;
				}
				return ActiveEditor.KeepFormOpen;
			}
		}

		/// <summary>
		/// Calls ApplyChanges method of ValueFilter or ConditionFilter based on active editor.
		/// </summary>
		public virtual void ApplyChanges()
		{
			if (ActiveEditor != null)
			{
				ActiveEditor.ApplyChanges();
			}
			
			// Only one filter may stay in effect, so applying one tab resets the other. With no
			// active editor, both are cleared.
			if (ActiveEditor == ValueFilterEditor)
			{
				// Since we are using tab control, we need to disable inactive filters.
				Filter.ConditionFilter.Reset();
			}
			else if (ActiveEditor == ConditionFilterEditor)
			{
				Filter.ValueFilter.Reset();
			}
			else
			{
				Filter.ValueFilter.Reset();
				Filter.ConditionFilter.Reset();
			}
		}

		/// <summary>
		/// Gets or sets which filter editor is active
		/// </summary>
		public virtual IC1ColumnFilterEditor ActiveEditor
		{
			get
			{
				return _activeEditor;
			}
			set
			{
				// Setting the same editor again does nothing and does not raise
				// ActiveEditorChanged.
				if (_activeEditor == value)
				{
					return;
				}

				// Find tab for editor and make it checked.
				// If editor isn't found - uncheck all buttons and set value to null
				bool haveActiveEditor = false;
				foreach (FilterEditorTabElement tab in _filterEditorTabs.Items)
				{
					if (tab.Editor == value)
					{
						haveActiveEditor = true;
						if (!tab.Checked)
						{
							tab.Checked = true;
						}
					}
				}
				
				if (haveActiveEditor)
				{
                    // An editor found on a tab is stored as the active editor, and its tab stays checked.
                    _activeEditor = value;
				}
				else
				{
					// An unknown editor or null unchecks every tab, so no tab looks selected.
					_activeEditor = null;
					foreach (FilterEditorTabElement tab in _filterEditorTabs.Items)
					{
						tab.Checked = false;
					}
				}

				// The event fires for any real change, including a change to null.
				if (ActiveEditorChanged != null)
				{
					ActiveEditorChanged(this, EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Fires when selected filter editor is changed.
		/// </summary>
		public event EventHandler ActiveEditorChanged;
		
		
		/// <summary>
		/// Column filter which is being edited.
		/// </summary>
		protected ColumnFilter Filter
		{
			get;
			private set;
		}

		internal void UpdateSize()
		{
			// With no tabs there is nothing to measure, so the current default size is kept.
			if (this._filterEditorTabs == null || this._filterEditorTabs.Items.Count == 0)
			{
				return;
			}
			this._filterEditorTabs.UpdateLayout();

			int maxHeight = 0;
			int maxWidth = 0;
			foreach (FilterEditorTabElement item in this._filterEditorTabs.Items)
			{
				maxHeight = Math.Max(maxHeight, item.EditorControl.Height);
				maxWidth = Math.Max(maxWidth, item.EditorControl.Width);
			}
			// Height is the tallest editor plus the tab strip. Width is the widest of the editors
			// and the strip. For example, editors of 150x270 and 180x220 with a 30-high strip give
			// 180x300.
			this._defaultSize.Height = maxHeight + this._filterEditorTabs.PreferredSize.Height;
			this._defaultSize.Width = Math.Max(maxWidth, this._filterEditorTabs.PreferredSize.Width);

			Size = this._defaultSize;
		}

		/// <summary>
		/// Gets default size of control
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return this._defaultSize;
			}
		}

		internal void UpdateHotkeyPrefix(HotkeyPrefix hotkeyPrefix)
		{
			this._filterEditorTabs.UpdateHotKeyPrefix(hotkeyPrefix);
			this.ConditionFilterEditor.EditorElement.HotkeyPrefix = hotkeyPrefix;
		}

		internal void ApplyStyle(StyleSet styleSet, ColorSet colorSet)
		{
			this._filterEditorTabs.ApplyStyle(styleSet, colorSet);
			this.ConditionFilterEditor.ApplyStyle(styleSet, colorSet);
			this.ValueFilterEditor.ApplyStyle(styleSet, colorSet);
			UpdateSize();
		}

		internal void ApplyTheme(object theme)
		{
			this.ConditionFilterEditor.ApplyTheme(theme);
			this.ValueFilterEditor.ApplyTheme(theme);
			UpdateSize();
		}

		/// <summary>
		/// This matches DefaultViewSize and is used until the first UpdateSize.
		/// </summary>
		private Size _defaultSize = new Size(150, 220);
	}
}
