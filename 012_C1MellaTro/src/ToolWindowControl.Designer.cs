namespace C1.MellaTro
{
    partial class ToolWindowControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labNotInDictionary;
        private System.Windows.Forms.Label labSuggestions;
        private System.Windows.Forms.Button btnChangeAll;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnIgnoreAll;
        private System.Windows.Forms.TextBox tbWord;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.ListBox lbSuggestions;
        private System.Windows.Forms.TextBox tbChangeTo;
        private System.Windows.Forms.Label labChangeTo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labNotInDictionary = new System.Windows.Forms.Label();
            this.labSuggestions = new System.Windows.Forms.Label();
            this.btnChangeAll = new System.Windows.Forms.Button();
            this.btnChange = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnIgnoreAll = new System.Windows.Forms.Button();
            this.tbWord = new System.Windows.Forms.TextBox();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.lbSuggestions = new System.Windows.Forms.ListBox();
            this.tbChangeTo = new System.Windows.Forms.TextBox();
            this.labChangeTo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labNotInDictionary
            // 
            this.labNotInDictionary.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labNotInDictionary.AutoSize = true;
            this.labNotInDictionary.Location = new System.Drawing.Point(3, 4);
            this.labNotInDictionary.Name = "labNotInDictionary";
            this.labNotInDictionary.Size = new System.Drawing.Size(88, 13);
            this.labNotInDictionary.TabIndex = 0;
            this.labNotInDictionary.Text = "N&ot in Dictionary:";
            // 
            // labSuggestions
            // 
            this.labSuggestions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labSuggestions.AutoSize = true;
            this.labSuggestions.Location = new System.Drawing.Point(3, 105);
            this.labSuggestions.Name = "labSuggestions";
            this.labSuggestions.Size = new System.Drawing.Size(68, 13);
            this.labSuggestions.TabIndex = 4;
            this.labSuggestions.Text = "&Suggestions:";
            // 
            // btnChangeAll
            // 
            this.btnChangeAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnChangeAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnChangeAll.Location = new System.Drawing.Point(167, 188);
            this.btnChangeAll.Name = "btnChangeAll";
            this.btnChangeAll.Size = new System.Drawing.Size(85, 25);
            this.btnChangeAll.TabIndex = 11;
            this.btnChangeAll.Text = "Change A&ll";
            this.btnChangeAll.UseVisualStyleBackColor = true;
            this.btnChangeAll.Click += new System.EventHandler(this.btnChangeAll_Click);
            // 
            // btnChange
            // 
            this.btnChange.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnChange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnChange.Location = new System.Drawing.Point(167, 157);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(85, 25);
            this.btnChange.TabIndex = 10;
            this.btnChange.Text = "&Change";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAdd.Location = new System.Drawing.Point(167, 114);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(85, 25);
            this.btnAdd.TabIndex = 9;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnIgnoreAll
            // 
            this.btnIgnoreAll.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnIgnoreAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnIgnoreAll.Location = new System.Drawing.Point(167, 70);
            this.btnIgnoreAll.Name = "btnIgnoreAll";
            this.btnIgnoreAll.Size = new System.Drawing.Size(85, 25);
            this.btnIgnoreAll.TabIndex = 8;
            this.btnIgnoreAll.Text = "&Ignore All";
            this.btnIgnoreAll.UseVisualStyleBackColor = true;
            this.btnIgnoreAll.Click += new System.EventHandler(this.btnIgnoreAll_Click);
            // 
            // tbWord
            // 
            this.tbWord.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tbWord.Location = new System.Drawing.Point(6, 24);
            this.tbWord.Name = "tbWord";
            this.tbWord.ReadOnly = true;
            this.tbWord.Size = new System.Drawing.Size(148, 20);
            this.tbWord.TabIndex = 1;
            this.tbWord.TabStop = false;
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnNext.Location = new System.Drawing.Point(167, 39);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(85, 25);
            this.btnNext.TabIndex = 7;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPrevious.Location = new System.Drawing.Point(167, 8);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(85, 25);
            this.btnPrevious.TabIndex = 6;
            this.btnPrevious.Text = "&Previous";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // lbSuggestions
            // 
            this.lbSuggestions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lbSuggestions.FormattingEnabled = true;
            this.lbSuggestions.IntegralHeight = false;
            this.lbSuggestions.Location = new System.Drawing.Point(5, 126);
            this.lbSuggestions.Name = "lbSuggestions";
            this.lbSuggestions.Size = new System.Drawing.Size(148, 181);
            this.lbSuggestions.TabIndex = 5;
            this.lbSuggestions.SelectedIndexChanged += new System.EventHandler(this.lbSuggestions_SelectedIndexChanged);
            this.lbSuggestions.DoubleClick += new System.EventHandler(this.lbSuggestions_DoubleClick);
            // 
            // tbChangeTo
            // 
            this.tbChangeTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tbChangeTo.Location = new System.Drawing.Point(6, 74);
            this.tbChangeTo.Name = "tbChangeTo";
            this.tbChangeTo.Size = new System.Drawing.Size(148, 20);
            this.tbChangeTo.TabIndex = 3;
            this.tbChangeTo.TextChanged += new System.EventHandler(this.tbChangeTo_TextChanged);
            // 
            // labChangeTo
            // 
            this.labChangeTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labChangeTo.AutoSize = true;
            this.labChangeTo.Location = new System.Drawing.Point(3, 55);
            this.labChangeTo.Name = "labChangeTo";
            this.labChangeTo.Size = new System.Drawing.Size(63, 13);
            this.labChangeTo.TabIndex = 2;
            this.labChangeTo.Text = "Change &To:";
            // 
            // ToolWindowControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.labChangeTo);
            this.Controls.Add(this.tbChangeTo);
            this.Controls.Add(this.lbSuggestions);
            this.Controls.Add(this.labSuggestions);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.tbWord);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.labNotInDictionary);
            this.Controls.Add(this.btnChangeAll);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnIgnoreAll);
            this.MinimumSize = new System.Drawing.Size(248, 224);
            this.Name = "ToolWindowControl";
            this.Size = new System.Drawing.Size(258, 314);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
