/*
 * Builds the panel's controls: a split container holding the flat field list and a hidden tree
 * list on one side, and on the other a table of filter, column, row and value lists with a
 * defer-updates checkbox. Sizes, texts and icons come from resources keyed by control name.
 * RadInitializeComponent must run before any field here is used.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Olap.Localization;

namespace C1.Win.Olap
{
	// implementation
	partial class C1OlapPanel
	{
		// fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.SplitContainer radSplitContainer1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label radLabel1;
		/// <summary>
		/// Shared by all five lists and the tree, so its handlers tell them apart by SourceControl.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private FieldListPanel radPanelRowFields;
		private FieldListPanel radPanelColumnFields;
		private FieldListPanel _valueFields;
		private FieldListPanel radPanelFilterFields;
		private FieldListPanel _fields;
		/// <summary>
		/// Starts hidden and reuses the "_fields" resource key, so it takes the same place as
		/// _fields.
		/// </summary>
		private FieldTreePanel _cubeFields;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveToFilter;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveToColumn;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveToRow;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveToValue;
		private System.Windows.Forms.ToolStripSeparator _cmdTopSeparator;
		private System.Windows.Forms.ToolStripMenuItem _cmdRemoveField;
		private System.Windows.Forms.ToolStripMenuItem _cmdFieldSettings;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveUp;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveDown;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveToBeginning;
		private System.Windows.Forms.ToolStripMenuItem _cmdMoveToEnd;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.CheckBox _chkDeferUpdates;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				// The context menu is created with this container, so disposing the container also
				// disposes the menu.
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void RadInitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPanel));
			this.radSplitContainer1 = new System.Windows.Forms.SplitContainer();
			this._fields = new FieldListPanel();
			this._cubeFields = new FieldTreePanel();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._cmdMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdMoveToBeginning = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdMoveToEnd = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdTopSeparator = new System.Windows.Forms.ToolStripSeparator();
			this._cmdMoveToFilter = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdMoveToColumn = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdMoveToRow = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdMoveToValue = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this._cmdRemoveField = new System.Windows.Forms.ToolStripMenuItem();
			this._cmdFieldSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this._chkDeferUpdates = new System.Windows.Forms.CheckBox();
			this.radPanelFilterFields = new FieldListPanel();
			this.radPanelColumnFields = new FieldListPanel();
			this.radPanelRowFields = new FieldListPanel();
			this._valueFields = new FieldListPanel();
			this.radLabel1 = new System.Windows.Forms.Label();
			this.radSplitContainer1.Panel1.SuspendLayout();
			this.radSplitContainer1.Panel2.SuspendLayout();
			this.radSplitContainer1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// radSplitContainer1
			// 
			resources.ApplyResources(this.radSplitContainer1, "_split");
			this.radSplitContainer1.Name = "_split";
			// 
			// radSplitContainer1.Panel1
			// 
			this.radSplitContainer1.Panel1.Controls.Add(this._fields);
			this.radSplitContainer1.Panel1.Controls.Add(this._cubeFields);
			// 
			// radSplitContainer1.Panel2
			// 
			this.radSplitContainer1.Panel2.Controls.Add(this.tableLayoutPanel1);
			this.radSplitContainer1.Panel2.Controls.Add(this.radLabel1);
			this.radSplitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.OnSplitter1SplitterMoved);
			// 
			// _fields
			// 
			this._fields.SetShowCheckBoxes(true);
			this._fields.AllowDrop = true;
			this._fields.ContextMenuStrip = this.contextMenuStrip1;
			this._fields.SetDataSource(null);
			resources.ApplyResources(this._fields, "_fields");
			this._fields.SetIconImage(null);
			this._fields.Name = "_fields";
			this._fields.SetSortEnabled(true);
			// 
			// _cubeFields
			// 
			this._cubeFields.AllowDrop = true;
			this._cubeFields.ContextMenuStrip = this.contextMenuStrip1;
			resources.ApplyResources(this._cubeFields, "_fields");
			this._cubeFields.SetIconImage(null);
			this._cubeFields.Name = "_cubeFields";
			this._cubeFields.Visible = false;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._cmdMoveUp,
            this._cmdMoveDown,
            this._cmdMoveToBeginning,
            this._cmdMoveToEnd,
            this._cmdTopSeparator,
            this._cmdMoveToFilter,
            this._cmdMoveToColumn,
            this._cmdMoveToRow,
            this._cmdMoveToValue,
            this.toolStripMenuItem1,
            this._cmdRemoveField,
            this._cmdFieldSettings});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip1, "_contextMenu");
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.OnListBoxContextMenuStripOpening);
			this.contextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnListBoxContextMenuClick);
			// 
			// _cmdMoveUp
			// 
			this._cmdMoveUp.Name = "_cmdMoveUp";
			resources.ApplyResources(this._cmdMoveUp, "_cmdMoveUp");
			// 
			// _cmdMoveDown
			// 
			this._cmdMoveDown.Name = "_cmdMoveDown";
			resources.ApplyResources(this._cmdMoveDown, "_cmdMoveDown");
			// 
			// _cmdMoveToBeginning
			// 
			this._cmdMoveToBeginning.Name = "_cmdMoveToBeginning";
			resources.ApplyResources(this._cmdMoveToBeginning, "_cmdMoveToBeginning");
			// 
			// _cmdMoveToEnd
			// 
			this._cmdMoveToEnd.Name = "_cmdMoveToEnd";
			resources.ApplyResources(this._cmdMoveToEnd, "_cmdMoveToEnd");
			// 
			// _cmdTopSeparator
			// 
			this._cmdTopSeparator.Name = "_cmdTopSeparator";
			resources.ApplyResources(this._cmdTopSeparator, "_cmdTopSeparator");
			// 
			// _cmdMoveToFilter
			// 
			resources.ApplyResources(this._cmdMoveToFilter, "_cmdMoveToFilter");
			this._cmdMoveToFilter.Name = "_cmdMoveToFilter";
			// 
			// _cmdMoveToColumn
			// 
			this._cmdMoveToColumn.Name = "_cmtMoveToColumn";
			resources.ApplyResources(this._cmdMoveToColumn, "_cmtMoveToColumn");
			// 
			// _cmdMoveToRow
			// 
			this._cmdMoveToRow.Name = "_cmdMoveToRow";
			resources.ApplyResources(this._cmdMoveToRow, "_cmdMoveToRow");
			// 
			// _cmdMoveToValue
			// 
			this._cmdMoveToValue.Name = "_cmdMoveToValue";
			resources.ApplyResources(this._cmdMoveToValue, "_cmdMoveToValue");
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// _cmdRemoveField
			// 
			this._cmdRemoveField.Name = "_cmdRemoveField";
			resources.ApplyResources(this._cmdRemoveField, "_cmdRemoveField");
			// 
			// _cmdFieldSettings
			// 
			this._cmdFieldSettings.Name = "_cmdFieldSettings";
			resources.ApplyResources(this._cmdFieldSettings, "_cmdFieldSettings");
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this._chkDeferUpdates, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.radPanelFilterFields, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.radPanelColumnFields, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.radPanelRowFields, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this._valueFields, 1, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// _chkDeferUpdates
			// 
			resources.ApplyResources(this._chkDeferUpdates, "_chkDeferUpdates");
			this.tableLayoutPanel1.SetColumnSpan(this._chkDeferUpdates, 2);
			this._chkDeferUpdates.Name = "_chkDeferUpdates";
			this._chkDeferUpdates.UseVisualStyleBackColor = true;
			this._chkDeferUpdates.CheckedChanged += new System.EventHandler(this.OnSplitter1SplitterMoved_Engine);
			// 
			// radPanelFilterFields
			// 
			this.radPanelFilterFields.SetShowCheckBoxes(true);
			this.radPanelFilterFields.AllowDrop = true;
			this.radPanelFilterFields.ContextMenuStrip = this.contextMenuStrip1;
			this.radPanelFilterFields.SetDataSource(null);
			resources.ApplyResources(this.radPanelFilterFields, "_filter");
			this.radPanelFilterFields.SetIconImage((System.Drawing.Image)(resources.GetObject("_filter.Image")));
			this.radPanelFilterFields.Name = "_filter";
			// 
			// radPanelColumnFields
			// 
			this.radPanelColumnFields.SetShowCheckBoxes(true);
			this.radPanelColumnFields.AllowDrop = true;
			this.radPanelColumnFields.ContextMenuStrip = this.contextMenuStrip1;
			this.radPanelColumnFields.SetDataSource(null);
			resources.ApplyResources(this.radPanelColumnFields, "_columns");
			this.radPanelColumnFields.SetIconImage((System.Drawing.Image)(resources.GetObject("_columns.Image")));
			this.radPanelColumnFields.Name = "_columns";
			// 
			// radPanelRowFields
			// 
			this.radPanelRowFields.SetShowCheckBoxes(true);
			this.radPanelRowFields.AllowDrop = true;
			this.radPanelRowFields.ContextMenuStrip = this.contextMenuStrip1;
			this.radPanelRowFields.SetDataSource(null);
			resources.ApplyResources(this.radPanelRowFields, "_rows");
			this.radPanelRowFields.SetIconImage((System.Drawing.Image)(resources.GetObject("_rows.Image")));
			this.radPanelRowFields.Name = "_rows";
			// 
			// _valueFields
			// 
			this._valueFields.SetShowCheckBoxes(true);
			this._valueFields.AllowDrop = true;
			this._valueFields.ContextMenuStrip = this.contextMenuStrip1;
			this._valueFields.SetDataSource(null);
			resources.ApplyResources(this._valueFields, "_values");
			this._valueFields.SetIconImage((System.Drawing.Image)(resources.GetObject("_values.Image")));
			this._valueFields.Name = "_values";
			this._valueFields.SetCheckable(true);
			// 
			// radLabel1
			// 
			resources.ApplyResources(this.radLabel1, "_lblDragFields");
			this.radLabel1.Name = "_lblDragFields";
			// 
			// C1OlapPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.radSplitContainer1);
			this.Name = "C1OlapPanel";
			this.radSplitContainer1.Panel1.ResumeLayout(false);
			this.radSplitContainer1.Panel2.ResumeLayout(false);
			this.radSplitContainer1.Panel2.PerformLayout();
			this.radSplitContainer1.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
