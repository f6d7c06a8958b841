namespace C1.Win.BrateTra
{
    partial class ColumnFilterEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnFilterEditor));
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._btnTextFilter = new System.Windows.Forms.ToolStripSplitButton();
            this._mnuEquals = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuDoesNotEqual = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep1 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuBeginsWith = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuEndsWith = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuContains = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuDoesNotContain = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep2 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuGreaterThan = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuGreaterThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuLessThan = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuLessThanOrEqualTo = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuBetween = new System.Windows.Forms.ToolStripMenuItem();
            this._btnDateTimeFilter = new System.Windows.Forms.ToolStripSplitButton();
            this._btnNumericFilter = new System.Windows.Forms.ToolStripSplitButton();
            this._btnValueFilter = new System.Windows.Forms.ToolStripButton();
            this._conditionFilterEditor = new C1.Win.BrateTra.ConditionFilterEditor();
            this._valueFilterEditor = new C1.Win.BrateTra.ValueFilterEditor();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnTextFilter,
            this._btnDateTimeFilter,
            this._btnNumericFilter,
            this._btnValueFilter});
            this._toolStrip.Location = new System.Drawing.Point(0, 130);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._toolStrip.Size = new System.Drawing.Size(329, 25);
            this._toolStrip.TabIndex = 2;
            // 
            // _btnTextFilter
            // 
            this._btnTextFilter.AutoToolTip = false;
            this._btnTextFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuEquals,
            this._mnuDoesNotEqual,
            this._mnuSep1,
            this._mnuBeginsWith,
            this._mnuEndsWith,
            this._mnuContains,
            this._mnuDoesNotContain,
            this._mnuSep2,
            this._mnuGreaterThan,
            this._mnuGreaterThanOrEqualTo,
            this._mnuLessThan,
            this._mnuLessThanOrEqualTo,
            this._mnuBetween});
            this._btnTextFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnTextFilter.Image")));
            this._btnTextFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnTextFilter.Name = "_btnTextFilter";
            this._btnTextFilter.Size = new System.Drawing.Size(90, 22);
            this._btnTextFilter.Text = "Text &Filter";
            this._btnTextFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            this._btnTextFilter.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._btnTextFilter_DropDownItemClicked);
            // 
            // _mnuEquals
            // 
            this._mnuEquals.Name = "_mnuEquals";
            this._mnuEquals.Size = new System.Drawing.Size(208, 22);
            this._mnuEquals.Tag = "1";
            this._mnuEquals.Text = "&Equals...";
            // 
            // _mnuDoesNotEqual
            // 
            this._mnuDoesNotEqual.Name = "_mnuDoesNotEqual";
            this._mnuDoesNotEqual.Size = new System.Drawing.Size(208, 22);
            this._mnuDoesNotEqual.Tag = "2";
            this._mnuDoesNotEqual.Text = "Does &Not Equal...";
            // 
            // _mnuSep1
            // 
            this._mnuSep1.Name = "_mnuSep1";
            this._mnuSep1.Size = new System.Drawing.Size(205, 6);
            // 
            // _mnuBeginsWith
            // 
            this._mnuBeginsWith.Name = "_mnuBeginsWith";
            this._mnuBeginsWith.Size = new System.Drawing.Size(208, 22);
            this._mnuBeginsWith.Tag = "9";
            this._mnuBeginsWith.Text = "Begins W&ith...";
            // 
            // _mnuEndsWith
            // 
            this._mnuEndsWith.Name = "_mnuEndsWith";
            this._mnuEndsWith.Size = new System.Drawing.Size(208, 22);
            this._mnuEndsWith.Tag = "10";
            this._mnuEndsWith.Text = "Ends Wi&th...";
            // 
            // _mnuContains
            // 
            this._mnuContains.Name = "_mnuContains";
            this._mnuContains.Size = new System.Drawing.Size(208, 22);
            this._mnuContains.Tag = "7";
            this._mnuContains.Text = "Cont&ains...";
            // 
            // _mnuDoesNotContain
            // 
            this._mnuDoesNotContain.Name = "_mnuDoesNotContain";
            this._mnuDoesNotContain.Size = new System.Drawing.Size(208, 22);
            this._mnuDoesNotContain.Tag = "8";
            this._mnuDoesNotContain.Text = "&Does Not Contain...";
            // 
            // _mnuSep2
            // 
            this._mnuSep2.Name = "_mnuSep2";
            this._mnuSep2.Size = new System.Drawing.Size(205, 6);
            // 
            // _mnuGreaterThan
            // 
            this._mnuGreaterThan.Name = "_mnuGreaterThan";
            this._mnuGreaterThan.Size = new System.Drawing.Size(208, 22);
            this._mnuGreaterThan.Tag = "3";
            this._mnuGreaterThan.Text = "&Greater than...";
            // 
            // _mnuGreaterThanOrEqualTo
            // 
            this._mnuGreaterThanOrEqualTo.Name = "_mnuGreaterThanOrEqualTo";
            this._mnuGreaterThanOrEqualTo.Size = new System.Drawing.Size(208, 22);
            this._mnuGreaterThanOrEqualTo.Tag = "5";
            this._mnuGreaterThanOrEqualTo.Text = "Greater than &or Equal to...";
            // 
            // _mnuLessThan
            // 
            this._mnuLessThan.Name = "_mnuLessThan";
            this._mnuLessThan.Size = new System.Drawing.Size(208, 22);
            this._mnuLessThan.Tag = "4";
            this._mnuLessThan.Text = "&Less than...";
            // 
            // _mnuLessThanOrEqualTo
            // 
            this._mnuLessThanOrEqualTo.Name = "_mnuLessThanOrEqualTo";
            this._mnuLessThanOrEqualTo.Size = new System.Drawing.Size(208, 22);
            this._mnuLessThanOrEqualTo.Tag = "6";
            this._mnuLessThanOrEqualTo.Text = "Less than or E&qual to...";
            // 
            // _mnuBetween
            // 
            this._mnuBetween.Name = "_mnuBetween";
            this._mnuBetween.Size = new System.Drawing.Size(208, 22);
            this._mnuBetween.Tag = "-1";
            this._mnuBetween.Text = "Bet&ween...";
            // 
            // _btnDateTimeFilter
            // 
            this._btnDateTimeFilter.AutoToolTip = false;
            this._btnDateTimeFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnDateTimeFilter.Image")));
            this._btnDateTimeFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnDateTimeFilter.Name = "_btnDateTimeFilter";
            this._btnDateTimeFilter.Size = new System.Drawing.Size(124, 22);
            this._btnDateTimeFilter.Text = "Date/Time &Filter";
            this._btnDateTimeFilter.Visible = false;
            this._btnDateTimeFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            // 
            // _btnNumericFilter
            // 
            this._btnNumericFilter.AutoToolTip = false;
            this._btnNumericFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnNumericFilter.Image")));
            this._btnNumericFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnNumericFilter.Name = "_btnNumericFilter";
            this._btnNumericFilter.Size = new System.Drawing.Size(114, 20);
            this._btnNumericFilter.Text = "Numeric &Filter";
            this._btnNumericFilter.Visible = false;
            this._btnNumericFilter.ButtonClick += new System.EventHandler(this._btnTextFilter_ButtonClick);
            // 
            // _btnValueFilter
            // 
            this._btnValueFilter.AutoToolTip = false;
            this._btnValueFilter.Image = ((System.Drawing.Image)(resources.GetObject("_btnValueFilter.Image")));
            this._btnValueFilter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._btnValueFilter.Name = "_btnValueFilter";
            this._btnValueFilter.Size = new System.Drawing.Size(85, 20);
            this._btnValueFilter.Text = "&Value Filter";
            this._btnValueFilter.Click += new System.EventHandler(this._btnValueFilter_Click);
            // 
            // _conditionFilterEditor
            // 
            this._conditionFilterEditor.AutoSize = true;
            this._conditionFilterEditor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._conditionFilterEditor.BackColor = System.Drawing.Color.Transparent;
            this._conditionFilterEditor.Location = new System.Drawing.Point(0, 8);
            this._conditionFilterEditor.Margin = new System.Windows.Forms.Padding(0);
            this._conditionFilterEditor.Name = "_conditionFilterEditor";
            this._conditionFilterEditor.Size = new System.Drawing.Size(314, 95);
            this._conditionFilterEditor.TabIndex = 1;
            // 
            // _valueFilterEditor
            // 
            this._valueFilterEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this._valueFilterEditor.Location = new System.Drawing.Point(0, 0);
            this._valueFilterEditor.Margin = new System.Windows.Forms.Padding(2);
            this._valueFilterEditor.Name = "_valueFilterEditor";
            this._valueFilterEditor.Size = new System.Drawing.Size(329, 130);
            this._valueFilterEditor.TabIndex = 0;
            // 
            // ColumnFilterEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._conditionFilterEditor);
            this.Controls.Add(this._valueFilterEditor);
            this.Controls.Add(this._toolStrip);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ColumnFilterEditor";
            this.Size = new System.Drawing.Size(329, 155);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ValueFilterEditor _valueFilterEditor;
        private ConditionFilterEditor _conditionFilterEditor;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripSplitButton _btnTextFilter;
        private System.Windows.Forms.ToolStripSplitButton _btnDateTimeFilter;
        private System.Windows.Forms.ToolStripSplitButton _btnNumericFilter;
        private System.Windows.Forms.ToolStripButton _btnValueFilter;
        private System.Windows.Forms.ToolStripMenuItem _mnuEquals;
        private System.Windows.Forms.ToolStripMenuItem _mnuDoesNotEqual;
        private System.Windows.Forms.ToolStripSeparator _mnuSep1;
        private System.Windows.Forms.ToolStripMenuItem _mnuBeginsWith;
        private System.Windows.Forms.ToolStripMenuItem _mnuEndsWith;
        private System.Windows.Forms.ToolStripSeparator _mnuSep2;
        private System.Windows.Forms.ToolStripMenuItem _mnuGreaterThan;
        private System.Windows.Forms.ToolStripMenuItem _mnuGreaterThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem _mnuLessThan;
        private System.Windows.Forms.ToolStripMenuItem _mnuLessThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem _mnuBetween;
        private System.Windows.Forms.ToolStripMenuItem _mnuContains;
        private System.Windows.Forms.ToolStripMenuItem _mnuDoesNotContain;
    }
}
