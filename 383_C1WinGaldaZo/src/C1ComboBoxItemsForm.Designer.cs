namespace C1.Win.GaldaZo
{
    using System;

    partial class C1ComboBoxItemsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel _layoutPanel;
        private System.Windows.Forms.Panel _panelPane;
        private System.Windows.Forms.Timer _timer;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._panelPane = new System.Windows.Forms.Panel();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this._layoutPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // _layoutPanel
            // 
            this._layoutPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._layoutPanel.ColumnCount = 1;
            this._layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._layoutPanel.Controls.Add(this._panelPane, 0, 0);
            this._layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._layoutPanel.Location = new System.Drawing.Point(0, 0);
            this._layoutPanel.Name = "_layoutPanel";
            this._layoutPanel.RowCount = 1;
            this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._layoutPanel.Size = new System.Drawing.Size(189, 233);
            this._layoutPanel.TabIndex = 0;
            // 
            // _panelPane
            // 
            this._panelPane.BackColor = System.Drawing.SystemColors.Control;
            this._panelPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelPane.Location = new System.Drawing.Point(1, 1);
            this._panelPane.Margin = new System.Windows.Forms.Padding(1);
            this._panelPane.Name = "_panelPane";
            this._panelPane.Size = new System.Drawing.Size(187, 231);
            this._panelPane.TabIndex = 0;
            // 
            // _timer
            // 
            this._timer.Interval = 10;
            this._timer.Tick += new System.EventHandler(this._timer_Tick);
            // 
            // ComboBoxItemsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(189, 233);
            this.Controls.Add(this._layoutPanel);
            this.Name = "C1ComboBoxItemsForm";
            this.Text = "ComboBoxItemsForm";
            this._layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
