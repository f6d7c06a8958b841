using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Licensing;

namespace C1.Win.C1DynamicHelp
{
	internal partial class ControlCapture : UserControl
	{
		object _selectedControl;
		object _shownControl;
		object _parent;
		C1DynamicHelp _owner;
		List<UIElementInfo> _ctrlsTree;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label label3;
		private Label controlPath;
		private Label label1;
		private Label controlType;
		private Label label2;
		private GroupBox groupBox1;
		private Label label5;
		private ToolStrip toolStrip1;
		private ToolStripButton capture;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton attachTopic;
		private ToolStripButton detachTopic;
		private ToolStripButton saveDynamicMap;
		private ComboBox controlTree;
		private Label topic;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label3 = new System.Windows.Forms.Label();
			this.controlPath = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.controlType = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.topic = new System.Windows.Forms.Label();
			this.controlTree = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.capture = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.attachTopic = new System.Windows.Forms.ToolStripButton();
			this.saveDynamicMap = new System.Windows.Forms.ToolStripButton();
			this.detachTopic = new System.Windows.Forms.ToolStripButton();
			this.groupBox1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(29, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Path";
			// 
			// controlPath
			// 
			this.controlPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.controlPath.Location = new System.Drawing.Point(52, 39);
			this.controlPath.Name = "controlPath";
			this.controlPath.Size = new System.Drawing.Size(87, 13);
			this.controlPath.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Control";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(31, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "Type";
			// 
			// controlType
			// 
			this.controlType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.controlType.Location = new System.Drawing.Point(52, 62);
			this.controlType.Name = "controlType";
			this.controlType.Size = new System.Drawing.Size(87, 13);
			this.controlType.TabIndex = 4;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Controls.Add(this.topic);
			this.groupBox1.Controls.Add(this.controlTree);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.controlType);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.controlPath);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Location = new System.Drawing.Point(6, 29);
			this.groupBox1.MinimumSize = new System.Drawing.Size(146, 113);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(146, 113);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Selected control";
			// 
			// topic
			// 
			this.topic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.topic.Location = new System.Drawing.Point(53, 86);
			this.topic.Name = "topic";
			this.topic.Size = new System.Drawing.Size(87, 13);
			this.topic.TabIndex = 7;
			// 
			// controlTree
			// 
			this.controlTree.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right));
			this.controlTree.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.controlTree.FormattingEnabled = true;
			this.controlTree.Location = new System.Drawing.Point(55, 13);
			this.controlTree.Name = "controlTree";
			this.controlTree.Size = new System.Drawing.Size(84, 21);
			this.controlTree.TabIndex = 6;
			this.controlTree.SelectedIndexChanged += new System.EventHandler(this.controlTree_SelectedIndexChanged);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 86);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(34, 13);
			this.label5.TabIndex = 5;
			this.label5.Text = "Topic";
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.capture,
            this.toolStripSeparator1,
            this.attachTopic,
            this.saveDynamicMap,
            this.detachTopic});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(155, 25);
			this.toolStrip1.TabIndex = 2;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// capture
			// 
			this.capture.CheckOnClick = true;
			this.capture.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.capture.Image = global::C1.Win.C1DynamicHelp.Properties.Resources.SelectControl;
			this.capture.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.capture.Name = "capture";
			this.capture.Size = new System.Drawing.Size(23, 22);
			this.capture.Text = "Select control";
			this.capture.Click += new System.EventHandler(this.capture_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// attachTopic
			// 
			this.attachTopic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.attachTopic.Enabled = false;
			this.attachTopic.Image = global::C1.Win.C1DynamicHelp.Properties.Resources.attach_topic;
			this.attachTopic.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.attachTopic.Name = "attachTopic";
			this.attachTopic.Size = new System.Drawing.Size(23, 22);
			this.attachTopic.Text = "Attach topic to control";
			this.attachTopic.Click += new System.EventHandler(this.attachTopic_Click);
			// 
			// saveDynamicMap
			// 
			this.saveDynamicMap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveDynamicMap.Image = global::C1.Win.C1DynamicHelp.Properties.Resources.bigSave_16x16;
			this.saveDynamicMap.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.saveDynamicMap.Name = "saveDynamicMap";
			this.saveDynamicMap.Size = new System.Drawing.Size(23, 22);
			this.saveDynamicMap.Text = "Save control/topic mapping";
			this.saveDynamicMap.Click += new System.EventHandler(this.saveDynamicMap_Click);
			// 
			// detachTopic
			// 
			this.detachTopic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.detachTopic.Enabled = false;
			this.detachTopic.Image = global::C1.Win.C1DynamicHelp.Properties.Resources.detach_topic;
			this.detachTopic.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.detachTopic.Name = "detachTopic";
			this.detachTopic.Size = new System.Drawing.Size(23, 22);
			this.detachTopic.Text = "Detach topic from control";
			this.detachTopic.Click += new System.EventHandler(this.detachTopic_Click);
			// 
			// ControlCapture
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.groupBox1);
			this.Name = "ControlCapture";
			this.Size = new System.Drawing.Size(155, 145);
			this.VisibleChanged += new System.EventHandler(this.ControlCapture_VisibleChanged);
			this.MouseCaptureChanged += new System.EventHandler(this.ControlCapture_MouseCaptureChanged);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ControlCapture_MouseMove);
			this.ParentChanged += new System.EventHandler(this.ControlCapture_ParentChanged);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ControlCapture_MouseDown);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
