namespace C1.Win.Olap
{
    partial class C1OlapFilterEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapFilterEditor));
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._mnuFilter = new System.Windows.Forms.ToolStripDropDownButton();
            this._mnuClear = new System.Windows.Forms.ToolStripMenuItem();
            this._mnuSep0 = new System.Windows.Forms.ToolStripSeparator();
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
            this._mnuSep3 = new System.Windows.Forms.ToolStripSeparator();
            this._mnuCustomFilter = new System.Windows.Forms.ToolStripMenuItem();
            this._listValues = new C1.Win.Olap.C1ListBox();
            this._toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            resources.ApplyResources(this._toolStrip, "_toolStrip");
            this._toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuFilter});
            this._toolStrip.Name = "_toolStrip";
            // 
            // _mnuFilter
            // 
            this._mnuFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._mnuClear,
            this._mnuSep0,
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
            this._mnuBetween,
            this._mnuSep3,
            this._mnuCustomFilter});
            resources.ApplyResources(this._mnuFilter, "_mnuFilter");
            this._mnuFilter.Name = "_mnuFilter";
            this._mnuFilter.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this._mnuFilter_DropDownItemClicked);
            // 
            // _mnuClear
            // 
            resources.ApplyResources(this._mnuClear, "_mnuClear");
            this._mnuClear.Name = "_mnuClear";
            // 
            // _mnuSep0
            // 
            this._mnuSep0.Name = "_mnuSep0";
            resources.ApplyResources(this._mnuSep0, "_mnuSep0");
            // 
            // _mnuEquals
            // 
            this._mnuEquals.Name = "_mnuEquals";
            resources.ApplyResources(this._mnuEquals, "_mnuEquals");
            // 
            // _mnuDoesNotEqual
            // 
            this._mnuDoesNotEqual.Name = "_mnuDoesNotEqual";
            resources.ApplyResources(this._mnuDoesNotEqual, "_mnuDoesNotEqual");
            // 
            // _mnuSep1
            // 
            this._mnuSep1.Name = "_mnuSep1";
            resources.ApplyResources(this._mnuSep1, "_mnuSep1");
            // 
            // _mnuBeginsWith
            // 
            this._mnuBeginsWith.Name = "_mnuBeginsWith";
            resources.ApplyResources(this._mnuBeginsWith, "_mnuBeginsWith");
            // 
            // _mnuEndsWith
            // 
            this._mnuEndsWith.Name = "_mnuEndsWith";
            resources.ApplyResources(this._mnuEndsWith, "_mnuEndsWith");
            // 
            // _mnuContains
            // 
            this._mnuContains.Name = "_mnuContains";
            resources.ApplyResources(this._mnuContains, "_mnuContains");
            // 
            // _mnuDoesNotContain
            // 
            this._mnuDoesNotContain.Name = "_mnuDoesNotContain";
            resources.ApplyResources(this._mnuDoesNotContain, "_mnuDoesNotContain");
            // 
            // _mnuSep2
            // 
            this._mnuSep2.Name = "_mnuSep2";
            resources.ApplyResources(this._mnuSep2, "_mnuSep2");
            // 
            // _mnuGreaterThan
            // 
            this._mnuGreaterThan.Name = "_mnuGreaterThan";
            resources.ApplyResources(this._mnuGreaterThan, "_mnuGreaterThan");
            // 
            // _mnuGreaterThanOrEqualTo
            // 
            this._mnuGreaterThanOrEqualTo.Name = "_mnuGreaterThanOrEqualTo";
            resources.ApplyResources(this._mnuGreaterThanOrEqualTo, "_mnuGreaterThanOrEqualTo");
            // 
            // _mnuLessThan
            // 
            this._mnuLessThan.Name = "_mnuLessThan";
            resources.ApplyResources(this._mnuLessThan, "_mnuLessThan");
            // 
            // _mnuLessThanOrEqualTo
            // 
            this._mnuLessThanOrEqualTo.Name = "_mnuLessThanOrEqualTo";
            resources.ApplyResources(this._mnuLessThanOrEqualTo, "_mnuLessThanOrEqualTo");
            // 
            // _mnuBetween
            // 
            this._mnuBetween.Name = "_mnuBetween";
            resources.ApplyResources(this._mnuBetween, "_mnuBetween");
            // 
            // _mnuSep3
            // 
            this._mnuSep3.Name = "_mnuSep3";
            resources.ApplyResources(this._mnuSep3, "_mnuSep3");
            // 
            // _mnuCustomFilter
            // 
            this._mnuCustomFilter.Name = "_mnuCustomFilter";
            resources.ApplyResources(this._mnuCustomFilter, "_mnuCustomFilter");
            // 
            // _listValues
            // 
            this._listValues.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this._listValues, "_listValues");
            this._listValues.FormattingEnabled = true;
            this._listValues.Items.AddRange(new object[] {
            resources.GetString("_listValues.Items")});
            this._listValues.Name = "_listValues";
            this._listValues.ShowCheckBoxes = true;
            this._listValues.Validating += new System.ComponentModel.CancelEventHandler(this._listValues_Validating);
            this._listValues.ItemCheck += new C1.Win.Olap.C1ItemCheckEventHandler(this._listValues_ItemCheck);
            // 
            // C1OlapFilterEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this._listValues);
            this.Controls.Add(this._toolStrip);
            this.Name = "C1OlapFilterEditor";
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripDropDownButton _mnuFilter;
        private System.Windows.Forms.ToolStripMenuItem _mnuClear;
        private System.Windows.Forms.ToolStripSeparator _mnuSep0;
        private System.Windows.Forms.ToolStripMenuItem _mnuEquals;
        private System.Windows.Forms.ToolStripMenuItem _mnuDoesNotEqual;
        private System.Windows.Forms.ToolStripSeparator _mnuSep1;
        private System.Windows.Forms.ToolStripMenuItem _mnuBeginsWith;
        private System.Windows.Forms.ToolStripMenuItem _mnuEndsWith;
        private System.Windows.Forms.ToolStripMenuItem _mnuContains;
        private System.Windows.Forms.ToolStripMenuItem _mnuDoesNotContain;
        private System.Windows.Forms.ToolStripSeparator _mnuSep2;
        private System.Windows.Forms.ToolStripMenuItem _mnuGreaterThan;
        private System.Windows.Forms.ToolStripMenuItem _mnuGreaterThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem _mnuLessThan;
        private System.Windows.Forms.ToolStripMenuItem _mnuLessThanOrEqualTo;
        private System.Windows.Forms.ToolStripMenuItem _mnuBetween;
        private System.Windows.Forms.ToolStripSeparator _mnuSep3;
        private System.Windows.Forms.ToolStripMenuItem _mnuCustomFilter;
        private C1ListBox _listValues;
    }
}
